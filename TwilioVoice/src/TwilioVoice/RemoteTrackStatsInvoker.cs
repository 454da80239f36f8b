/*
 * Wraps a Java com/twilio/voice/RemoteTrackStats object handle in a concrete managed peer whose
 * JNI member lookups use its own static member table.
 */
using System;

using Android.Runtime;

namespace TwilioVoice {
	[global::Android.Runtime.RegisterAttribute ("com/twilio/voice/RemoteTrackStats", DoNotGenerateAcw=true)]
	internal class RemoteTrackStatsInvoker : RemoteTrackStats {
		public RemoteTrackStatsInvoker (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer) : base (handle, transfer)
		{
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Binds the Java class name to this invoker type, so ThresholdType reports the invoker as
		/// the managed peer type.
		/// </summary>
		internal static new readonly global::Java.Interop.JniPeerMembers _members = new global::Java.Interop.JniPeerMembers ("com/twilio/voice/RemoteTrackStats", typeof (RemoteTrackStatsInvoker));
	}
}
