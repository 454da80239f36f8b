/*
 * Exposes the Java class com/alrarex/relinker/elf/Elf$ProgramHeader to C#. The abstract wrapper
 * reads and writes the Java instance fields offset and type as 64-bit values through JNI, and the
 * Invoker subclass gives the runtime a concrete type for wrapping such Java objects. Both resolve
 * their members from the same Java class name, so these names and signatures must match the Java
 * side exactly.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Alrarex.Relinker.Elf {

	[global::Android.Runtime.Register ("com/alrarex/relinker/elf/Elf$ProgramHeader", DoNotGenerateAcw=true)]
	public abstract class ElfProgramHeader : global::Java.Lang.Object {

		[Register ("PT_DYNAMIC")]
		public const int PtDynamic = (int) 2;

		[Register ("offset")]
		public long Offset {
			get {
				// The id is the field name joined to its JNI type signature, where J means long;
				// if it does not match the Java field, the field lookup fails.
				const string __id = "offset.J";
				var __v = _members.InstanceFields.GetInt64Value (__id, this);
				return __v;
			}
			set {
				const string __id = "offset.J";
				_members.InstanceFields.SetValue (__id, this, value);
			}
		}

		[Register ("type")]
		public long Type {
			get {
				const string __id = "type.J";
				var __v = _members.InstanceFields.GetInt64Value (__id, this);
				return __v;
			}
			set {
				const string __id = "type.J";
				_members.InstanceFields.SetValue (__id, this, value);
			}
		}

		/// <summary>
		/// Shared by every instance; field ids are resolved against this Java class, and class_ref
		/// and ThresholdClass return its handle.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/alrarex/relinker/elf/Elf$ProgramHeader", typeof (ElfProgramHeader));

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
		/// Wraps an existing Java reference; transfer states whether this wrapper takes ownership
		/// of that JNI reference.
		/// </summary>
		protected ElfProgramHeader (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}

	[global::Android.Runtime.Register ("com/alrarex/relinker/elf/Elf$ProgramHeader", DoNotGenerateAcw=true)]
	internal class ElfProgramHeaderInvoker : ElfProgramHeader {

		public ElfProgramHeaderInvoker (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer) {}

		static readonly JniPeerMembers _members = new JniPeerMembers ("com/alrarex/relinker/elf/Elf$ProgramHeader", typeof (ElfProgramHeaderInvoker));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}
	}
}
