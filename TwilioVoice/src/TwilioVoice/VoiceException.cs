/*
 * Wraps the Java exception com/twilio/voice/VoiceException so voice errors raised in Java reach C#
 * as a Java.Lang.Exception. Its two properties call the Java getters through the static
 * peer-member table: ErrorCode returns getErrorCode's int as it is, and Explanation turns
 * getExplanation's returned reference into a C# string.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace TwilioVoice {

	[global::Android.Runtime.Register ("com/twilio/voice/VoiceException", DoNotGenerateAcw=true)]
	public class VoiceException : global::Java.Lang.Exception {

		internal static readonly JniPeerMembers _members = new XAPeerMembers ("com/twilio/voice/VoiceException", typeof (VoiceException));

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

		protected VoiceException (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		public virtual unsafe int ErrorCode {
			[Register ("getErrorCode", "()I", "GetGetErrorCodeHandler")]
			get {
				// The id is the Java method name joined to its JNI signature, which the
				// peer-member table uses to find the method.
				const string __id = "getErrorCode.()I";
				return _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
			}
		}

		public virtual unsafe string Explanation {
			[Register ("getExplanation", "()Ljava/lang/String;", "GetGetExplanationHandler")]
			get {
				const string __id = "getExplanation.()Ljava/lang/String;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// TransferLocalRef has GetString free the local JNI reference once the string is
				// read.
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}
	}
}
