// Stand-in for Mono.Android's Android.Content and Android.OS members the bindings use.
using System;
using Android.Runtime;
using Java.Interop;

namespace Android.Content
{
    /// <summary>
    /// An application's context: the path of its APK and its data folder (native libraries go to
    /// dataDir/lib, extracted ones to dataDir/app_lib).
    /// </summary>
    [Register("android/content/Context", DoNotGenerateAcw = true)]
    public class Context : Java.Lang.Object
    {
        static readonly JniPeerMembers _members = new XAPeerMembers("android/content/Context", typeof(Context));

        protected Context(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
        {
        }

        /// <summary>
        /// Android's Context is abstract and has no public constructor taking an APK path and a
        /// data folder. This stub builds a Java-side Context from the two strings, where a real app
        /// gets its Context from the system.
        /// </summary>
        public unsafe Context(string packageCodePath, string dataDir) : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            IntPtr native_apk = JNIEnv.NewString(packageCodePath);
            IntPtr native_data = JNIEnv.NewString(dataDir);
            JniArgumentValue* __args = stackalloc JniArgumentValue[2];
            __args[0] = new JniArgumentValue(native_apk);
            __args[1] = new JniArgumentValue(native_data);
            var __r = _members.InstanceMethods.StartCreateInstance("(Ljava/lang/String;Ljava/lang/String;)V", GetType(), __args);
            SetHandle(__r.Handle, JniHandleOwnership.TransferLocalRef);
            _members.InstanceMethods.FinishCreateInstance("(Ljava/lang/String;Ljava/lang/String;)V", this, __args);
        }
    }
}

namespace Android.OS
{
    public enum ParcelableWriteFlags
    {
        None = 0,
        ReturnValue = 1
    }

    [Register("android/os/Parcelable", "", "Android.OS.IParcelableInvoker")]
    public interface IParcelable : IJavaObject
    {
        int DescribeContents();

        void WriteToParcel(Parcel dest, [GeneratedEnum] ParcelableWriteFlags flags);
    }

    [Register("android/os/Parcelable$Creator", "", "Android.OS.IParcelableCreatorInvoker")]
    public interface IParcelableCreator : IJavaObject
    {
        Java.Lang.Object CreateFromParcel(Parcel source);
    }

    [Register("android/os/Parcelable$Creator", DoNotGenerateAcw = true)]
    internal class IParcelableCreatorInvoker : Java.Lang.Object, IParcelableCreator
    {
        static readonly JniPeerMembers _members = new JniPeerMembers("android/os/Parcelable$Creator", typeof(IParcelableCreatorInvoker));

        public IParcelableCreatorInvoker(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
        {
        }

        public unsafe Java.Lang.Object CreateFromParcel(Parcel source)
        {
            JniArgumentValue* __args = stackalloc JniArgumentValue[1];
            __args[0] = new JniArgumentValue(source == null ? IntPtr.Zero : source.Handle);
            var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod("createFromParcel.(Landroid/os/Parcel;)Ljava/lang/Object;", this, __args);
            return GetObject<Java.Lang.Object>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
        }
    }

    [Register("android/os/Parcel", DoNotGenerateAcw = true)]
    public sealed class Parcel : Java.Lang.Object
    {
        static readonly JniPeerMembers _members = new XAPeerMembers("android/os/Parcel", typeof(Parcel));

        internal Parcel(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
        {
        }

        public static unsafe Parcel Obtain()
        {
            return GetObject<Parcel>(_members.StaticMethods.InvokeObjectMethod("obtain.()Landroid/os/Parcel;", null).Handle, JniHandleOwnership.TransferLocalRef);
        }

        public unsafe void SetDataPosition(int pos)
        {
            JniArgumentValue* __args = stackalloc JniArgumentValue[1];
            __args[0] = new JniArgumentValue(pos);
            _members.InstanceMethods.InvokeVirtualVoidMethod("setDataPosition.(I)V", this, __args);
        }
    }
}
