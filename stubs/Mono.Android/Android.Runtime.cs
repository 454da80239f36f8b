// Stand-in for Mono.Android's Android.Runtime: the JNI helpers the bindings call, backed by JavaSide.Jvm.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Java.Interop;
using JavaSide;

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Constructor, AllowMultiple = false)]
    public sealed class RegisterAttribute : Attribute
    {
        public RegisterAttribute(string name)
        {
            Name = name;
        }

        public RegisterAttribute(string name, string signature, string connector)
        {
            Name = name;
            Signature = signature;
            Connector = connector;
        }

        public string Name { get; }
        public string Signature { get; }
        public string Connector { get; }
        public bool DoNotGenerateAcw { get; set; }
    }

    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public sealed class GeneratedEnumAttribute : Attribute
    {
    }

    public enum JniHandleOwnership
    {
        DoNotTransfer = 0,
        TransferLocalRef = 1
    }

    public interface IJavaObject : IDisposable
    {
        IntPtr Handle { get; }
    }

    [StructLayout(LayoutKind.Explicit)]
    public struct JValue
    {
        // Eight bytes wide like JniArgumentValue, which the Java side reads these as.
        [FieldOffset(0)] long j;
        [FieldOffset(0)] IntPtr l;

        public JValue(IntPtr value) : this()
        {
            l = value;
        }

        public JValue(IJavaObject value) : this()
        {
            l = value == null ? IntPtr.Zero : value.Handle;
        }
    }

    public static class JNINativeWrapper
    {
        /// <summary>
        /// Returns the delegate unchanged. Xamarin.Android instead wraps it, so that a managed
        /// exception is passed on to Java rather than escaping the native call.
        /// </summary>
        public static Delegate CreateDelegate(Delegate dlg)
        {
            return dlg;
        }
    }

    public static class JNIEnv
    {
        public static IntPtr NewString(string text)
        {
            return Jvm.Ref(Jvm.Str(text));
        }

        public static string GetString(IntPtr value, JniHandleOwnership transfer)
        {
            return Jvm.Str(Jvm.Get(value));
        }

        /// <summary>
        /// Does nothing, and NewGlobalRef below returns its argument. Xamarin.Android frees and
        /// creates real JNI references in these calls.
        /// </summary>
        public static void DeleteLocalRef(IntPtr handle)
        {
        }

        public static void DeleteGlobalRef(IntPtr handle)
        {
        }

        public static IntPtr NewGlobalRef(IntPtr handle)
        {
            return handle;
        }

        public static IntPtr GetObjectClass(IntPtr handle)
        {
            return Jvm.Get(handle).Class.ClassObject.Handle;
        }

        /// <summary>
        /// A handle that maps to no object gives false, whereas JNI's IsInstanceOf returns true for
        /// a null reference.
        /// </summary>
        public static bool IsInstanceOf(IntPtr handle, IntPtr klass)
        {
            var o = Jvm.Get(handle);
            return o != null && Jvm.IsInstance(o, Jvm.ClassOf(klass));
        }

        public static string GetClassNameFromInstance(IntPtr handle)
        {
            return Jvm.Get(handle).Class.Name.Replace('/', '.');
        }

        /// <summary>
        /// The class is ignored and the id comes from name and signature alone. Nothing checks that
        /// the class declares the method, as JNI's GetMethodID does.
        /// </summary>
        public static IntPtr GetMethodID(IntPtr klass, string name, string sig)
        {
            return Jvm.MethodId(name + "." + sig);
        }

        public static unsafe void CallVoidMethod(IntPtr handle, IntPtr method)
        {
            Jvm.CallById(handle, method, null);
        }

        public static unsafe void CallVoidMethod(IntPtr handle, IntPtr method, JValue* args)
        {
            Jvm.CallById(handle, method, (JniArgumentValue*)args);
        }

        public static unsafe IntPtr CallObjectMethod(IntPtr handle, IntPtr method)
        {
            return Jvm.Ref((JObject)Jvm.CallById(handle, method, null));
        }

        public static unsafe IntPtr CallObjectMethod(IntPtr handle, IntPtr method, JValue* args)
        {
            return Jvm.Ref((JObject)Jvm.CallById(handle, method, (JniArgumentValue*)args));
        }

        public static Array GetArray(IntPtr array, JniHandleOwnership transfer, Type elementType)
        {
            var o = Jvm.Get(array);
            if (o == null)
                return null;
            var items = (JObject[])o.Value;
            var result = Array.CreateInstance(elementType, items.Length);
            for (int n = 0; n < items.Length; n++)
                result.SetValue(Jvm.ToManaged(items[n], elementType), n);
            return result;
        }

        public static IntPtr NewArray(string[] array)
        {
            if (array == null)
                return IntPtr.Zero;
            return Jvm.Ref(Jvm.Array("[Ljava/lang/String;", Array.ConvertAll(array, Jvm.Str)));
        }

        public static void CopyArray(IntPtr src, string[] dest)
        {
            var items = (JObject[])Jvm.Get(src).Value;
            for (int n = 0; n < dest.Length && n < items.Length; n++)
                dest[n] = Jvm.Str(items[n]);
        }

        public static void CopyArray(string[] src, IntPtr dest)
        {
            var items = (JObject[])Jvm.Get(dest).Value;
            for (int n = 0; n < src.Length && n < items.Length; n++)
                items[n] = Jvm.Str(src[n]);
        }

        public static IntPtr ToLocalJniHandle(IJavaObject value)
        {
            return value == null ? IntPtr.Zero : value.Handle;
        }

        public static IntPtr StartCreateInstance(string jniClassName, string signature)
        {
            return Jvm.New(jniClassName).Handle;
        }

        public static void FinishCreateInstance(IntPtr handle, string signature)
        {
            var o = Jvm.Get(handle);
            Jvm.Construct(o, o.Class, signature, new object[0]);
        }
    }

    public class XAPeerMembers : JniPeerMembers
    {
        public XAPeerMembers(string jniPeerTypeName, Type managedPeerType) : base(jniPeerTypeName, managedPeerType)
        {
        }
    }

    public class JavaList<T>
    {
        JavaList()
        {
        }

        /// <summary>
        /// Returns a managed copy, so changes to it do not reach the Java list, unlike
        /// Xamarin.Android's JavaList, which wraps the Java object. JavaDictionary below does the
        /// same.
        /// </summary>
        public static IList<T> FromJniHandle(IntPtr handle, JniHandleOwnership transfer)
        {
            var o = Jvm.Get(handle);
            if (o == null)
                return null;
            var list = new List<T>();
            foreach (var item in (List<JObject>)o.Value)
                list.Add((T)Jvm.ToManaged(item, typeof(T)));
            return list;
        }

        public static IntPtr ToLocalJniHandle(IList<T> items)
        {
            if (items == null)
                return IntPtr.Zero;
            var list = new List<JObject>();
            foreach (var item in items)
                list.Add(Jvm.ToJava(item));
            return Jvm.Ref(Jvm.List(list));
        }
    }

    public class JavaDictionary<K, V>
    {
        JavaDictionary()
        {
        }

        public static IDictionary<K, V> FromJniHandle(IntPtr handle, JniHandleOwnership transfer)
        {
            var o = Jvm.Get(handle);
            if (o == null)
                return null;
            var map = new Dictionary<K, V>();
            foreach (var pair in (List<KeyValuePair<JObject, JObject>>)o.Value)
                map[(K)Jvm.ToManaged(pair.Key, typeof(K))] = (V)Jvm.ToManaged(pair.Value, typeof(V));
            return map;
        }

        public static IntPtr ToLocalJniHandle(IDictionary<K, V> map)
        {
            if (map == null)
                return IntPtr.Zero;
            var pairs = new List<KeyValuePair<JObject, JObject>>();
            foreach (var pair in map)
                pairs.Add(new KeyValuePair<JObject, JObject>(Jvm.ToJava(pair.Key), Jvm.ToJava(pair.Value)));
            return Jvm.Ref(Jvm.Map(pairs));
        }
    }
}
