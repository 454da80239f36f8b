/*
 * Wraps a Java statistics object for a locally sent track and adds bytes sent, packets sent and
 * round-trip time to the base track statistics. The properties go straight to Java instance fields
 * through the shared _members table, and subclasses such as LocalAudioTrackStats inherit them. The
 * protected eight-value constructor builds a new Java object in three steps: it allocates the
 * object, binds its handle to this managed peer, and then runs the Java constructor.
 */
using Android.Runtime;
using System;
using Java.Interop;

namespace TwilioVoice
{
	[global::Android.Runtime.Register("com/twilio/voice/LocalTrackStats", DoNotGenerateAcw = true)]
	public abstract class LocalTrackStats : global::TwilioVoice.BaseTrackStats
	{
		[global::Android.Runtime.Register("bytesSent")]
		public long BytesSent
		{

			get
			{
				// '.J' is the JNI descriptor for a Java long, so bytes sent and round-trip time
				// are 64-bit. Packets sent uses '.I', a 32-bit int.
				return _members.InstanceFields.GetInt64Value("bytesSent.J", this);
			}
			set
			{
				_members.InstanceFields.SetValue("bytesSent.J", this, value);
			}
		}

		[global::Android.Runtime.Register("packetsSent")]
		public int PacketsSent
		{

			get
			{
				return _members.InstanceFields.GetInt32Value("packetsSent.I", this);
			}
			set
			{
				_members.InstanceFields.SetValue("packetsSent.I", this, value);
			}
		}

		[global::Android.Runtime.Register("roundTripTime")]
		public long RoundTripTime
		{

			get
			{
				return _members.InstanceFields.GetInt64Value("roundTripTime.J", this);
			}
			set
			{
				_members.InstanceFields.SetValue("roundTripTime.J", this, value);
			}
		}

		internal static new IntPtr class_ref
		{
			get
			{
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		internal static readonly JniPeerMembers _members = new XAPeerMembers("com/twilio/voice/LocalTrackStats", typeof(LocalTrackStats));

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

		protected LocalTrackStats(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}

		[global::Android.Runtime.Register(".ctor", "(Ljava/lang/String;ILjava/lang/String;Ljava/lang/String;DJIJ)V", "")]
		protected unsafe LocalTrackStats(string trackId, int packetsLost, string codec, string ssrc, double timestamp, long bytesSent, int packetsSent, long roundTripTime) : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A nonzero handle means a Java object was already attached while the base constructor
			// ran, so no second one is created.
			if (Handle != IntPtr.Zero)
				return;

			IntPtr native_trackId = JNIEnv.NewString(trackId);

			IntPtr native_codec = JNIEnv.NewString(codec);

			IntPtr native_ssrc = JNIEnv.NewString(ssrc);

			try
			{
				// The eight slots follow the descriptor order: String, int, String, String,
				// double, long, int, long. Swapping two entries would hand values to the wrong
				// Java parameters.
				JniArgumentValue* __args = stackalloc JniArgumentValue[8];
				__args[0] = new JniArgumentValue(native_trackId);
				__args[1] = new JniArgumentValue(packetsLost);
				__args[2] = new JniArgumentValue(native_codec);
				__args[3] = new JniArgumentValue(native_ssrc);
				__args[4] = new JniArgumentValue(timestamp);
				__args[5] = new JniArgumentValue(bytesSent);
				__args[6] = new JniArgumentValue(packetsSent);
				__args[7] = new JniArgumentValue(roundTripTime);
				var __r = _members.InstanceMethods.StartCreateInstance("(Ljava/lang/String;ILjava/lang/String;Ljava/lang/String;DJIJ)V", GetType(), __args);
				SetHandle(__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance("(Ljava/lang/String;ILjava/lang/String;Ljava/lang/String;DJIJ)V", this, __args);
			}
			finally
			{
				// These Java strings are local references made only to pass the arguments. They
				// are freed here even if construction throws.
				JNIEnv.DeleteLocalRef(native_trackId);
				JNIEnv.DeleteLocalRef(native_codec);
				JNIEnv.DeleteLocalRef(native_ssrc);
			}
		}
	}
}
