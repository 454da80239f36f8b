/*
 * Checks the ReLinker bindings against a real native library. The constructor packs this machine's
 * zlib into a one-entry APK under lib/<Abi>/libzapp.so and points a Context at that APK and a data
 * folder, so ReLinker has a library to find, extract and load. The L tests cover loading by name,
 * version and listener, the chained instance options, installing straight from the APK, and ELF
 * parsing of zlib and of a hand-built 32-bit big-endian file; the last three tests cover failure
 * paths. xUnit builds a new instance for every test, so each test gets its own temporary folder,
 * which Dispose deletes with everything extracted into it.
 */
using System.IO.Compression;
using System.Runtime.InteropServices;
using Android.Content;
using Com.Alrarex.Relinker;
using Com.Alrarex.Relinker.Elf;
using Java.Interop;
using Xunit;

namespace Bindings.Tests
{
    public class RelinkerTests : IDisposable
    {
        /// <summary>
        /// Turns both callbacks into one awaitable result: Success completes Done with null and
        /// Failure with the throwable, so a test awaits one task and tells the outcomes apart by
        /// null. TaskCompletionSource.SetResult throws once the task is complete, so a second
        /// callback on the same listener would fail.
        /// </summary>
        class LoadListener : Java.Lang.Object, ReLinker.ILoadListener
        {
            public readonly TaskCompletionSource<Java.Lang.Throwable> Done = new TaskCompletionSource<Java.Lang.Throwable>();
            public void Success() => Done.SetResult(null);
            public void Failure(Java.Lang.Throwable p0) => Done.SetResult(p0);
        }

        /// <summary>
        /// Keeps every logged line in call order; L2 reads the last line and L3 the first, so the
        /// order matters.
        /// </summary>
        class Logger : Java.Lang.Object, ReLinker.ILogger
        {
            public readonly List<string> Lines = new List<string>();
            public void Log(string p0) => Lines.Add(p0);
        }

        // A shared library of this machine (zlib) stands for the app's native library.
        static readonly string SharedLibrary = new[] { "/lib", "/usr/lib", "/lib64", "/usr/lib64" }
            .Where(Directory.Exists)
            .SelectMany(d => Directory.EnumerateFiles(d, "libz.so.1", new EnumerationOptions { RecurseSubdirectories = true, MaxRecursionDepth = 2, IgnoreInaccessible = true }))
            .First();

        /// <summary>
        /// ABI folder for the APK entry and for the installer's search: arm64-v8a on a 64-bit Arm
        /// process, x86_64 for every other architecture. The zlib packed under it is this
        /// machine's, so it has to match the process for NativeLibrary.TryLoad in L1 to succeed.
        /// </summary>
        static readonly string Abi = RuntimeInformation.ProcessArchitecture == Architecture.Arm64 ? "arm64-v8a" : "x86_64";

        /// <summary>
        /// Created when the instance is built; with one instance per test, no test sees another's
        /// APK or extracted files.
        /// </summary>
        readonly string folder = Directory.CreateTempSubdirectory("relinker").FullName;
        readonly Context context;

        public RelinkerTests()
        {
            var apk = Path.Combine(folder, "app.apk");
            // The using disposes the archive before the Context is made; a ZipArchive in Create
            // mode writes its central directory only on dispose, so without it ReLinker would read
            // an unfinished APK.
            using (var zip = ZipFile.Open(apk, ZipArchiveMode.Create))
                zip.CreateEntryFromFile(SharedLibrary, "lib/" + Abi + "/libzapp.so");
            // The second argument is the app's data folder; extracted copies land in its app_lib
            // folder, which Extracted builds paths into.
            context = new Context(apk, Path.Combine(folder, "data"));
        }

        /// <summary>
        /// Deletes the temporary folder recursively, with the APK and every extracted library.
        /// </summary>
        public void Dispose() => Directory.Delete(folder, true);

        string Extracted(string name) => Path.Combine(folder, "data", "app_lib", name);

