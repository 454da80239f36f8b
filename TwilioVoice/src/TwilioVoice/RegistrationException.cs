/*
 * Exposes a Java exception type with registration error codes to managed code. The constants
 * mirror Java static int fields by registered name, and the obsolete RegistrationErrorCode holds
 * the same 31301 as ExceptionRegistrationError. The three-argument constructor turns both strings
 * into JNI local references, passes them with the code to the Java constructor, and deletes those
 * references in a finally block. The handle constructor instead wraps a Java exception that
 * already exists.
 */
using System;
using System.Runtime.CompilerServices;
using Android.Runtime;
using Java.Interop;

namespace TwilioVoice {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.twilio.voice']/class[@name='RegistrationException']"
	[global::Android.Runtime.Register ("com/twilio/voice/RegistrationException", DoNotGenerateAcw=true)]
	public class RegistrationException : global::TwilioVoice.VoiceException {

		// Metadata.xml XPath field reference: path="/api/package[@name='com.twilio.voice']/class[@name='RegistrationException']/field[@name='EXCEPTION_CONFLICT']"
		[Register ("EXCEPTION_CONFLICT")]
		public const int ExceptionConflict = (int) 31409;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.twilio.voice']/class[@name='RegistrationException']/field[@name='EXCEPTION_REGISTRATION_ERROR']"
		[Register ("EXCEPTION_REGISTRATION_ERROR")]
		public const int ExceptionRegistrationError = (int) 31301;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.twilio.voice']/class[@name='RegistrationException']/field[@name='EXCEPTION_TOO_MANY_REQUEST']"
		[Register ("EXCEPTION_TOO_MANY_REQUEST")]
		public const int ExceptionTooManyRequest = (int) 31429;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.twilio.voice']/class[@name='RegistrationException']/field[@name='EXCEPTION_UPGRADE_REQUIRED']"
		[Register ("EXCEPTION_UPGRADE_REQUIRED")]
		public const int ExceptionUpgradeRequired = (int) 31426;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.twilio.voice']/class[@name='RegistrationException']/field[@name='REGISTRATION_ERROR_CODE']"
		[Obsolete ("deprecated")]
		[Register ("REGISTRATION_ERROR_CODE")]
		public const int RegistrationErrorCode = (int) 31301;

		internal static new readonly JniPeerMembers _members = new XAPeerMembers ("com/twilio/voice/RegistrationException", typeof (RegistrationException));

		internal static IntPtr class_ref {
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
		/// Called by the runtime to wrap an existing Java exception; transfer says whether this
		/// peer takes over the given reference.
		/// </summary>
		protected RegistrationException (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.twilio.voice']/class[@name='RegistrationException']/constructor[@name='RegistrationException' and count(parameter)=3 and parameter[1][@type='int'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.lang.String']]"
		[Register (".ctor", "(ILjava/lang/String;Ljava/lang/String;)V", "")]
		public unsafe RegistrationException (int errorCode, string errorMessage, string explanation) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Skips construction when the peer was created from the Java side and already has a
			// handle.
			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			IntPtr native_errorMessage = JNIEnv.NewString (errorMessage);
			IntPtr native_explanation = JNIEnv.NewString (explanation);
			try {
				// Slots must follow the descriptor (I, String, String): errorCode, then message,
				// then explanation.
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (errorCode);
				__args [1] = new JniArgumentValue (native_errorMessage);
				__args [2] = new JniArgumentValue (native_explanation);
				// Allocates an instance of the Java class matching GetType(), so a managed
				// subclass gets its own Java counterpart, before any constructor runs.
				var __r = _members.InstanceMethods.StartCreateInstance ("(ILjava/lang/String;Ljava/lang/String;)V", GetType (), __args);
				// Registering the handle before FinishCreateInstance lets calls made during the
				// Java constructor find this peer.
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(ILjava/lang/String;Ljava/lang/String;)V", this, __args);
			} finally {
				// Runs even if construction throws; the locals are only needed for the call, and
				// leaving them would use up local-reference slots.
				JNIEnv.DeleteLocalRef (native_errorMessage);
				JNIEnv.DeleteLocalRef (native_explanation);
			}
		}
	}
}
