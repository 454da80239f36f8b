/*
 * Wraps a Java runtime exception type so managed code can create and throw it with a message, and
 * so the runtime can wrap an existing Java instance through the handle constructor.
 */
using System;

using Android.Runtime;
using Java.Interop;

namespace Com.Alrarex.Relinker {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.alrarex.relinker']/class[@name='MissingLibraryException']"
	[global::Android.Runtime.Register ("com/alrarex/relinker/MissingLibraryException", DoNotGenerateAcw=true)]
	public class MissingLibraryException : global::Java.Lang.RuntimeException {

		/// <summary>
		/// Peer members cache used for the class handle and for constructing the Java object.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members = new XAPeerMembers ("com/alrarex/relinker/MissingLibraryException", typeof (global::Com.Alrarex.Relinker.MissingLibraryException));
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
		/// The runtime uses this to wrap an existing Java exception; transfer says whether the
		/// wrapper takes ownership of the reference.
		/// </summary>
		protected MissingLibraryException (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.alrarex.relinker']/class[@name='MissingLibraryException']/constructor[@name='MissingLibraryException' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register (".ctor", "(Ljava/lang/String;)V", "")]
		public unsafe MissingLibraryException (string? p0)
			: base (
				unchecked ((global::System.IntPtr) 0)
			, JniHandleOwnership.DoNotTransfer)
		{

			if (base.Handle != global::System.IntPtr.Zero)
				return;

			// The message becomes a Java string local reference, and a null message becomes a null
			// reference. The finally block deletes only this local reference after construction,
			// so the Java exception can still hold on to the string.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				// Allocation and the constructor call run in two steps, so the managed handle is
				// set before the Java constructor runs.
				var __rm = _members.InstanceMethods.StartCreateInstance ("(Ljava/lang/String;)V", GetType (), __args);
				SetHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Ljava/lang/String;)V", this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

	}
}
