/*
 * Wraps a Java codec object so managed code can create one and pass it wherever an AudioCodec is
 * expected. The static member table binds this type to its Java class, and the parameterless
 * constructor allocates the Java peer, registers its handle, then runs the Java constructor.
 */
using System;
using System.Runtime.CompilerServices;
using Android.Runtime;
using Java.Interop;

namespace TwilioVoice {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.twilio.voice']/class[@name='PcmuCodec']"
	[global::Android.Runtime.Register ("com/twilio/voice/PcmuCodec", DoNotGenerateAcw=true)]
	public class PcmuCodec : global::TwilioVoice.AudioCodec {

		internal static new readonly JniPeerMembers _members = new XAPeerMembers ("com/twilio/voice/PcmuCodec", typeof (PcmuCodec));

		internal static IntPtr class_ref {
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

		protected PcmuCodec (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.twilio.voice']/class[@name='PcmuCodec']/constructor[@name='PcmuCodec' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe PcmuCodec () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// The handle is already set when construction was started from the Java side, so a
			// second Java object must not be created.
			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			var __r = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
			// Converts the local reference into one owned by this peer, so it outlives the current
			// JNI frame.
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}
	}
}
