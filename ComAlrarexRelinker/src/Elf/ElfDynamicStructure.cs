/*
 * Wraps a Java object that holds one dynamic-section entry: a 64-bit tag and a 64-bit value. Both
 * are read and written straight through JNI field access on the Java instance, so the managed side
 * caches neither. The constants give the standard ELF tag numbers for the end-of-table,
 * needed-library and string-table entries. The class is abstract, so .NET code builds it only
 * through subclasses. One constructor wraps an existing Java handle and the other creates a new
 * Java object.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Alrarex.Relinker.Elf {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.alrarex.relinker.elf']/class[@name='Elf.DynamicStructure']"
	[global::Android.Runtime.Register ("com/alrarex/relinker/elf/Elf$DynamicStructure", DoNotGenerateAcw=true)]
	public abstract class ElfDynamicStructure : global::Java.Lang.Object {

		// Metadata.xml XPath field reference: path="/api/package[@name='com.alrarex.relinker.elf']/class[@name='Elf.DynamicStructure']/field[@name='DT_NEEDED']"
		[Register ("DT_NEEDED")]
		public const int DtNeeded = (int) 1;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.alrarex.relinker.elf']/class[@name='Elf.DynamicStructure']/field[@name='DT_NULL']"
		[Register ("DT_NULL")]
		public const int DtNull = (int) 0;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.alrarex.relinker.elf']/class[@name='Elf.DynamicStructure']/field[@name='DT_STRTAB']"
		[Register ("DT_STRTAB")]
		public const int DtStrtab = (int) 5;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.alrarex.relinker.elf']/class[@name='Elf.DynamicStructure']/field[@name='tag']"
		[Register ("tag")]
		public long Tag {
			get {
				const string __id = "tag.J";
				// The id joins the Java field name with its JNI type code, J for a 64-bit long.
				// The peer-member table resolves the field on first use and reuses it afterwards.
				// Every get goes to the live Java field.
				var __v = _members.InstanceFields.GetInt64Value (__id, this);
				return __v;
			}
			set {
				const string __id = "tag.J";
				try {
					// The write lands on the Java object at once, so any Java code holding the
					// same instance sees the new tag immediately.
					_members.InstanceFields.SetValue (__id, this, value);
				} finally {
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.alrarex.relinker.elf']/class[@name='Elf.DynamicStructure']/field[@name='val']"
		[Register ("val")]
		public long Val {
			get {
				const string __id = "val.J";
				// The same J-typed field access as the tag, but for the val field.
				var __v = _members.InstanceFields.GetInt64Value (__id, this);
				return __v;
			}
			set {
				const string __id = "val.J";
				try {
					_members.InstanceFields.SetValue (__id, this, value);
				} finally {
				}
			}
		}
		/// <summary>
		/// Binds this type to its Java class by JNI name. Every field access, method call and
		/// constructor in the class resolves its Java member through this table.
		/// </summary>
		internal static readonly JniPeerMembers _members = new XAPeerMembers ("com/alrarex/relinker/elf/Elf$DynamicStructure", typeof (ElfDynamicStructure));

		/// <summary>
		/// This hides the base class_ref and returns the JNI class handle of this binding's own
		/// Java class rather than that of java.lang.Object.
		/// </summary>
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

		protected ElfDynamicStructure (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.alrarex.relinker.elf']/class[@name='Elf.DynamicStructure']/constructor[@name='Elf.DynamicStructure' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe ElfDynamicStructure () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// If the object already carries a Java handle, no second Java instance is created.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// GetType() is passed instead of the declared type, so a managed subclass gets an
				// instance of its own Java counterpart. The local reference is handed to SetHandle
				// before FinishCreateInstance, so the wrapper owns the handle while the
				// no-argument constructor completes.
				var __r = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
			} finally {
			}
		}
	}
}
