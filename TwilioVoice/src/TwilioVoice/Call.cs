/*
 * Binds the Java class com/twilio/voice/Call as a subclass of InternalCall. Each override forwards
 * to the Java method of the same name through the shared _members, using the JNI name and
 * signature string of that method. The nested IListener interface declares the three Java
 * callbacks for connect success, connect failure and disconnect. The nested State class wraps the
 * Java enum Call$State and exposes its CONNECTED and DISCONNECTED constants. Strings passed to
 * Java become local references that the code deletes, and returned objects are wrapped with
 * TransferLocalRef.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace TwilioVoice {

	[global::Android.Runtime.Register ("com/twilio/voice/Call", DoNotGenerateAcw=true)]
	public class Call : global::TwilioVoice.InternalCall {

		/// <summary>
		/// Java callback interface; each callback receives the call, and the failure and disconnect
		/// callbacks also receive a CallException annotated as nullable.
		/// </summary>
		[global::Android.Runtime.Register ("com/twilio/voice/Call$Listener", "", "TwilioVoice.Call/IListenerInvoker")]
		public interface IListener : global::Android.Runtime.IJavaObject, global::System.IDisposable {

			/// <summary>
			/// The third Register argument names the connector method and type that route this Java
			/// callback to a C# implementation.
			/// </summary>
			[Register ("onConnectFailure", "(Lcom/twilio/voice/Call;Lcom/twilio/voice/CallException;)V", "GetOnConnectFailure_Lcom_twilio_voice_Call_Lcom_twilio_voice_CallException_Handler:TwilioVoice.Call/IListenerInvoker, TwilioVoice.Android")]
			void OnConnectFailure (global::TwilioVoice.Call? p0, global::TwilioVoice.CallException? p1);

			[Register ("onConnected", "(Lcom/twilio/voice/Call;)V", "GetOnConnected_Lcom_twilio_voice_Call_Handler:TwilioVoice.Call/IListenerInvoker, TwilioVoice.Android")]
			void OnConnected (global::TwilioVoice.Call? p0);

			[Register ("onDisconnected", "(Lcom/twilio/voice/Call;Lcom/twilio/voice/CallException;)V", "GetOnDisconnected_Lcom_twilio_voice_Call_Lcom_twilio_voice_CallException_Handler:TwilioVoice.Call/IListenerInvoker, TwilioVoice.Android")]
			void OnDisconnected (global::TwilioVoice.Call? p0, global::TwilioVoice.CallException? p1);
		}

		[global::Android.Runtime.Register ("com/twilio/voice/Call$State", DoNotGenerateAcw=true)]
		public sealed class State : global::Java.Lang.Enum {

			[global::Android.Runtime.Register ("CONNECTED")]
			public static global::TwilioVoice.Call.State Connected {
				// Each read looks up the Java static field through JNI and wraps the object it
				// returns.
				get { return global::Java.Lang.Object.GetObject<global::TwilioVoice.Call.State> (_members.StaticFields.GetObjectValue ("CONNECTED.Lcom/twilio/voice/Call$State;").Handle, JniHandleOwnership.TransferLocalRef); }
			}

			[global::Android.Runtime.Register ("DISCONNECTED")]
			public static global::TwilioVoice.Call.State Disconnected {
				get { return global::Java.Lang.Object.GetObject<global::TwilioVoice.Call.State> (_members.StaticFields.GetObjectValue ("DISCONNECTED.Lcom/twilio/voice/Call$State;").Handle, JniHandleOwnership.TransferLocalRef); }
			}

			static readonly JniPeerMembers _members = new XAPeerMembers ("com/twilio/voice/Call$State", typeof (State));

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
			/// Internal, so code outside this assembly gets states only through Connected,
			/// Disconnected or GetState.
			/// </summary>
			internal State (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
		}

		/// <summary>
		/// Shared by every Call wrapper; method ids are resolved against com/twilio/voice/Call.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/twilio/voice/Call", typeof (Call));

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

		protected Call (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		public override unsafe bool IsMuted {
			[Register ("isMuted", "()Z", "GetIsMutedHandler")]
			get {
				// Calls the Java method isMuted with signature ()Z and returns its boolean
				// directly.
				return _members.InstanceMethods.InvokeAbstractBooleanMethod ("isMuted.()Z", this, null);
			}
		}

		public override unsafe string Sid {
			[Register ("getSid", "()Ljava/lang/String;", "GetGetSidHandler")]
			get {
				// The Java string comes back as a local reference; GetString converts it to a C#
				// string and, because of TransferLocalRef, releases the reference.
				return JNIEnv.GetString (_members.InstanceMethods.InvokeVirtualObjectMethod ("getSid.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		[Register ("disconnect", "()V", "GetDisconnectHandler")]
		public override unsafe void Disconnect ()
		{
			_members.InstanceMethods.InvokeVirtualVoidMethod ("disconnect.()V", this, null);
		}

		[Register ("getState", "()Lcom/twilio/voice/Call$State;", "GetGetStateHandler")]
		public override unsafe global::TwilioVoice.Call.State GetState ()
		{
			// Returns the wrapped Java enum value, which can be compared with State.Connected or
			// State.Disconnected.
			return global::Java.Lang.Object.GetObject<global::TwilioVoice.Call.State> (_members.InstanceMethods.InvokeVirtualObjectMethod ("getState.()Lcom/twilio/voice/Call$State;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
		}

		[Register ("mute", "(Z)V", "GetMute_ZHandler")]
		public override unsafe void Mute (bool p0)
		{
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			// The bool is passed as the one Java boolean argument that the signature (Z)V
			// describes.
			__args [0] = new JniArgumentValue (p0);
			_members.InstanceMethods.InvokeVirtualVoidMethod ("mute.(Z)V", this, __args);
		}

		[Register ("sendDigits", "(Ljava/lang/String;)V", "GetSendDigits_Ljava_lang_String_Handler")]
		public override unsafe void SendDigits (string p0)
		{
			// The digits become a Java string local reference, which the finally block deletes
			// even if sendDigits throws.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("sendDigits.(Ljava/lang/String;)V", this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}
	}
}
