/*
 * Delivers Java onStats callbacks as a .NET event. The peer built by the constructor receives the
 * list of StatsReport objects, which OnStats wraps in StatsEventArgs and passes, with the stored
 * sender, to the single Handler delegate. Unlike the other listener peers it has one delegate
 * field, so __IsEmpty checks only Handler.
 */
using System;
using Android.Runtime;
using System.Collections.Generic;
using Java.Interop;

namespace TwilioVoice
{

	// event

	public class StatsEventArgs : global::System.EventArgs
	{

		/// <summary>
		/// Keeps the list reference as given; P0 returns that same list, which may be null.
		/// </summary>
		public StatsEventArgs (global::System.Collections.Generic.IList<global::TwilioVoice.StatsReport>? p0)
		{
			this.p0 = p0;
		}

		global::System.Collections.Generic.IList<global::TwilioVoice.StatsReport>? p0;

		public global::System.Collections.Generic.IList<global::TwilioVoice.StatsReport>? P0 {
			get { return this.p0; }
		}
	}

	[global::Android.Runtime.Register("mono/com/twilio/voice/StatsListenerImplementor")]
	internal sealed class IStatsListenerImplementor : global::Java.Lang.Object, global::TwilioVoice.IStatsListener
	{

		object? sender;

		public IStatsListenerImplementor (object? sender):
			base (
				global::Android.Runtime.JNIEnv.StartCreateInstance ("mono/com/twilio/voice/StatsListenerImplementor", "()V"),
				JniHandleOwnership.TransferLocalRef)

		{
			global::Android.Runtime.JNIEnv.FinishCreateInstance (((global::Java.Lang.Object) this).Handle, "()V");
			this.sender = sender;
		}

		public global::System.EventHandler<StatsEventArgs>? Handler;

		// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.voice']/interface[@name='StatsListener']/method[@name='onStats' and count(parameter)=1 and parameter[1][@type='java.util.List&lt;com.twilio.voice.StatsReport&gt;']]"
		public void OnStats (global::System.Collections.Generic.IList<global::TwilioVoice.StatsReport>? p0)
		{
			// Read once into a local so the null check and the invocation use the same delegate.
			var __h = this.Handler;
			if (__h is not null)
				__h?.Invoke (this.sender, new StatsEventArgs (p0));
		}

		internal static bool __IsEmpty (IStatsListenerImplementor value)
		{
			return value.Handler is null;
		}
	}

}
