/*
 * Wraps the Java CallOptions class as an abstract C# type with three read-only properties: ICE
 * options, preferred audio codecs and region. Each getter calls the matching Java getter through
 * the shared _members table and turns the returned JNI reference into a managed value. Each getter
 * also has a static n_ callback, reached through a delegate that is named in its Register
 * attribute, built on first request and then cached. That callback carries calls made from Java
 * into a C# override when a managed subclass backs the object. The nested Builder and the two
 * Invoker classes are concrete types tied to the same Java class names, so Java references to
 * these abstract classes can still be wrapped.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Android.Runtime;
using Java.Interop;


namespace TwilioVoice {
	[global::Android.Runtime.Register ("com/twilio/voice/CallOptions", DoNotGenerateAcw=true)]
	public abstract class CallOptions : global::Java.Lang.Object {
		/// <summary>
		/// Cached callback delegates, one per getter. Each stays null until its Get...Handler
		/// method first runs and is then reused for every later registration.
		/// </summary>
		static Delegate? cb_getIceOptions;
		static Delegate? cb_getPreferredAudioCodecs;
		static Delegate? cb_getRegion;
		/// <summary>
		/// JNI handle of the Java class, read from _members. The new modifier hides the base
		/// class's own class_ref.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Per-type table that finds Java methods and fields by "name.signature" strings. Every
		/// getter below goes through it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/twilio/voice/CallOptions", typeof (CallOptions));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Together with ThresholdType, this reports to the Java.Lang.Object base which Java class
		/// and managed type this wrapper stands for.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java object. The transfer value says whether this wrapper takes over
		/// the given reference or leaves it with the caller.
		/// </summary>
		protected CallOptions (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Returns the delegate the runtime registers as the native body of getIceOptions for a
		/// managed subclass. It is created once and kept in cb_getIceOptions.
		/// </summary>
		static Delegate GetGetIceOptionsHandler ()
		{
			if (cb_getIceOptions == null)
				cb_getIceOptions = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetIceOptions);
			return cb_getIceOptions;
		}

		static IntPtr n_GetIceOptions (IntPtr jnienv, IntPtr native__this)
		{
			// Entry point from Java. It finds the managed peer without taking over Java's
			// reference, then reads IceOptions through virtual dispatch so an override runs. The
			// result goes back to Java as a new local reference.
			global::TwilioVoice.CallOptions __this = global::Java.Lang.Object.GetObject<global::TwilioVoice.CallOptions> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.ToLocalJniHandle (__this.IceOptions);
		}

		public virtual unsafe global::TwilioVoice.IceOptions? IceOptions {
			[Register ("getIceOptions", "()Lcom/twilio/voice/IceOptions;", "GetGetIceOptionsHandler")]
			get {
				const string __id = "getIceOptions.()Lcom/twilio/voice/IceOptions;";
				// When the instance is a managed subclass, the call is made non-virtually on this
				// Java class, so a C# override that calls base reaches Java rather than itself.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// TransferLocalRef gives the returned local reference to the wrapper, which
				// releases it. A null from Java gives null.
				return global::Java.Lang.Object.GetObject<global::TwilioVoice.IceOptions> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate GetGetPreferredAudioCodecsHandler ()
		{
			if (cb_getPreferredAudioCodecs == null)
				cb_getPreferredAudioCodecs = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetPreferredAudioCodecs);
			return cb_getPreferredAudioCodecs;
		}

		static IntPtr n_GetPreferredAudioCodecs (IntPtr jnienv, IntPtr native__this)
		{
			global::TwilioVoice.CallOptions __this = global::Java.Lang.Object.GetObject<global::TwilioVoice.CallOptions> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Converts the managed list into a java.util.List local reference and returns it to
			// Java.
			return JavaList<global::TwilioVoice.AudioCodec>.ToLocalJniHandle (__this.PreferredAudioCodecs);
		}

		public virtual unsafe global::System.Collections.Generic.IList<global::TwilioVoice.AudioCodec> PreferredAudioCodecs {
			[Register ("getPreferredAudioCodecs", "()Ljava/util/List;", "GetGetPreferredAudioCodecsHandler")]
			get {
				const string __id = "getPreferredAudioCodecs.()Ljava/util/List;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// Wraps the returned java.util.List as a managed IList of AudioCodec and takes
				// over the local reference.
				return global::Android.Runtime.JavaList<global::TwilioVoice.AudioCodec>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate GetGetRegionHandler ()
		{
			if (cb_getRegion == null)
				cb_getRegion = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetRegion);
			return cb_getRegion;
		}

		static IntPtr n_GetRegion (IntPtr jnienv, IntPtr native__this)
		{
			global::TwilioVoice.CallOptions __this = global::Java.Lang.Object.GetObject<global::TwilioVoice.CallOptions> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// NewString builds a Java string from the managed value as a local reference for Java.
			return JNIEnv.NewString (__this.Region);
		}

		public virtual unsafe string Region {
			[Register ("getRegion", "()Ljava/lang/String;", "GetGetRegionHandler")]
			get {
				const string __id = "getRegion.()Ljava/lang/String;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// GetString converts the java.lang.String to a managed string and, under
				// TransferLocalRef, deletes the local reference afterwards.
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}
		
		[global::Android.Runtime.Register ("com/twilio/voice/CallOptions$Builder", DoNotGenerateAcw=true)]
		public abstract class Builder : global::Java.Lang.Object {
			internal static new IntPtr class_ref {
				get {
					return _members.JniPeerType.PeerReference.Handle;
				}
			}

			static readonly JniPeerMembers _members = new XAPeerMembers ("com/twilio/voice/CallOptions$Builder", typeof (Builder));

			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			protected override IntPtr ThresholdClass {
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

			protected Builder (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
		}
		
		[global::Android.Runtime.Register ("com/twilio/voice/CallOptions$Builder", DoNotGenerateAcw=true)]
		internal class BuilderInvoker : global::TwilioVoice.CallOptions.Builder {

			public BuilderInvoker (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer) {}

			static readonly JniPeerMembers _members = new JniPeerMembers ("com/twilio/voice/CallOptions$Builder", typeof (BuilderInvoker));

			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

		}
	}

	[global::Android.Runtime.Register ("com/twilio/voice/CallOptions", DoNotGenerateAcw=true)]
	internal class CallOptionsInvoker : CallOptions {

		public CallOptionsInvoker (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer) {}

		static readonly JniPeerMembers _members = new JniPeerMembers ("com/twilio/voice/CallOptions", typeof (CallOptionsInvoker));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

	}
}
