/*
 * Wraps a Java object that describes an ELF file header. It holds the byte-order flag, the entry
 * sizes, counts and offsets of the program-header and section-header tables, a section index and a
 * type, each accessed live through JNI field reads and writes. Three abstract lookups return
 * program-header, section-header and dynamic-structure objects for the arguments they are given.
 * Each lookup is registered with a connector that builds a cached delegate, so Java can call it on
 * a managed subclass and reach the managed override. The constants give the standard ELF codes for
 * 32-bit and 64-bit files and for big-endian data.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Alrarex.Relinker.Elf {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.alrarex.relinker.elf']/class[@name='Elf.Header']"
	[global::Android.Runtime.Register ("com/alrarex/relinker/elf/Elf$Header", DoNotGenerateAcw=true)]
	public abstract class ElfHeader : global::Java.Lang.Object {

		// Metadata.xml XPath field reference: path="/api/package[@name='com.alrarex.relinker.elf']/class[@name='Elf.Header']/field[@name='bigEndian']"
		[Register ("bigEndian")]
		public bool BigEndian {
			get {
				const string __id = "bigEndian.Z";
				// Z is the JNI type code for boolean. The getter reads the Java field on every
				// call, so a value Java sets later is seen at once.
				var __v = _members.InstanceFields.GetBooleanValue (__id, this);
				return __v;
			}
			set {
				const string __id = "bigEndian.Z";
				try {
					_members.InstanceFields.SetValue (__id, this, value);
				} finally {
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.alrarex.relinker.elf']/class[@name='Elf.Header']/field[@name='ELFCLASS32']"
		[Register ("ELFCLASS32")]
		public const int Elfclass32 = (int) 1;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.alrarex.relinker.elf']/class[@name='Elf.Header']/field[@name='ELFCLASS64']"
		[Register ("ELFCLASS64")]
		public const int Elfclass64 = (int) 2;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.alrarex.relinker.elf']/class[@name='Elf.Header']/field[@name='ELFDATA2MSB']"
		[Register ("ELFDATA2MSB")]
		public const int Elfdata2msb = (int) 2;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.alrarex.relinker.elf']/class[@name='Elf.Header']/field[@name='phentsize']"
		[Register ("phentsize")]
		public int Phentsize {
			get {
				const string __id = "phentsize.I";
				var __v = _members.InstanceFields.GetInt32Value (__id, this);
				return __v;
			}
			set {
				const string __id = "phentsize.I";
				try {
					_members.InstanceFields.SetValue (__id, this, value);
				} finally {
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.alrarex.relinker.elf']/class[@name='Elf.Header']/field[@name='phnum']"
		[Register ("phnum")]
		public int Phnum {
			get {
				const string __id = "phnum.I";
				var __v = _members.InstanceFields.GetInt32Value (__id, this);
				return __v;
			}
			set {
				const string __id = "phnum.I";
				try {
					_members.InstanceFields.SetValue (__id, this, value);
				} finally {
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.alrarex.relinker.elf']/class[@name='Elf.Header']/field[@name='phoff']"
		[Register ("phoff")]
		public long Phoff {
			get {
				// The offset uses J, a 64-bit long. That width holds file offsets of both the
				// 32-bit and the 64-bit ELF classes without overflow.
				const string __id = "phoff.J";
				var __v = _members.InstanceFields.GetInt64Value (__id, this);
				return __v;
			}
			set {
				const string __id = "phoff.J";
				try {
					_members.InstanceFields.SetValue (__id, this, value);
				} finally {
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.alrarex.relinker.elf']/class[@name='Elf.Header']/field[@name='shentsize']"
		[Register ("shentsize")]
		public int Shentsize {
			get {
				const string __id = "shentsize.I";
				var __v = _members.InstanceFields.GetInt32Value (__id, this);
				return __v;
			}
			set {
				const string __id = "shentsize.I";
				try {
					_members.InstanceFields.SetValue (__id, this, value);
				} finally {
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.alrarex.relinker.elf']/class[@name='Elf.Header']/field[@name='shnum']"
		[Register ("shnum")]
		public int Shnum {
			get {
				const string __id = "shnum.I";
				var __v = _members.InstanceFields.GetInt32Value (__id, this);
				return __v;
			}
			set {
				const string __id = "shnum.I";
				try {
					_members.InstanceFields.SetValue (__id, this, value);
				} finally {
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.alrarex.relinker.elf']/class[@name='Elf.Header']/field[@name='shoff']"
		[Register ("shoff")]
		public long Shoff {
			get {
				// The section-table offset is also a long, matching the program-table offset
				// above.
				const string __id = "shoff.J";
				var __v = _members.InstanceFields.GetInt64Value (__id, this);
				return __v;
			}
			set {
				const string __id = "shoff.J";
				try {
					_members.InstanceFields.SetValue (__id, this, value);
				} finally {
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.alrarex.relinker.elf']/class[@name='Elf.Header']/field[@name='shstrndx']"
		[Register ("shstrndx")]
		public int Shstrndx {
			get {
				// The string-table section index is an int. Nothing on the managed side checks it
				// against shnum; any range check happens in Java.
				const string __id = "shstrndx.I";
				var __v = _members.InstanceFields.GetInt32Value (__id, this);
				return __v;
			}
			set {
				const string __id = "shstrndx.I";
				try {
					_members.InstanceFields.SetValue (__id, this, value);
				} finally {
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.alrarex.relinker.elf']/class[@name='Elf.Header']/field[@name='type']"
		[Register ("type")]
		public int Type {
			get {
				// The field is named type on the Java side and keeps the JNI code I.
				const string __id = "type.I";
				var __v = _members.InstanceFields.GetInt32Value (__id, this);
				return __v;
			}
			set {
				const string __id = "type.I";
				try {
					_members.InstanceFields.SetValue (__id, this, value);
				} finally {
				}
			}
		}
		/// <summary>
		/// Peer-member table for the Java header class. All field ids and method ids above and
		/// below are resolved and cached through it.
		/// </summary>
		internal static readonly JniPeerMembers _members = new XAPeerMembers ("com/alrarex/relinker/elf/Elf$Header", typeof (ElfHeader));

		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// ThresholdClass and ThresholdType tell the binding runtime which Java class and managed
		/// type these members belong to. The runtime uses them when deciding how to dispatch calls
		/// made on subclass instances.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		protected ElfHeader (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.alrarex.relinker.elf']/class[@name='Elf.Header']/constructor[@name='Elf.Header' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe ElfHeader () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// If a Java peer already exists for this object, construction stops here.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// Together these three calls create the Java object for the runtime type and
				// attach its handle to this wrapper.
				var __r = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for the Java-to-managed callback. It stays null until the connector is
		/// first asked for it.
		/// </summary>
		static Delegate cb_getDynamicStructure_JI;
#pragma warning disable 0169
		/// <summary>
		/// The Register attribute on GetDynamicStructure names this method. The runtime calls it
		/// when it binds a managed subclass's override to Java. The delegate is created once,
		/// wrapped by JNINativeWrapper with the runtime's exception handling, and reused.
		/// </summary>
		static Delegate GetGetDynamicStructure_JIHandler ()
		{
			if (cb_getDynamicStructure_JI == null)
				cb_getDynamicStructure_JI = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, long, int, IntPtr>) n_GetDynamicStructure_JI);
			return cb_getDynamicStructure_JI;
		}

		/// <summary>
		/// Entry point from Java. The this-handle is mapped to its existing managed peer without
		/// taking ownership, and the managed override runs with the long and int arguments. The
		/// returned wrapper goes back as a new local reference, and a null result becomes a zero
		/// handle.
		/// </summary>
		static IntPtr n_GetDynamicStructure_JI (IntPtr jnienv, IntPtr native__this, long p0, int p1)
		{
			global::Com.Alrarex.Relinker.Elf.ElfHeader __this = global::Java.Lang.Object.GetObject<global::Com.Alrarex.Relinker.Elf.ElfHeader> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.GetDynamicStructure (p0, p1));
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.alrarex.relinker.elf']/class[@name='Elf.Header']/method[@name='getDynamicStructure' and count(parameter)=2 and parameter[1][@type='long'] and parameter[2][@type='int']]"
		[Register ("getDynamicStructure", "(JI)Lcom/alrarex/relinker/elf/Elf$DynamicStructure;", "GetGetDynamicStructure_JIHandler")]
		public abstract global::Com.Alrarex.Relinker.Elf.ElfDynamicStructure GetDynamicStructure (long p0, int p1);

		static Delegate cb_getProgramHeader_J;
#pragma warning disable 0169
		/// <summary>
		/// Follows the same lazy, cached connector pattern, here for a method that takes a single
		/// long.
		/// </summary>
		static Delegate GetGetProgramHeader_JHandler ()
		{
			if (cb_getProgramHeader_J == null)
				cb_getProgramHeader_J = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, long, IntPtr>) n_GetProgramHeader_J);
			return cb_getProgramHeader_J;
		}

		static IntPtr n_GetProgramHeader_J (IntPtr jnienv, IntPtr native__this, long p0)
		{
			// Looks up the managed peer, calls the override with the long, and returns its result
			// as a local handle; null maps to zero.
			global::Com.Alrarex.Relinker.Elf.ElfHeader __this = global::Java.Lang.Object.GetObject<global::Com.Alrarex.Relinker.Elf.ElfHeader> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.GetProgramHeader (p0));
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.alrarex.relinker.elf']/class[@name='Elf.Header']/method[@name='getProgramHeader' and count(parameter)=1 and parameter[1][@type='long']]"
		[Register ("getProgramHeader", "(J)Lcom/alrarex/relinker/elf/Elf$ProgramHeader;", "GetGetProgramHeader_JHandler")]
		public abstract global::Com.Alrarex.Relinker.Elf.ElfProgramHeader GetProgramHeader (long p0);

		static Delegate cb_getSectionHeader_I;
#pragma warning disable 0169
		static Delegate GetGetSectionHeader_IHandler ()
		{
			// Built once and cached like the other connectors. The int parameter shows that
			// section headers are selected by an int, while program headers are selected by a
			// long.
			if (cb_getSectionHeader_I == null)
				cb_getSectionHeader_I = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int, IntPtr>) n_GetSectionHeader_I);
			return cb_getSectionHeader_I;
		}

		static IntPtr n_GetSectionHeader_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Alrarex.Relinker.Elf.ElfHeader __this = global::Java.Lang.Object.GetObject<global::Com.Alrarex.Relinker.Elf.ElfHeader> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Returns the override's section-header wrapper to Java as a fresh local reference.
			return JNIEnv.ToLocalJniHandle (__this.GetSectionHeader (p0));
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.alrarex.relinker.elf']/class[@name='Elf.Header']/method[@name='getSectionHeader' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("getSectionHeader", "(I)Lcom/alrarex/relinker/elf/Elf$SectionHeader;", "GetGetSectionHeader_IHandler")]
		public abstract global::Com.Alrarex.Relinker.Elf.ElfSectionHeader GetSectionHeader (int p0);

	}
}
