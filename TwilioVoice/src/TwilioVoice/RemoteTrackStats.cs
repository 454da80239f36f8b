/*
 * Abstract base that exposes the received byte and packet counters of a Java remote track stats
 * object, layered over BaseTrackStats. The counters are live Java fields read and written through
 * the static member table. Subclasses create a Java peer through the protected seven-argument
 * constructor, which marshals three strings to local references, packs every value in Java
 * signature order, and deletes the strings afterwards.
 */
using System;
using System.Runtime.CompilerServices;
using Android.Runtime;
using Java.Interop;

namespace TwilioVoice {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.twilio.voice']/class[@name='RemoteTrackStats']"
	[global::Android.Runtime.Register ("com/twilio/voice/RemoteTrackStats", DoNotGenerateAcw=true)]
	public abstract class RemoteTrackStats : global::TwilioVoice.BaseTrackStats {

		// Metadata.xml XPath field reference: path="/api/package[@name='com.twilio.voice']/class[@name='RemoteTrackStats']/field[@name='bytesReceived']"
		[Register ("bytesReceived")]
		public long BytesReceived {
			get {
				// .J marks a Java long, so the Int64 accessor is the one that matches this field.
				return _members.InstanceFields.GetInt64Value ("bytesReceived.J", this);
			}
			set {
				_members.InstanceFields.SetValue ("bytesReceived.J", this, value);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.twilio.voice']/class[@name='RemoteTrackStats']/field[@name='packetsReceived']"
		[Register ("packetsReceived")]
		public int PacketsReceived {
			get {
				return _members.InstanceFields.GetInt32Value ("packetsReceived.I", this);
			}
			set {
				_members.InstanceFields.SetValue ("packetsReceived.I", this, value);
			}
		}

		internal static new readonly JniPeerMembers _members = new XAPeerMembers ("com/twilio/voice/RemoteTrackStats", typeof (RemoteTrackStats));

		/// <summary>
		/// Declared new to hide the BaseTrackStats member, so code in this class resolves to this
		/// Java class.
		/// </summary>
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

		/// <summary>
		/// Lets the runtime wrap an existing Java object for a concrete subclass.
		/// </summary>
		protected RemoteTrackStats (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.twilio.voice']/class[@name='RemoteTrackStats']/constructor[@name='RemoteTrackStats' and count(parameter)=7 and parameter[1][@type='java.lang.String'] and parameter[2][@type='int'] and parameter[3][@type='java.lang.String'] and parameter[4][@type='java.lang.String'] and parameter[5][@type='double'] and parameter[6][@type='long'] and parameter[7][@type='int']]"
		[Register (".ctor", "(Ljava/lang/String;ILjava/lang/String;Ljava/lang/String;DJI)V", "")]
		protected unsafe RemoteTrackStats (string trackId, int packetsLost, string codec, string ssrc, double timestamp, long bytesReceived, int packetsReceived) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Skips construction when the peer already has a handle from Java-side creation.
			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			IntPtr native_trackId = JNIEnv.NewString (trackId);
			IntPtr native_codec = JNIEnv.NewString (codec);
			IntPtr native_ssrc = JNIEnv.NewString (ssrc);
			try {
				// Slot order follows the descriptor letters: trackId String, packetsLost I, codec
				// and ssrc String, timestamp D, bytesReceived J, packetsReceived I; a swap would
				// pass Java mismatched types.
				JniArgumentValue* __args = stackalloc JniArgumentValue [7];
				__args [0] = new JniArgumentValue (native_trackId);
				__args [1] = new JniArgumentValue (packetsLost);
				__args [2] = new JniArgumentValue (native_codec);
				__args [3] = new JniArgumentValue (native_ssrc);
				__args [4] = new JniArgumentValue (timestamp);
				__args [5] = new JniArgumentValue (bytesReceived);
				__args [6] = new JniArgumentValue (packetsReceived);
				// Because the class is abstract, GetType() is always a subclass here, so the Java
				// class allocated is the one bound to that subclass.
				var __r = _members.InstanceMethods.StartCreateInstance ("(Ljava/lang/String;ILjava/lang/String;Ljava/lang/String;DJI)V", GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Ljava/lang/String;ILjava/lang/String;Ljava/lang/String;DJI)V", this, __args);
			} finally {
				// Frees the three string references whether or not construction succeeded.
				JNIEnv.DeleteLocalRef (native_trackId);
				JNIEnv.DeleteLocalRef (native_codec);
				JNIEnv.DeleteLocalRef (native_ssrc);
			}
		}
	}
}