        /// <summary>
        /// Each overload extracts its own copy: no version gives libzapp.so, "1.2" gives
        /// libzapp.so.1.2 and "1.3" gives libzapp.so.1.3. The calls without a listener finish
        /// before returning (a missing library throws from the call, see below), so awaiting the
        /// third call's listener covers all three.
        /// </summary>
        [Fact]
        public async Task L1_LoadLibraryByNameVersionAndListener()
        {
            var listener = new LoadListener();
            ReLinker.LoadLibrary(context, "zapp");
            ReLinker.LoadLibrary(context, "zapp", "1.2");
            ReLinker.LoadLibrary(context, "zapp", "1.3", listener);

            // WaitAsync throws TimeoutException after 30 seconds if neither callback came; a null
            // result means Success was called.
            Assert.Null(await listener.Done.Task.WaitAsync(TimeSpan.FromSeconds(30)));
            Assert.Equal(File.ReadAllBytes(SharedLibrary), File.ReadAllBytes(Extracted("libzapp.so")));
            Assert.True(File.Exists(Extracted("libzapp.so.1.2")));
            // Loading the 1.3 copy and finding zlibVersion in it shows the extracted file is a
            // working library, not only a file with the right name.
            Assert.True(NativeLibrary.TryLoad(Extracted("libzapp.so.1.3"), out var handle) && NativeLibrary.TryGetExport(handle, "zlibVersion", out _));
        }

        /// <summary>
        /// Log, Recursively and Force each return a ReLinkerInstance, so the options chain, and the
        /// instance then loads with logging on. With no version given, the closing log line has
        /// empty parentheses: "zapp () was re-linked!".
        /// </summary>
        [Fact]
        public void L2_ForceRecursivelyAndLogReturnInstances()
        {
            var logger = new Logger();
            ReLinkerInstance instance = ReLinker.Log(logger).Recursively().Force();
            instance.LoadLibrary(context, "zapp");

            Assert.IsType<ReLinkerInstance>(ReLinker.Force());
            Assert.IsType<ReLinkerInstance>(ReLinker.Recursively());
            Assert.Contains(logger.Lines, l => l.StartsWith("Forcing a re-link of zapp"));
            Assert.Equal("zapp () was re-linked!", logger.Lines.Last());
        }

        [Fact]
        public void L3_InstallLibraryFromApk()
        {
            var logger = new Logger();
            var destination = Path.Combine(folder, "out", "libzapp.so");
            // ABIs are tried in array order: "mips" has no entry in the APK, so the first logged
            // lookup is lib/mips/libzapp.so and the copy then comes from the Abi entry.
            new ApkLibraryInstaller().InstallLibrary(context, new[] { "mips", Abi }, "libzapp.so", new Java.IO.File(destination), ReLinker.Log(logger));

            Assert.Equal(File.ReadAllBytes(SharedLibrary), File.ReadAllBytes(destination));
            Assert.StartsWith("Looking for lib/mips/libzapp.so", logger.Lines[0]);
        }

        [Fact]
        public void L4_ParseNeededDependencies()
        {
            // This machine's zlib depends on the C library, so its needed list holds a name
            // starting with libc.
            var parser = new ElfParser(new Java.IO.File(SharedLibrary));
            var needed = parser.ParseNeededDependencies();
            parser.Close();
            Assert.Contains(needed, n => n.StartsWith("libc."));

            // A 32-bit big-endian file: ELF header, PT_LOAD and PT_DYNAMIC at 52, dynamic section at 116, string table at 148.
            var elf = new byte[170];
            // e_ident: the magic, class 1 (32-bit), data 2 (big-endian) and version 1; every later
            // field is written big-endian to match.
            new byte[] { 0x7f, (byte)'E', (byte)'L', (byte)'F', 1, 2, 1 }.CopyTo(elf, 0);
            void Half(int at, int v) => System.Buffers.Binary.BinaryPrimitives.WriteUInt16BigEndian(elf.AsSpan(at), (ushort)v);
            void Word(int at, long v) => System.Buffers.Binary.BinaryPrimitives.WriteUInt32BigEndian(elf.AsSpan(at), (uint)v);
            // Header fields: e_type 3 (shared object) at 16, program headers at offset 52 (e_phoff
            // at 28), a 52-byte header, 32-byte program header entries and two of them; the
            // section header offset stays 0.
            Half(16, 3); Half(18, 8); Word(20, 1); Word(28, 52); Half(40, 52); Half(42, 32); Half(44, 2); Half(46, 40);
            // First program header at 52: PT_LOAD maps file offset 0 to address 0x1000 for all 170
            // bytes, which is how the parser turns addresses back into file offsets.
            Word(52, 1); Word(56, 0); Word(60, 0x1000); Word(68, 170); Word(72, 170);
            // Second program header at 84 (52 + 32): PT_DYNAMIC at file offset 116 and address
            // 0x1000 + 116, 32 bytes long.
            Word(84, 2); Word(88, 116); Word(92, 0x1000 + 116); Word(100, 32); Word(104, 32);
            // Dynamic entries of 8 bytes each from 116: DT_NEEDED with string offset 1, DT_NEEDED
            // with offset 11, then DT_STRTAB (tag 5) at address 0x1000 + 148, which the PT_LOAD
            // maps to file offset 148. The fourth entry, at 140, stays all zero, so it is DT_NULL
            // and ends the list.
            Word(116, 1); Word(120, 1); Word(124, 1); Word(128, 11); Word(132, 5); Word(136, 0x1000 + 148);
            // Offset 1 of the string table starts "libfoo.so" and offset 11 (1 + 9 letters + the
            // zero) starts "libbar.so"; the table ends at byte 169, inside the 170-byte file.
            System.Text.Encoding.ASCII.GetBytes("\0libfoo.so\0libbar.so\0").CopyTo(elf, 148);
            var path = Path.Combine(folder, "libbe32.so");
            File.WriteAllBytes(path, elf);

            parser = new ElfParser(new Java.IO.File(path));
            Assert.Equal(new[] { "libfoo.so", "libbar.so" }, parser.ParseNeededDependencies());
            // ParseHeader picks the 32-bit header type from class byte 1 and reports data byte 2
            // as big-endian.
            Assert.True(Assert.IsType<Elf32Header>(parser.ParseHeader()).BigEndian);
            parser.Close();
        }

