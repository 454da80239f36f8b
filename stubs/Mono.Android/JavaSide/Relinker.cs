// Stand-in for the native-library loader Java library (com/alrarex/relinker): ELF parser, APK installer, loadLibrary with NativeLibrary.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

namespace JavaSide
{
    /// <summary>An open ELF file read at absolute offsets in its byte order.</summary>
    internal sealed class ElfFile
    {
        readonly FileStream stream;
        public bool BigEndian;

        public ElfFile(string path)
        {
            stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read);
        }

        public byte[] Bytes(long offset, int count)
        {
            var buffer = new byte[count];
            stream.Position = offset;
            int read = 0;
            while (read < count)
            {
                int n = stream.Read(buffer, read, count - read);
                if (n <= 0)
                    throw Jvm.Throw("java/io/EOFException", "End of file at offset " + (offset + read));
                read += n;
            }
            if (BigEndian != !BitConverter.IsLittleEndian)
                System.Array.Reverse(buffer);
            return buffer;
        }

        public int Byte(long offset) => stream.Length > offset ? Bytes(offset, 1)[0] : throw Jvm.Throw("java/io/EOFException", "End of file");
        public int Half(long offset) => BitConverter.ToUInt16(Bytes(offset, 2), 0);
        public long Word(long offset) => BitConverter.ToUInt32(Bytes(offset, 4), 0);
        public long Long(long offset) => BitConverter.ToInt64(Bytes(offset, 8), 0);

        public string String(long offset)
        {
            var text = new List<byte>();
            stream.Position = offset;
            for (int b = stream.ReadByte(); b > 0; b = stream.ReadByte())
                text.Add((byte)b);
            return Encoding.UTF8.GetString(text.ToArray());
        }

