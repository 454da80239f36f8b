/*
 * Exposes the voice library's Java call-error class to C#. The integer error codes mirror Java
 * constants. The static properties fetch ready-made Java exception instances through JNI on every
 * read, and the public constructor creates a new Java exception object. Every lookup goes through
 * the shared _members table, which is bound to the Java class named in the Register attribute, so
 * the field names and JNI signatures in the strings must match the Java side exactly. The runtime
 * uses the protected handle constructor to wrap Java objects it already holds.
 */
using Android.Runtime;
using Java.Interop;
using System;

namespace TwilioVoice
{
    /// <summary>
    /// DoNotGenerateAcw = true means no Java callable wrapper is generated for this type; the Java
    /// class already exists and this type only binds to it.
    /// </summary>
    [Register("com/twilio/voice/CallException", DoNotGenerateAcw = true)]
    public class CallException : VoiceException
    {
        /// <summary>
        /// These codes are C# const values, so they are copied into callers at compile time. The
        /// Register name ties each one to its Java field, but the number is never read from Java,
        /// so it must be kept equal to the Java value by hand.
        /// </summary>
        [Register("EXCEPTION_ADDRESS_INCOMPLETE_ERROR")]
        public const int ExceptionAddressIncompleteError = 31484;

        [Register("EXCEPTION_AUTHORIZATION_ERROR")]
        public const int ExceptionAuthorizationError = 31201;

        [Register("EXCEPTION_BUSY_EVERYWHERE_ERROR")]
        public const int ExceptionBusyEverywhereError = 31600;

        [Register("EXCEPTION_BUSY_HERE_ERROR")]
        public const int ExceptionBusyHereError = 31486;

        [Register("EXCEPTION_CALL_CANCELLED")]
        public const int ExceptionCallCancelled = 31008;

        [Register("EXCEPTION_CALL_OR_TRANSACTION_DOES_NOT_EXIST_ERROR")]
        public const int ExceptionCallOrTransactionDoesNotExistError = 31481;

        [Register("EXCEPTION_CLIENT_LOCAL_MEDIA_DESCRIPTION")]
        public const int ExceptionClientLocalMediaDescription = 53400;

        [Register("EXCEPTION_CLIENT_REMOTE_MEDIA_DESCRIPTION")]
        public const int ExceptionClientRemoteMediaDescription = 53402;

        [Register("EXCEPTION_CONNECTION_ERROR")]
        public const int ExceptionConnectionError = 31005;

        [Register("EXCEPTION_DECLINE_ERROR")]
        public const int ExceptionDeclineError = 31603;

        [Register("EXCEPTION_DNS_RESOLUTION")]
        public const int ExceptionDnsResolution = 31530;

        [Register("EXCEPTION_DOES_NOT_EXIST_ANYWHERE_ERROR")]
        public const int ExceptionDoesNotExistAnywhereError = 31604;

        [Register("EXCEPTION_INVALID_APPLICATION_SID")]
        public const int ExceptionInvalidApplicationSid = 21218;

        [Register("EXCEPTION_MALFORMED_REQUEST")]
        public const int ExceptionMalformedRequest = 31100;

        [Register("EXCEPTION_MEDIA_CONNECTION_FAILED")]
        public const int ExceptionMediaConnectionFailed = 53405;

        [Register("EXCEPTION_NO_SUPPORTED_CODEC")]
        public const int ExceptionNoSupportedCodec = 53404;

        [Register("EXCEPTION_REQUEST_TERMINATED_ERROR")]
        public const int ExceptionRequestTerminatedError = 31487;

        [Register("EXCEPTION_SERVER_LOCAL_MEDIA_DESCRIPTION")]
        public const int ExceptionServerLocalMediaDescription = 53401;

        [Register("EXCEPTION_SERVER_REMOTE_MEDIA_DESCRIPTION")]
        public const int ExceptionServerRemoteMediaDescription = 53403;

        [Register("EXCEPTION_SIGNALING_CONNECTION_DISCONNECTED")]
        public const int ExceptionSignalingConnectionDisconnected = 53001;

