/*
 * Declares the C# peer of the Java class com/alrarex/relinker/elf/Elf$SectionHeader with no fields
 * or methods bound, so C# can only hold and pass such objects as typed values. The abstract class
 * holds the shared JniPeerMembers, and the Invoker subclass is the concrete type the runtime can
 * create to wrap an instance.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Alrarex.Relinker.Elf {

	[global::Android.Runtime.Register ("com/alrarex/relinker/elf/Elf$SectionHeader", DoNotGenerateAcw=true)]
	public abstract class ElfSectionHeader : global::Java.Lang.Object {

		static readonly JniPeerMembers _members = new XAPeerMembers ("com/alrarex/relinker/elf/Elf$SectionHeader", typeof (ElfSectionHeader));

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
		/// Takes an existing JNI reference; transfer decides who owns that reference afterwards.
		/// </summary>
		protected ElfSectionHeader (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}

	[global::Android.Runtime.Register ("com/alrarex/relinker/elf/Elf$SectionHeader", DoNotGenerateAcw=true)]
	internal class ElfSectionHeaderInvoker : ElfSectionHeader {

		public ElfSectionHeaderInvoker (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer) {}

		/// <summary>
		/// A separate members object keyed to the Invoker type, so ThresholdType reports the
		/// Invoker and not the abstract base.
		/// </summary>
		static readonly JniPeerMembers _members = new JniPeerMembers ("com/alrarex/relinker/elf/Elf$SectionHeader", typeof (ElfSectionHeaderInvoker));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}
	}
}
