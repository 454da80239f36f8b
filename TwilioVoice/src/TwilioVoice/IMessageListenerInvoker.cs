/*
 * Wraps an existing Java object that implements com/twilio/voice/MessageListener so managed code
 * can call it. The constructor checks the handle's type and keeps a global reference to the
 * object's class. Each interface method looks up its Java method ID on first use, caches it per
 * instance and calls it through JNI with one argument. In the other direction, the static n_
 * methods receive calls from Java, resolve the raw handles into managed objects and forward them
 * to the IMessageListener implementation; their delegates are built once and cached. Dispose
 * releases the class reference.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace TwilioVoice
{
	[global::Android.Runtime.Register("com/twilio/voice/MessageListener", DoNotGenerateAcw = true)]
	internal class IMessageListenerInvoker : global::Java.Lang.Object, global::TwilioVoice.IMessageListener
	{
		/// <summary>
		/// Handle of the interface class held by _members; Validate tests incoming objects against
		/// it.
		/// </summary>
		static IntPtr java_class_ref => _members.JniPeerType.PeerReference.Handle;

		public override JniPeerMembers JniPeerMembers => _members;

		/// <summary>
		/// The object's own class, captured in the constructor, is reported as the threshold class
		/// rather than the interface class.
		/// </summary>
		protected override IntPtr ThresholdClass => class_ref;

		protected override Type ThresholdType => _members.ManagedPeerType;

		IntPtr class_ref;

		/// <summary>
		/// Returns the managed IMessageListener for a raw handle; transfer states whether the
		/// wrapper takes over the reference.
		/// </summary>
		public static global::TwilioVoice.IMessageListener? GetObject(IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<global::TwilioVoice.IMessageListener>(handle, transfer);
		}

		/// <summary>
		/// Runs before the base constructor receives the handle, so an object that is not a
		/// MessageListener fails with an InvalidCastException naming its actual Java class instead
		/// of producing a wrapper.
		/// </summary>
		static IntPtr Validate(IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf(handle, java_class_ref))
				throw new InvalidCastException(
					string.Format("Unable to convert instance of type '{0}' to type '{1}'.",
					JNIEnv.GetClassNameFromInstance(handle), "com.twilio.voice.MessageListener"));
			return handle;
		}

		protected override void Dispose(bool disposing)
		{
			// Zeroing class_ref after the delete lets a repeated Dispose skip deleting the same
			// global reference twice.
			if (class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef(class_ref);
			class_ref = IntPtr.Zero;
			base.Dispose(disposing);
		}

		public IMessageListenerInvoker(IntPtr handle, JniHandleOwnership transfer) : base(Validate(handle), transfer)
		{
			// The class local reference is promoted to a global one so it stays valid after this
			// call returns, and the local reference is deleted at once.
			IntPtr local_ref = JNIEnv.GetObjectClass(Handle);
			class_ref = JNIEnv.NewGlobalRef(local_ref);
			JNIEnv.DeleteLocalRef(local_ref);
		}
		#pragma warning disable 0169
		static Delegate? cb_onCallInvite_Lcom_twilio_voice_CallInvite_;
		#pragma warning restore 0169

		IntPtr id_onCallInvite_Lcom_twilio_voice_CallInvite_;
		/// <summary>
		/// Builds the JNI-callable wrapper around n_OnCallInvite_Lcom_twilio_voice_CallInvite_ on
		/// the first request and returns the same static delegate on every later request.
		/// </summary>
		static Delegate GetOnCallInvite_Lcom_twilio_voice_CallInvite_Handler()
		{
			if (cb_onCallInvite_Lcom_twilio_voice_CallInvite_ is null)
				cb_onCallInvite_Lcom_twilio_voice_CallInvite_ = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr, IntPtr>)n_OnCallInvite_Lcom_twilio_voice_CallInvite_);
			return cb_onCallInvite_Lcom_twilio_voice_CallInvite_;
		}

		/// <summary>
		/// Entry point for calls from Java. Both handles are borrowed with DoNotTransfer because
		/// the Java caller keeps ownership of its references, and the call is forwarded to whatever
		/// managed object backs native__this.
		/// </summary>
		static void n_OnCallInvite_Lcom_twilio_voice_CallInvite_(IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::TwilioVoice.IMessageListener __this = global::Java.Lang.Object.GetObject<global::TwilioVoice.IMessageListener>(jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::TwilioVoice.CallInvite p0 = global::Java.Lang.Object.GetObject<global::TwilioVoice.CallInvite>(native_p0, JniHandleOwnership.DoNotTransfer)!;
			__this.OnCallInvite(p0);
		}
		#pragma warning disable 0169
		static Delegate? cb_onCancelledCallInvite_Lcom_twilio_voice_CancelledCallInvite_;
		#pragma warning restore 0169

		IntPtr id_onCancelledCallInvite_Lcom_twilio_voice_CancelledCallInvite_;
		static Delegate GetOnCancelledCallInvite_Lcom_twilio_voice_CancelledCallInvite_Handler()
		{
			if (cb_onCancelledCallInvite_Lcom_twilio_voice_CancelledCallInvite_ is null)
				cb_onCancelledCallInvite_Lcom_twilio_voice_CancelledCallInvite_ = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr, IntPtr>)n_OnCancelledCallInvite_Lcom_twilio_voice_CancelledCallInvite_);
			return cb_onCancelledCallInvite_Lcom_twilio_voice_CancelledCallInvite_;
		}

		/// <summary>
		/// Same borrowing and forwarding as the onCallInvite entry point, for cancelled invites.
		/// </summary>
		static void n_OnCancelledCallInvite_Lcom_twilio_voice_CancelledCallInvite_(IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::TwilioVoice.IMessageListener __this = global::Java.Lang.Object.GetObject<global::TwilioVoice.IMessageListener>(jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::TwilioVoice.CancelledCallInvite p0 = global::Java.Lang.Object.GetObject<global::TwilioVoice.CancelledCallInvite>(native_p0, JniHandleOwnership.DoNotTransfer)!;
			__this.OnCancelledCallInvite(p0);
		}

		/// <summary>
		/// Peer-member table binding the Java interface name to this type; java_class_ref and
		/// JniPeerMembers both read from it.
		/// </summary>
		internal static readonly JniPeerMembers _members = new JniPeerMembers("com/twilio/voice/MessageListener", typeof(IMessageListenerInvoker));
		// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.voice']/interface[@name='MessageListener']/method[@name='onCallInvite' and count(parameter)=1 and parameter[1][@type='com.twilio.voice.CallInvite']]"
		public unsafe void OnCallInvite(global::TwilioVoice.CallInvite? p0)
		{
			// The method ID is resolved from class_ref using the Java name and JNI signature only
			// on the first call and reused afterwards; IntPtr.Zero means it has not been looked up
			// yet.
			if (id_onCallInvite_Lcom_twilio_voice_CallInvite_ == IntPtr.Zero)
				id_onCallInvite_Lcom_twilio_voice_CallInvite_ = JNIEnv.GetMethodID(class_ref, "onCallInvite", "(Lcom/twilio/voice/CallInvite;)V");
			// One stack-allocated JValue carries p0 as the single argument of the void Java
			// method.
			JValue* __args = stackalloc JValue[1];
			__args[0] = new JValue(p0);
			JNIEnv.CallVoidMethod(((global::Java.Lang.Object)this).Handle, id_onCallInvite_Lcom_twilio_voice_CallInvite_, __args);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.voice']/interface[@name='MessageListener']/method[@name='onCancelledCallInvite' and count(parameter)=1 and parameter[1][@type='com.twilio.voice.CancelledCallInvite']]"
		public unsafe void OnCancelledCallInvite(global::TwilioVoice.CancelledCallInvite? p0)
		{
			if (id_onCancelledCallInvite_Lcom_twilio_voice_CancelledCallInvite_ == IntPtr.Zero)
				id_onCancelledCallInvite_Lcom_twilio_voice_CancelledCallInvite_ = JNIEnv.GetMethodID(class_ref, "onCancelledCallInvite", "(Lcom/twilio/voice/CancelledCallInvite;)V");
			JValue* __args = stackalloc JValue[1];
			__args[0] = new JValue(p0);
			JNIEnv.CallVoidMethod(((global::Java.Lang.Object)this).Handle, id_onCancelledCallInvite_Lcom_twilio_voice_CancelledCallInvite_, __args);
		}
	}
}
