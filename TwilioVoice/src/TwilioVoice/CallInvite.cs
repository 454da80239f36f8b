/*
 * Wraps the voice library's Java call-invite object so C# code can read its sid, caller, callee
 * and custom parameters, accept or reject it, and write it to an Android Parcel. Each member comes
 * as a pair. A managed virtual invokes the Java method through JNI using the shared _members
 * table. A static n_ callback is what Java invokes when a managed subclass overrides that member;
 * Java reaches it through a delegate that the member's Get...Handler method builds on first
 * request. Return values arrive as local references the wrappers take ownership of, and arguments
 * go out as borrowed handles kept alive until the call returns.
 */
using Android.Content;
using Android.OS;
using Android.Runtime;
using Java.Interop;
using System;
using System.Collections.Generic;
using System.Text;

namespace TwilioVoice
{
    /// <summary>
    /// Implements IParcelable by forwarding DescribeContents and WriteToParcel to Java; Creator
    /// exposes the Java CREATOR used to rebuild instances from a Parcel.
    /// </summary>
    [Register("com/twilio/voice/CallInvite", DoNotGenerateAcw = true)]
    public class CallInvite : Java.Lang.Object, IParcelable, IJavaObject, IDisposable
    {
        /// <summary>
        /// _members resolves every Java method and field named in the __id strings below against
        /// this Java class. A name or signature that does not match exactly fails when the call is
        /// made, not at compile time.
        /// </summary>
        internal static readonly JniPeerMembers _members = new XAPeerMembers("com/twilio/voice/CallInvite", typeof(CallInvite));

        /// <summary>
        /// There is one delegate per overridable Java method. Each is created lazily by its
        /// matching handler getter and then reused.
        /// </summary>
        static Delegate cb_getCallSid;
        static Delegate cb_getCustomParameters;
        static Delegate cb_getFrom;
        static Delegate cb_getTo;
        static Delegate cb_accept_Landroid_content_Context_Lcom_twilio_voice_AcceptOptions_Lcom_twilio_voice_Call_Listener_;
        static Delegate cb_accept_Landroid_content_Context_Lcom_twilio_voice_Call_Listener_;
        static Delegate cb_describeContents;
        static Delegate cb_reject_Landroid_content_Context_;
        static Delegate cb_writeToParcel_Landroid_os_Parcel_I;

        internal static IntPtr class_ref => _members.JniPeerType.PeerReference.Handle;

        public override JniPeerMembers JniPeerMembers => _members;

        /// <summary>
        /// ThresholdClass and ThresholdType let the invoke helpers tell whether this object is
        /// exactly this wrapper type or a managed subclass. For a subclass they choose a nonvirtual
        /// call on this Java class, so an override that calls the base member does not dispatch
        /// back into itself.
        /// </summary>
        protected override IntPtr ThresholdClass => _members.JniPeerType.PeerReference.Handle;

        protected override Type ThresholdType => _members.ManagedPeerType;

        /// <summary>
        /// Called by the runtime to wrap a Java object it already holds; with no public
        /// constructor, instances only come from existing Java objects.
        /// </summary>
        protected CallInvite(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// The Register attribute on CallSid names this method as its connector. The runtime calls
        /// it when binding a managed subclass that overrides the getter, and the null check builds
        /// the delegate only once.
        /// </summary>
        static Delegate GetGetCallSidHandler()
        {
            if (cb_getCallSid == null)
                cb_getCallSid = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, IntPtr>)n_GetCallSid);
            return cb_getCallSid;
        }

        /// <summary>
        /// Java calls this when the getter is overridden in a managed subclass. native__this is
        /// borrowed from the JNI caller, hence DoNotTransfer, and the managed string goes back as a
        /// new local reference for Java to own.
        /// </summary>
        static IntPtr n_GetCallSid(IntPtr jnienv, IntPtr native__this)
        {
            var __this = GetObject<CallInvite>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.NewString(__this.CallSid);
        }

