/*
 * Binds the Java class tvo/webrtc/audio/LegacyAudioDeviceModule so managed code can drive it
 * through IAudioDeviceModule. Calls run in two directions. The public members call into Java
 * through the shared _members table, naming each Java method by its name and JNI signature. The
 * static n_ methods are entry points that Java reaches when it calls a bound method; each finds
 * the managed peer and calls the matching public member. The Get...Handler methods, named in the
 * Register attributes, build and cache those entry-point delegates.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Tvo.Webrtc.Audio
{
	// Metadata.xml XPath class reference: path="/api/package[@name='tvo.webrtc.audio']/class[@name='LegacyAudioDeviceModule']"
	[global::Android.Runtime.Register ("tvo/webrtc/audio/LegacyAudioDeviceModule", DoNotGenerateAcw=true)]
	[global::System.Obsolete ("This class is obsoleted in this android platform")]
	public class LegacyAudioDeviceModule : global::Java.Lang.Object, global::Tvo.Webrtc.Audio.IAudioDeviceModule {


		// Metadata.xml XPath method reference: path="/api/package[@name='tvo.webrtc.audio']/class[@name='LegacyAudioDeviceModule']/method[@name='getNativeAudioDeviceModulePointer' and count(parameter)=0]"
		public virtual unsafe long NativeAudioDeviceModulePointer {
			[global::Android.Runtime.Register ("getNativeAudioDeviceModulePointer", "()J", "GetGetNativeAudioDeviceModulePointerHandler")]
			get {
				// The id is the Java method name, a dot, and its JNI signature; ()J means no
				// arguments and a long result, which is returned unchanged.
				const string __id = "getNativeAudioDeviceModulePointer.()J";

			var __rm = _members.InstanceMethods.InvokeVirtualInt64Method (__id, this, null);
			return __rm;
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='tvo.webrtc.audio']/class[@name='LegacyAudioDeviceModule']/method[@name='release' and count(parameter)=0]"
		[global::Android.Runtime.Register ("release", "()V", "GetReleaseHandler")]
		public virtual unsafe void Release ()
		{
			const string __id = "release.()V";

			// Null stands for the argument list because release takes none.
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='tvo.webrtc.audio']/class[@name='LegacyAudioDeviceModule']/method[@name='setMicrophoneMute' and count(parameter)=1 and parameter[1][@type='boolean']]"
		[global::Android.Runtime.Register ("setMicrophoneMute", "(Z)V", "GetSetMicrophoneMute_ZHandler")]
		public virtual unsafe void SetMicrophoneMute (bool mute)
		{
			const string __id = "setMicrophoneMute.(Z)V";

			// One JniArgumentValue on the stack for each Java parameter; (Z)V means one boolean
			// and no result, and the buffer only has to last for this synchronous call.
			var __args = stackalloc global::Java.Interop.JniArgumentValue [1];
			__args [0] = new global::Java.Interop.JniArgumentValue (mute);
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='tvo.webrtc.audio']/class[@name='LegacyAudioDeviceModule']/method[@name='setSpeakerMute' and count(parameter)=1 and parameter[1][@type='boolean']]"
		[global::Android.Runtime.Register ("setSpeakerMute", "(Z)V", "GetSetSpeakerMute_ZHandler")]
		public virtual unsafe void SetSpeakerMute (bool mute)
		{
			const string __id = "setSpeakerMute.(Z)V";

			// Same pattern as SetMicrophoneMute: the single boolean is packed on the stack for the
			// (Z)V call.
			var __args = stackalloc global::Java.Interop.JniArgumentValue [1];
			__args [0] = new global::Java.Interop.JniArgumentValue (mute);
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='tvo.webrtc.audio']/class[@name='LegacyAudioDeviceModule']/method[@name='Create' and count(parameter)=0]"
		[global::Android.Runtime.Register ("Create", "()Ltvo/webrtc/audio/AudioDeviceModule;", "")]
		public static unsafe global::Tvo.Webrtc.Audio.IAudioDeviceModule Create ()
		{
			const string __id = "Create.()Ltvo/webrtc/audio/AudioDeviceModule;";
			try {

				// Invokes the static Java factory, whose result comes back as a new JNI local
				// reference.
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
				// TransferLocalRef gives that local reference to the returned wrapper, which takes
				// it over.
				return global::Java.Lang.Object.GetObject<global::Tvo.Webrtc.Audio.IAudioDeviceModule> (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}

		/// <summary>
		/// The runtime reaches this through the name in the getter's Register attribute; the
		/// delegate is built once, stored in a static field, and reused by later requests.
		/// </summary>
		static Delegate GetGetNativeAudioDeviceModulePointerHandler ()
		{
			if (cb_getNativeAudioDeviceModulePointer == null)
				cb_getNativeAudioDeviceModulePointer = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, long>) n_GetNativeAudioDeviceModulePointer);
			return cb_getNativeAudioDeviceModulePointer;
		}

		/// <summary>
		/// Runs when Java calls getNativeAudioDeviceModulePointer on an object that has a managed
		/// peer; native__this is that Java object's reference.
		/// </summary>
		static long n_GetNativeAudioDeviceModulePointer (IntPtr jnienv, IntPtr native__this)
		{
			// DoNotTransfer because the reference belongs to the Java caller; the peer is found or
			// wrapped without taking ownership, and the virtual property then runs any managed
			// override.
			global::Tvo.Webrtc.Audio.LegacyAudioDeviceModule __this = global::Java.Lang.Object.GetObject<global::Tvo.Webrtc.Audio.LegacyAudioDeviceModule> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.NativeAudioDeviceModulePointer;
		}

		static Delegate GetReleaseHandler ()
		{
			if (cb_release == null)
				cb_release = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_Release);
			return cb_release;
		}

		static void n_Release (IntPtr jnienv, IntPtr native__this)
		{
			// As in n_GetNativeAudioDeviceModulePointer, the caller keeps the reference and the
			// call goes through the virtual member.
			global::Tvo.Webrtc.Audio.LegacyAudioDeviceModule __this = global::Java.Lang.Object.GetObject<global::Tvo.Webrtc.Audio.LegacyAudioDeviceModule> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.Release ();
		}

		static Delegate GetSetMicrophoneMute_ZHandler ()
		{
			if (cb_setMicrophoneMute_Z == null)
				cb_setMicrophoneMute_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, bool>) n_SetMicrophoneMute_Z);
			return cb_setMicrophoneMute_Z;
		}

		static void n_SetMicrophoneMute_Z (IntPtr jnienv, IntPtr native__this, bool mute)
		{
			// The boolean arrives already converted from JNI and is passed straight on.
			global::Tvo.Webrtc.Audio.LegacyAudioDeviceModule __this = global::Java.Lang.Object.GetObject<global::Tvo.Webrtc.Audio.LegacyAudioDeviceModule> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.SetMicrophoneMute (mute);
		}

		static Delegate GetSetSpeakerMute_ZHandler ()
		{
			if (cb_setSpeakerMute_Z == null)
				cb_setSpeakerMute_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, bool>) n_SetSpeakerMute_Z);
			return cb_setSpeakerMute_Z;
		}

		static void n_SetSpeakerMute_Z (IntPtr jnienv, IntPtr native__this, bool mute)
		{
			// Same lookup as the other entry points, then forwards the mute flag.
			global::Tvo.Webrtc.Audio.LegacyAudioDeviceModule __this = global::Java.Lang.Object.GetObject<global::Tvo.Webrtc.Audio.LegacyAudioDeviceModule> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.SetSpeakerMute (mute);
		}

		/// <summary>
		/// One table for this bound class, keyed by its Java class name; every call above uses it
		/// to resolve method ids, and new hides the base class's table.
		/// </summary>
		internal static new readonly global::Java.Interop.JniPeerMembers _members = new XAPeerMembers ("tvo/webrtc/audio/LegacyAudioDeviceModule", typeof (LegacyAudioDeviceModule));

		/// <summary>
		/// Returning this class's table makes inherited Java.Lang.Object members work against
		/// tvo/webrtc/audio/LegacyAudioDeviceModule.
		/// </summary>
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		internal static IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// ThresholdClass and ThresholdType report the Java class and the managed type this binding
		/// covers.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Cached entry-point delegates, one for each bound method, filled on first request by the
		/// matching Get...Handler.
		/// </summary>
		static Delegate cb_getNativeAudioDeviceModulePointer;
		static Delegate cb_release;
		static Delegate cb_setMicrophoneMute_Z;
		static Delegate cb_setSpeakerMute_Z;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='tvo.webrtc.audio']/class[@name='LegacyAudioDeviceModule']/constructor[@name='LegacyAudioDeviceModule' and count(parameter)=0]"
		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe LegacyAudioDeviceModule () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero handle means this peer is already tied to a Java object, so no second
			// Java instance is created.
			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
					return;

				// Start creates the Java instance for the runtime type of this object, SetHandle
				// takes over its local reference, and Finish completes construction with the ()V
				// constructor; the handle has to be set between the two calls.
				var __r = _members.InstanceMethods.StartCreateInstance ("()V", this.GetType (), null);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}

		/// <summary>
		/// Wraps an existing Java object; transfer says whether this wrapper takes over
		/// javaReference or leaves it with the caller.
		/// </summary>
		protected LegacyAudioDeviceModule (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}
}
