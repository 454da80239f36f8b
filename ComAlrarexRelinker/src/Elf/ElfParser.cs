/*
 * Wraps a Java ELF parser that is constructed over a File. It exposes header parsing, extraction
 * of the needed-dependency names and closing, along with protected readers that take a ByteBuffer
 * and a long. Each method packs its arguments into a stack array of JNI values, invokes the Java
 * method through the cached peer table and converts the result back, taking over any local
 * reference it receives. Each method also has a connector and a callback, so Java reaches a
 * managed subclass's override. ByteBuffer arguments are kept reachable until the Java call
 * returns.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Alrarex.Relinker.Elf {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.alrarex.relinker.elf']/class[@name='ElfParser']"
	[global::Android.Runtime.Register ("com/alrarex/relinker/elf/ElfParser", DoNotGenerateAcw=true)]
	public class ElfParser : global::Java.Lang.Object, global::Com.Alrarex.Relinker.Elf.IElf, global::Java.IO.ICloseable {
		/// <summary>
		/// Single peer-member table for the parser class. All ids used below are resolved through
		/// it by name plus JNI signature.
		/// </summary>
		internal static readonly JniPeerMembers _members = new XAPeerMembers ("com/alrarex/relinker/elf/ElfParser", typeof (ElfParser));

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

		protected ElfParser (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.alrarex.relinker.elf']/class[@name='ElfParser']/constructor[@name='ElfParser' and count(parameter)=1 and parameter[1][@type='java.io.File']]"
		[Register (".ctor", "(Ljava/io/File;)V", "")]
		public unsafe ElfParser (global::Java.IO.File p0) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// If the object already carries a Java handle, the File constructor is not run again.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// One argument slot for the File. A null File is passed as a zero handle, which
				// Java receives as null.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				// The constructor signature string must match the Java constructor exactly. Here
				// it selects the overload taking java.io.File.
				var __r = _members.InstanceMethods.StartCreateInstance ("(Ljava/io/File;)V", GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Ljava/io/File;)V", this, __args);
			} finally {
				// Keeps the File wrapper reachable until the Java constructor has returned.
				// Without this, garbage collection could release its handle during the call.
				global::System.GC.KeepAlive (p0);
			}
		}

		static Delegate cb_close;
#pragma warning disable 0169
		/// <summary>
		/// The close connector, named in the Register attribute of Close. Its delegate is built on
		/// first use and cached.
		/// </summary>
		static Delegate GetCloseHandler ()
		{
			if (cb_close == null)
				cb_close = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_Close);
			return cb_close;
		}

		static void n_Close (IntPtr jnienv, IntPtr native__this)
		{
			// The Java this-handle is mapped to the existing managed peer without taking
			// ownership, because the reference belongs to the caller's JNI frame.
			global::Com.Alrarex.Relinker.Elf.ElfParser __this = global::Java.Lang.Object.GetObject<global::Com.Alrarex.Relinker.Elf.ElfParser> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.Close ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.alrarex.relinker.elf']/class[@name='ElfParser']/method[@name='close' and count(parameter)=0]"
		[Register ("close", "()V", "GetCloseHandler")]
		public virtual unsafe void Close ()
		{
			const string __id = "close.()V";

			try {
				// The null argument pointer matches the empty ()V signature. A Java exception
				// thrown by close surfaces here as a managed exception.
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
			} finally {
			}
		}

		static Delegate cb_parseHeader;
#pragma warning disable 0169
		static Delegate GetParseHeaderHandler ()
		{
			if (cb_parseHeader == null)
				cb_parseHeader = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_ParseHeader);
			return cb_parseHeader;
		}

		static IntPtr n_ParseHeader (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Alrarex.Relinker.Elf.ElfParser __this = global::Java.Lang.Object.GetObject<global::Com.Alrarex.Relinker.Elf.ElfParser> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The header returned by the managed override goes back to Java as a new local
			// reference. A null header becomes a zero handle.
			return JNIEnv.ToLocalJniHandle (__this.ParseHeader ());
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.alrarex.relinker.elf']/class[@name='ElfParser']/method[@name='parseHeader' and count(parameter)=0]"
		[Register ("parseHeader", "()Lcom/alrarex/relinker/elf/Elf$Header;", "GetParseHeaderHandler")]
		public virtual unsafe global::Com.Alrarex.Relinker.Elf.ElfHeader ParseHeader ()
		{
			const string __id = "parseHeader.()Lcom/alrarex/relinker/elf/Elf$Header;";

			try {
				// The Java result arrives as a local reference. GetObject with TransferLocalRef
				// takes it over and returns a wrapper typed as the abstract header, and a null
				// result yields null.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::Com.Alrarex.Relinker.Elf.ElfHeader> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}

		static Delegate cb_parseNeededDependencies;
#pragma warning disable 0169
		static Delegate GetParseNeededDependenciesHandler ()
		{
			// The delegate is cached the same way as the others. Its Func shape returns an IntPtr
			// because a java.util.List comes back as a handle.
			if (cb_parseNeededDependencies == null)
				cb_parseNeededDependencies = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_ParseNeededDependencies);
			return cb_parseNeededDependencies;
		}

		static IntPtr n_ParseNeededDependencies (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Alrarex.Relinker.Elf.ElfParser __this = global::Java.Lang.Object.GetObject<global::Com.Alrarex.Relinker.Elf.ElfParser> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The managed list is converted into a Java list handle. Its elements are copied when
			// the list is not already backed by a Java list.
			return global::Android.Runtime.JavaList<string>.ToLocalJniHandle (__this.ParseNeededDependencies ());
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.alrarex.relinker.elf']/class[@name='ElfParser']/method[@name='parseNeededDependencies' and count(parameter)=0]"
		[Register ("parseNeededDependencies", "()Ljava/util/List;", "GetParseNeededDependenciesHandler")]
		public virtual unsafe global::System.Collections.Generic.IList<string> ParseNeededDependencies ()
		{
			const string __id = "parseNeededDependencies.()Ljava/util/List;";

			try {
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// FromJniHandle wraps the returned java.util.List as an IList of string, so reads
				// go through to the Java list rather than to a copy. A null handle gives null.
				return global::Android.Runtime.JavaList<string>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}

		static Delegate cb_read_Ljava_nio_ByteBuffer_JI;
#pragma warning disable 0169
		static Delegate GetRead_Ljava_nio_ByteBuffer_JIHandler ()
		{
			if (cb_read_Ljava_nio_ByteBuffer_JI == null)
				cb_read_Ljava_nio_ByteBuffer_JI = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, long, int>) n_Read_Ljava_nio_ByteBuffer_JI);
			return cb_read_Ljava_nio_ByteBuffer_JI;
		}

		static void n_Read_Ljava_nio_ByteBuffer_JI (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, long p1, int p2)
		{
			global::Com.Alrarex.Relinker.Elf.ElfParser __this = global::Java.Lang.Object.GetObject<global::Com.Alrarex.Relinker.Elf.ElfParser> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The ByteBuffer handle is wrapped without ownership, since the reference stays valid
			// only for this JNI call.
			global::Java.Nio.ByteBuffer p0 = global::Java.Lang.Object.GetObject<global::Java.Nio.ByteBuffer> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.Read (p0, p1, p2);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.alrarex.relinker.elf']/class[@name='ElfParser']/method[@name='read' and count(parameter)=3 and parameter[1][@type='java.nio.ByteBuffer'] and parameter[2][@type='long'] and parameter[3][@type='int']]"
		[Register ("read", "(Ljava/nio/ByteBuffer;JI)V", "GetRead_Ljava_nio_ByteBuffer_JIHandler")]
		protected virtual unsafe void Read (global::Java.Nio.ByteBuffer p0, long p1, int p2)
		{
			const string __id = "read.(Ljava/nio/ByteBuffer;JI)V";

			try {
				// Three argument slots follow the Java signature order of ByteBuffer, long and
				// int. The buffer's handle, or zero for null, comes first, then the long and the
				// int as passed.
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				__args [1] = new JniArgumentValue (p1);
				__args [2] = new JniArgumentValue (p2);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Keeps the buffer wrapper alive until the Java read has finished using its
				// handle.
				global::System.GC.KeepAlive (p0);
			}
		}

		static Delegate cb_readByte_Ljava_nio_ByteBuffer_J;
#pragma warning disable 0169
		static Delegate GetReadByte_Ljava_nio_ByteBuffer_JHandler ()
		{
			if (cb_readByte_Ljava_nio_ByteBuffer_J == null)
				cb_readByte_Ljava_nio_ByteBuffer_J = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, long, short>) n_ReadByte_Ljava_nio_ByteBuffer_J);
			return cb_readByte_Ljava_nio_ByteBuffer_J;
		}

		static short n_ReadByte_Ljava_nio_ByteBuffer_J (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, long p1)
		{
			global::Com.Alrarex.Relinker.Elf.ElfParser __this = global::Java.Lang.Object.GetObject<global::Com.Alrarex.Relinker.Elf.ElfParser> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Java.Nio.ByteBuffer p0 = global::Java.Lang.Object.GetObject<global::Java.Nio.ByteBuffer> (native_p0, JniHandleOwnership.DoNotTransfer);
			// The override's short result goes back to Java unchanged, with no handle conversion
			// for a primitive.
			short __ret = __this.ReadByte (p0, p1);
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.alrarex.relinker.elf']/class[@name='ElfParser']/method[@name='readByte' and count(parameter)=2 and parameter[1][@type='java.nio.ByteBuffer'] and parameter[2][@type='long']]"
		[Register ("readByte", "(Ljava/nio/ByteBuffer;J)S", "GetReadByte_Ljava_nio_ByteBuffer_JHandler")]
		protected virtual unsafe short ReadByte (global::Java.Nio.ByteBuffer p0, long p1)
		{
			const string __id = "readByte.(Ljava/nio/ByteBuffer;J)S";

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				__args [1] = new JniArgumentValue (p1);
				// The JNI signature returns S, a 16-bit short, for readByte. Callers therefore
				// receive a type wider than the byte the name suggests.
				var __rm = _members.InstanceMethods.InvokeVirtualInt16Method (__id, this, __args);
				return __rm;
			} finally {
				// Guards the buffer handle for the duration of the call, as in Read.
				global::System.GC.KeepAlive (p0);
			}
		}

		static Delegate cb_readHalf_Ljava_nio_ByteBuffer_J;
#pragma warning disable 0169
		static Delegate GetReadHalf_Ljava_nio_ByteBuffer_JHandler ()
		{
			if (cb_readHalf_Ljava_nio_ByteBuffer_J == null)
				cb_readHalf_Ljava_nio_ByteBuffer_J = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, long, int>) n_ReadHalf_Ljava_nio_ByteBuffer_J);
			return cb_readHalf_Ljava_nio_ByteBuffer_J;
		}

		static int n_ReadHalf_Ljava_nio_ByteBuffer_J (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, long p1)
		{
			global::Com.Alrarex.Relinker.Elf.ElfParser __this = global::Java.Lang.Object.GetObject<global::Com.Alrarex.Relinker.Elf.ElfParser> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Java.Nio.ByteBuffer p0 = global::Java.Lang.Object.GetObject<global::Java.Nio.ByteBuffer> (native_p0, JniHandleOwnership.DoNotTransfer);
			// An int primitive crosses JNI by value, so no reference is created or released.
			int __ret = __this.ReadHalf (p0, p1);
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.alrarex.relinker.elf']/class[@name='ElfParser']/method[@name='readHalf' and count(parameter)=2 and parameter[1][@type='java.nio.ByteBuffer'] and parameter[2][@type='long']]"
		[Register ("readHalf", "(Ljava/nio/ByteBuffer;J)I", "GetReadHalf_Ljava_nio_ByteBuffer_JHandler")]
		protected virtual unsafe int ReadHalf (global::Java.Nio.ByteBuffer p0, long p1)
		{
			const string __id = "readHalf.(Ljava/nio/ByteBuffer;J)I";

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				__args [1] = new JniArgumentValue (p1);
				// readHalf returns I, a 32-bit int, and the offset is again a long. For example, a
				// call at position 16 passes 16 in the second slot.
				var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, __args);
				return __rm;
			} finally {
				global::System.GC.KeepAlive (p0);
			}
		}

		static Delegate cb_readLong_Ljava_nio_ByteBuffer_J;
#pragma warning disable 0169
		static Delegate GetReadLong_Ljava_nio_ByteBuffer_JHandler ()
		{
			if (cb_readLong_Ljava_nio_ByteBuffer_J == null)
				cb_readLong_Ljava_nio_ByteBuffer_J = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, long, long>) n_ReadLong_Ljava_nio_ByteBuffer_J);
			return cb_readLong_Ljava_nio_ByteBuffer_J;
		}

		static long n_ReadLong_Ljava_nio_ByteBuffer_J (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, long p1)
		{
			global::Com.Alrarex.Relinker.Elf.ElfParser __this = global::Java.Lang.Object.GetObject<global::Com.Alrarex.Relinker.Elf.ElfParser> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Java.Nio.ByteBuffer p0 = global::Java.Lang.Object.GetObject<global::Java.Nio.ByteBuffer> (native_p0, JniHandleOwnership.DoNotTransfer);
			// Returns the long result directly, the same as the word callback.
			long __ret = __this.ReadLong (p0, p1);
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.alrarex.relinker.elf']/class[@name='ElfParser']/method[@name='readLong' and count(parameter)=2 and parameter[1][@type='java.nio.ByteBuffer'] and parameter[2][@type='long']]"
		[Register ("readLong", "(Ljava/nio/ByteBuffer;J)J", "GetReadLong_Ljava_nio_ByteBuffer_JHandler")]
		protected virtual unsafe long ReadLong (global::Java.Nio.ByteBuffer p0, long p1)
		{
			const string __id = "readLong.(Ljava/nio/ByteBuffer;J)J";

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				__args [1] = new JniArgumentValue (p1);
				// Both readLong and readWord return a J long. On the managed side the two calls
				// differ only in the Java method they invoke.
				var __rm = _members.InstanceMethods.InvokeVirtualInt64Method (__id, this, __args);
				return __rm;
			} finally {
				global::System.GC.KeepAlive (p0);
			}
		}

		static Delegate cb_readString_Ljava_nio_ByteBuffer_J;
#pragma warning disable 0169
		static Delegate GetReadString_Ljava_nio_ByteBuffer_JHandler ()
		{
			if (cb_readString_Ljava_nio_ByteBuffer_J == null)
				cb_readString_Ljava_nio_ByteBuffer_J = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, long, IntPtr>) n_ReadString_Ljava_nio_ByteBuffer_J);
			return cb_readString_Ljava_nio_ByteBuffer_J;
		}

		static IntPtr n_ReadString_Ljava_nio_ByteBuffer_J (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, long p1)
		{
			global::Com.Alrarex.Relinker.Elf.ElfParser __this = global::Java.Lang.Object.GetObject<global::Com.Alrarex.Relinker.Elf.ElfParser> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Java.Nio.ByteBuffer p0 = global::Java.Lang.Object.GetObject<global::Java.Nio.ByteBuffer> (native_p0, JniHandleOwnership.DoNotTransfer);
			// The managed string is turned into a new Java string local reference, and a null
			// string becomes a zero handle.
			return JNIEnv.NewString (__this.ReadString (p0, p1));
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.alrarex.relinker.elf']/class[@name='ElfParser']/method[@name='readString' and count(parameter)=2 and parameter[1][@type='java.nio.ByteBuffer'] and parameter[2][@type='long']]"
		[Register ("readString", "(Ljava/nio/ByteBuffer;J)Ljava/lang/String;", "GetReadString_Ljava_nio_ByteBuffer_JHandler")]
		protected virtual unsafe string ReadString (global::Java.Nio.ByteBuffer p0, long p1)
		{
			const string __id = "readString.(Ljava/nio/ByteBuffer;J)Ljava/lang/String;";

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				__args [1] = new JniArgumentValue (p1);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				// GetString takes over the local reference and copies the characters into a .NET
				// string, releasing the Java reference. A null result gives null.
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				global::System.GC.KeepAlive (p0);
			}
		}

		static Delegate cb_readWord_Ljava_nio_ByteBuffer_J;
#pragma warning disable 0169
		static Delegate GetReadWord_Ljava_nio_ByteBuffer_JHandler ()
		{
			if (cb_readWord_Ljava_nio_ByteBuffer_J == null)
				cb_readWord_Ljava_nio_ByteBuffer_J = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, long, long>) n_ReadWord_Ljava_nio_ByteBuffer_J);
			return cb_readWord_Ljava_nio_ByteBuffer_J;
		}

		static long n_ReadWord_Ljava_nio_ByteBuffer_J (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, long p1)
		{
			global::Com.Alrarex.Relinker.Elf.ElfParser __this = global::Java.Lang.Object.GetObject<global::Com.Alrarex.Relinker.Elf.ElfParser> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Java.Nio.ByteBuffer p0 = global::Java.Lang.Object.GetObject<global::Java.Nio.ByteBuffer> (native_p0, JniHandleOwnership.DoNotTransfer);
			// Forwards the buffer and offset to the managed override and returns its long
			// unchanged.
			long __ret = __this.ReadWord (p0, p1);
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.alrarex.relinker.elf']/class[@name='ElfParser']/method[@name='readWord' and count(parameter)=2 and parameter[1][@type='java.nio.ByteBuffer'] and parameter[2][@type='long']]"
		[Register ("readWord", "(Ljava/nio/ByteBuffer;J)J", "GetReadWord_Ljava_nio_ByteBuffer_JHandler")]
		protected virtual unsafe long ReadWord (global::Java.Nio.ByteBuffer p0, long p1)
		{
			const string __id = "readWord.(Ljava/nio/ByteBuffer;J)J";

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				__args [1] = new JniArgumentValue (p1);
				// Same argument layout as readLong: the buffer first, then the 64-bit position.
				var __rm = _members.InstanceMethods.InvokeVirtualInt64Method (__id, this, __args);
				return __rm;
			} finally {
				global::System.GC.KeepAlive (p0);
			}
		}

	}
}
