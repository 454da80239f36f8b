/*
 * Presents a Java enum of logging levels to managed code. Each static property reads the matching
 * static field of the Java enum on every access and wraps the returned reference in a LogLevel
 * peer. ValueOf and Values call the enum's own static methods. Managed code cannot create levels
 * itself, because the only constructor wraps an existing Java reference and is internal.
 */
using Android.Runtime;
using System;
using Java.Interop;

namespace TwilioVoice
{
	[global::Android.Runtime.Register("com/twilio/voice/LogLevel", DoNotGenerateAcw = true)]
	public sealed class LogLevel : global::Java.Lang.Enum
	{
		[global::Android.Runtime.Register("ALL")]
		public static LogLevel All
		{
			get
			{
				// GetObjectValue takes the field name followed by its JNI type descriptor.
				// TransferLocalRef hands the returned local reference to the wrapper, which
				// releases it once wrapped. Java keeps one object per enum constant, so repeated
				// reads point at the same Java instance even though each read makes a new JNI
				// call.
				return global::Java.Lang.Object.GetObject<global::TwilioVoice.LogLevel>(_members.StaticFields.GetObjectValue("ALL.Lcom/twilio/voice/LogLevel;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		[global::Android.Runtime.Register("DEBUG")]
		public static LogLevel Debug
		{
			get
			{
				return global::Java.Lang.Object.GetObject<global::TwilioVoice.LogLevel>(_members.StaticFields.GetObjectValue("DEBUG.Lcom/twilio/voice/LogLevel;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		[global::Android.Runtime.Register("ERROR")]
		public static LogLevel Error
		{
			get
			{
				return global::Java.Lang.Object.GetObject<global::TwilioVoice.LogLevel>(_members.StaticFields.GetObjectValue("ERROR.Lcom/twilio/voice/LogLevel;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		[global::Android.Runtime.Register("FATAL")]
		public static LogLevel Fatal
		{
			get
			{
				return global::Java.Lang.Object.GetObject<global::TwilioVoice.LogLevel>(_members.StaticFields.GetObjectValue("FATAL.Lcom/twilio/voice/LogLevel;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		[global::Android.Runtime.Register("INFO")]
		public static LogLevel Info
		{
			get
			{
				return global::Java.Lang.Object.GetObject<global::TwilioVoice.LogLevel>(_members.StaticFields.GetObjectValue("INFO.Lcom/twilio/voice/LogLevel;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		[global::Android.Runtime.Register("OFF")]
		public static LogLevel Off
		{
			get
			{
				return global::Java.Lang.Object.GetObject<global::TwilioVoice.LogLevel>(_members.StaticFields.GetObjectValue("OFF.Lcom/twilio/voice/LogLevel;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		[global::Android.Runtime.Register("TRACE")]
		public static LogLevel Trace
		{
			get
			{
				return global::Java.Lang.Object.GetObject<global::TwilioVoice.LogLevel>(_members.StaticFields.GetObjectValue("TRACE.Lcom/twilio/voice/LogLevel;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		[global::Android.Runtime.Register("WARNING")]
		public static LogLevel Warning
		{
			get
			{
				return global::Java.Lang.Object.GetObject<global::TwilioVoice.LogLevel>(_members.StaticFields.GetObjectValue("WARNING.Lcom/twilio/voice/LogLevel;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		internal static new IntPtr class_ref
		{
			get
			{
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		internal static readonly JniPeerMembers _members = new XAPeerMembers("com/twilio/voice/LogLevel", typeof(LogLevel));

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

		/// <summary>
		/// This constructor is internal because the class is sealed and levels come only from Java.
		/// GetObject uses it to wrap a Java reference it has received.
		/// </summary>
		internal LogLevel(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}

		[global::Android.Runtime.Register("valueOf", "(Ljava/lang/String;)Lcom/twilio/voice/LogLevel;", "")]
		public static unsafe LogLevel ValueOf(string name)
		{
			// The name is copied into a Java string local reference. The finally block deletes it
			// whether or not the lookup succeeds.
			IntPtr native_name = JNIEnv.NewString(name);

			try
			{
				JniArgumentValue* __args = stackalloc JniArgumentValue[1];
				__args[0] = new JniArgumentValue(native_name);
				// Java's valueOf matches constant names exactly and is case-sensitive. 'DEBUG'
				// yields Debug, while 'Debug' makes the Java call throw.
				var __rm = _members.StaticMethods.InvokeObjectMethod("valueOf.(Ljava/lang/String;)Lcom/twilio/voice/LogLevel;", __args);
				return global::Java.Lang.Object.GetObject<global::TwilioVoice.LogLevel>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
			finally
			{
				JNIEnv.DeleteLocalRef(native_name);
			}
		}

		[global::Android.Runtime.Register("values", "()[Lcom/twilio/voice/LogLevel;", "")]
		public static unsafe LogLevel[] Values()
		{
			// A null argument list fits the parameterless values(). Java returns a new array in
			// declaration order, and GetArray copies it into a managed LogLevel[] while taking
			// over the local reference.
			return (LogLevel[])JNIEnv.GetArray(_members.StaticMethods.InvokeObjectMethod("values.()[Lcom/twilio/voice/LogLevel;", null).Handle, JniHandleOwnership.TransferLocalRef, typeof(LogLevel));
		}
	}
}
