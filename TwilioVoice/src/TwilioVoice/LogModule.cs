/*
 * Presents a Java enum of log modules to managed code, in the same shape as LogLevel. Each of the
 * four static properties reads a static field of the Java enum on every access and wraps the
 * result. ValueOf and Values forward to the enum's static methods.
 */
using Android.Runtime;
using System;
using Java.Interop;

namespace TwilioVoice
{
	[global::Android.Runtime.Register("com/twilio/voice/LogModule", DoNotGenerateAcw = true)]
	public sealed class LogModule : global::Java.Lang.Enum
	{
		[global::Android.Runtime.Register("CORE")]
		public static LogModule Core
		{
			get
			{
				// The field string joins the constant name with its JNI type descriptor. If either
				// one does not match the Java enum, the lookup fails at the first read rather than
				// when the class loads.
				return global::Java.Lang.Object.GetObject<global::TwilioVoice.LogModule>(_members.StaticFields.GetObjectValue("CORE.Lcom/twilio/voice/LogModule;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		[global::Android.Runtime.Register("PLATFORM")]
		public static LogModule Platform
		{
			get
			{
				return global::Java.Lang.Object.GetObject<global::TwilioVoice.LogModule>(_members.StaticFields.GetObjectValue("PLATFORM.Lcom/twilio/voice/LogModule;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		[global::Android.Runtime.Register("SIGNALING")]
		public static LogModule Signaling
		{
			get
			{
				return global::Java.Lang.Object.GetObject<global::TwilioVoice.LogModule>(_members.StaticFields.GetObjectValue("SIGNALING.Lcom/twilio/voice/LogModule;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		[global::Android.Runtime.Register("WEBRTC")]
		public static LogModule Webrtc
		{
			get
			{
				return global::Java.Lang.Object.GetObject<global::TwilioVoice.LogModule>(_members.StaticFields.GetObjectValue("WEBRTC.Lcom/twilio/voice/LogModule;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		internal static new IntPtr class_ref
		{
			get
			{
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		internal static readonly JniPeerMembers _members = new XAPeerMembers("com/twilio/voice/LogModule", typeof(LogModule));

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

		internal LogModule(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}

		[global::Android.Runtime.Register("valueOf", "(Ljava/lang/String;)Lcom/twilio/voice/LogModule;", "")]
		public static unsafe LogModule ValueOf(string name)
		{
			// As in LogLevel.ValueOf, the Java string is a temporary local reference freed in
			// finally. An unknown or wrongly cased name makes the Java call throw.
			IntPtr native_name = JNIEnv.NewString(name);

			try
			{
				JniArgumentValue* __args = stackalloc JniArgumentValue[1];
				__args[0] = new JniArgumentValue(native_name);
				var __rm = _members.StaticMethods.InvokeObjectMethod("valueOf.(Ljava/lang/String;)Lcom/twilio/voice/LogModule;", __args);
				return global::Java.Lang.Object.GetObject<global::TwilioVoice.LogModule>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
			finally
			{
				JNIEnv.DeleteLocalRef(native_name);
			}
		}

		[global::Android.Runtime.Register("values", "()[Lcom/twilio/voice/LogModule;", "")]
		public static unsafe LogModule[] Values()
		{
			// Each call returns a new managed array built from the Java values() result, so
			// changing the array does not affect later calls.
			return (LogModule[])JNIEnv.GetArray(_members.StaticMethods.InvokeObjectMethod("values.()[Lcom/twilio/voice/LogModule;", null).Handle, JniHandleOwnership.TransferLocalRef, typeof(LogModule));
		}
	}
}
