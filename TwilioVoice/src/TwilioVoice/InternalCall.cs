/*
 * Binds the Java class com/twilio/voice/InternalCall as an abstract managed wrapper, so a Java
 * call object can be used from C# through its muted flag, SID, state, mute, disconnect and
 * digit-sending members. One static peer-member table for that class supplies the class handle and
 * peer data, and each abstract member's Register attribute names the Java method and the JNI
 * signature it stands for.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace TwilioVoice {

	[global::Android.Runtime.Register ("com/twilio/voice/InternalCall", DoNotGenerateAcw=true)]
	public abstract class InternalCall : global::Java.Lang.Object {

		static readonly JniPeerMembers _members = new XAPeerMembers ("com/twilio/voice/InternalCall", typeof (InternalCall));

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

		/// <summary>
		/// Wraps an existing Java object; transfer tells whether the wrapper takes over that
		/// handle's reference.
		/// </summary>
		protected InternalCall (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		public abstract bool IsMuted {
			[Register ("isMuted", "()Z", "GetIsMutedHandler")] get;
		}

		public abstract string Sid {
			[Register ("getSid", "()Ljava/lang/String;", "GetGetSidHandler")] get;
		}

		[Register ("disconnect", "()V", "GetDisconnectHandler")]
		public abstract void Disconnect ();

		[Register ("getState", "()Lcom/twilio/voice/Call$State;", "GetGetStateHandler")]
		public abstract global::TwilioVoice.Call.State GetState ();

		[Register ("mute", "(Z)V", "GetMute_ZHandler")]
		public abstract void Mute (bool p0);

		[Register ("sendDigits", "(Ljava/lang/String;)V", "GetSendDigits_Ljava_lang_String_Handler")]
		public abstract void SendDigits (string p0);
	}
}
