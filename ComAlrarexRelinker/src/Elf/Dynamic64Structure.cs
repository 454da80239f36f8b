/*
 * Exposes the Java class com/alrarex/relinker/elf/Dynamic64Structure to managed code as a subclass
 * of ElfDynamicStructure. Its JNI constructor signature is the same as the 32-bit variant's and
 * takes a parser, a header, a long and an int. The static _members table links this managed type
 * to the Java class and backs every JNI lookup it makes. The public constructor creates the Java
 * object and then attaches it, and the protected constructor wraps an existing reference.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Alrarex.Relinker.Elf {
	[global::Android.Runtime.Register ("com/alrarex/relinker/elf/Dynamic64Structure", DoNotGenerateAcw=true)]
	public class Dynamic64Structure : global::Com.Alrarex.Relinker.Elf.ElfDynamicStructure {

		/// <summary>
		/// Hides the inherited class_ref so that it returns the JNI class handle of
		/// Dynamic64Structure.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Gives the base peer code this class's member table, so its lookups resolve against
		/// Dynamic64Structure.
		/// </summary>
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
		/// Wraps a Java object that already exists instead of creating one; transfer decides who
		/// owns the reference.
		/// </summary>
		protected Dynamic64Structure (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		internal static readonly JniPeerMembers _members =  new XAPeerMembers ("com/alrarex/relinker/elf/Dynamic64Structure", typeof (Dynamic64Structure));

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.alrarex.relinker.elf']/class[@name='Dynamic64Structure']/constructor[@name='Dynamic64Structure' and count(parameter)=4 and parameter[1][@type='com.alrarex.relinker.elf.ElfParser'] and parameter[2][@type='com.alrarex.relinker.elf.Elf.Header'] and parameter[3][@type='long'] and parameter[4][@type='int']]"
		[Register (".ctor", "(Lcom/alrarex/relinker/elf/ElfParser;Lcom/alrarex/relinker/elf/Elf$Header;JI)V", "")]
		public unsafe Dynamic64Structure (global::Com.Alrarex.Relinker.Elf.ElfParser p0, global::Com.Alrarex.Relinker.Elf.ElfHeader p1, long p2, int p3) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A handle that is already set means the Java side has already been created, so this
			// constructor stops here.
			if (Handle != IntPtr.Zero)
				return;

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				// A null object argument is passed to the Java constructor as a zero handle, that
				// is, as Java null.
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				__args [1] = new JniArgumentValue ((p1 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
				__args [2] = new JniArgumentValue (p2);
				__args [3] = new JniArgumentValue (p3);
				// Building the instance from GetType() lets a derived managed type be created
				// under its own Java class.
				var __r = _members.InstanceMethods.StartCreateInstance ("(Lcom/alrarex/relinker/elf/ElfParser;Lcom/alrarex/relinker/elf/Elf$Header;JI)V", GetType (), __args);
				// The new local reference is transferred to this peer before the Java constructor
				// runs.
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Lcom/alrarex/relinker/elf/ElfParser;Lcom/alrarex/relinker/elf/Elf$Header;JI)V", this, __args);
			} finally {
				global::System.GC.KeepAlive (p0);
				// Keeps p0 and p1 from being collected while JNI still uses their raw handles.
				global::System.GC.KeepAlive (p1);
			}
		}

	}
}
