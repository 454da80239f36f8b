// Stand-in for Java.Interop: peer members, references and argument values, routed to JavaSide.Jvm.
using System;
using System.Runtime.InteropServices;
using JavaSide;

namespace Java.Interop
{
    public struct JniObjectReference
    {
        public JniObjectReference(IntPtr handle)
        {
            Handle = handle;
        }

        public IntPtr Handle { get; }
    }

    [StructLayout(LayoutKind.Explicit)]
    public struct JniArgumentValue
    {
        [FieldOffset(0)] internal bool z;
        [FieldOffset(0)] internal int i;
        [FieldOffset(0)] internal long j;
        [FieldOffset(0)] internal double d;
        [FieldOffset(0)] internal IntPtr l;

        public JniArgumentValue(bool value) : this()
        {
            z = value;
        }

        public JniArgumentValue(int value) : this()
        {
            i = value;
        }

        public JniArgumentValue(long value) : this()
        {
            j = value;
        }

        public JniArgumentValue(double value) : this()
        {
            d = value;
        }

        public JniArgumentValue(IntPtr value) : this()
        {
            l = value;
        }
    }

    public sealed class JniType
    {
        internal JniType(JClass klass)
        {
            PeerReference = new JniObjectReference(klass.ClassObject.Handle);
        }

        public JniObjectReference PeerReference { get; }
    }

    /// <summary>
    /// A Java exception that crossed into managed code; Throwable is its Java peer.
    /// </summary>
    public class JavaException : Exception
    {
        public JavaException(Java.Lang.Throwable throwable, string message) : base(message)
        {
            Throwable = throwable;
        }

        public Java.Lang.Throwable Throwable { get; }
    }

    public class JniPeerMembers
    {
        readonly JClass klass;

        public JniPeerMembers(string jniPeerTypeName, Type managedPeerType)
        {
            klass = Jvm.Class(jniPeerTypeName);
            ManagedPeerType = managedPeerType;
            JniPeerType = new JniType(klass);
            InstanceMethods = new JniInstanceMethods(klass);
            StaticMethods = new JniStaticMethods(klass);
            InstanceFields = new JniInstanceFields();
            StaticFields = new JniStaticFields(klass);
        }

        public JniType JniPeerType { get; }
        public Type ManagedPeerType { get; }
        public JniInstanceMethods InstanceMethods { get; }
        public JniStaticMethods StaticMethods { get; }
        public JniInstanceFields InstanceFields { get; }
        public JniStaticFields StaticFields { get; }

        public sealed unsafe class JniInstanceMethods
        {
            readonly JClass klass;

            internal JniInstanceMethods(JClass klass)
            {
                this.klass = klass;
            }

            public JniObjectReference StartCreateInstance(string signature, Type runtimeType, JniArgumentValue* args)
            {
                return new JniObjectReference(Jvm.New(Jvm.ClassFor(runtimeType, klass)).Handle);
            }

            public void FinishCreateInstance(string signature, Java.Lang.Object self, JniArgumentValue* args)
            {
                Jvm.Construct(Jvm.Get(self.Handle), klass, signature, Jvm.Decode(signature, args));
            }

            object Call(string key, Java.Lang.Object self, JniArgumentValue* args)
            {
                return Jvm.Call(Jvm.Get(self.Handle), null, key, Jvm.Decode(key, args));
            }

            public JniObjectReference InvokeVirtualObjectMethod(string key, Java.Lang.Object self, JniArgumentValue* args)
            {
                return new JniObjectReference(Jvm.Ref((JObject)Call(key, self, args)));
            }

            public void InvokeVirtualVoidMethod(string key, Java.Lang.Object self, JniArgumentValue* args)
            {
                Call(key, self, args);
            }

            public short InvokeVirtualInt16Method(string key, Java.Lang.Object self, JniArgumentValue* args)
            {
                return (short)Call(key, self, args);
            }

            public int InvokeVirtualInt32Method(string key, Java.Lang.Object self, JniArgumentValue* args)
            {
                return (int)Call(key, self, args);
            }

            public long InvokeVirtualInt64Method(string key, Java.Lang.Object self, JniArgumentValue* args)
            {
                return (long)Call(key, self, args);
            }

