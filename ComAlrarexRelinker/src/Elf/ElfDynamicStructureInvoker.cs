/*
 * Gives the runtime a concrete type for wrapping Java instances of the abstract dynamic-structure
 * class, such as the ones the header lookup returns. It adds no members of its own, only its own
 * peer table and threshold type.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Alrarex.Relinker.Elf {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.alrarex.relinker.elf']/class[@name='Elf.DynamicStructure']"
	[global::Android.Runtime.Register ("com/alrarex/relinker/elf/Elf$DynamicStructure", DoNotGenerateAcw=true)]
	internal class ElfDynamicStructureInvoker : global::Com.Alrarex.Relinker.Elf.ElfDynamicStructure {
		public ElfDynamicStructureInvoker (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer) {}

		/// <summary>
		/// This table is declared new and hides the base table, so the overrides below report the
		/// invoker type.
		/// </summary>
		internal static new readonly JniPeerMembers _members = new JniPeerMembers ("com/alrarex/relinker/elf/Elf$DynamicStructure", typeof (ElfDynamicStructureInvoker));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

	}
}
