/*
 * Gives managed code read and write access to the audio-level and jitter fields of a Java remote
 * audio stats object, on top of the received byte and packet counts inherited from
 * RemoteTrackStats. Every access goes straight to the Java field through the static member table,
 * so no value is kept on the managed side. Instances come only from wrapping existing Java
 * objects, since the one constructor takes a handle.
 */
using System;
using System.Runtime.CompilerServices;
using Android.Runtime;
using Java.Interop;

namespace TwilioVoice {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.twilio.voice']/class[@name='RemoteAudioTrackStats']"
	[global::Android.Runtime.Register ("com/twilio/voice/RemoteAudioTrackStats", DoNotGenerateAcw=true)]
	public class RemoteAudioTrackStats : global::TwilioVoice.RemoteTrackStats {

		// Metadata.xml XPath field reference: path="/api/package[@name='com.twilio.voice']/class[@name='RemoteAudioTrackStats']/field[@name='audioLevel']"
		[Register ("audioLevel")]
		public int AudioLevel {
			get {
				// The key is the field name plus its JNI type code; .I marks a Java int, matching
				// the Int32 accessor.
				return _members.InstanceFields.GetInt32Value ("audioLevel.I", this);
			}
			set {
				_members.InstanceFields.SetValue ("audioLevel.I", this, value);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.twilio.voice']/class[@name='RemoteAudioTrackStats']/field[@name='jitter']"
		[Register ("jitter")]
		public int Jitter {
			get {
				return _members.InstanceFields.GetInt32Value ("jitter.I", this);
			}
			set {
				_members.InstanceFields.SetValue ("jitter.I", this, value);
			}
		}

		internal static new readonly JniPeerMembers _members = new XAPeerMembers ("com/twilio/voice/RemoteAudioTrackStats", typeof (RemoteAudioTrackStats));

		internal new static IntPtr class_ref {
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

		protected RemoteAudioTrackStats (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}
}