        [Register("EXCEPTION_TEMPORARILY_UNAVAILABLE_ERROR")]
        public const int ExceptionTemporarilyUnavailableError = 31480;

        [Register("EXCEPTION_TRANSPORT_ERROR")]
        public const int ExceptionTransportError = 31009;

        /// <summary>
        /// _members caches the JNI class and member lookups for this Java class. It must name the
        /// same class as the Register attribute, because every static field read, the constructor
        /// call and the threshold overrides go through it.
        /// </summary>
        internal static readonly JniPeerMembers _members = new XAPeerMembers("com/twilio/voice/CallException", typeof(CallException));

        /// <summary>
        /// Each of these properties reads its Java static field anew on every access; the string
        /// joins the field name and its JNI type signature with a dot. TransferLocalRef hands the
        /// returned local reference to the wrapper, which then owns releasing it.
        /// </summary>
        [Register("AuthorizationInvalidAccessTokenException")]
        public static CallException AuthorizationInvalidAccessTokenException =>
            Java.Lang.Object.GetObject<CallException>(_members.StaticFields.GetObjectValue("AuthorizationInvalidAccessTokenException.Lcom/twilio/voice/CallException;").Handle, JniHandleOwnership.TransferLocalRef);

        [Register("CallCancelledException")]
        public static CallException CallCancelledException =>
            Java.Lang.Object.GetObject<CallException>(_members.StaticFields.GetObjectValue("CallCancelledException.Lcom/twilio/voice/CallException;").Handle, JniHandleOwnership.TransferLocalRef);

        [Register("CallConnectionErrorException")]
        public static CallException CallConnectionErrorException =>
            Java.Lang.Object.GetObject<CallException>(_members.StaticFields.GetObjectValue("CallConnectionErrorException.Lcom/twilio/voice/CallException;").Handle, JniHandleOwnership.TransferLocalRef);

        [Register("CallTwiMLApplicationNotFoundException")]
        public static CallException CallTwiMLApplicationNotFoundException =>
            Java.Lang.Object.GetObject<CallException>(_members.StaticFields.GetObjectValue("CallTwiMLApplicationNotFoundException.Lcom/twilio/voice/CallException;").Handle, JniHandleOwnership.TransferLocalRef);

        [Register("MalformedInvalidRequestException")]
        public static CallException MalformedInvalidRequestException =>
            Java.Lang.Object.GetObject<CallException>(_members.StaticFields.GetObjectValue("MalformedInvalidRequestException.Lcom/twilio/voice/CallException;").Handle, JniHandleOwnership.TransferLocalRef);

        [Register("MediaClientLocalDescFailedErrorCode")]
        public static CallException MediaClientLocalDescFailedErrorCode =>
            Java.Lang.Object.GetObject<CallException>(_members.StaticFields.GetObjectValue("MediaClientLocalDescFailedErrorCode.Lcom/twilio/voice/CallException;").Handle, JniHandleOwnership.TransferLocalRef);

        [Register("MediaClientRemoteDescFailedErrorCode")]
        public static CallException MediaClientRemoteDescFailedErrorCode =>
            Java.Lang.Object.GetObject<CallException>(_members.StaticFields.GetObjectValue("MediaClientRemoteDescFailedErrorCode.Lcom/twilio/voice/CallException;").Handle, JniHandleOwnership.TransferLocalRef);

        [Register("MediaConnectionErrorCode")]
        public static CallException MediaConnectionErrorCode =>
            Java.Lang.Object.GetObject<CallException>(_members.StaticFields.GetObjectValue("MediaConnectionErrorCode.Lcom/twilio/voice/CallException;").Handle, JniHandleOwnership.TransferLocalRef);

        [Register("MediaNoSupportedCodecErrorCode")]
        public static CallException MediaNoSupportedCodecErrorCode =>
            Java.Lang.Object.GetObject<CallException>(_members.StaticFields.GetObjectValue("MediaNoSupportedCodecErrorCode.Lcom/twilio/voice/CallException;").Handle, JniHandleOwnership.TransferLocalRef);