            public bool InvokeAbstractBooleanMethod(string key, Java.Lang.Object self, JniArgumentValue* args)
            {
                return (bool)Call(key, self, args);
            }

            public JniObjectReference InvokeAbstractObjectMethod(string key, Java.Lang.Object self, JniArgumentValue* args)
            {
                return InvokeVirtualObjectMethod(key, self, args);
            }

            public void InvokeAbstractVoidMethod(string key, Java.Lang.Object self, JniArgumentValue* args)
            {
                Call(key, self, args);
            }
        }

        public sealed unsafe class JniStaticMethods
        {
            readonly JClass klass;

            internal JniStaticMethods(JClass klass)
            {
                this.klass = klass;
            }

            public JniObjectReference InvokeObjectMethod(string key, JniArgumentValue* args)
            {
                return new JniObjectReference(Jvm.Ref((JObject)Jvm.Call(null, klass, key, Jvm.Decode(key, args))));
            }

            public void InvokeVoidMethod(string key, JniArgumentValue* args)
            {
                Jvm.Call(null, klass, key, Jvm.Decode(key, args));
            }

            public int InvokeInt32Method(string key, JniArgumentValue* args)
            {
                return (int)Jvm.Call(null, klass, key, Jvm.Decode(key, args));
            }
        }

        public sealed class JniInstanceFields
        {
            static object Get(string key, Java.Lang.Object self)
            {
                return Jvm.GetField(Jvm.Get(self.Handle), key);
            }

            static void Set(string key, Java.Lang.Object self, object value)
            {
                Jvm.Get(self.Handle).Fields[Jvm.FieldName(key)] = value;
            }

            public JniObjectReference GetObjectValue(string key, Java.Lang.Object self)
            {
                return new JniObjectReference(Jvm.Ref((JObject)Get(key, self)));
            }

            public bool GetBooleanValue(string key, Java.Lang.Object self)
            {
                return (bool)Get(key, self);
            }

            public int GetInt32Value(string key, Java.Lang.Object self)
            {
                return (int)Get(key, self);
            }

            public long GetInt64Value(string key, Java.Lang.Object self)
            {
                return (long)Get(key, self);
            }

            public double GetDoubleValue(string key, Java.Lang.Object self)
            {
                return (double)Get(key, self);
            }

            public void SetValue(string key, Java.Lang.Object self, JniObjectReference value)
            {
                Set(key, self, Jvm.Get(value.Handle));
            }

            public void SetValue(string key, Java.Lang.Object self, bool value)
            {
                Set(key, self, value);
            }

            public void SetValue(string key, Java.Lang.Object self, int value)
            {
                Set(key, self, value);
            }

            public void SetValue(string key, Java.Lang.Object self, long value)
            {
                Set(key, self, value);
            }

            public void SetValue(string key, Java.Lang.Object self, double value)
            {
                Set(key, self, value);
            }
        }

        public sealed class JniStaticFields
        {
            readonly JClass klass;

            internal JniStaticFields(JClass klass)
            {
                this.klass = klass;
            }

            public JniObjectReference GetObjectValue(string key)
            {
                return new JniObjectReference(Jvm.Ref((JObject)Jvm.Call(null, klass, key, new object[0])));
            }
        }
    }

    public static class TypeManager
    {
        /// <summary>
        /// Pairs packages with lookups by index, with no check that the arrays are the same length.
        /// A shorter lookups array throws IndexOutOfRangeException and extra lookups are ignored,
        /// where Xamarin.Android throws ArgumentException.
        /// </summary>
        public static void RegisterPackages(string[] packages, Converter<string, Type>[] lookups)
        {
            for (int n = 0; n < packages.Length; n++)
                Jvm.Packages[packages[n]] = lookups[n];
        }

        public static string LookupTypeMapping(string[] mappings, string javaType)
        {
            foreach (var mapping in mappings)
            {
                int colon = mapping.IndexOf(':');
                if (colon > 0 && mapping.Substring(0, colon) == javaType)
                    return mapping.Substring(colon + 1).Replace('/', '+');
            }
            return null;
        }
    }
}