        public void Close() => stream.Dispose();
    }

    internal static class Relinker
    {
        const string P = "com/alrarex/relinker/";
        const string E = "com/alrarex/relinker/elf/";

        public static void Define()
        {
            DefineElf();
            DefineInstaller();
            DefineLoader();
        }

        static ElfFile File(JObject parser)
        {
            return (ElfFile)parser.Value ?? throw Jvm.Throw("java/lang/IllegalStateException", "The parser is closed");
        }

        static void DefineElf()
        {
            Jvm.Define(E + "ElfParser", "java/lang/Object", E + "Elf", "java/io/Closeable");
            Jvm.Define(E + "Elf$Header", "java/lang/Object");
            Jvm.Define(E + "Elf32Header", E + "Elf$Header");
            Jvm.Define(E + "Elf64Header", E + "Elf$Header");
            Jvm.Define(E + "Elf$DynamicStructure", "java/lang/Object");
            Jvm.Define(E + "Dynamic32Structure", E + "Elf$DynamicStructure");
            Jvm.Define(E + "Dynamic64Structure", E + "Elf$DynamicStructure");
            Jvm.Define(E + "Elf$ProgramHeader", "java/lang/Object");
            Jvm.Define(E + "Program32Header", E + "Elf$ProgramHeader");
            Jvm.Define(E + "Program64Header", E + "Elf$ProgramHeader");
            Jvm.Define(E + "Elf$SectionHeader", "java/lang/Object");
            Jvm.Define(E + "Section32Header", E + "Elf$SectionHeader");
            Jvm.Define(E + "Section64Header", E + "Elf$SectionHeader");

            Jvm.On(E + "ElfParser", "<init>.(Ljava/io/File;)V", (self, a) =>
            {
                var path = a[0] == null ? null : Platform.Path((JObject)a[0]);
                if (path == null || !System.IO.File.Exists(path))
                    throw Jvm.Throw("java/lang/IllegalArgumentException", "File is null or does not exist: " + path);
                self.Value = new ElfFile(path);
                return null;
            });
            Jvm.On(E + "ElfParser", "close.()V", (self, a) =>
            {
                (self.Value as ElfFile)?.Close();
                return self.Value = null;
            });
            Jvm.On(E + "ElfParser", "parseHeader.()Lcom/alrarex/relinker/elf/Elf$Header;", (self, a) => ParseHeader(self));
            Jvm.On(E + "ElfParser", "parseNeededDependencies.()Ljava/util/List;", (self, a) =>
                Jvm.List(NeededDependencies(self).Select(Jvm.Str).ToList()));
            Jvm.On(E + "ElfParser", "readByte.(Ljava/nio/ByteBuffer;J)S", (self, a) => (short)File(self).Byte((long)a[1]));
            Jvm.On(E + "ElfParser", "readHalf.(Ljava/nio/ByteBuffer;J)I", (self, a) => File(self).Half((long)a[1]));
            Jvm.On(E + "ElfParser", "readWord.(Ljava/nio/ByteBuffer;J)J", (self, a) => File(self).Word((long)a[1]));
            Jvm.On(E + "ElfParser", "readLong.(Ljava/nio/ByteBuffer;J)J", (self, a) => File(self).Long((long)a[1]));
            Jvm.On(E + "ElfParser", "readString.(Ljava/nio/ByteBuffer;J)Ljava/lang/String;", (self, a) => Jvm.Str(File(self).String((long)a[1])));

            foreach (var bits in new[] { "32", "64" })
            {
                string header = E + "Elf" + bits + "Header";
                Jvm.On(header, "<init>.(ZLcom/alrarex/relinker/elf/ElfParser;)V", (self, a) => ReadHeader(self, (bool)a[0], (JObject)a[1]));
                Jvm.On(header, "getDynamicStructure.(JI)Lcom/alrarex/relinker/elf/Elf$DynamicStructure;", (self, a) =>
                    Dynamic(New(E + "Dynamic" + bits + "Structure", self), self, (long)a[0], (int)a[1]));
                Jvm.On(header, "getProgramHeader.(J)Lcom/alrarex/relinker/elf/Elf$ProgramHeader;", (self, a) => ProgramHeader(self, (long)a[0]));
                Jvm.On(header, "getSectionHeader.(I)Lcom/alrarex/relinker/elf/Elf$SectionHeader;", (self, a) => SectionHeader(self, (int)a[0]));
                Jvm.On(E + "Dynamic" + bits + "Structure", "<init>.(Lcom/alrarex/relinker/elf/ElfParser;Lcom/alrarex/relinker/elf/Elf$Header;JI)V", (self, a) =>
                {
                    self.Fields["parser"] = a[0];
                    return Dynamic(self, (JObject)a[1], (long)a[2], (int)a[3]);
                });
            }
        }

        static JObject New(string klass, JObject header)
        {
            var o = Jvm.New(klass);
            o.Fields["parser"] = header.Fields["parser"];
            return o;
        }

        static bool Is64(JObject header) => header.Class.Name.EndsWith("64Header");

        static JObject ParseHeader(JObject parser)
        {
            var file = File(parser);
            file.BigEndian = false;
            if (file.Word(0) != 0x464c457f)
                throw Jvm.Throw("java/lang/IllegalArgumentException", "Not an ELF file");
            int elfClass = file.Byte(4);
            bool bigEndian = file.Byte(5) == 2;
            var header = Jvm.New(E + (elfClass == 2 ? "Elf64Header" : elfClass == 1 ? "Elf32Header" : throw Jvm.Throw("java/lang/IllegalStateException", "Unknown ELF class " + elfClass)));
            ReadHeader(header, bigEndian, parser);
            return header;
        }

        static object ReadHeader(JObject header, bool bigEndian, JObject parser)
        {
            var file = File(parser);
            file.BigEndian = bigEndian;
            header.Fields["parser"] = parser;
            header.Fields["bigEndian"] = bigEndian;
            header.Fields["type"] = file.Half(0x10);
            if (Is64(header))
            {
                header.Fields["phoff"] = file.Long(0x20);
                header.Fields["shoff"] = file.Long(0x28);
                header.Fields["phentsize"] = file.Half(0x36);
                header.Fields["phnum"] = file.Half(0x38);
                header.Fields["shentsize"] = file.Half(0x3a);
                header.Fields["shnum"] = file.Half(0x3c);
                header.Fields["shstrndx"] = file.Half(0x3e);
            }
            else
            {
                header.Fields["phoff"] = file.Word(0x1c);
                header.Fields["shoff"] = file.Word(0x20);
                header.Fields["phentsize"] = file.Half(0x2a);
                header.Fields["phnum"] = file.Half(0x2c);
                header.Fields["shentsize"] = file.Half(0x2e);
                header.Fields["shnum"] = file.Half(0x30);
                header.Fields["shstrndx"] = file.Half(0x32);
            }
            return null;
        }

        static JObject Dynamic(JObject o, JObject header, long baseOffset, int index)
        {
            var file = File((JObject)header.Fields["parser"]);
            bool wide = Is64(header);
            long at = baseOffset + index * (wide ? 16 : 8);
            o.Fields["tag"] = wide ? file.Long(at) : file.Word(at);
            o.Fields["val"] = wide ? file.Long(at + 8) : file.Word(at + 4);
            return o;
        }

        static JObject ProgramHeader(JObject header, long index)
        {
            var file = File((JObject)header.Fields["parser"]);
            bool wide = Is64(header);
            var o = New(E + (wide ? "Program64Header" : "Program32Header"), header);
            long at = (long)header.Fields["phoff"] + index * (int)header.Fields["phentsize"];
            o.Fields["type"] = file.Word(at);
            o.Fields["offset"] = wide ? file.Long(at + 8) : file.Word(at + 4);
            o.Fields["vaddr"] = wide ? file.Long(at + 16) : file.Word(at + 8);
            o.Fields["memsz"] = wide ? file.Long(at + 40) : file.Word(at + 20);
            return o;
        }

        static JObject SectionHeader(JObject header, int index)
        {
            var file = File((JObject)header.Fields["parser"]);
            bool wide = Is64(header);
            var o = New(E + (wide ? "Section64Header" : "Section32Header"), header);
            long at = (long)header.Fields["shoff"] + (long)index * (int)header.Fields["shentsize"];
            o.Fields["info"] = file.Word(at + (wide ? 44 : 28));
            return o;
        }

        static List<string> NeededDependencies(JObject parser)
        {
            var header = ParseHeader(parser);
            var file = File(parser);
            var programs = Enumerable.Range(0, (int)header.Fields["phnum"]).Select(n => ProgramHeader(header, n)).ToList();
            var dynamic = programs.FirstOrDefault(p => (long)p.Fields["type"] == 2);
            var needed = new List<long>();
            if (dynamic == null)
                return new List<string>();
            long strtab = 0;
            for (int n = 0; ; n++)
            {
                var entry = Dynamic(Jvm.New(E + "Dynamic32Structure"), header, (long)dynamic.Fields["offset"], n);
                long tag = (long)entry.Fields["tag"];
                if (tag == 0)
                    break;
                if (tag == 1)
                    needed.Add((long)entry.Fields["val"]);
                else if (tag == 5)
                    strtab = (long)entry.Fields["val"];
            }
            // DT_STRTAB holds a virtual address: find the loaded segment (PT_LOAD) that maps it.
            var load = programs.FirstOrDefault(p => (long)p.Fields["type"] == 1 && (long)p.Fields["vaddr"] <= strtab && strtab < (long)p.Fields["vaddr"] + (long)p.Fields["memsz"]);
            if (load == null)
                throw Jvm.Throw("java/lang/IllegalStateException", "The string table is in no loaded segment");
            long strings = strtab - (long)load.Fields["vaddr"] + (long)load.Fields["offset"];
            return needed.Select(v => file.String(strings + v)).ToList();
        }

        static void Log(JObject instance, string message)
        {
            var logger = instance == null ? null : Jvm.GetField(instance, "logger.L;") as JObject;
            if (logger != null)
                Jvm.Callback(logger, "log.(Ljava/lang/String;)V", Jvm.Str(message));
        }

        static void DefineInstaller()
        {
            Jvm.Define(P + "ApkLibraryInstaller", "java/lang/Object", P + "ReLinker$LibraryInstaller");
            Jvm.Define(P + "MissingLibraryException", "java/lang/RuntimeException");
            Jvm.On(P + "MissingLibraryException", "<init>.(Ljava/lang/String;)V", (self, a) => self.Fields["message"] = a[0]);
            Jvm.On(P + "ApkLibraryInstaller$ZipFileInZipEntry", "<init>.(Ljava/util/zip/ZipFile;Ljava/util/zip/ZipEntry;)V", (self, a) =>
            {
                self.Fields["zipFile"] = a[0];
                return self.Fields["zipEntry"] = a[1];
            });
            Jvm.On(P + "ApkLibraryInstaller", "installLibrary.(Landroid/content/Context;[Ljava/lang/String;Ljava/lang/String;Ljava/io/File;Lcom/alrarex/relinker/ReLinkerInstance;)V", (self, a) =>
            {
                var abis = ((JObject[])((JObject)a[1]).Value).Select(Jvm.Str).ToArray();
                Install((JObject)a[0], abis, Jvm.Str((JObject)a[2]), Platform.Path((JObject)a[3]), (JObject)a[4]);
                return null;
            });
        }

        static void Install(JObject context, string[] abis, string mappedName, string destination, JObject instance)
        {
            var apk = Platform.ContextField(context, "packageCodePath");
            if (!System.IO.File.Exists(apk))
                throw Missing("No APK at " + apk);
            using (var zip = new ZipArchive(System.IO.File.OpenRead(apk), ZipArchiveMode.Read))
            {
                foreach (var abi in abis)
                {
                    var name = "lib/" + abi + "/" + mappedName;
                    Log(instance, "Looking for " + name + " in APK " + apk + "...");
                    var entry = zip.GetEntry(name);
                    if (entry == null)
                        continue;
                    Log(instance, "Found " + name + "! Extracting to " + destination);
                    Directory.CreateDirectory(System.IO.Path.GetDirectoryName(destination));
                    entry.ExtractToFile(destination, true);
                    return;
                }
                var present = zip.Entries.Select(e => e.FullName.Split('/')).Where(p => p.Length == 3 && p[0] == "lib").Select(p => p[1]).Distinct();
                throw Missing("Could not find '" + mappedName + "'. Looked for: [" + string.Join(", ", abis) + "], but only found: [" + string.Join(", ", present) + "].");
            }
        }

        static Exception Missing(string message)
        {
            var e = Jvm.New(P + "MissingLibraryException");
            e.Fields["message"] = Jvm.Str(message);
            return Jvm.Throw(e);
        }

        static string[] SupportedAbis()
        {
            switch (RuntimeInformation.ProcessArchitecture)
            {
                case Architecture.X64: return new[] { "x86_64", "x86" };
                case Architecture.X86: return new[] { "x86" };
                case Architecture.Arm64: return new[] { "arm64-v8a", "armeabi-v7a" };
                default: return new[] { "armeabi-v7a", "armeabi" };
            }
        }

        static void DefineLoader()
        {
            const string Instance = P + "ReLinkerInstance";
            const string Result = "Lcom/alrarex/relinker/ReLinkerInstance;";
            Jvm.Define(Instance, "java/lang/Object");
            Func<JObject> create = () =>
            {
                var o = Jvm.New(Instance, new HashSet<string>());
                o.Fields["force"] = false;
                o.Fields["recursive"] = false;
                return o;
            };
            Jvm.On(P + "ReLinker", "force.()" + Result, (self, a) => Flag(create(), "force"));
            Jvm.On(P + "ReLinker", "recursively.()" + Result, (self, a) => Flag(create(), "recursive"));
            Jvm.On(P + "ReLinker", "log.(Lcom/alrarex/relinker/ReLinker$Logger;)" + Result, (self, a) => Logger(create(), (JObject)a[0]));
            Jvm.On(Instance, "force.()" + Result, (self, a) => Flag(self, "force"));
            Jvm.On(Instance, "recursively.()" + Result, (self, a) => Flag(self, "recursive"));
            Jvm.On(Instance, "log.(Lcom/alrarex/relinker/ReLinker$Logger;)" + Result, (self, a) => Logger(self, (JObject)a[0]));

            const string C = "Landroid/content/Context;Ljava/lang/String;";
            const string L = "Lcom/alrarex/relinker/ReLinker$LoadListener;";
            foreach (var target in new[] { P + "ReLinker", Instance })
            {
                bool isStatic = target != Instance;
                Func<JObject, JObject> instance = self => isStatic ? create() : self;
                Jvm.On(target, "loadLibrary.(" + C + ")V", (self, a) => LoadLibrary(instance(self), (JObject)a[0], Jvm.Str((JObject)a[1]), null, null));
                Jvm.On(target, "loadLibrary.(" + C + "Ljava/lang/String;)V", (self, a) => LoadLibrary(instance(self), (JObject)a[0], Jvm.Str((JObject)a[1]), Jvm.Str((JObject)a[2]), null));
                Jvm.On(target, "loadLibrary.(" + C + L + ")V", (self, a) => LoadLibrary(instance(self), (JObject)a[0], Jvm.Str((JObject)a[1]), null, (JObject)a[2]));
                Jvm.On(target, "loadLibrary.(" + C + "Ljava/lang/String;" + L + ")V", (self, a) => LoadLibrary(instance(self), (JObject)a[0], Jvm.Str((JObject)a[1]), Jvm.Str((JObject)a[2]), (JObject)a[3]));
            }
        }

        static JObject Flag(JObject instance, string flag)
        {
            instance.Fields[flag] = true;
            return instance;
        }

        static JObject Logger(JObject instance, JObject logger)
        {
            instance.Fields["logger"] = logger;
            return instance;
        }

        static object LoadLibrary(JObject instance, JObject context, string library, string version, JObject listener)
        {
            if (context == null)
                throw Jvm.Throw("java/lang/IllegalArgumentException", "Given context is null");
            if (string.IsNullOrEmpty(library))
                throw Jvm.Throw("java/lang/IllegalArgumentException", "Given library is either null or empty");
            Log(instance, "Beginning load of " + library + "...");
            if (listener == null)
            {
                Load(instance, context, library, version);
                return null;
            }
            new Thread(() =>
            {
                try
                {
                    Load(instance, context, library, version);
                }
                catch (Java.Interop.JavaException e)
                {
                    Jvm.Callback(listener, "failure.(Ljava/lang/Throwable;)V", Jvm.Get(e.Throwable.Handle));
                    return;
                }
                Jvm.Callback(listener, "success.()V");
            }).Start();
            return null;
        }

        static void Load(JObject instance, JObject context, string library, string version)
        {
            var loaded = (HashSet<string>)instance.Value;
            bool force = (bool)instance.Fields["force"];
            lock (loaded)
            {
                if (loaded.Contains(library) && !force)
                {
                    Log(instance, library + " already loaded previously!");
                    return;
                }
            }
            var mappedName = "lib" + library + ".so";
            var dataDir = Platform.ContextField(context, "dataDir");
            var installed = System.IO.Path.Combine(dataDir, "lib", mappedName);
            if (!force && System.IO.File.Exists(installed) && TryLoad(installed))
            {
                lock (loaded)
                    loaded.Add(library);
                Log(instance, library + " (" + version + ") was loaded normally!");
                return;
            }
            var workaround = System.IO.Path.Combine(dataDir, "app_lib", mappedName + (string.IsNullOrEmpty(version) ? "" : "." + version));
            if (!System.IO.File.Exists(workaround) || force)
            {
                if (force)
                    Log(instance, "Forcing a re-link of " + library + " (" + version + ")...");
                var installer = Jvm.New(P + "ApkLibraryInstaller");
                var file = Jvm.New("java/io/File");
                file.Fields["path"] = Jvm.Str(workaround);
                var abis = Jvm.Array("[Ljava/lang/String;", SupportedAbis().Select(Jvm.Str).ToArray());
                Jvm.Call(installer, null, "installLibrary.(Landroid/content/Context;[Ljava/lang/String;Ljava/lang/String;Ljava/io/File;Lcom/alrarex/relinker/ReLinkerInstance;)V",
                    new object[] { context, abis, Jvm.Str(mappedName), file, instance });
            }
            if ((bool)instance.Fields["recursive"])
            {
                var parser = Jvm.New(E + "ElfParser", new ElfFile(workaround));
                List<string> dependencies;
                try
                {
                    dependencies = NeededDependencies(parser);
                }
                finally
                {
                    File(parser).Close();
                }
                foreach (var dependency in dependencies)
                {
                    if (TryLoad(dependency))
                        continue;
                    var name = dependency.StartsWith("lib") && dependency.EndsWith(".so") ? dependency.Substring(3, dependency.Length - 6) : dependency;
                    Load(instance, context, name, null);
                }
            }
            if (!TryLoad(workaround, out var error))
                throw Jvm.Throw("java/lang/UnsatisfiedLinkError", "Could not load " + workaround + ": " + error);
            lock (loaded)
                loaded.Add(library);
            Log(instance, library + " (" + version + ") was re-linked!");
        }

        static bool TryLoad(string library)
        {
            return TryLoad(library, out _);
        }

        static bool TryLoad(string library, out string error)
        {
#if NET
            try
            {
                NativeLibrary.Load(library);
                error = null;
                return true;
            }
            catch (Exception e) when (e is DllNotFoundException || e is BadImageFormatException)
            {
                error = e.Message;
                return false;
            }
#else
            error = "NativeLibrary needs .NET Core 3.0 or later";
            return false;
#endif
        }
    }
}
