/*
 * Turns Java registration callbacks into .NET events. The Java peer created by the constructor
 * receives onError and onRegistered. Each managed counterpart packs its arguments, in the same
 * order, into ErrorEventArgs or RegisteredEventArgs and raises the matching delegate field with
 * the stored sender. Nothing happens when the field for a callback is null, and __IsEmpty reports
 * whether both fields are null.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace TwilioVoice
{

	// event

	public class ErrorEventArgs : global::System.EventArgs
	{

		/// <summary>
		/// Stores the exception and both strings unchanged; P0, P1 and P2 return them in the order
		/// onError passed them.
		/// </summary>
		public ErrorEventArgs (global::TwilioVoice.RegistrationException? p0, string? p1, string? p2)
		{
			this.p0 = p0;
			this.p1 = p1;
			this.p2 = p2;
		}

		global::TwilioVoice.RegistrationException? p0;

		public global::TwilioVoice.RegistrationException? P0 {
			get { return this.p0; }
		}
		string? p1;

		public string? P1 {
			get { return this.p1; }
		}
		string? p2;

		public string? P2 {
			get { return this.p2; }
		}
	}


	// event

	public class RegisteredEventArgs : global::System.EventArgs
	{

		/// <summary>
		/// P0 and P1 return the two strings from onRegistered in the order they were received.
		/// </summary>
		public RegisteredEventArgs (string? p0, string? p1)
		{
			this.p0 = p0;
			this.p1 = p1;
		}

		string? p0;

		public string? P0 {
			get { return this.p0; }
		}
		string? p1;

		public string? P1 {
			get { return this.p1; }
		}
	}

	[global::Android.Runtime.Register("mono/com/twilio/voice/RegistrationListenerImplementor")]
	internal sealed class IRegistrationListenerImplementor : global::Java.Lang.Object, global::TwilioVoice.IRegistrationListener
	{

		object? sender;

		/// <summary>
		/// Uses the same two-step Java construction as the other listener peers: the object is
		/// created with signature "()V", its local reference is handed to the base, then
		/// FinishCreateInstance completes it.
		/// </summary>
		public IRegistrationListenerImplementor (object? sender):
			base (
				global::Android.Runtime.JNIEnv.StartCreateInstance ("mono/com/twilio/voice/RegistrationListenerImplementor", "()V"),
				JniHandleOwnership.TransferLocalRef)

		{
			global::Android.Runtime.JNIEnv.FinishCreateInstance (((global::Java.Lang.Object) this).Handle, "()V");
			this.sender = sender;
		}

		public global::System.EventHandler<ErrorEventArgs>? OnErrorHandler;

		// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.voice']/interface[@name='RegistrationListener']/method[@name='onError' and count(parameter)=3 and parameter[1][@type='com.twilio.voice.RegistrationException'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.lang.String']]"
		public void OnError (global::TwilioVoice.RegistrationException? p0, string? p1, string? p2)
		{
			// The local copy keeps the null check and the call on the same delegate, even if the
			// field changes in between.
			var __h = this.OnErrorHandler;
			if (__h is not null)
				__h?.Invoke (this.sender, new ErrorEventArgs (p0, p1, p2));
		}

		public global::System.EventHandler<RegisteredEventArgs>? OnRegisteredHandler;

		// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.voice']/interface[@name='RegistrationListener']/method[@name='onRegistered' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String']]"
		public void OnRegistered (string? p0, string? p1)
		{
			var __h = this.OnRegisteredHandler;
			if (__h is not null)
				__h?.Invoke (this.sender, new RegisteredEventArgs (p0, p1));
		}

		/// <summary>
		/// True only when neither OnErrorHandler nor OnRegisteredHandler is set.
		/// </summary>
		internal static bool __IsEmpty (IRegistrationListenerImplementor value)
		{
			return value.OnErrorHandler is null && value.OnRegisteredHandler is null;
		}
	}

}
