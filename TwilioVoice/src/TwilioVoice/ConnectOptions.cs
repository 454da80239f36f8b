/*
 * Wraps the Java ConnectOptions class, which extends CallOptions with an access token and a
 * string-to-string parameter map. Its nested Builder is where callers set those values before
 * calling Build to get a ConnectOptions. A Builder is created from an access token, and each
 * setter calls the Java method and returns a wrapper for the builder Java hands back, so calls can
 * be chained before Build. Calls into Java go through each type's _members table, and the n_
 * callbacks carry calls from Java into managed overrides through delegates built on first request
 * and cached in cb_ fields. Arguments become JNI local references that are deleted in finally
 * blocks, and wrapped arguments are held with GC.KeepAlive until the Java call returns.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Android.Runtime;
using Java.Interop;


namespace TwilioVoice {
	[global::Android.Runtime.Register ("com/twilio/voice/ConnectOptions", DoNotGenerateAcw=true)]
	public class ConnectOptions : global::TwilioVoice.CallOptions {
		/// <summary>
		/// Cached callback delegates for the two getters added here. Each is null until its handler
		/// method first runs.
		/// </summary>
		static Delegate? cb_getAccessToken;
		static Delegate? cb_getParams;
		/// <summary>
		/// Hides CallOptions.class_ref so this type reports the ConnectOptions Java class.
		/// </summary>
		internal new static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Table keyed by the ConnectOptions Java class. Inherited getters such as Region still
		/// resolve through CallOptions' own table.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/twilio/voice/ConnectOptions", typeof (ConnectOptions));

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
		/// Wraps an existing Java ConnectOptions. The transfer value decides whether this wrapper
		/// takes over the reference.
		/// </summary>
		protected ConnectOptions (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Returns the getAccessToken callback delegate, building it only on the first call.
		/// </summary>
		static Delegate GetGetAccessTokenHandler ()
		{
			if (cb_getAccessToken == null)
				cb_getAccessToken = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetAccessToken);
			return cb_getAccessToken;
		}

		static IntPtr n_GetAccessToken (IntPtr jnienv, IntPtr native__this)
		{
			// Entry point from Java. The peer is looked up without taking over Java's reference,
			// and the token from the possibly overridden property goes back as a new Java string.
			global::TwilioVoice.ConnectOptions __this = global::Java.Lang.Object.GetObject<global::TwilioVoice.ConnectOptions> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.NewString (__this.AccessToken);
		}

		public virtual unsafe string AccessToken {
			[Register ("getAccessToken", "()Ljava/lang/String;", "GetGetAccessTokenHandler")]
			get {
				const string __id = "getAccessToken.()Ljava/lang/String;";
				// Calls getAccessToken by "name.signature" id. For a managed subclass this is a
				// non-virtual Java call, so an override calling base does not loop.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// Converts the returned Java string and deletes its local reference.
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate GetGetParamsHandler ()
		{
			if (cb_getParams == null)
				cb_getParams = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetParams);
			return cb_getParams;
		}

		static IntPtr n_GetParams (IntPtr jnienv, IntPtr native__this)
		{
			global::TwilioVoice.ConnectOptions __this = global::Java.Lang.Object.GetObject<global::TwilioVoice.ConnectOptions> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Converts the managed dictionary into a java.util.Map local reference that is
			// returned to Java.
			return JavaDictionary<string, string>.ToLocalJniHandle (__this.Params);
		}

		public virtual unsafe global::System.Collections.Generic.IDictionary<string, string> Params {
			[Register ("getParams", "()Ljava/util/Map;", "GetGetParamsHandler")]
			get {
				const string __id = "getParams.()Ljava/util/Map;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// Wraps the returned java.util.Map as a managed IDictionary of string to string
				// and takes over the local reference.
				return global::Android.Runtime.JavaDictionary<string, string>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}
		
		[global::Android.Runtime.Register ("com/twilio/voice/ConnectOptions$Builder", DoNotGenerateAcw=true)]
		public class Builder : global::TwilioVoice.CallOptions.Builder {
			/// <summary>
			/// One cached delegate for each of the six overridable builder methods. Each is filled
			/// on first request by its handler method.
			/// </summary>
			static Delegate? cb_build;
			static Delegate? cb_enableInsights_Z;
			static Delegate? cb_iceOptions_Lcom_twilio_voice_IceOptions_;
			static Delegate? cb_params_Ljava_util_Map_;
			static Delegate? cb_preferAudioCodecs_Ljava_util_List_;
			static Delegate? cb_region_Ljava_lang_String_;
			/// <summary>
			/// Hides the base builder's class_ref so this type reports the ConnectOptions$Builder
			/// Java class.
			/// </summary>
			internal new static IntPtr class_ref {
				get {
					return _members.JniPeerType.PeerReference.Handle;
				}
			}

			/// <summary>
			/// Method table for ConnectOptions$Builder, used by the constructor and by every setter
			/// and Build.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("com/twilio/voice/ConnectOptions$Builder", typeof (Builder));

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
			/// Wraps an existing Java builder instead of creating one.
			/// </summary>
			protected Builder (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			[Register (".ctor", "(Ljava/lang/String;)V", "")]
			public unsafe Builder (string accessToken) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// A handle that is already set means this managed object is being bound to a Java
				// builder that already exists, so a second one must not be created.
				if (Handle != IntPtr.Zero)
					return;

				// The token becomes a Java string local reference, which the finally block frees
				// whether or not creation succeeds.
				IntPtr native_accessToken = JNIEnv.NewString (accessToken);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_accessToken);
					// Passing GetType() lets a managed subclass be created with its own registered
					// Java class rather than ConnectOptions$Builder. The Java constructor taking
					// one string is chosen by its signature.
					var __r = _members.InstanceMethods.StartCreateInstance ("(Ljava/lang/String;)V", GetType (), __args);
					// The new reference is attached to this wrapper between StartCreateInstance
					// and FinishCreateInstance, so the wrapper already owns it when creation
					// finishes.
					SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
					_members.InstanceMethods.FinishCreateInstance ("(Ljava/lang/String;)V", this, __args);
				} finally {
					JNIEnv.DeleteLocalRef (native_accessToken);
				}
			}

			static Delegate GetBuildHandler ()
			{
				if (cb_build == null)
					cb_build = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_Build);
				return cb_build;
			}

			static IntPtr n_Build (IntPtr jnienv, IntPtr native__this)
			{
				// Entry point from Java for build. The override's ConnectOptions goes back to Java
				// as a new local reference.
				global::TwilioVoice.ConnectOptions.Builder __this = global::Java.Lang.Object.GetObject<global::TwilioVoice.ConnectOptions.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				return JNIEnv.ToLocalJniHandle (__this.Build ());
			}

			[Register ("build", "()Lcom/twilio/voice/ConnectOptions;", "GetBuildHandler")]
			public virtual unsafe global::TwilioVoice.ConnectOptions Build ()
			{
				const string __id = "build.()Lcom/twilio/voice/ConnectOptions;";
				// Calls Java build; for a managed subclass the call is non-virtual so an override
				// calling base does not recurse.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// The returned ConnectOptions is wrapped and its local reference taken over. A
				// null from Java gives null.
				return global::Java.Lang.Object.GetObject<global::TwilioVoice.ConnectOptions> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}

			static Delegate GetEnableInsights_ZHandler ()
			{
				if (cb_enableInsights_Z == null)
					cb_enableInsights_Z = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool, IntPtr>) n_EnableInsights_Z);
				return cb_enableInsights_Z;
			}

			/// <summary>
			/// enable arrives already converted from the JNI boolean, and the override's returned
			/// builder is handed back as a local reference.
			/// </summary>
			static IntPtr n_EnableInsights_Z (IntPtr jnienv, IntPtr native__this, bool enable)
			{
				global::TwilioVoice.ConnectOptions.Builder __this = global::Java.Lang.Object.GetObject<global::TwilioVoice.ConnectOptions.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				return JNIEnv.ToLocalJniHandle (__this.EnableInsights (enable));
			}

			[Register ("enableInsights", "(Z)Lcom/twilio/voice/ConnectOptions$Builder;", "GetEnableInsights_ZHandler")]
			public virtual unsafe global::TwilioVoice.ConnectOptions.Builder EnableInsights (bool enable)
			{
				const string __id = "enableInsights.(Z)Lcom/twilio/voice/ConnectOptions$Builder;";
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// The single argument slot holds the bool as a JNI boolean.
				__args [0] = new JniArgumentValue (enable);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				// The builder Java returns is wrapped through GetObject, which takes over its
				// local reference.
				return global::Java.Lang.Object.GetObject<global::TwilioVoice.ConnectOptions.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}

			static Delegate GetIceOptions_Lcom_twilio_voice_IceOptions_Handler ()
			{
				if (cb_iceOptions_Lcom_twilio_voice_IceOptions_ == null)
					cb_iceOptions_Lcom_twilio_voice_IceOptions_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_IceOptions_Lcom_twilio_voice_IceOptions_);
				return cb_iceOptions_Lcom_twilio_voice_IceOptions_;
			}

			static IntPtr n_IceOptions_Lcom_twilio_voice_IceOptions_ (IntPtr jnienv, IntPtr native__this, IntPtr native_iceOptions)
			{
				global::TwilioVoice.ConnectOptions.Builder __this = global::Java.Lang.Object.GetObject<global::TwilioVoice.ConnectOptions.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				// iceOptions is wrapped without taking over Java's reference. The null-forgiving
				// operator passes a null straight through to the override.
				global::TwilioVoice.IceOptions? iceOptions = global::Java.Lang.Object.GetObject<global::TwilioVoice.IceOptions> (native_iceOptions, JniHandleOwnership.DoNotTransfer);
				return JNIEnv.ToLocalJniHandle (__this.IceOptions (iceOptions!));
			}

			[Register ("iceOptions", "(Lcom/twilio/voice/IceOptions;)Lcom/twilio/voice/ConnectOptions$Builder;", "GetIceOptions_Lcom_twilio_voice_IceOptions_Handler")]
			public virtual unsafe global::TwilioVoice.ConnectOptions.Builder IceOptions (global::TwilioVoice.IceOptions iceOptions)
			{
				const string __id = "iceOptions.(Lcom/twilio/voice/IceOptions;)Lcom/twilio/voice/ConnectOptions$Builder;";
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null iceOptions reaches Java as a null reference.
				__args [0] = new JniArgumentValue (iceOptions == null ? IntPtr.Zero : ((global::Java.Lang.Object) iceOptions).Handle);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				var __r = global::Java.Lang.Object.GetObject<global::TwilioVoice.ConnectOptions.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				// Keeps iceOptions reachable until the Java call has returned, so its handle stays
				// valid throughout.
				GC.KeepAlive (iceOptions);
				return __r;
			}

			static Delegate GetParams_Ljava_util_Map_Handler ()
			{
				if (cb_params_Ljava_util_Map_ == null)
					cb_params_Ljava_util_Map_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_Params_Ljava_util_Map_);
				return cb_params_Ljava_util_Map_;
			}

			static IntPtr n_Params_Ljava_util_Map_ (IntPtr jnienv, IntPtr native__this, IntPtr native__params)
			{
				global::TwilioVoice.ConnectOptions.Builder __this = global::Java.Lang.Object.GetObject<global::TwilioVoice.ConnectOptions.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				// The incoming Java map is wrapped, not taken over, because the argument reference
				// still belongs to the Java caller.
				global::System.Collections.Generic.IDictionary<string, string>? @params = global::Android.Runtime.JavaDictionary<string, string>.FromJniHandle (native__params, JniHandleOwnership.DoNotTransfer);
				return JNIEnv.ToLocalJniHandle (__this.Params (@params!));
			}

			[Register ("params", "(Ljava/util/Map;)Lcom/twilio/voice/ConnectOptions$Builder;", "GetParams_Ljava_util_Map_Handler")]
			public virtual unsafe global::TwilioVoice.ConnectOptions.Builder Params (global::System.Collections.Generic.IDictionary<string, string> @params)
			{
				// The dictionary is converted to a java.util.Map local reference before the try,
				// so the finally block deletes only a reference that was actually made.
				IntPtr native_params = JavaDictionary<string, string>.ToLocalJniHandle (@params);
				try {
					const string __id = "params.(Ljava/util/Map;)Lcom/twilio/voice/ConnectOptions$Builder;";
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_params);
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
					var __r = global::Java.Lang.Object.GetObject<global::TwilioVoice.ConnectOptions.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
					// Keeps the managed dictionary reachable until after the Java call.
					GC.KeepAlive (@params);
					return __r;
				} finally {
					// Deletes the temporary map reference on both the success and the exception
					// path.
					JNIEnv.DeleteLocalRef (native_params);
				}
			}

			static Delegate GetPreferAudioCodecs_Ljava_util_List_Handler ()
			{
				if (cb_preferAudioCodecs_Ljava_util_List_ == null)
					cb_preferAudioCodecs_Ljava_util_List_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_PreferAudioCodecs_Ljava_util_List_);
				return cb_preferAudioCodecs_Ljava_util_List_;
			}

			static IntPtr n_PreferAudioCodecs_Ljava_util_List_ (IntPtr jnienv, IntPtr native__this, IntPtr native_preferredAudioCodecs)
			{
				global::TwilioVoice.ConnectOptions.Builder __this = global::Java.Lang.Object.GetObject<global::TwilioVoice.ConnectOptions.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				// The Java list is wrapped as a managed IList of AudioCodec without taking over
				// the caller's reference.
				global::System.Collections.Generic.IList<global::TwilioVoice.AudioCodec>? preferredAudioCodecs = global::Android.Runtime.JavaList<global::TwilioVoice.AudioCodec>.FromJniHandle (native_preferredAudioCodecs, JniHandleOwnership.DoNotTransfer);
				return JNIEnv.ToLocalJniHandle (__this.PreferAudioCodecs (preferredAudioCodecs!));
			}

			[Register ("preferAudioCodecs", "(Ljava/util/List;)Lcom/twilio/voice/ConnectOptions$Builder;", "GetPreferAudioCodecs_Ljava_util_List_Handler")]
			public virtual unsafe global::TwilioVoice.ConnectOptions.Builder PreferAudioCodecs (global::System.Collections.Generic.IList<global::TwilioVoice.AudioCodec> preferredAudioCodecs)
			{
				// The managed list becomes a java.util.List local reference, which is deleted in
				// the finally block after the call.
				IntPtr native_preferredAudioCodecs = JavaList<global::TwilioVoice.AudioCodec>.ToLocalJniHandle (preferredAudioCodecs);
				try {
					const string __id = "preferAudioCodecs.(Ljava/util/List;)Lcom/twilio/voice/ConnectOptions$Builder;";
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_preferredAudioCodecs);
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
					var __r = global::Java.Lang.Object.GetObject<global::TwilioVoice.ConnectOptions.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
					GC.KeepAlive (preferredAudioCodecs);
					return __r;
				} finally {
					JNIEnv.DeleteLocalRef (native_preferredAudioCodecs);
				}
			}

			static Delegate GetRegion_Ljava_lang_String_Handler ()
			{
				if (cb_region_Ljava_lang_String_ == null)
					cb_region_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_Region_Ljava_lang_String_);
				return cb_region_Ljava_lang_String_;
			}

			static IntPtr n_Region_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_region)
			{
				global::TwilioVoice.ConnectOptions.Builder __this = global::Java.Lang.Object.GetObject<global::TwilioVoice.ConnectOptions.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				// The Java string is converted without deleting the caller's reference.
				string? region = JNIEnv.GetString (native_region, JniHandleOwnership.DoNotTransfer);
				return JNIEnv.ToLocalJniHandle (__this.Region (region!));
			}

			[Register ("region", "(Ljava/lang/String;)Lcom/twilio/voice/ConnectOptions$Builder;", "GetRegion_Ljava_lang_String_Handler")]
			public virtual unsafe global::TwilioVoice.ConnectOptions.Builder Region (string region)
			{
				// No GC.KeepAlive is needed: the managed string is turned into a separate Java
				// string first, and only that local reference has to be freed.
				IntPtr native_region = JNIEnv.NewString (region);
				try {
					const string __id = "region.(Ljava/lang/String;)Lcom/twilio/voice/ConnectOptions$Builder;";
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_region);
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
					// Returns the wrapped builder from Java while the finally block still deletes
					// the region string reference.
					return global::Java.Lang.Object.GetObject<global::TwilioVoice.ConnectOptions.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					JNIEnv.DeleteLocalRef (native_region);
				}
			}
		}
	}
}
