/*
 * Wraps the Java CancelledCallInvite class, a Parcelable that carries three strings (call SID,
 * from and to) read through Java getters, plus the Parcelable pair DescribeContents and
 * WriteToParcel. Calls from C# into Java go through the static _members table, which looks methods
 * up by "name.signature" id. The n_ methods carry calls the other way, when Java invokes these
 * methods on an object backed by a managed subclass. Each n_ method is reached through a delegate
 * built once and kept in a cb_ field. Creator exposes the Java CREATOR static field, which Android
 * uses to rebuild instances from a Parcel.
 */
using Android.Runtime;
using Java.Interop;
using System;


namespace TwilioVoice {
	[global::Android.Runtime.Register ("com/twilio/voice/CancelledCallInvite", DoNotGenerateAcw=true)]
	public class CancelledCallInvite : global::Java.Lang.Object, global::Android.OS.IParcelable {
		/// <summary>
		/// Cached callback delegates, one per overridable member. Each is null until its
		/// Get...Handler method first runs.
		/// </summary>
		static Delegate? cb_getCallSid;
		static Delegate? cb_getFrom;
		static Delegate? cb_getTo;
		static Delegate? cb_describeContents;
		static Delegate? cb_writeToParcel_Landroid_os_Parcel_I;
		/// <summary>
		/// Reads the static CREATOR field afresh on every access and wraps it, taking over the
		/// returned local reference. Nothing is cached here.
		/// </summary>
		[global::Android.Runtime.Register ("CREATOR")]
		public static global::Android.OS.IParcelableCreator? Creator => global::Java.Lang.Object.GetObject<global::Android.OS.IParcelableCreator> (_members.StaticFields.GetObjectValue ("CREATOR.Landroid/os/Parcelable$Creator;").Handle, JniHandleOwnership.TransferLocalRef);

		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Method and field table for the Java CancelledCallInvite class, shared by every instance.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/twilio/voice/CancelledCallInvite", typeof (CancelledCallInvite));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java object. The transfer value decides whether the wrapper takes over
		/// the reference.
		/// </summary>
		protected CancelledCallInvite (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Builds the getCallSid callback delegate the first time the runtime asks for it, then
		/// returns the cached one.
		/// </summary>
		static Delegate GetGetCallSidHandler ()
		{
			if (cb_getCallSid == null)
				cb_getCallSid = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetCallSid);
			return cb_getCallSid;
		}

		static IntPtr n_GetCallSid (IntPtr jnienv, IntPtr native__this)
		{
			// The managed peer is found without taking over Java's reference. Reading CallSid
			// dispatches virtually, so a subclass override supplies the value, which is returned
			// as a new Java string.
			global::TwilioVoice.CancelledCallInvite __this = global::Java.Lang.Object.GetObject<global::TwilioVoice.CancelledCallInvite> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.NewString (__this.CallSid);
		}

