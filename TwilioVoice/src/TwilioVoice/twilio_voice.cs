/*
 * Exposes Java classes of the voice library to C# as managed peers. Each wrapper holds a static
 * JniPeerMembers table keyed by its JNI class name, and every constructor, method call and field
 * access goes through that table using a "name.signature" string. AcceptOptions.Builder returns
 * the builder from each setter, so options are set by chaining calls and finished with Build. Each
 * virtual method pairs a public wrapper with a static n_ callback and a lazily cached delegate, so
 * Java can call into a managed subclass that overrides it. The abstract classes get Invoker
 * subclasses, so a Java object declared as one of those abstract types can still be given a
 * concrete managed wrapper.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace TwilioVoice
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.twilio.voice']/class[@name='AcceptOptions']"
	[global::Android.Runtime.Register ("com/twilio/voice/AcceptOptions", DoNotGenerateAcw=true)]
	public class AcceptOptions : global::TwilioVoice.CallOptions
	{
		/// <summary>
		/// Returns the JNI class handle that _members resolved for com/twilio/voice/AcceptOptions;
		/// the new modifier hides the base class_ref so each wrapper reports its own Java class.
		/// </summary>
		internal new static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Points the runtime at this type's member table, so method and field lookups resolve
		/// against AcceptOptions rather than CallOptions.
		/// </summary>
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Together with ThresholdType, this marks the boundary the runtime compares with the
		/// instance's real type when it picks a virtual or non-virtual Java call.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java reference. The transfer value decides whether this peer takes
		/// ownership of the reference or leaves it with the caller. Build reaches this constructor
		/// when Java hands back an AcceptOptions.
		/// </summary>
		protected AcceptOptions (IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		/// <summary>
		/// Binds this wrapper to its JNI class name; every lookup above and every signature string
		/// in this class resolves through it.
		/// </summary>
		internal static readonly global::Java.Interop.JniPeerMembers _members =  new global::Android.Runtime.XAPeerMembers ("com/twilio/voice/AcceptOptions", typeof (AcceptOptions));

		// Metadata.xml XPath class reference: path="/api/package[@name='com.twilio.voice']/class[@name='AcceptOptions.Builder']"
		[global::Android.Runtime.Register ("com/twilio/voice/AcceptOptions$Builder", DoNotGenerateAcw=true)]
		public class Builder : global::TwilioVoice.CallOptions.Builder
		{
			/// <summary>
			/// The nested Java class is a separate JNI class (named with $), so Builder repeats the
			/// peer plumbing with its own table.
			/// </summary>
			internal new static IntPtr class_ref {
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
			/// Wraps a Java builder reference; each fluent setter below comes back through this
			/// path with a transferred local reference.
			/// </summary>
			protected Builder (IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}

			// Metadata.xml XPath constructor reference: path="/api/package[@name='com.twilio.voice']/class[@name='AcceptOptions.Builder']/constructor[@name='AcceptOptions.Builder' and count(parameter)=0]"
			[global::Android.Runtime.Register (".ctor", "()V", "")]
			public unsafe Builder () : base (IntPtr.Zero, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)
			{
				// A handle is already present when Java itself is creating the peer, and in that
				// case no second Java object may be constructed.
				if (Handle != IntPtr.Zero)
					return;

				// Passing GetType() lets a managed subclass of Builder get its own Java
				// counterpart instead of a plain builder.
				var __r = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
				// Hands the creation local reference to this peer, which keeps it alive beyond the
				// current JNI frame.
				SetHandle (__r.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
				// The Java no-argument constructor runs only after the handle is set, so the peer
				// is already registered if Java calls back into it during construction.
				_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
			}

			/// <summary>
			/// Cached delegate for the build callback. It is created on the first request and
			/// reused after that.
			/// </summary>
			static Delegate cb_build;
#pragma warning disable 0169
			/// <summary>
			/// This handler is named in the Register attribute on Build. It is requested when a
			/// managed subclass that overrides Build is bound to Java.
			/// </summary>
			static Delegate GetBuildHandler ()
			{
				if (cb_build == null)
					cb_build = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_Build);
				return cb_build;
			}

			/// <summary>
			/// Runs when Java calls build on a managed subclass. It finds the managed peer for the
			/// Java this without taking ownership, runs the override, and returns a new local
			/// reference for Java to own.
			/// </summary>
			static IntPtr n_Build (IntPtr jnienv, IntPtr native__this)
			{
				global::TwilioVoice.AcceptOptions.Builder __this = global::Java.Lang.Object.GetObject<global::TwilioVoice.AcceptOptions.Builder> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
				return JNIEnv.ToLocalJniHandle (__this.Build ());
			}
#pragma warning restore 0169

			// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.voice']/class[@name='AcceptOptions.Builder']/method[@name='build' and count(parameter)=0]"
			[global::Android.Runtime.Register ("build", "()Lcom/twilio/voice/AcceptOptions;", "GetBuildHandler")]
			public virtual unsafe global::TwilioVoice.AcceptOptions Build ()
			{
				// The key joins the Java method name with its JNI signature: no arguments,
				// returning AcceptOptions.
				const string __id = "build.()Lcom/twilio/voice/AcceptOptions;";
				try {
					// The argument pointer is null because build takes no parameters.
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					// The returned local reference is transferred to the wrapper, so nothing is
					// released here; the empty finally has nothing to clean up.
					return global::Java.Lang.Object.GetObject<global::TwilioVoice.AcceptOptions> (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}

			/// <summary>
			/// Cached delegate for enableInsights, filled on first use by the handler below.
			/// </summary>
			static Delegate cb_enableInsights_Z;
#pragma warning disable 0169
			static Delegate GetEnableInsights_ZHandler ()
			{
				if (cb_enableInsights_Z == null)
					cb_enableInsights_Z = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool, IntPtr>) n_EnableInsights_Z);
				return cb_enableInsights_Z;
			}

			/// <summary>
			/// Java's boolean argument arrives already marshalled to bool through the delegate's
			/// Func signature.
			/// </summary>
			static IntPtr n_EnableInsights_Z (IntPtr jnienv, IntPtr native__this, bool enable)
			{
				global::TwilioVoice.AcceptOptions.Builder __this = global::Java.Lang.Object.GetObject<global::TwilioVoice.AcceptOptions.Builder> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
				return JNIEnv.ToLocalJniHandle (__this.EnableInsights (enable));
			}
#pragma warning restore 0169

			// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.voice']/class[@name='AcceptOptions.Builder']/method[@name='enableInsights' and count(parameter)=1 and parameter[1][@type='boolean']]"
			[global::Android.Runtime.Register ("enableInsights", "(Z)Lcom/twilio/voice/AcceptOptions$Builder;", "GetEnableInsights_ZHandler")]
			public virtual unsafe global::TwilioVoice.AcceptOptions.Builder EnableInsights (bool enable)
			{
				// Z in the signature is the JNI code for a boolean parameter; the return type is
				// the builder, which allows chaining.
				const string __id = "enableInsights.(Z)Lcom/twilio/voice/AcceptOptions$Builder;";
				try {
					// One stack slot for the single parameter. It lives only for the duration of
					// this call.
					var __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (enable);
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
					// Returns the builder that Java returned, so calls such as
					// EnableInsights(true).Region(r).Build() can be chained.
					return global::Java.Lang.Object.GetObject<global::TwilioVoice.AcceptOptions.Builder> (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}

			/// <summary>
			/// Cached delegate for iceOptions, used only when a managed subclass overrides
			/// IceOptions.
			/// </summary>
			static Delegate cb_iceOptions_Lcom_twilio_voice_IceOptions_;
#pragma warning disable 0169
			static Delegate GetIceOptions_Lcom_twilio_voice_IceOptions_Handler ()
			{
				if (cb_iceOptions_Lcom_twilio_voice_IceOptions_ == null)
					cb_iceOptions_Lcom_twilio_voice_IceOptions_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_IceOptions_Lcom_twilio_voice_IceOptions_);
				return cb_iceOptions_Lcom_twilio_voice_IceOptions_;
			}

			/// <summary>
			/// Java-to-managed path for iceOptions; the Java builder and the argument both stay
			/// owned by the Java caller.
			/// </summary>
			static IntPtr n_IceOptions_Lcom_twilio_voice_IceOptions_ (IntPtr jnienv, IntPtr native__this, IntPtr native_iceOptions)
			{
				global::TwilioVoice.AcceptOptions.Builder __this = global::Java.Lang.Object.GetObject<global::TwilioVoice.AcceptOptions.Builder> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
				// Wraps the incoming IceOptions reference with DoNotTransfer, so this wrapper
				// never frees Java's reference.
				global::TwilioVoice.IceOptions iceOptions = global::Java.Lang.Object.GetObject<global::TwilioVoice.IceOptions> (native_iceOptions, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
				return JNIEnv.ToLocalJniHandle (__this.IceOptions (iceOptions));
			}
#pragma warning restore 0169

			// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.voice']/class[@name='AcceptOptions.Builder']/method[@name='iceOptions' and count(parameter)=1 and parameter[1][@type='com.twilio.voice.IceOptions']]"
			[global::Android.Runtime.Register ("iceOptions", "(Lcom/twilio/voice/IceOptions;)Lcom/twilio/voice/AcceptOptions$Builder;", "GetIceOptions_Lcom_twilio_voice_IceOptions_Handler")]
			public virtual unsafe global::TwilioVoice.AcceptOptions.Builder IceOptions (global::TwilioVoice.IceOptions iceOptions)
			{
				const string __id = "iceOptions.(Lcom/twilio/voice/IceOptions;)Lcom/twilio/voice/AcceptOptions$Builder;";
				try {
					var __args = stackalloc JniArgumentValue [1];
					// A null iceOptions is sent as a zero handle, which Java receives as null.
					__args [0] = new JniArgumentValue ((iceOptions == null) ? IntPtr.Zero : ((global::Java.Lang.Object) iceOptions).Handle);
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
					var __rsval = global::Java.Lang.Object.GetObject<global::TwilioVoice.AcceptOptions.Builder> (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
					// Keeps the managed IceOptions reachable until Java has returned, so its
					// handle cannot be finalised while the call still uses it.
					GC.KeepAlive (iceOptions);
					return __rsval;
				} finally {
				}
			}

			/// <summary>
			/// Cached delegate for preferAudioCodecs, created on first request.
			/// </summary>
			static Delegate cb_preferAudioCodecs_Ljava_util_List_;
#pragma warning disable 0169
			static Delegate GetPreferAudioCodecs_Ljava_util_List_Handler ()
			{
				if (cb_preferAudioCodecs_Ljava_util_List_ == null)
					cb_preferAudioCodecs_Ljava_util_List_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_PreferAudioCodecs_Ljava_util_List_);
				return cb_preferAudioCodecs_Ljava_util_List_;
			}

			/// <summary>
			/// Java-to-managed path for preferAudioCodecs. The list is marshalled into a managed
			/// IList before the override runs.
			/// </summary>
			static IntPtr n_PreferAudioCodecs_Ljava_util_List_ (IntPtr jnienv, IntPtr native__this, IntPtr native_preferredAudioCodecs)
			{
				global::TwilioVoice.AcceptOptions.Builder __this = global::Java.Lang.Object.GetObject<global::TwilioVoice.AcceptOptions.Builder> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
				// Presents the Java list as an IList of AudioCodec without taking ownership of
				// Java's reference.
				global::System.Collections.Generic.IList<global::TwilioVoice.AudioCodec> preferredAudioCodecs = global::Android.Runtime.JavaList<global::TwilioVoice.AudioCodec>.FromJniHandle (native_preferredAudioCodecs, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
				return JNIEnv.ToLocalJniHandle (__this.PreferAudioCodecs (preferredAudioCodecs));
			}
#pragma warning restore 0169

			// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.voice']/class[@name='AcceptOptions.Builder']/method[@name='preferAudioCodecs' and count(parameter)=1 and parameter[1][@type='java.util.List&lt;com.twilio.voice.AudioCodec&gt;']]"
			[global::Android.Runtime.Register ("preferAudioCodecs", "(Ljava/util/List;)Lcom/twilio/voice/AcceptOptions$Builder;", "GetPreferAudioCodecs_Ljava_util_List_Handler")]
			public virtual unsafe global::TwilioVoice.AcceptOptions.Builder PreferAudioCodecs (global::System.Collections.Generic.IList<global::TwilioVoice.AudioCodec> preferredAudioCodecs)
			{
				const string __id = "preferAudioCodecs.(Ljava/util/List;)Lcom/twilio/voice/AcceptOptions$Builder;";
				// Converts the managed list into a Java list local reference before the call. It
				// is created outside try so the finally block always has a value to release.
				IntPtr native_preferredAudioCodecs = global::Android.Runtime.JavaList<global::TwilioVoice.AudioCodec>.ToLocalJniHandle (preferredAudioCodecs);
				try {
					var __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_preferredAudioCodecs);
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
					var __rsval = global::Java.Lang.Object.GetObject<global::TwilioVoice.AcceptOptions.Builder> (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
					// Keeps the managed list reachable until the Java call is done with the
					// converted reference.
					GC.KeepAlive (preferredAudioCodecs);
					return __rsval;
				} finally {
					// Releases the list's local reference whether the call returns or throws, so
					// repeated calls do not fill the local reference table.
					JNIEnv.DeleteLocalRef (native_preferredAudioCodecs);
				}
			}

			/// <summary>
			/// Cached delegate for region, filled on first use.
			/// </summary>
			static Delegate cb_region_Ljava_lang_String_;
#pragma warning disable 0169
			static Delegate GetRegion_Ljava_lang_String_Handler ()
			{
				if (cb_region_Ljava_lang_String_ == null)
					cb_region_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_Region_Ljava_lang_String_);
				return cb_region_Ljava_lang_String_;
			}

			/// <summary>
			/// Java-to-managed path for region, passing the Java string to the override as a
			/// managed string.
			/// </summary>
			static IntPtr n_Region_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_region)
			{
				global::TwilioVoice.AcceptOptions.Builder __this = global::Java.Lang.Object.GetObject<global::TwilioVoice.AcceptOptions.Builder> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
				// Copies the Java string's text into a managed string; the Java reference stays
				// with the caller.
				string region = JNIEnv.GetString (native_region, Android.Runtime.JniHandleOwnership.DoNotTransfer);
				return JNIEnv.ToLocalJniHandle (__this.Region (region));
			}
#pragma warning restore 0169

			// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.voice']/class[@name='AcceptOptions.Builder']/method[@name='region' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			[global::Android.Runtime.Register ("region", "(Ljava/lang/String;)Lcom/twilio/voice/AcceptOptions$Builder;", "GetRegion_Ljava_lang_String_Handler")]
			public virtual unsafe global::TwilioVoice.AcceptOptions.Builder Region (string region)
			{
				const string __id = "region.(Ljava/lang/String;)Lcom/twilio/voice/AcceptOptions$Builder;";
				// Creates a Java string local reference for the argument, which the finally block
				// below frees after the call.
				IntPtr native_region = JNIEnv.NewString (region);
				try {
					var __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_region);
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
					return global::Java.Lang.Object.GetObject<global::TwilioVoice.AcceptOptions.Builder> (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
				} finally {
					JNIEnv.DeleteLocalRef (native_region);
				}
			}

			/// <summary>
			/// Member table for the nested builder class, keyed by its $-qualified JNI name.
			/// </summary>
			internal static readonly global::Java.Interop.JniPeerMembers _members =  new global::Android.Runtime.XAPeerMembers ("com/twilio/voice/AcceptOptions$Builder", typeof (AcceptOptions.Builder));
		}

	}
}
namespace TwilioVoice
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.twilio.voice']/class[@name='AudioCodec']"
	[global::Android.Runtime.Register ("com/twilio/voice/AudioCodec", DoNotGenerateAcw=true)]
	public abstract class AudioCodec : global::Java.Lang.Object
	{
		/// <summary>
		/// Cached delegate for getName, used when a managed subclass of AudioCodec supplies its own
		/// Name.
		/// </summary>
		static Delegate cb_getName;
#pragma warning disable 0169
		static Delegate GetGetNameHandler ()
		{
			if (cb_getName == null)
				cb_getName = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetName);
			return cb_getName;
		}

		/// <summary>
		/// Runs when Java calls getName on a managed subclass. It reads the override's Name and
		/// returns it to Java as a new Java string.
		/// </summary>
		static IntPtr n_GetName (IntPtr jnienv, IntPtr native__this)
		{
			global::TwilioVoice.AudioCodec __this = global::Java.Lang.Object.GetObject<global::TwilioVoice.AudioCodec> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.Name);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.voice']/class[@name='AudioCodec']/method[@name='getName' and count(parameter)=0]"
		public virtual unsafe string Name {
			// The Register attribute sits on the getter because the Name property maps onto the
			// Java getter getName.
			[global::Android.Runtime.Register ("getName", "()Ljava/lang/String;", "GetGetNameHandler")]
			get {
				const string __id = "getName.()Ljava/lang/String;";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					// GetString takes over the returned local reference and frees it after copying
					// the text.
					return JNIEnv.GetString (__rm.Handle, Android.Runtime.JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		/// <summary>
		/// JNI class handle for com/twilio/voice/AudioCodec, resolved through _members.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// The boundary handle the runtime uses for AudioCodec and its managed subclasses.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps a Java reference handed to managed code; AudioCodecInvoker reaches this through
		/// its own constructor.
		/// </summary>
		protected AudioCodec (IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.twilio.voice']/class[@name='AudioCodec']/constructor[@name='AudioCodec' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[global::Android.Runtime.Register (".ctor", "(Ljava/lang/String;)V", "")]
		protected unsafe AudioCodec (string name) : base (IntPtr.Zero, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)
		{
			// Skips construction when Java is activating this peer and has already supplied the
			// handle.
			if (Handle != IntPtr.Zero)
				return;

			// Java string for the name argument. It is released in finally only after the Java
			// constructor has run.
			IntPtr native_name = JNIEnv.NewString (name);
			try {
				var __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_name);
				// The same signature and argument are given to both creation steps. The Java
				// constructor that takes the name runs in FinishCreateInstance, after SetHandle.
				var __r = _members.InstanceMethods.StartCreateInstance ("(Ljava/lang/String;)V", GetType (), __args);
				SetHandle (__r.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Ljava/lang/String;)V", this, __args);
			} finally {
				// Frees the name string's local reference even if creation throws.
				JNIEnv.DeleteLocalRef (native_name);
			}
		}

		/// <summary>
		/// Member table for AudioCodec, shared by every call in this class.
		/// </summary>
		internal static readonly global::Java.Interop.JniPeerMembers _members =  new global::Android.Runtime.XAPeerMembers ("com/twilio/voice/AudioCodec", typeof (AudioCodec));
	}

	/// <summary>
	/// Concrete class registered to the same Java class, so the runtime can wrap a Java AudioCodec
	/// even though AudioCodec itself is abstract.
	/// </summary>
	[global::Android.Runtime.Register ("com/twilio/voice/AudioCodec", DoNotGenerateAcw=true)]
	internal class AudioCodecInvoker : AudioCodec {

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// This is a plain JniPeerMembers keyed to the invoker type, so ThresholdType reports
		/// AudioCodecInvoker itself.
		/// </summary>
		internal static readonly global::Java.Interop.JniPeerMembers _members =  new global::Java.Interop.JniPeerMembers ("com/twilio/voice/AudioCodec", typeof (AudioCodecInvoker));

		/// <summary>
		/// Called by the runtime with a Java AudioCodec reference; transfer states who owns it.
		/// </summary>
		public AudioCodecInvoker (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer) : base (handle, transfer)
		{
		}

	}
}
namespace TwilioVoice
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.twilio.voice']/class[@name='BaseTrackStats']"
	[global::Android.Runtime.Register ("com/twilio/voice/BaseTrackStats", DoNotGenerateAcw=true)]
	public abstract class BaseTrackStats : global::Java.Lang.Object
	{
		// Metadata.xml XPath field reference: path="/api/package[@name='com.twilio.voice']/class[@name='BaseTrackStats']/field[@name='codec']"
		[Register ("codec")]
		public string Codec {
			// Reads the Java field codec directly rather than calling a method; the key joins the
			// field name with its JNI type.
			get {
				const string __id = "codec.Ljava/lang/String;";

				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				// The field read yields a local reference, which GetString consumes and frees.
				return JNIEnv.GetString (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				const string __id = "codec.Ljava/lang/String;";
				// Writes a new Java string into the field. The local reference is dropped
				// afterwards because the field holds its own reference to the string object.
				IntPtr native_value = JNIEnv.NewString (value);
				try { _members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value)); }
				finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.twilio.voice']/class[@name='BaseTrackStats']/field[@name='packetsLost']"
		[Register ("packetsLost")]
		public int PacketsLost {
			get {
				const string __id = "packetsLost.I";

				// Primitive int field, read and returned with no reference to release.
				var __v = _members.InstanceFields.GetInt32Value (__id, this);
				return __v;
			}
			set {
				const string __id = "packetsLost.I";
				// Primitive write; unlike the string setters, no local reference is created or
				// deleted.
				_members.InstanceFields.SetValue (__id, this, value);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.twilio.voice']/class[@name='BaseTrackStats']/field[@name='ssrc']"
		[Register ("ssrc")]
		public string Ssrc {
			get {
				const string __id = "ssrc.Ljava/lang/String;";

				// Same pattern as Codec, using the ssrc field's name and type.
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				return JNIEnv.GetString (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				const string __id = "ssrc.Ljava/lang/String;";
				// Creates and later frees a local reference around the field write, as the Codec
				// setter does.
				IntPtr native_value = JNIEnv.NewString (value);
				try { _members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value)); }
				finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.twilio.voice']/class[@name='BaseTrackStats']/field[@name='timestamp']"
		[Register ("timestamp")]
		public double Timestamp {
			get {
				const string __id = "timestamp.D";

				// D is the JNI code for double, so the value comes back as a plain double with no
				// reference involved.
				var __v = _members.InstanceFields.GetDoubleValue (__id, this);
				return __v;
			}
			set {
				// Writes the double straight into the Java field.
				const string __id = "timestamp.D";
				_members.InstanceFields.SetValue (__id, this, value);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.twilio.voice']/class[@name='BaseTrackStats']/field[@name='trackId']"
		[Register ("trackId")]
		public string TrackId {
			get {
				const string __id = "trackId.Ljava/lang/String;";

				// Reads trackId as a string, freeing the local reference in GetString.
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				return JNIEnv.GetString (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				const string __id = "trackId.Ljava/lang/String;";
				// Converts value into a Java string, writes it, and frees the local reference in
				// finally.
				IntPtr native_value = JNIEnv.NewString (value);
				try { _members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value)); }
				finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// JNI class handle for com/twilio/voice/BaseTrackStats.
		/// </summary>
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
		/// The only constructor takes an existing Java reference, so stats objects are always
		/// wrapped from Java and never created from C#.
		/// </summary>
		protected BaseTrackStats (IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		/// <summary>
		/// Member table used by every field accessor above.
		/// </summary>
		internal static readonly global::Java.Interop.JniPeerMembers _members =  new global::Android.Runtime.XAPeerMembers ("com/twilio/voice/BaseTrackStats", typeof (BaseTrackStats));
	}

	/// <summary>
	/// Concrete wrapper that lets the runtime wrap Java BaseTrackStats objects, since the managed
	/// base class is abstract.
	/// </summary>
	[global::Android.Runtime.Register ("com/twilio/voice/BaseTrackStats", DoNotGenerateAcw=true)]
	internal class BaseTrackStatsInvoker : BaseTrackStats {

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Keyed to the invoker type, so ThresholdType reports BaseTrackStatsInvoker.
		/// </summary>
		internal static readonly global::Java.Interop.JniPeerMembers _members =  new global::Java.Interop.JniPeerMembers ("com/twilio/voice/BaseTrackStats", typeof (BaseTrackStatsInvoker));

		/// <summary>
		/// Used by the runtime to wrap a Java BaseTrackStats reference.
		/// </summary>
		public BaseTrackStatsInvoker (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer) : base (handle, transfer)
		{
		}

	}
}
namespace TwilioVoice
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.twilio.voice']/class[@name='BuildConfig']"
	[global::Android.Runtime.Register ("com/twilio/voice/BuildConfig", DoNotGenerateAcw=true)]
	public sealed class BuildConfig : global::Java.Lang.Object {
		// Metadata.xml XPath field reference: path="/api/package[@name='com.twilio.voice']/class[@name='BuildConfig']/field[@name='APPLICATION_ID']"
		[Register ("APPLICATION_ID")]
		public const string ApplicationId = (string) "com.twilio.voice";

		// Metadata.xml XPath field reference: path="/api/package[@name='com.twilio.voice']/class[@name='BuildConfig']/field[@name='BUILD_TYPE']"
		[Register ("BUILD_TYPE")]
		public const string BuildType = (string) "release";

		// Metadata.xml XPath field reference: path="/api/package[@name='com.twilio.voice']/class[@name='BuildConfig']/field[@name='DEBUG']"
		[Register ("DEBUG")]
		public const bool Debug = (bool) false;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.twilio.voice']/class[@name='BuildConfig']/field[@name='FLAVOR']"
		[Register ("FLAVOR")]
		public const string Flavor = (string) "";

		// Metadata.xml XPath field reference: path="/api/package[@name='com.twilio.voice']/class[@name='BuildConfig']/field[@name='TWILIO_VOICE_ANDROID_LIBRARY']"
		[Register ("TWILIO_VOICE_ANDROID_LIBRARY")]
		public const string TwilioVoiceAndroidLibrary = (string) "twilio_voice_android_so";

		// Metadata.xml XPath field reference: path="/api/package[@name='com.twilio.voice']/class[@name='BuildConfig']/field[@name='VERSION_CODE']"
		[Register ("VERSION_CODE")]
		public const int VersionCode = (int) 400000;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.twilio.voice']/class[@name='BuildConfig']/field[@name='VERSION_NAME']"
		[Register ("VERSION_NAME")]
		public const string VersionName = (string) "4.0.0";

		/// <summary>
		/// The managed constants above are fixed when this assembly is compiled and are read
		/// without any JNI call; only class_ref and instances reach the Java class.
		/// </summary>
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
		/// Internal wrapping constructor for an existing Java reference; the public constructor
		/// below creates a new Java instance.
		/// </summary>
		internal BuildConfig (IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.twilio.voice']/class[@name='BuildConfig']/constructor[@name='BuildConfig' and count(parameter)=0]"
		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe BuildConfig () : base (IntPtr.Zero, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)
		{
			// Skips construction if Java has already supplied a handle while activating the peer.
			if (Handle != IntPtr.Zero)
				return;

			// Creates the Java object for GetType(), adopts its local reference, and then runs the
			// Java no-argument constructor.
			var __r = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
			SetHandle (__r.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}

		/// <summary>
		/// Member table for BuildConfig, used only for class_ref and construction.
		/// </summary>
		internal static readonly global::Java.Interop.JniPeerMembers _members =  new global::Android.Runtime.XAPeerMembers ("com/twilio/voice/BuildConfig", typeof (BuildConfig));
	}
}