        [Register("MediaServerLocalDescFailedErrorCode")]
        public static CallException MediaServerLocalDescFailedErrorCode =>
            Java.Lang.Object.GetObject<CallException>(_members.StaticFields.GetObjectValue("MediaServerLocalDescFailedErrorCode.Lcom/twilio/voice/CallException;").Handle, JniHandleOwnership.TransferLocalRef);

        [Register("MediaServerRemoteDescFailedErrorCode")]
        public static CallException MediaServerRemoteDescFailedErrorCode =>
            Java.Lang.Object.GetObject<CallException>(_members.StaticFields.GetObjectValue("MediaServerRemoteDescFailedErrorCode.Lcom/twilio/voice/CallException;").Handle, JniHandleOwnership.TransferLocalRef);

        [Register("SignalingConnectionDisconnectedErrorCode")]
        public static CallException SignalingConnectionDisconnectedErrorCode =>
            Java.Lang.Object.GetObject<CallException>(_members.StaticFields.GetObjectValue("SignalingConnectionDisconnectedErrorCode.Lcom/twilio/voice/CallException;").Handle, JniHandleOwnership.TransferLocalRef);

        /// <summary>
        /// Raw JNI handle of the bound Java class, taken from the same _members table.
        /// </summary>
        internal static IntPtr class_ref => _members.JniPeerType.PeerReference.Handle;

        public override JniPeerMembers JniPeerMembers => _members;

        /// <summary>
        /// ThresholdClass and ThresholdType tell the base invoke helpers which Java class and
        /// managed type this wrapper binds, so calls on a managed subclass can be routed to this
        /// class's Java members.
        /// </summary>
        protected override IntPtr ThresholdClass => _members.JniPeerType.PeerReference.Handle;

        protected override Type ThresholdType => _members.ManagedPeerType;

        /// <summary>
        /// Used by the runtime to wrap an existing Java object; transfer says whether the wrapper
        /// takes ownership of javaReference.
        /// </summary>
        protected CallException(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// Passing IntPtr.Zero to the base defers creating the Java object to the body, which
        /// builds it with the three-argument Java constructor.
        /// </summary>
        [Register(".ctor", "(ILjava/lang/String;Ljava/lang/String;)V", "")]
        public unsafe CallException(int errorCode, string errorMessage, string explanation) : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            const string __id = "(ILjava/lang/String;Ljava/lang/String;)V";

            // If a handle is already set, a Java peer is attached, so no second Java object is
            // created.
            if (Handle != IntPtr.Zero)
                return;

            // Both strings become JNI local references, and the finally block deletes them whether
            // or not construction throws.
            IntPtr native_errorMessage = JNIEnv.NewString(errorMessage);
            IntPtr native_explanation = JNIEnv.NewString(explanation);
            try
            {
                // The three slots must follow the order in __id: the int code, then the message,
                // then the explanation.
                var __args = stackalloc JniArgumentValue[3];
                __args[0] = new JniArgumentValue(errorCode);
                __args[1] = new JniArgumentValue(native_errorMessage);
                __args[2] = new JniArgumentValue(native_explanation);
                // Using GetType() instead of typeof(CallException) lets a managed subclass get an
                // instance of its own Java class. The handle is set on this object between the
                // start and finish steps, so the new Java object is bound to this managed peer
                // before FinishCreateInstance completes construction with the same signature and
                // arguments.
                var __r = _members.InstanceMethods.StartCreateInstance(__id, GetType(), __args);
                SetHandle(__r.Handle, JniHandleOwnership.TransferLocalRef);
                _members.InstanceMethods.FinishCreateInstance(__id, this, __args);
            }
            finally
            {
                // The string references are deleted only after FinishCreateInstance, so they stay
                // valid for the whole Java constructor call.
                JNIEnv.DeleteLocalRef(native_errorMessage);
                JNIEnv.DeleteLocalRef(native_explanation);
            }
        }
    }
}
