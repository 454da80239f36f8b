/*
 * Exposes the Java library's build constants as C# compile-time constants, with the usual peer
 * members so a Java BuildConfig object can also be wrapped or created. Because the values are
 * const, they are copied into calling assemblies when those are compiled and are not read from
 * Java at run time, so changing them here needs callers to be rebuilt.
 */
using System;

using Android.Runtime;
using Java.Interop;

namespace Com.Alrarex.Relinker {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.alrarex.relinker']/class[@name='BuildConfig']"
	[global::Android.Runtime.Register ("com/alrarex/relinker/BuildConfig", DoNotGenerateAcw=true)]
	public sealed class BuildConfig : global::Java.Lang.Object {

		/// <summary>
		/// Peer members cache, used by the class handle property and the constructor.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members = new XAPeerMembers ("com/alrarex/relinker/BuildConfig", typeof (global::Com.Alrarex.Relinker.BuildConfig));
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
		/// Each Register name ties a constant to the Java static field of the same name.
		/// </summary>
		[global::Android.Runtime.Register ("APPLICATION_ID")]
		public const string ApplicationId = (string) "com.alrarex.relinker";

		[global::Android.Runtime.Register ("BUILD_TYPE")]
		public const string BuildType = (string) "release";

		[global::Android.Runtime.Register ("DEBUG")]
		public const bool Debug = (bool) false;

		[global::Android.Runtime.Register ("FLAVOR")]
		public const string Flavor = (string) "";

		[global::Android.Runtime.Register ("VERSION_CODE")]
		public const int VersionCode = (int) -1;

		[global::Android.Runtime.Register ("VERSION_NAME")]
		public const string VersionName = (string) "";

		/// <summary>
		/// This constructor is internal, unlike in the other wrappers, so only this assembly can
		/// wrap an existing Java instance.
		/// </summary>
		internal BuildConfig (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.alrarex.relinker']/class[@name='BuildConfig']/constructor[@name='BuildConfig' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe BuildConfig ()
			: base (
				unchecked ((global::System.IntPtr) 0)
			, JniHandleOwnership.DoNotTransfer)
		{

			// Java construction is skipped when the handle is already set.
			if (base.Handle != global::System.IntPtr.Zero)
				return;

			try {

				// Allocates the Java object for the runtime type, then runs its no-argument
				// constructor.
				var __rm = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
				SetHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
			} finally {
			}
		}

	}
}
