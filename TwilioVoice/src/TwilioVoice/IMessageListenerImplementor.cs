/*
 * Bridges Java listener callbacks into .NET events. The constructor creates a Java peer under the
 * registered mono/... name, and Java calls onCallInvite or onCancelledCallInvite on that peer. The
 * matching managed method then wraps its argument in the EventArgs type and invokes the matching
 * delegate field, passing the sender stored at construction. __IsEmpty reports whether both
 * delegate fields are null.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace TwilioVoice
{

	// event

	public class CallInviteEventArgs : global::System.EventArgs
	{

		public CallInviteEventArgs (global::TwilioVoice.CallInvite? p0)
		{
			this.p0 = p0;
		}

		global::TwilioVoice.CallInvite? p0;

		public global::TwilioVoice.CallInvite? P0 {
			get { return this.p0; }
		}
	}


	// event

	public class CancelledCallInviteEventArgs : global::System.EventArgs
	{

		public CancelledCallInviteEventArgs (global::TwilioVoice.CancelledCallInvite? p0)
		{
			this.p0 = p0;
		}

		global::TwilioVoice.CancelledCallInvite? p0;

		public global::TwilioVoice.CancelledCallInvite? P0 {
			get { return this.p0; }
		}
	}

	/// <summary>
	/// Java type name of the peer class; the constructor's StartCreateInstance uses the same
	/// string.
	/// </summary>
	[global::Android.Runtime.Register("mono/com/twilio/voice/MessageListenerImplementor")]
	internal sealed class IMessageListenerImplementor : global::Java.Lang.Object, global::TwilioVoice.IMessageListener
	{

		object? sender;

		/// <summary>
		/// StartCreateInstance creates the Java object for the registered class with the
		/// no-argument signature "()V" and hands its local reference to the base, which takes
		/// ownership; FinishCreateInstance then completes construction on that handle.
		/// </summary>
		public IMessageListenerImplementor (object? sender):
			base (
				global::Android.Runtime.JNIEnv.StartCreateInstance ("mono/com/twilio/voice/MessageListenerImplementor", "()V"),
				JniHandleOwnership.TransferLocalRef)

		{
			global::Android.Runtime.JNIEnv.FinishCreateInstance (((global::Java.Lang.Object) this).Handle, "()V");
			// The sender, which may be null, is passed unchanged as the first argument of every
			// event this object raises.
			this.sender = sender;
		}

		public global::System.EventHandler<CallInviteEventArgs>? OnCallInviteHandler;

		// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.voice']/interface[@name='MessageListener']/method[@name='onCallInvite' and count(parameter)=1 and parameter[1][@type='com.twilio.voice.CallInvite']]"
		public void OnCallInvite (global::TwilioVoice.CallInvite? p0)
		{
			// Copying the delegate to a local first means a handler removed on another thread
			// between the check and the call cannot cause a null dereference.
			var __h = this.OnCallInviteHandler;
			if (__h is not null)
				__h?.Invoke (this.sender, new CallInviteEventArgs (p0));
		}

		public global::System.EventHandler<CancelledCallInviteEventArgs>? OnCancelledCallInviteHandler;

		// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.voice']/interface[@name='MessageListener']/method[@name='onCancelledCallInvite' and count(parameter)=1 and parameter[1][@type='com.twilio.voice.CancelledCallInvite']]"
		public void OnCancelledCallInvite (global::TwilioVoice.CancelledCallInvite? p0)
		{
			var __h = this.OnCancelledCallInviteHandler;
			if (__h is not null)
				__h?.Invoke (this.sender, new CancelledCallInviteEventArgs (p0));
		}

		/// <summary>
		/// True only when neither OnCallInviteHandler nor OnCancelledCallInviteHandler has a
		/// handler attached.
		/// </summary>
		internal static bool __IsEmpty (IMessageListenerImplementor value)
		{
			return value.OnCallInviteHandler is null && value.OnCancelledCallInviteHandler is null;
		}
	}

}
