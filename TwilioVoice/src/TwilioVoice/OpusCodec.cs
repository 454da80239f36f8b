/*
 * Wraps a Java Opus audio codec object so it can be passed wherever an AudioCodec is expected. It
 * adds no members of its own beyond the JNI plumbing. The public constructor creates a new Java
 * object, and the protected one wraps an existing reference.
 */
using Android.Runtime;
using System;
using Java.Interop;

namespace TwilioVoice
{
	[global::Android.Runtime.Register("com/twilio/voice/OpusCodec", DoNotGenerateAcw = true)]
	public class OpusCodec : global::TwilioVoice.AudioCodec
	{

		internal static new IntPtr class_ref
		{
			get
			{
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		internal static readonly JniPeerMembers _members = new XAPeerMembers("com/twilio/voice/OpusCodec", typeof(OpusCodec));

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

		protected OpusCodec(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}

		[global::Android.Runtime.Register(".ctor", "()V", "")]
		public unsafe OpusCodec() : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;

			{
				// The '()V' signature selects the Java no-argument constructor, so no argument
				// array is passed. The local reference returned here becomes the handle owned by
				// this peer.
				var __r = _members.InstanceMethods.StartCreateInstance("()V", GetType(), null);
				SetHandle(__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance("()V", this, null);
			}
		}
	}
}
