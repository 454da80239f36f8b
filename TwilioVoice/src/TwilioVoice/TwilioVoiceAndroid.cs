/*
 * Binds managed types to Java classes of a voice library through JNI. Each class keeps one static
 * JniPeerMembers table named after its Java class, and each member forwards to a Java method
 * looked up by a "name.(signature)" key. Arguments are packed into a stack-allocated
 * JniArgumentValue array. Strings become JNI local references that are deleted in finally blocks,
 * and returned Java objects are wrapped with TransferLocalRef so the wrapper takes over the local
 * reference. The two invoker classes let managed code call the abstract members of Java instances,
 * and Logger wraps a Java logger with level queries and per-level logging calls.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace TwilioVoice
{
	/// <summary>
	/// DoNotGenerateAcw=true binds this type to the existing Java class, so no Java callable
	/// wrapper is produced for it. This concrete subclass is what runs the abstract InternalCall
	/// members on a Java instance.
	/// </summary>
	[global::Android.Runtime.Register("com/twilio/voice/InternalCall", DoNotGenerateAcw=true)]
	internal class InternalCallInvoker : InternalCall {
		/// <summary>
		/// Wraps an already existing Java object handle; transfer tells the base class whether to
		/// copy, take over or leave that reference.
		/// </summary>
		public InternalCallInvoker(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
		{
		}

		/// <summary>
		/// Returning the class's own table makes every JNI lookup from the base class resolve
		/// against the Java InternalCall class.
		/// </summary>
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		public override unsafe bool IsMuted {
			[global::Android.Runtime.Register ("isMuted", "()Z", "GetIsMutedHandler")]
			get {
				// The abstract invoke makes a virtual JNI call, so the Java subclass's isMuted
				// runs; null means the method takes no arguments.
				return _members.InstanceMethods.InvokeAbstractBooleanMethod ("isMuted.()Z", this, null);
			}
		}

		public override unsafe string Sid {
			[global::Android.Runtime.Register ("getSid", "()Ljava/lang/String;", "GetGetSidHandler")]
			get {
				// The returned local reference is converted to a managed string, and
				// TransferLocalRef makes the conversion release that reference afterwards.
				return global::Android.Runtime.JNIEnv.GetString (_members.InstanceMethods.InvokeAbstractObjectMethod ("getSid.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		[global::Android.Runtime.Register ("disconnect", "()V", "GetDisconnectHandler")]
		public override unsafe void Disconnect ()
		{
			_members.InstanceMethods.InvokeAbstractVoidMethod ("disconnect.()V", this, null);
		}

		[global::Android.Runtime.Register ("getState", "()Lcom/twilio/voice/Call$State;", "GetGetStateHandler")]
		public override unsafe Call.State GetState ()
		{
			// GetObject wraps the returned Java enum constant as a Call.State peer and takes
			// ownership of the local reference.
			return global::Java.Lang.Object.GetObject<Call.State> (_members.InstanceMethods.InvokeAbstractObjectMethod ("getState.()Lcom/twilio/voice/Call$State;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
		}

		[global::Android.Runtime.Register ("mute", "(Z)V", "GetMute_ZHandler")]
		public override unsafe void Mute (bool p0)
		{
			// A one-slot argument buffer on the stack needs no heap allocation or freeing; the
			// bool is passed as a JNI boolean.
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (p0);
			_members.InstanceMethods.InvokeAbstractVoidMethod ("mute.(Z)V", this, __args);
		}

		[global::Android.Runtime.Register ("sendDigits", "(Ljava/lang/String;)V", "GetSendDigits_Ljava_lang_String_Handler")]
		public override unsafe void SendDigits (string p0)
		{
			// NewString creates a Java string local reference. The finally block deletes it even
			// if the Java call throws, so repeated calls do not fill the JNI local reference
			// table.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				_members.InstanceMethods.InvokeAbstractVoidMethod ("sendDigits.(Ljava/lang/String;)V", this, __args);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		/// <summary>
		/// One table is shared by all instances; it resolves the Java class and method IDs by name
		/// and signature and caches them for later calls.
		/// </summary>
		internal static readonly global::Java.Interop.JniPeerMembers _members = new global::Java.Interop.JniPeerMembers ("com/twilio/voice/InternalCall", typeof (InternalCallInvoker));
	}

	/// <summary>
	/// Supplies only the peer plumbing; it adds no members of its own.
	/// </summary>
	[global::Android.Runtime.Register ("com/twilio/voice/LocalTrackStats", DoNotGenerateAcw=true)]
	internal class LocalTrackStatsInvoker : LocalTrackStats {
		public LocalTrackStatsInvoker (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer)
		{
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		internal static readonly global::Java.Interop.JniPeerMembers _members = new global::Java.Interop.JniPeerMembers ("com/twilio/voice/LocalTrackStats", typeof (LocalTrackStatsInvoker));
	}

	[global::Android.Runtime.Register ("com/twilio/voice/Logger", DoNotGenerateAcw = true)]
	public sealed class Logger : global::Java.Lang.Object {
		/// <summary>
		/// Mirrors the Java INHERIT constant so managed callers can pass the same level value.
		/// </summary>
		[global::Android.Runtime.Register ("INHERIT")]
		public const int Inherit = (int) 8;

		/// <summary>
		/// Raw JNI handle of the Java Logger class, read from the shared table on each access.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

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
		/// Internal, so callers obtain instances through GetLogger or by wrapping an existing
		/// handle.
		/// </summary>
		internal Logger (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		public unsafe bool IsDebugEnabled {
			[global::Android.Runtime.Register ("isDebugEnabled", "()Z", "GetIsDebugEnabledHandler")]
			get {
				// Each level query makes a new JNI call; the result is not cached on the managed
				// side.
				return _members.InstanceMethods.InvokeAbstractBooleanMethod ("isDebugEnabled.()Z", this, null);
			}
		}

		public unsafe bool IsErrorEnabled {
			[global::Android.Runtime.Register ("isErrorEnabled", "()Z", "GetIsErrorEnabledHandler")]
			get {
				return _members.InstanceMethods.InvokeAbstractBooleanMethod ("isErrorEnabled.()Z", this, null);
			}
		}

		public unsafe bool IsInfoEnabled {
			[global::Android.Runtime.Register ("isInfoEnabled", "()Z", "GetIsInfoEnabledHandler")]
			get {
				return _members.InstanceMethods.InvokeAbstractBooleanMethod ("isInfoEnabled.()Z", this, null);
			}
		}

		public unsafe bool IsVerboseEnabled {
			[global::Android.Runtime.Register ("isVerboseEnabled", "()Z", "GetIsVerboseEnabledHandler")]
			get {
				return _members.InstanceMethods.InvokeAbstractBooleanMethod ("isVerboseEnabled.()Z", this, null);
			}
		}

		public unsafe bool IsWarnEnabled {
			[global::Android.Runtime.Register ("isWarnEnabled", "()Z", "GetIsWarnEnabledHandler")]
			get {
				return _members.InstanceMethods.InvokeAbstractBooleanMethod ("isWarnEnabled.()Z", this, null);
			}
		}

		[global::Android.Runtime.Register ("d", "(Ljava/lang/String;)V", "")]
		public unsafe void D (string msg)
		{
			// Every logging overload follows the same pattern: convert msg to a Java local
			// reference, call the Java method of the same letter, and delete the reference in
			// finally.
			IntPtr native_msg = JNIEnv.NewString (msg);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_msg);
				_members.InstanceMethods.InvokeAbstractVoidMethod ("d.(Ljava/lang/String;)V", this, __args);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_msg);
			}
		}

		[global::Android.Runtime.Register ("d", "(Ljava/lang/String;Ljava/lang/Throwable;)V", "")]
		public unsafe void D (string msg, global::Java.Lang.Throwable t)
		{
			IntPtr native_msg = JNIEnv.NewString (msg);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_msg);
				// A null throwable is passed as IntPtr.Zero, which is Java null; otherwise the
				// wrapper's handle is passed without creating a new reference.
				__args [1] = new JniArgumentValue (t == null ? IntPtr.Zero : ((global::Java.Lang.Object) t).Handle);
				_members.InstanceMethods.InvokeAbstractVoidMethod ("d.(Ljava/lang/String;Ljava/lang/Throwable;)V", this, __args);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_msg);
				// KeepAlive holds the throwable's managed wrapper until after the JNI call, so its
				// handle cannot be released while Java is still using it.
				GC.KeepAlive (t);
			}
		}

		[global::Android.Runtime.Register ("e", "(Ljava/lang/String;)V", "")]
		public unsafe void E (string msg)
		{
			IntPtr native_msg = JNIEnv.NewString (msg);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_msg);
				_members.InstanceMethods.InvokeAbstractVoidMethod ("e.(Ljava/lang/String;)V", this, __args);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_msg);
			}
		}

		[global::Android.Runtime.Register ("e", "(Ljava/lang/String;Ljava/lang/Throwable;)V", "")]
		public unsafe void E (string msg, global::Java.Lang.Throwable t)
		{
			IntPtr native_msg = JNIEnv.NewString (msg);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_msg);
				__args [1] = new JniArgumentValue (t == null ? IntPtr.Zero : ((global::Java.Lang.Object) t).Handle);
				_members.InstanceMethods.InvokeAbstractVoidMethod ("e.(Ljava/lang/String;Ljava/lang/Throwable;)V", this, __args);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_msg);
				GC.KeepAlive (t);
			}
		}

		[global::Android.Runtime.Register ("getLogger", "(Ljava/lang/Class;)Lcom/twilio/voice/Logger;", "")]
		public static unsafe Logger GetLogger (global::Java.Lang.Class cls)
		{
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			// A null class is passed to Java as null.
			__args [0] = new JniArgumentValue ((cls == null) ? IntPtr.Zero : ((global::Java.Lang.Object) cls).Handle);
			// A static call needs no instance and goes through StaticMethods instead of the
			// virtual instance path.
			var __rm = _members.StaticMethods.InvokeObjectMethod ("getLogger.(Ljava/lang/Class;)Lcom/twilio/voice/Logger;", __args);
			// The returned logger reference is wrapped as a managed Logger, and ownership of the
			// local reference moves to the wrapper.
			Logger __retval = global::Java.Lang.Object.GetObject<Logger> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			// Keeps cls reachable until the call and the wrapping have both finished.
			GC.KeepAlive (cls);
			return __retval;
		}

		[global::Android.Runtime.Register ("i", "(Ljava/lang/String;)V", "")]
		public unsafe void I (string msg)
		{
			IntPtr native_msg = JNIEnv.NewString (msg);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_msg);
				_members.InstanceMethods.InvokeAbstractVoidMethod ("i.(Ljava/lang/String;)V", this, __args);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_msg);
			}
		}

		[global::Android.Runtime.Register ("i", "(Ljava/lang/String;Ljava/lang/Throwable;)V", "")]
		public unsafe void I (string msg, global::Java.Lang.Throwable t)
		{
			IntPtr native_msg = JNIEnv.NewString (msg);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_msg);
				__args [1] = new JniArgumentValue (t == null ? IntPtr.Zero : ((global::Java.Lang.Object) t).Handle);
				_members.InstanceMethods.InvokeAbstractVoidMethod ("i.(Ljava/lang/String;Ljava/lang/Throwable;)V", this, __args);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_msg);
				GC.KeepAlive (t);
			}
		}

		/// <summary>
		/// Static, so it reads and writes a level held by the Java Logger class, not by one
		/// instance; SetLevel is the per-instance counterpart.
		/// </summary>
		public static unsafe int LogLevel {
			[global::Android.Runtime.Register ("getLogLevel", "()I", "GetGetLogLevelHandler")]
			get {
				return _members.StaticMethods.InvokeInt32Method ("getLogLevel.()I", null);
			}
			[global::Android.Runtime.Register ("setLogLevel", "(I)V", "GetSetLogLevel_IHandler")]
			set {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// The int is passed through unchanged; any range checking is left to the Java
				// side.
				__args [0] = new JniArgumentValue (value);
				_members.StaticMethods.InvokeVoidMethod ("setLogLevel.(I)V", __args);
			}
		}

		[global::Android.Runtime.Register ("setLevel", "(I)V", "")]
		public unsafe void SetLevel (int level)
		{
			// Sets the level on this one Java logger instance through a virtual call.
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (level);
			_members.InstanceMethods.InvokeAbstractVoidMethod ("setLevel.(I)V", this, __args);
		}

		[global::Android.Runtime.Register ("v", "(Ljava/lang/String;)V", "")]
		public unsafe void V (string msg)
		{
			// Same reference handling as D and E; only the Java method key differs.
			IntPtr native_msg = JNIEnv.NewString (msg);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_msg);
				_members.InstanceMethods.InvokeAbstractVoidMethod ("v.(Ljava/lang/String;)V", this, __args);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_msg);
			}
		}

		[global::Android.Runtime.Register ("v", "(Ljava/lang/String;Ljava/lang/Throwable;)V", "")]
		public unsafe void V (string msg, global::Java.Lang.Throwable t)
		{
			IntPtr native_msg = JNIEnv.NewString (msg);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_msg);
				// Same null handling for the throwable as the other two-argument overloads.
				__args [1] = new JniArgumentValue (t == null ? IntPtr.Zero : ((global::Java.Lang.Object) t).Handle);
				_members.InstanceMethods.InvokeAbstractVoidMethod ("v.(Ljava/lang/String;Ljava/lang/Throwable;)V", this, __args);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_msg);
				GC.KeepAlive (t);
			}
		}

		[global::Android.Runtime.Register ("w", "(Ljava/lang/String;)V", "")]
		public unsafe void W (string msg)
		{
			// Single-argument overload for w, with the same create-then-delete string reference
			// handling.
			IntPtr native_msg = JNIEnv.NewString (msg);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_msg);
				_members.InstanceMethods.InvokeAbstractVoidMethod ("w.(Ljava/lang/String;)V", this, __args);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_msg);
			}
		}

		[global::Android.Runtime.Register ("w", "(Ljava/lang/String;Ljava/lang/Throwable;)V", "")]
		public unsafe void W (string msg, global::Java.Lang.Throwable t)
		{
			IntPtr native_msg = JNIEnv.NewString (msg);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_msg);
				__args [1] = new JniArgumentValue (t == null ? IntPtr.Zero : ((global::Java.Lang.Object) t).Handle);
				_members.InstanceMethods.InvokeAbstractVoidMethod ("w.(Ljava/lang/String;Ljava/lang/Throwable;)V", this, __args);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_msg);
				// As in the other overloads, the throwable wrapper is kept alive until Java has
				// returned.
				GC.KeepAlive (t);
			}
		}

		/// <summary>
		/// Built as XAPeerMembers, the Android runtime's subclass of JniPeerMembers, rather than
		/// the base type used by the invokers; it still caches the class and method IDs for all
		/// Logger calls.
		/// </summary>
		internal static readonly global::Java.Interop.JniPeerMembers _members = new XAPeerMembers ("com/twilio/voice/Logger", typeof (Logger));
	}
}
