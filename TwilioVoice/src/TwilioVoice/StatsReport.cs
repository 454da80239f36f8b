/*
 * Presents a Java stats report to managed code as five read-only properties: the peer connection
 * ID and lists of ICE candidate pair, ICE candidate, local audio track and remote audio track
 * stats. Each getter calls the matching Java getter through the member table and wraps the
 * returned local reference, lists through JavaList and the ID as a managed string. Each property
 * also has a static connector trio that lets a managed subclass override it for Java callers. The
 * runtime calls the Get...Handler named in the Register attribute, which caches a delegate to the
 * n_ method, and Java calls then enter through n_.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Android.Runtime;
using Java.Interop;

namespace TwilioVoice {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.twilio.voice']/class[@name='StatsReport']"
	[global::Android.Runtime.Register ("com/twilio/voice/StatsReport", DoNotGenerateAcw=true)]
	public class StatsReport : global::Java.Lang.Object {

		internal static readonly JniPeerMembers _members = new XAPeerMembers ("com/twilio/voice/StatsReport", typeof (StatsReport));

		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Overriding this makes the inherited Java.Lang.Object plumbing use this class's table
		/// instead of the one for java/lang/Object.
		/// </summary>
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// If the instance's runtime type equals ThresholdType, getters make a normal virtual Java
		/// call; for a managed subclass the call is made non-virtually on ThresholdClass, so an
		/// override calling base reaches the Java code instead of looping back into itself.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		protected StatsReport (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Filled on first use and then reused; holding it in a static field also keeps the
		/// delegate alive while Java holds the native entry point built from it.
		/// </summary>
		static Delegate cb_getIceCandidatePairStats;
#pragma warning disable 0169
		/// <summary>
		/// Found by the name in the Register attribute's connector when native methods are
		/// registered for a managed subclass.
		/// </summary>
		static Delegate GetGetIceCandidatePairStatsHandler ()
		{
			if (cb_getIceCandidatePairStats == null)
				cb_getIceCandidatePairStats = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetIceCandidatePairStats);
			return cb_getIceCandidatePairStats;
		}

		/// <summary>
		/// Entry point for Java calls to getIceCandidatePairStats on a managed subclass's Java
		/// object.
		/// </summary>
		static IntPtr n_GetIceCandidatePairStats (IntPtr jnienv, IntPtr native__this)
		{
			// DoNotTransfer because native__this is borrowed from the JNI call and must not be
			// deleted by the peer.
			var __this = global::Java.Lang.Object.GetObject<global::TwilioVoice.StatsReport> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Goes through the virtual property, so Java sees an override's result; the list
			// becomes a new Java local reference returned to the caller.
			return JavaList<global::TwilioVoice.IceCandidatePairStats>.ToLocalJniHandle (__this.IceCandidatePairStats);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.voice']/class[@name='StatsReport']/method[@name='getIceCandidatePairStats' and count(parameter)=0]"
		public virtual unsafe global::System.Collections.Generic.IList<global::TwilioVoice.IceCandidatePairStats> IceCandidatePairStats {
			[Register ("getIceCandidatePairStats", "()Ljava/util/List;", "GetGetIceCandidatePairStatsHandler")]
			get {
				const string __id = "getIceCandidatePairStats.()Ljava/util/List;";
				try {
					// No arguments are passed; whether the call is virtual or not follows the
					// ThresholdClass rule.
					global::Java.Interop.JniObjectReference __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					// TransferLocalRef gives the returned local reference to the wrapper, so
					// nothing here deletes it.
					return JavaList<global::TwilioVoice.IceCandidatePairStats>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		static Delegate cb_getIceCandidateStats;
#pragma warning disable 0169
		static Delegate GetGetIceCandidateStatsHandler ()
		{
			if (cb_getIceCandidateStats == null)
				cb_getIceCandidateStats = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetIceCandidateStats);
			return cb_getIceCandidateStats;
		}

		static IntPtr n_GetIceCandidateStats (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::TwilioVoice.StatsReport> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Same connector pattern as above, converting the managed IceCandidateStats list to a
			// Java list reference.
			return JavaList<global::TwilioVoice.IceCandidateStats>.ToLocalJniHandle (__this.IceCandidateStats);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.voice']/class[@name='StatsReport']/method[@name='getIceCandidateStats' and count(parameter)=0]"
		public virtual unsafe global::System.Collections.Generic.IList<global::TwilioVoice.IceCandidateStats> IceCandidateStats {
			[Register ("getIceCandidateStats", "()Ljava/util/List;", "GetGetIceCandidateStatsHandler")]
			get {
				const string __id = "getIceCandidateStats.()Ljava/util/List;";
				try {
					global::Java.Interop.JniObjectReference __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					// The wrapper takes over the local reference from the Java getter.
					return JavaList<global::TwilioVoice.IceCandidateStats>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		static Delegate cb_getLocalAudioTrackStats;
#pragma warning disable 0169
		static Delegate GetGetLocalAudioTrackStatsHandler ()
		{
			if (cb_getLocalAudioTrackStats == null)
				cb_getLocalAudioTrackStats = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetLocalAudioTrackStats);
			return cb_getLocalAudioTrackStats;
		}

		static IntPtr n_GetLocalAudioTrackStats (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::TwilioVoice.StatsReport> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Same pattern for local audio track stats.
			return JavaList<global::TwilioVoice.LocalAudioTrackStats>.ToLocalJniHandle (__this.LocalAudioTrackStats);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.voice']/class[@name='StatsReport']/method[@name='getLocalAudioTrackStats' and count(parameter)=0]"
		public virtual unsafe global::System.Collections.Generic.IList<global::TwilioVoice.LocalAudioTrackStats> LocalAudioTrackStats {
			[Register ("getLocalAudioTrackStats", "()Ljava/util/List;", "GetGetLocalAudioTrackStatsHandler")]
			get {
				const string __id = "getLocalAudioTrackStats.()Ljava/util/List;";
				try {
					global::Java.Interop.JniObjectReference __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					return JavaList<global::TwilioVoice.LocalAudioTrackStats>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		static Delegate cb_getPeerConnectionId;
#pragma warning disable 0169
		static Delegate GetGetPeerConnectionIdHandler ()
		{
			if (cb_getPeerConnectionId == null)
				cb_getPeerConnectionId = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetPeerConnectionId);
			return cb_getPeerConnectionId;
		}

		static IntPtr n_GetPeerConnectionId (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::TwilioVoice.StatsReport> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Converts the managed ID into a new Java string local reference for the caller.
			return global::Android.Runtime.JNIEnv.NewString (__this.PeerConnectionId);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.voice']/class[@name='StatsReport']/method[@name='getPeerConnectionId' and count(parameter)=0]"
		public virtual unsafe string PeerConnectionId {
			[Register ("getPeerConnectionId", "()Ljava/lang/String;", "GetGetPeerConnectionIdHandler")]
			get {
				const string __id = "getPeerConnectionId.()Ljava/lang/String;";
				try {
					global::Java.Interop.JniObjectReference __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					// GetString copies the Java string into a managed string and, with
					// TransferLocalRef, releases the local reference.
					return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		static Delegate cb_getRemoteAudioTrackStats;
#pragma warning disable 0169
		static Delegate GetGetRemoteAudioTrackStatsHandler ()
		{
			if (cb_getRemoteAudioTrackStats == null)
				cb_getRemoteAudioTrackStats = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetRemoteAudioTrackStats);
			return cb_getRemoteAudioTrackStats;
		}

		static IntPtr n_GetRemoteAudioTrackStats (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::TwilioVoice.StatsReport> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Same pattern for remote audio track stats; an override's list is what Java callers
			// receive.
			return JavaList<global::TwilioVoice.RemoteAudioTrackStats>.ToLocalJniHandle (__this.RemoteAudioTrackStats);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.voice']/class[@name='StatsReport']/method[@name='getRemoteAudioTrackStats' and count(parameter)=0]"
		public virtual unsafe global::System.Collections.Generic.IList<global::TwilioVoice.RemoteAudioTrackStats> RemoteAudioTrackStats {
			[Register ("getRemoteAudioTrackStats", "()Ljava/util/List;", "GetGetRemoteAudioTrackStatsHandler")]
			get {
				const string __id = "getRemoteAudioTrackStats.()Ljava/util/List;";
				try {
					global::Java.Interop.JniObjectReference __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					// Wraps the returned list reference as IList<RemoteAudioTrackStats>, taking
					// ownership of it.
					return JavaList<global::TwilioVoice.RemoteAudioTrackStats>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}
	}
}
