// Stand-in for the Java and Android platform classes behind the peers: exceptions, enums, File, Context, Parcel.
using System;
using System.Collections.Generic;
using System.Linq;

namespace JavaSide
{
    /// <summary>A parcel's contents: the values written, in order, and the read position.</summary>
    internal sealed class ParcelData
    {
        public readonly List<object> Items = new List<object>();
        public int Position;
    }

    internal static class Platform
    {
        public static void Define()
        {
            Jvm.Define("java/lang/Throwable", "java/lang/Object");
            Jvm.Define("java/lang/Exception", "java/lang/Throwable");
            Jvm.Define("java/lang/RuntimeException", "java/lang/Exception");
            Jvm.Define("java/lang/IllegalArgumentException", "java/lang/RuntimeException");
            Jvm.Define("java/lang/IllegalStateException", "java/lang/RuntimeException");
            Jvm.Define("java/lang/Error", "java/lang/Throwable");
            Jvm.Define("java/lang/UnsatisfiedLinkError", "java/lang/Error");
            Jvm.Define("java/lang/NoSuchMethodError", "java/lang/Error");
            Jvm.Define("java/lang/AbstractMethodError", "java/lang/Error");
            Jvm.Define("java/lang/Enum", "java/lang/Object");
            Jvm.On("java/lang/Throwable", "getMessage.()Ljava/lang/String;", (self, a) => Jvm.GetField(self, "message.Ljava/lang/String;"));
            Jvm.On("java/lang/Enum", "name.()Ljava/lang/String;", (self, a) => self.Fields["name"]);

            Jvm.On("java/io/File", "<init>.(Ljava/lang/String;)V", (self, a) => self.Fields["path"] = a[0]);
            Jvm.On("android/content/Context", "<init>.(Ljava/lang/String;Ljava/lang/String;)V", (self, a) =>
            {
                self.Fields["packageCodePath"] = a[0];
                self.Fields["dataDir"] = a[1];
                return null;
            });

            Jvm.On("android/os/Parcel", "obtain.()Landroid/os/Parcel;", (self, a) => Jvm.New("android/os/Parcel", new ParcelData()));
            Jvm.On("android/os/Parcel", "setDataPosition.(I)V", (self, a) => ((ParcelData)self.Value).Position = (int)a[0]);
        }

        public static string Path(JObject file)
        {
            return Jvm.Str(file.Fields["path"] as JObject);
        }

        public static string ContextField(JObject context, string name)
        {
            return Jvm.Str(context.Fields[name] as JObject);
        }

        public static void Write(JObject parcel, object value)
        {
            var data = (ParcelData)parcel.Value;
            // Writing inserts at the position and shifts later values along, where Android's
            // Parcel overwrites the data already at that position.
            data.Items.Insert(data.Position++, value);
        }

        public static object Read(JObject parcel)
        {
            var data = (ParcelData)parcel.Value;
            // Reading past the end throws IllegalStateException here; Android's Parcel returns a
            // zero or null value instead.
            if (data.Position >= data.Items.Count)
                throw Jvm.Throw("java/lang/IllegalStateException", "Parcel has no more data");
            return data.Items[data.Position++];
        }

        /// <summary>
        /// A Java enum: its constants as static fields (the same object each time), values() and
        /// valueOf(String). Returns a lookup of a constant by name.
        /// </summary>
        public static Func<string, JObject> Enum(string klass, params string[] names)
        {
            Jvm.Define(klass, "java/lang/Enum");
            var constants = new Lazy<JObject[]>(() => names.Select((name, n) =>
            {
                var constant = Jvm.New(klass);
                constant.Fields["name"] = Jvm.Str(name);
                constant.Fields["ordinal"] = n;
                return constant;
            }).ToArray());
            Func<JObject[]> all = () => constants.Value;
            Func<string, JObject> byName = name =>
            {
                int index = System.Array.IndexOf(names, name);
                if (index < 0)
                    throw Jvm.Throw("java/lang/IllegalArgumentException", "No enum constant " + klass.Replace('/', '.') + "." + name);
                return all()[index];
            };
            foreach (var name in names)
            {
                var constant = name;
                Jvm.On(klass, constant + ".L" + klass + ";", (self, a) => byName(constant));
            }
            Jvm.On(klass, "values.()[L" + klass + ";", (self, a) => Jvm.Array("[L" + klass + ";", (JObject[])all().Clone()));
            Jvm.On(klass, "valueOf.(Ljava/lang/String;)L" + klass + ";", (self, a) => byName(Jvm.Str((JObject)a[0])));
            return byName;
        }
    }
}
