/*
 * Typed C# peer for com/twilio/voice/IceCandidateStats that exposes no Java fields or methods. Its
 * static _members, built from the Java class name, supplies the class handle for class_ref and
 * ThresholdClass and the C# type for ThresholdType.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace TwilioVoice {

	[global::Android.Runtime.Register ("com/twilio/voice/IceCandidateStats", DoNotGenerateAcw=true)]
	public class IceCandidateStats : global::Java.Lang.Object {

		static readonly JniPeerMembers _members = new XAPeerMembers ("com/twilio/voice/IceCandidateStats", typeof (IceCandidateStats));

		internal static new IntPtr class_ref {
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

		protected IceCandidateStats (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}
}