		public virtual unsafe string CallSid {
			[Register ("getCallSid", "()Ljava/lang/String;", "GetGetCallSidHandler")]
			get {
				const string __id = "getCallSid.()Ljava/lang/String;";
				// Looks up getCallSid by its "name.signature" id. For a managed subclass the call
				// goes to Java non-virtually, so an override calling base does not recurse.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// Converts the Java string to a managed string and deletes the local reference
				// because of TransferLocalRef.
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate GetGetFromHandler ()
		{
			if (cb_getFrom == null)
				cb_getFrom = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetFrom);
			return cb_getFrom;
		}

		static IntPtr n_GetFrom (IntPtr jnienv, IntPtr native__this)
		{
			global::TwilioVoice.CancelledCallInvite __this = global::Java.Lang.Object.GetObject<global::TwilioVoice.CancelledCallInvite> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.NewString (__this.From);
		}

		/// <summary>
		/// From and To follow the same pattern as CallSid. Each has a getter that calls Java and
		/// converts the string, and an n_ callback that returns the override's value to Java.
		/// </summary>
		public virtual unsafe string From {
			[Register ("getFrom", "()Ljava/lang/String;", "GetGetFromHandler")]
			get {
				const string __id = "getFrom.()Ljava/lang/String;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate GetGetToHandler ()
		{
			if (cb_getTo == null)
				cb_getTo = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetTo);
			return cb_getTo;
		}

		static IntPtr n_GetTo (IntPtr jnienv, IntPtr native__this)
		{
			global::TwilioVoice.CancelledCallInvite __this = global::Java.Lang.Object.GetObject<global::TwilioVoice.CancelledCallInvite> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.NewString (__this.To);
		}

		public virtual unsafe string To {
			[Register ("getTo", "()Ljava/lang/String;", "GetGetToHandler")]
			get {
				const string __id = "getTo.()Ljava/lang/String;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// This delegate's type ends in int, not IntPtr, because describeContents returns a Java
		/// int rather than an object reference.
		/// </summary>
		static Delegate GetDescribeContentsHandler ()
		{
			if (cb_describeContents == null)
				cb_describeContents = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_DescribeContents);
			return cb_describeContents;
		}

		static int n_DescribeContents (IntPtr jnienv, IntPtr native__this)
		{
			global::TwilioVoice.CancelledCallInvite __this = global::Java.Lang.Object.GetObject<global::TwilioVoice.CancelledCallInvite> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// The int from the override goes straight back to Java; no reference is created.
			return __this.DescribeContents ();
		}

		[Register ("describeContents", "()I", "GetDescribeContentsHandler")]
		public virtual unsafe int DescribeContents ()
		{
			const string __id = "describeContents.()I";
			// InvokeVirtualInt32Method returns the Java int directly, so there is no local
			// reference to release.
			var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
			return __rm;
		}

		/// <summary>
		/// Builds, on first request, the delegate for writeToParcel, which takes a Parcel reference
		/// and an int flags value and returns nothing.
		/// </summary>
		static Delegate GetWriteToParcel_Landroid_os_Parcel_IHandler ()
		{
			if (cb_writeToParcel_Landroid_os_Parcel_I == null)
				cb_writeToParcel_Landroid_os_Parcel_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, int>) n_WriteToParcel_Landroid_os_Parcel_I);
			return cb_writeToParcel_Landroid_os_Parcel_I;
		}

		static void n_WriteToParcel_Landroid_os_Parcel_I (IntPtr jnienv, IntPtr native__this, IntPtr native_dest, int native_flags)
		{
			global::TwilioVoice.CancelledCallInvite __this = global::Java.Lang.Object.GetObject<global::TwilioVoice.CancelledCallInvite> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// The Parcel is wrapped without taking over the reference, because the reference
			// belongs to the Java caller.
			global::Android.OS.Parcel? dest = global::Java.Lang.Object.GetObject<global::Android.OS.Parcel> (native_dest, JniHandleOwnership.DoNotTransfer);
			// The raw Java int is cast to ParcelableWriteFlags. Bits with no named enum member
			// keep their value.
			global::Android.OS.ParcelableWriteFlags flags = (global::Android.OS.ParcelableWriteFlags) native_flags;
			__this.WriteToParcel (dest!, flags);
		}

		[Register ("writeToParcel", "(Landroid/os/Parcel;I)V", "GetWriteToParcel_Landroid_os_Parcel_IHandler")]
		public virtual unsafe void WriteToParcel (global::Android.OS.Parcel dest, [global::Android.Runtime.GeneratedEnum] global::Android.OS.ParcelableWriteFlags flags)
		{
			const string __id = "writeToParcel.(Landroid/os/Parcel;I)V";
			// Two argument slots on the stack: the Parcel handle, then the flags as an int.
			JniArgumentValue* __args = stackalloc JniArgumentValue [2];
			// A null dest is passed to Java as a null reference (IntPtr.Zero) instead of failing
			// here.
			__args [0] = new JniArgumentValue (dest == null ? IntPtr.Zero : ((global::Java.Lang.Object) dest).Handle);
			__args [1] = new JniArgumentValue ((int) flags);
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			// Keeps the dest wrapper reachable until the Java call returns, so its handle cannot
			// be released while Java is still writing to it.
			GC.KeepAlive (dest);
		}
	}
}
