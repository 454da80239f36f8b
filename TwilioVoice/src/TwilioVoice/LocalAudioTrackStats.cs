/*
 * Exposes the audio statistics of a local track, an audio level and a jitter value, on top of the
 * sent-traffic counters it inherits from LocalTrackStats. Each property reads or writes a field of
 * the underlying Java object on every access, so no value is cached on the managed side.
 */
using Android.Runtime;
using System;
using Java.Interop;

namespace TwilioVoice
{
	[global::Android.Runtime.Register("com/twilio/voice/LocalAudioTrackStats", DoNotGenerateAcw = true)]
	public class LocalAudioTrackStats : global::TwilioVoice.LocalTrackStats
	{
		[global::Android.Runtime.Register("audioLevel")]
		public int AudioLevel
		{

			get
			{
				// The '.I' suffix is the JNI type descriptor for a Java int. It must match the
				// Java field's type, or the field lookup fails.
				return _members.InstanceFields.GetInt32Value("audioLevel.I", this);
			}
			set
			{
				_members.InstanceFields.SetValue("audioLevel.I", this, value);
			}
		}

		[global::Android.Runtime.Register("jitter")]
		public int Jitter
		{

			get
			{
				return _members.InstanceFields.GetInt32Value("jitter.I", this);
			}
			set
			{
				_members.InstanceFields.SetValue("jitter.I", this, value);
			}
		}

		internal static new IntPtr class_ref
		{
			get
			{
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		internal static readonly JniPeerMembers _members = new XAPeerMembers("com/twilio/voice/LocalAudioTrackStats", typeof(LocalAudioTrackStats));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers
		{
			get
			{
				return _members;
			}
		}

		protected override IntPtr ThresholdClass
		{
			get
			{
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		protected override global::System.Type ThresholdType
		{
			get
			{
				return _members.ManagedPeerType;
			}
		}

		protected LocalAudioTrackStats(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}
	}
}