        public virtual unsafe string CallSid
        {
            [Register("getCallSid", "()Ljava/lang/String;", "GetGetCallSidHandler")]
            get
            {
                // __id joins the Java method name and its JNI signature; the returned local
                // reference is turned into a string and released through TransferLocalRef.
                const string __id = "getCallSid.()Ljava/lang/String;";
                return JNIEnv.GetString(_members.InstanceMethods.InvokeVirtualObjectMethod(__id, this, null).Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        static Delegate GetGetCustomParametersHandler()
        {
            if (cb_getCustomParameters == null)
                cb_getCustomParameters = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, IntPtr>)n_GetCustomParameters);
            return cb_getCustomParameters;
        }

        static IntPtr n_GetCustomParameters(IntPtr jnienv, IntPtr native__this)
        {
            var __this = GetObject<CallInvite>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // Converts whatever IDictionary the managed getter returns into a Java Map local
            // reference for the Java caller.
            return JavaDictionary<string, string>.ToLocalJniHandle(__this.CustomParameters);
        }

        public virtual unsafe IDictionary<string, string> CustomParameters
        {
            [Register("getCustomParameters", "()Ljava/util/Map;", "GetGetCustomParametersHandler")]
            get
            {
                const string __id = "getCustomParameters.()Ljava/util/Map;";
                // The returned Java Map is wrapped as a JavaDictionary that takes ownership of the
                // local reference. Lookups on it are JNI calls against that Map rather than reads
                // from a managed copy.
                var __rm = JavaDictionary<string, string>.FromJniHandle(_members.InstanceMethods.InvokeVirtualObjectMethod(__id, this, null).Handle, JniHandleOwnership.TransferLocalRef);
                return __rm;
            }
        }

        static Delegate GetGetFromHandler()
        {
            if (cb_getFrom == null)
                cb_getFrom = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, IntPtr>)n_GetFrom);
            return cb_getFrom;
        }

        static IntPtr n_GetFrom(IntPtr jnienv, IntPtr native__this)
        {
            var __this = GetObject<CallInvite>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.NewString(__this.From);
        }

        public virtual unsafe string From
        {
            [Register("getFrom", "()Ljava/lang/String;", "GetGetFromHandler")]
            get
            {
                const string __id = "getFrom.()Ljava/lang/String;";
                return JNIEnv.GetString(_members.InstanceMethods.InvokeVirtualObjectMethod(__id, this, null).Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        static Delegate GetGetToHandler()
        {
            if (cb_getTo == null)
                cb_getTo = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, IntPtr>)n_GetTo);
            return cb_getTo;
        }

        static IntPtr n_GetTo(IntPtr jnienv, IntPtr native__this)
        {
            var __this = GetObject<CallInvite>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.NewString(__this.To);
        }

        public virtual unsafe string To
        {
            [Register("getTo", "()Ljava/lang/String;", "GetGetToHandler")]
            get
            {
                const string __id = "getTo.()Ljava/lang/String;";
                return JNIEnv.GetString(_members.InstanceMethods.InvokeVirtualObjectMethod(__id, this, null).Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        /// <summary>
        /// The two accept overloads differ in JNI signature, so each has its own delegate field,
        /// handler and callback; the long suffixes encode the Java parameter types.
        /// </summary>
        static Delegate GetAccept_Landroid_content_Context_Lcom_twilio_voice_AcceptOptions_Lcom_twilio_voice_Call_Listener_Handler()
        {
            if (cb_accept_Landroid_content_Context_Lcom_twilio_voice_AcceptOptions_Lcom_twilio_voice_Call_Listener_ == null)
                cb_accept_Landroid_content_Context_Lcom_twilio_voice_AcceptOptions_Lcom_twilio_voice_Call_Listener_ = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr, IntPtr>)n_Accept_Landroid_content_Context_Lcom_twilio_voice_AcceptOptions_Lcom_twilio_voice_Call_Listener_);
            return cb_accept_Landroid_content_Context_Lcom_twilio_voice_AcceptOptions_Lcom_twilio_voice_Call_Listener_;
        }

        /// <summary>
        /// The three argument handles are borrowed from the Java caller, so each wrapper is fetched
        /// with DoNotTransfer. The Call returned by the managed Accept goes back as a new local
        /// reference.
        /// </summary>
        static IntPtr n_Accept_Landroid_content_Context_Lcom_twilio_voice_AcceptOptions_Lcom_twilio_voice_Call_Listener_(IntPtr jnienv, IntPtr native__this, IntPtr native_context, IntPtr native_acceptOptions, IntPtr native_listener)
        {
            var __this = GetObject<CallInvite>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            var context = GetObject<Context>(native_context, JniHandleOwnership.DoNotTransfer);
            var acceptOptions = GetObject<AcceptOptions>(native_acceptOptions, JniHandleOwnership.DoNotTransfer);
            var listener = GetObject<Call.IListener>(native_listener, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.ToLocalJniHandle(__this.Accept(context, acceptOptions, listener));
        }

        /// <summary>
        /// Register's third argument names the handler getter above, which is how a managed
        /// override of Accept gets wired to the Java method.
        /// </summary>
        [Register("accept", "(Landroid/content/Context;Lcom/twilio/voice/AcceptOptions;Lcom/twilio/voice/Call$Listener;)Lcom/twilio/voice/Call;", "GetAccept_Landroid_content_Context_Lcom_twilio_voice_AcceptOptions_Lcom_twilio_voice_Call_Listener_Handler")]
        public virtual unsafe Call Accept(Context context, AcceptOptions acceptOptions, Call.IListener listener)
        {
            const string __id = "accept.(Landroid/content/Context;Lcom/twilio/voice/AcceptOptions;Lcom/twilio/voice/Call$Listener;)Lcom/twilio/voice/Call;";
            var __args = stackalloc JniArgumentValue[3];
            // A null argument is passed to Java as a null reference. A non-null listener must
            // derive from Java.Lang.Object, or this cast throws before the call is made.
            __args[0] = new JniArgumentValue(context == null ? IntPtr.Zero : ((global::Java.Lang.Object)context).Handle);
            __args[1] = new JniArgumentValue(acceptOptions == null ? IntPtr.Zero : ((global::Java.Lang.Object)acceptOptions).Handle);
            __args[2] = new JniArgumentValue(listener == null ? IntPtr.Zero : ((global::Java.Lang.Object)listener).Handle);
            // The Call returned by Java is wrapped with TransferLocalRef, so the wrapper owns the
            // local reference; a null result yields null.
            var __rm = GetObject<Call>(_members.InstanceMethods.InvokeVirtualObjectMethod(__id, this, __args).Handle, JniHandleOwnership.TransferLocalRef);
            // KeepAlive holds the argument wrappers until after the JNI call. Only their raw
            // handles were passed, and a collected wrapper could release a handle Java was still
            // using.
            GC.KeepAlive(context);
            GC.KeepAlive(acceptOptions);
            GC.KeepAlive(listener);
            return __rm;
        }

        static Delegate GetAccept_Landroid_content_Context_Lcom_twilio_voice_Call_Listener_Handler()
        {
            if (cb_accept_Landroid_content_Context_Lcom_twilio_voice_Call_Listener_ == null)
                cb_accept_Landroid_content_Context_Lcom_twilio_voice_Call_Listener_ = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr>)n_Accept_Landroid_content_Context_Lcom_twilio_voice_Call_Listener_);
            return cb_accept_Landroid_content_Context_Lcom_twilio_voice_Call_Listener_;
        }

        static IntPtr n_Accept_Landroid_content_Context_Lcom_twilio_voice_Call_Listener_(IntPtr jnienv, IntPtr native__this, IntPtr native_context, IntPtr native_listener)
        {
            var __this = GetObject<CallInvite>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            var context = GetObject<Context>(native_context, JniHandleOwnership.DoNotTransfer);
            var listener = GetObject<Call.IListener>(native_listener, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.ToLocalJniHandle(__this.Accept(context, listener));
        }

        /// <summary>
        /// Works like the three-argument overload but without AcceptOptions; the two-slot array
        /// must follow the Context-then-Listener order of the signature.
        /// </summary>
        [Register("accept", "(Landroid/content/Context;Lcom/twilio/voice/Call$Listener;)Lcom/twilio/voice/Call;", "GetAccept_Landroid_content_Context_Lcom_twilio_voice_Call_Listener_Handler")]
        public virtual unsafe Call Accept(Context context, Call.IListener listener)
        {
            const string __id = "accept.(Landroid/content/Context;Lcom/twilio/voice/Call$Listener;)Lcom/twilio/voice/Call;";
            var __args = stackalloc JniArgumentValue[2];
            __args[0] = new JniArgumentValue(context == null ? IntPtr.Zero : ((global::Java.Lang.Object)context).Handle);
            __args[1] = new JniArgumentValue(listener == null ? IntPtr.Zero : ((global::Java.Lang.Object)listener).Handle);
            var __rm = GetObject<Call>(_members.InstanceMethods.InvokeVirtualObjectMethod(__id, this, __args).Handle, JniHandleOwnership.TransferLocalRef);
            GC.KeepAlive(context);
            GC.KeepAlive(listener);
            return __rm;
        }

        static Delegate GetDescribeContentsHandler()
        {
            if (cb_describeContents == null)
                cb_describeContents = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, int>)n_DescribeContents);
            return cb_describeContents;
        }

        static int n_DescribeContents(IntPtr jnienv, IntPtr native__this)
        {
            var __this = GetObject<CallInvite>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return __this.DescribeContents();
        }

        /// <summary>
        /// The int result comes straight back from Java and needs no reference handling.
        /// </summary>
        [Register("describeContents", "()I", "GetDescribeContentsHandler")]
        public virtual unsafe int DescribeContents()
        {
            const string __id = "describeContents.()I";
            return _members.InstanceMethods.InvokeVirtualInt32Method(__id, this, null);
        }

        static Delegate GetReject_Landroid_content_Context_Handler()
        {
            if (cb_reject_Landroid_content_Context_ == null)
                cb_reject_Landroid_content_Context_ = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr, IntPtr>)n_Reject_Landroid_content_Context_);
            return cb_reject_Landroid_content_Context_;
        }

        static void n_Reject_Landroid_content_Context_(IntPtr jnienv, IntPtr native__this, IntPtr native_context)
        {
            var __this = GetObject<CallInvite>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            var context = GetObject<Context>(native_context, JniHandleOwnership.DoNotTransfer);
            __this.Reject(context);
        }

        /// <summary>
        /// The context handle is only borrowed for the call and is kept alive until Java returns.
        /// </summary>
        [Register("reject", "(Landroid/content/Context;)V", "GetReject_Landroid_content_Context_Handler")]
        public virtual unsafe void Reject(Context context)
        {
            const string __id = "reject.(Landroid/content/Context;)V";
            var __args = stackalloc JniArgumentValue[1];
            __args[0] = new JniArgumentValue(context == null ? IntPtr.Zero : ((global::Java.Lang.Object)context).Handle);
            _members.InstanceMethods.InvokeVirtualVoidMethod(__id, this, __args);
            GC.KeepAlive(context);
        }

        static Delegate GetWriteToParcel_Landroid_os_Parcel_IHandler()
        {
            if (cb_writeToParcel_Landroid_os_Parcel_I == null)
                cb_writeToParcel_Landroid_os_Parcel_I = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr, IntPtr, int>)n_WriteToParcel_Landroid_os_Parcel_I);
            return cb_writeToParcel_Landroid_os_Parcel_I;
        }

        static void n_WriteToParcel_Landroid_os_Parcel_I(IntPtr jnienv, IntPtr native__this, IntPtr native_dest, int native_flags)
        {
            var __this = GetObject<CallInvite>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            var dest = GetObject<Android.OS.Parcel>(native_dest, JniHandleOwnership.DoNotTransfer);
            // Java passes the flags as a plain int; casting to ParcelableWriteFlags keeps any bit
            // value, whether or not the enum names it.
            var flags = (ParcelableWriteFlags)native_flags;
            __this.WriteToParcel(dest, flags);
        }

        [Register("writeToParcel", "(Landroid/os/Parcel;I)V", "GetWriteToParcel_Landroid_os_Parcel_IHandler")]
        public virtual unsafe void WriteToParcel(Android.OS.Parcel dest, [Android.Runtime.GeneratedEnum] ParcelableWriteFlags flags)
        {
            // The flags are turned back into an int for the JNI call, the reverse of the
            // callback's cast.
            const string __id = "writeToParcel.(Landroid/os/Parcel;I)V";
            var __args = stackalloc JniArgumentValue[2];
            __args[0] = new JniArgumentValue(dest == null ? IntPtr.Zero : ((global::Java.Lang.Object)dest).Handle);
            __args[1] = new JniArgumentValue((int)flags);
            _members.InstanceMethods.InvokeVirtualVoidMethod(__id, this, __args);
            GC.KeepAlive(dest);
        }

        /// <summary>
        /// CREATOR is read from the Java static field on every access and wrapped as
        /// IParcelableCreator; Android reads this field to recreate CallInvite instances from a
        /// Parcel.
        /// </summary>
        [Register("CREATOR")]
        public static IParcelableCreator Creator
        {
            get {
                return GetObject<IParcelableCreator>(_members.StaticFields.GetObjectValue("CREATOR.Landroid/os/Parcelable$Creator;").Handle, JniHandleOwnership.TransferLocalRef);
            }
        }
    }
}
