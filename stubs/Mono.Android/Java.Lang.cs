// Stand-in for Mono.Android's Java.Lang, Java.IO, Java.Nio and Java.Util.Zip peers the bindings use.
using System;
using Android.Runtime;
using Java.Interop;
using JavaSide;

namespace Java.Lang
{
    [Register("java/lang/Object", DoNotGenerateAcw = true)]
    public class Object : IJavaObject, IDisposable
    {
        static readonly JniPeerMembers _members = new XAPeerMembers("java/lang/Object", typeof(Object));

        IntPtr handle;

        public Object()
        {
            SetHandle(Jvm.New(Jvm.ClassFor(GetType(), Jvm.Class("java/lang/Object"))).Handle, JniHandleOwnership.TransferLocalRef);
        }

        public Object(IntPtr handle, JniHandleOwnership transfer)
        {
            if (handle != IntPtr.Zero)
                SetHandle(handle, transfer);
        }

        public IntPtr Handle => handle;

        public virtual JniPeerMembers JniPeerMembers => _members;

        protected virtual IntPtr ThresholdClass => _members.JniPeerType.PeerReference.Handle;

        protected virtual Type ThresholdType => typeof(Object);

        /// <summary>
        /// The transfer argument is ignored in this stub; Mono.Android uses it to decide whether
        /// the incoming local reference is released once its own reference is made.
        /// </summary>
        protected void SetHandle(IntPtr value, JniHandleOwnership transfer)
        {
            handle = value;
            Jvm.Bind(value, this);
        }

        /// <summary>
        /// Transfer is ignored here as well, so no reference is ever released, unlike Mono.Android.
        /// </summary>
        public static T GetObject<T>(IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject
        {
            return (T)Jvm.Peer(Jvm.Get(handle), typeof(T));
        }

        public static T GetObject<T>(IntPtr jnienv, IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject
        {
            return GetObject<T>(handle, transfer);
        }

        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Disposing releases nothing in this stub; in Mono.Android it frees the peer's reference
        /// to the Java object.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
        }
    }

    [Register("java/lang/Class", DoNotGenerateAcw = true)]
    public sealed class Class : Object
    {
        internal Class(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
        {
        }

        public static Class FromType(Type type)
        {
            return GetObject<Class>(Jvm.ClassFor(type, Jvm.Class("java/lang/Object")).ClassObject.Handle, JniHandleOwnership.DoNotTransfer);
        }
    }

    /// <summary>
    /// Unlike Mono.Android, where Java.Lang.Throwable derives from System.Exception, this Throwable
    /// derives from Java.Lang.Object and cannot itself be thrown.
    /// </summary>
    [Register("java/lang/Throwable", DoNotGenerateAcw = true)]
    public class Throwable : Object
    {
        static readonly JniPeerMembers _members = new XAPeerMembers("java/lang/Throwable", typeof(Throwable));

        protected Throwable(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
        {
        }

        public virtual unsafe string Message
        {
            get { return JNIEnv.GetString(_members.InstanceMethods.InvokeVirtualObjectMethod("getMessage.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef); }
        }
    }

    [Register("java/lang/Exception", DoNotGenerateAcw = true)]
    public class Exception : Throwable
    {
        protected Exception(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
        {
        }
    }

    [Register("java/lang/RuntimeException", DoNotGenerateAcw = true)]
    public class RuntimeException : Exception
    {
        protected RuntimeException(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
        {
        }
    }

    [Register("java/lang/Enum", DoNotGenerateAcw = true)]
    public abstract class Enum : Object
    {
        static readonly JniPeerMembers _members = new XAPeerMembers("java/lang/Enum", typeof(Enum));

        protected Enum(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
        {
        }

        public unsafe string Name()
        {
            return JNIEnv.GetString(_members.InstanceMethods.InvokeVirtualObjectMethod("name.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
        }
    }
}

namespace Java.Lang.Annotation
{
    [Register("java/lang/annotation/Annotation", "", "")]
    public interface IAnnotation : IJavaObject
    {
    }
}

namespace Java.IO
{
    [Register("java/io/File", DoNotGenerateAcw = true)]
    public class File : Java.Lang.Object
    {
        static readonly JniPeerMembers _members = new XAPeerMembers("java/io/File", typeof(File));

        protected File(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
        {
        }

        public unsafe File(string pathname) : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            IntPtr native_pathname = JNIEnv.NewString(pathname);
            JniArgumentValue* __args = stackalloc JniArgumentValue[1];
            __args[0] = new JniArgumentValue(native_pathname);
            var __r = _members.InstanceMethods.StartCreateInstance("(Ljava/lang/String;)V", GetType(), __args);
            SetHandle(__r.Handle, JniHandleOwnership.TransferLocalRef);
            _members.InstanceMethods.FinishCreateInstance("(Ljava/lang/String;)V", this, __args);
        }
    }

    [Register("java/io/Closeable", "", "")]
    public interface ICloseable : IJavaObject
    {
        void Close();
    }
}

namespace Java.Nio
{
    [Register("java/nio/ByteBuffer", DoNotGenerateAcw = true)]
    public class ByteBuffer : Java.Lang.Object
    {
        protected ByteBuffer(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
        {
        }
    }
}

namespace Java.Util.Zip
{
    [Register("java/util/zip/ZipEntry", DoNotGenerateAcw = true)]
    public class ZipEntry : Java.Lang.Object
    {
        protected ZipEntry(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
        {
        }
    }

    [Register("java/util/zip/ZipFile", DoNotGenerateAcw = true)]
    public class ZipFile : Java.Lang.Object
    {
        protected ZipFile(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
        {
        }
    }
}
