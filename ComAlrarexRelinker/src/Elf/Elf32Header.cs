/*
 * Exposes the Java class Elf32Header as a subclass of ElfHeader and forwards its lookups for
 * dynamic, program-header and section-header structures to Java. Each lookup packs its arguments,
 * invokes the Java method virtually, and wraps the returned object in its managed type. Calls can
 * also run the other way: each n_ method lets Java call into a managed override and is reached
 * through the handler named in the method's Register attribute. Each handler builds its delegate
 * once and caches it in a static field. The constructor creates the Java object from a flag and an
 * ElfParser.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Alrarex.Relinker.Elf {
	[global::Android.Runtime.Register ("com/alrarex/relinker/elf/Elf32Header", DoNotGenerateAcw=true)]
	public class Elf32Header : global::Com.Alrarex.Relinker.Elf.ElfHeader {

		/// <summary>
		/// Hides the inherited class_ref so that it returns the JNI class handle of Elf32Header.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Reports this class's Java class and managed type to the base peer code, together with
		/// JniPeerMembers.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java reference; transfer controls whether this peer takes ownership of
		/// it.
		/// </summary>
		protected Elf32Header (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		internal static readonly JniPeerMembers _members =  new XAPeerMembers ("com/alrarex/relinker/elf/Elf32Header", typeof (Elf32Header));

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.alrarex.relinker.elf']/class[@name='Elf32Header']/constructor[@name='Elf32Header' and count(parameter)=2 and parameter[1][@type='boolean'] and parameter[2][@type='com.alrarex.relinker.elf.ElfParser']]"
		[Register (".ctor", "(ZLcom/alrarex/relinker/elf/ElfParser;)V", "")]
		public unsafe Elf32Header (bool p0, global::Com.Alrarex.Relinker.Elf.ElfParser p1) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Skips Java construction when a handle is already attached, so only one Java object
			// backs this peer.
			if (Handle != IntPtr.Zero)
				return;

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (p0);
				// A null parser is passed to Java as a zero handle; the bool is passed by value.
				__args [1] = new JniArgumentValue ((p1 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
				var __r = _members.InstanceMethods.StartCreateInstance ("(ZLcom/alrarex/relinker/elf/ElfParser;)V", GetType (), __args);
				// Ownership of the new local reference moves to this peer before
				// FinishCreateInstance runs the Java constructor.
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(ZLcom/alrarex/relinker/elf/ElfParser;)V", this, __args);
			} finally {
				// Only p1 is a managed wrapper whose handle went to JNI, so it is the only
				// argument kept alive.
				global::System.GC.KeepAlive (p1);
			}
		}

		/// <summary>
		/// Caches the delegate built by the handler below, so it is created once and then reused.
		/// </summary>
		static Delegate cb_getDynamicStructure_JI;
#pragma warning disable 0169
		/// <summary>
		/// Found by name through the Register attribute on GetDynamicStructure rather than called
		/// directly.
		/// </summary>
		static Delegate GetGetDynamicStructure_JIHandler ()
		{
			if (cb_getDynamicStructure_JI == null)
				cb_getDynamicStructure_JI = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, long, int, IntPtr>) n_GetDynamicStructure_JI);
			return cb_getDynamicStructure_JI;
		}

		/// <summary>
		/// Entry point for Java calling getDynamicStructure: it finds the managed peer without
		/// taking over the incoming reference, then runs the managed override.
		/// </summary>
		static IntPtr n_GetDynamicStructure_JI (IntPtr jnienv, IntPtr native__this, long p0, int p1)
		{
			global::Com.Alrarex.Relinker.Elf.Elf32Header __this = global::Java.Lang.Object.GetObject<global::Com.Alrarex.Relinker.Elf.Elf32Header> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Returns the managed result to Java as a new local JNI handle.
			return JNIEnv.ToLocalJniHandle (__this.GetDynamicStructure (p0, p1));
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.alrarex.relinker.elf']/class[@name='Elf32Header']/method[@name='getDynamicStructure' and count(parameter)=2 and parameter[1][@type='long'] and parameter[2][@type='int']]"
		[Register ("getDynamicStructure", "(JI)Lcom/alrarex/relinker/elf/Elf$DynamicStructure;", "GetGetDynamicStructure_JIHandler")]
		public unsafe override global::Com.Alrarex.Relinker.Elf.ElfDynamicStructure GetDynamicStructure (long p0, int p1)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (p0);
				__args [1] = new JniArgumentValue (p1);
				// Virtual invocation lets a Java-side override of getDynamicStructure run; the JNI
				// return type is Elf$DynamicStructure, bound here as ElfDynamicStructure.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("getDynamicStructure.(JI)Lcom/alrarex/relinker/elf/Elf$DynamicStructure;", this, __args);
				// Takes over the returned local reference and gives back the managed wrapper for
				// that Java object.
				return global::Java.Lang.Object.GetObject<global::Com.Alrarex.Relinker.Elf.ElfDynamicStructure> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}

		static Delegate cb_getProgramHeader_J;
#pragma warning disable 0169
		static Delegate GetGetProgramHeader_JHandler ()
		{
			if (cb_getProgramHeader_J == null)
				cb_getProgramHeader_J = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, long, IntPtr>) n_GetProgramHeader_J);
			return cb_getProgramHeader_J;
		}

		/// <summary>
		/// Java-to-managed path for getProgramHeader, with the same steps as
		/// n_GetDynamicStructure_JI.
		/// </summary>
		static IntPtr n_GetProgramHeader_J (IntPtr jnienv, IntPtr native__this, long p0)
		{
			global::Com.Alrarex.Relinker.Elf.Elf32Header __this = global::Java.Lang.Object.GetObject<global::Com.Alrarex.Relinker.Elf.Elf32Header> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.GetProgramHeader (p0));
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.alrarex.relinker.elf']/class[@name='Elf32Header']/method[@name='getProgramHeader' and count(parameter)=1 and parameter[1][@type='long']]"
		[Register ("getProgramHeader", "(J)Lcom/alrarex/relinker/elf/Elf$ProgramHeader;", "GetGetProgramHeader_JHandler")]
		public unsafe override global::Com.Alrarex.Relinker.Elf.ElfProgramHeader GetProgramHeader (long p0)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (p0);
				// Java's Elf$ProgramHeader return type is bound here as ElfProgramHeader.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("getProgramHeader.(J)Lcom/alrarex/relinker/elf/Elf$ProgramHeader;", this, __args);
				return global::Java.Lang.Object.GetObject<global::Com.Alrarex.Relinker.Elf.ElfProgramHeader> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}

		static Delegate cb_getSectionHeader_I;
#pragma warning disable 0169
		static Delegate GetGetSectionHeader_IHandler ()
		{
			if (cb_getSectionHeader_I == null)
				cb_getSectionHeader_I = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int, IntPtr>) n_GetSectionHeader_I);
			return cb_getSectionHeader_I;
		}

		/// <summary>
		/// Java-to-managed path for getSectionHeader, with the same steps as the other n_ methods.
		/// </summary>
		static IntPtr n_GetSectionHeader_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Alrarex.Relinker.Elf.Elf32Header __this = global::Java.Lang.Object.GetObject<global::Com.Alrarex.Relinker.Elf.Elf32Header> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.GetSectionHeader (p0));
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.alrarex.relinker.elf']/class[@name='Elf32Header']/method[@name='getSectionHeader' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("getSectionHeader", "(I)Lcom/alrarex/relinker/elf/Elf$SectionHeader;", "GetGetSectionHeader_IHandler")]
		public unsafe override global::Com.Alrarex.Relinker.Elf.ElfSectionHeader GetSectionHeader (int p0)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (p0);
				// Calls the Java getSectionHeader virtually with the int argument, and the result
				// comes back as a local reference.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("getSectionHeader.(I)Lcom/alrarex/relinker/elf/Elf$SectionHeader;", this, __args);
				// The local reference is transferred to the returned ElfSectionHeader wrapper.
				return global::Java.Lang.Object.GetObject<global::Com.Alrarex.Relinker.Elf.ElfSectionHeader> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}

	}
}