        /// <summary>
        /// Walks by hand the structures that ParseNeededDependencies reads. It finds the one
        /// PT_DYNAMIC program header (Single throws if there is none or more than one), then reads
        /// dynamic entries by index until DT_NULL, counting DT_NEEDED. The loop has no bound of its
        /// own and relies on that terminator.
        /// </summary>
        [Fact]
        public void L5_ParseHeaderAndWalkDynamicStructures()
        {
            var parser = new ElfParser(new Java.IO.File(SharedLibrary));
            var header = parser.ParseHeader();
            var dynamic = Enumerable.Range(0, header.Phnum).Select(n => header.GetProgramHeader(n)).Single(p => p.Type == ElfProgramHeader.PtDynamic);
            var needed = 0;
            for (int n = 0; ; n++)
            {
                var entry = header.GetDynamicStructure(dynamic.Offset, n);
                if (entry.Tag == ElfDynamicStructure.DtNull)
                    break;
                if (entry.Tag == ElfDynamicStructure.DtNeeded)
                    needed++;
            }

            // This machine's zlib matches the process's bitness, so the header type follows
            // Is64BitProcess; both ABIs used here are little-endian, and type 3 is a shared
            // object.
            Assert.IsType(Environment.Is64BitProcess ? typeof(Elf64Header) : typeof(Elf32Header), header);
            Assert.False(header.BigEndian);
            Assert.Equal(3, header.Type);
            Assert.NotNull(header.GetSectionHeader(header.Shstrndx));
            // The hand count has to equal the parser's, which ties the index walk to the parser's
            // own reading.
            Assert.Equal(parser.ParseNeededDependencies().Count, needed);
            parser.Close();
        }

        [Fact]
        public async Task MissingLibraryCallsFailureListener()
        {
            var listener = new LoadListener();
            // The name gains the lib prefix and .so suffix, as the message check shows; with a
            // listener the missing library reaches Failure instead of being thrown.
            ReLinker.LoadLibrary(context, "ausente", listener);

            var error = Assert.IsType<MissingLibraryException>(await listener.Done.Task.WaitAsync(TimeSpan.FromSeconds(30)));
            Assert.Contains("libausente.so", error.Message);
        }

        [Fact]
        public void MissingLibraryWithoutListenerThrows()
        {
            // Without a listener the same failure is thrown from the call and surfaces in .NET as
            // a JavaException whose Throwable is the Java exception.
            var e = Assert.Throws<JavaException>(() => ReLinker.LoadLibrary(context, "ausente"));

            Assert.IsType<MissingLibraryException>(e.Throwable);
        }

        [Fact]
        public void ParsingAFileThatIsNoElfThrows()
        {
            var text = Path.Combine(folder, "notas.so");
            File.WriteAllText(text, "no es un archivo ELF");
            var parser = new ElfParser(new Java.IO.File(text));

            // Text that does not start with the ELF magic is refused when the header is read; the
            // message begins with the Java exception's class name.
            var e = Assert.Throws<JavaException>(() => parser.ParseHeader());
            Assert.StartsWith("java.lang.IllegalArgumentException", e.Message);
        }
    }
}
