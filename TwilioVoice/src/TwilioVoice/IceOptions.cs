/*
 * Typed C# peer for the Java class com/twilio/voice/IceOptions, with no Java members bound. The
 * protected constructor wraps an existing JNI reference, and the shared _members supplies the Java
 * class handle and the C# type the runtime checks.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace TwilioVoice {

	[global::Android.Runtime.Register ("com/twilio/voice/IceOptions", DoNotGenerateAcw=true)]
	public class IceOptions : global::Java.Lang.Object {

		static readonly JniPeerMembers _members = new XAPeerMembers ("com/twilio/voice/IceOptions", typeof (IceOptions));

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

		protected IceOptions (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}
}
