/*
 * Wraps a Java installer class so managed code can call its installLibrary method through JNI, and
 * so Java can call back into a managed override. The public InstallLibrary converts its string
 * array and string into JNI local references, calls the Java method, then copies the array back
 * and frees those references. When a managed subclass overrides it, the delegate from the handler
 * method routes the Java call to n_InstallLibrary, which rebuilds managed arguments and calls
 * InstallLibrary. The nested ZipFileInZipEntry wrapper pairs a ZipFile with a ZipEntry and reads
 * and writes its two Java fields by JNI field signature.
 */
using System;
using System.Text;

using Android.Runtime;
using Java.Interop;

namespace Com.Alrarex.Relinker {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.alrarex.relinker']/class[@name='ApkLibraryInstaller']"
	[global::Android.Runtime.Register ("com/alrarex/relinker/ApkLibraryInstaller", DoNotGenerateAcw=true)]
	public class ApkLibraryInstaller : global::Java.Lang.Object, global::Com.Alrarex.Relinker.ReLinker.ILibraryInstaller {

		// Metadata.xml XPath class reference: path="/api/package[@name='com.alrarex.relinker']/class[@name='ApkLibraryInstaller.ZipFileInZipEntry']"
		[global::Android.Runtime.Register ("com/alrarex/relinker/ApkLibraryInstaller$ZipFileInZipEntry", DoNotGenerateAcw=true)]
		public class ZipFileInZipEntry : global::Java.Lang.Object {
			/// <summary>
			/// Caches the JNI class and member lookups for the nested Java class. Each field
			/// accessor, the constructor and the class handle below all go through this one
			/// instance.
			/// </summary>
			static readonly global::Java.Interop.JniPeerMembers _members = new XAPeerMembers ("com/alrarex/relinker/ApkLibraryInstaller$ZipFileInZipEntry", typeof (global::Com.Alrarex.Relinker.ApkLibraryInstaller.ZipFileInZipEntry));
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
			[global::Android.Runtime.Register ("zipEntry")]
			public global::Java.Util.Zip.ZipEntry? ZipEntry {
				get {
					// GetObjectValue returns a new local reference, and TransferLocalRef hands
					// ownership of it to GetObject, so no explicit delete is needed here. A null
					// Java field gives a zero handle and so a null result.
					return global::Java.Lang.Object.GetObject<global::Java.Util.Zip.ZipEntry> (_members.InstanceFields.GetObjectValue ("zipEntry.Ljava/util/zip/ZipEntry;", this).Handle, JniHandleOwnership.TransferLocalRef);
				}
				set {
					// SetValue needs a JniObjectReference, so the setter makes its own local
					// reference and deletes it in the finally block even if the store throws. A
					// null value becomes a zero handle, which stores Java null.
					IntPtr local_value = JNIEnv.ToLocalJniHandle (value);
					try {
						_members.InstanceFields.SetValue ("zipEntry.Ljava/util/zip/ZipEntry;", this, new JniObjectReference (local_value));
					} finally {
						JNIEnv.DeleteLocalRef (local_value);
					}
				}
			}

			[global::Android.Runtime.Register ("zipFile")]
			public global::Java.Util.Zip.ZipFile? ZipFile {
				get {
					// Uses the same ownership pattern as ZipEntry: GetObject consumes the returned
					// local reference.
					return global::Java.Lang.Object.GetObject<global::Java.Util.Zip.ZipFile> (_members.InstanceFields.GetObjectValue ("zipFile.Ljava/util/zip/ZipFile;", this).Handle, JniHandleOwnership.TransferLocalRef);
				}
				set {
					IntPtr local_value = JNIEnv.ToLocalJniHandle (value);
					try {
						_members.InstanceFields.SetValue ("zipFile.Ljava/util/zip/ZipFile;", this, new JniObjectReference (local_value));
					} finally {
						JNIEnv.DeleteLocalRef (local_value);
					}
				}
			}

			// Metadata.xml XPath constructor reference: path="/api/package[@name='com.alrarex.relinker']/class[@name='ApkLibraryInstaller.ZipFileInZipEntry']/constructor[@name='ApkLibraryInstaller.ZipFileInZipEntry' and count(parameter)=2 and parameter[1][@type='java.util.zip.ZipFile'] and parameter[2][@type='java.util.zip.ZipEntry']]"
			[Register (".ctor", "(Ljava/util/zip/ZipFile;Ljava/util/zip/ZipEntry;)V", "")]
			public unsafe ZipFileInZipEntry (global::Java.Util.Zip.ZipFile? p0, global::Java.Util.Zip.ZipEntry? p1)
				: base (
					unchecked ((global::System.IntPtr) 0)
				, JniHandleOwnership.DoNotTransfer)
			{

				// If the handle is already set, a Java object already backs this instance, so no
				// second one is constructed.
				if (base.Handle != global::System.IntPtr.Zero)
					return;

				try {

					// Arguments live in a stack buffer, and a null managed argument is passed as a
					// zero handle, which Java sees as null.
					JniArgumentValue* __args = stackalloc JniArgumentValue [2];
					__args [0] = new JniArgumentValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
					__args [1] = new JniArgumentValue (p1 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);

					// StartCreateInstance allocates the Java object for the runtime type from
					// GetType(), so a managed subclass gets its own Java counterpart. The handle
					// must be set before FinishCreateInstance runs the Java constructor with these
					// arguments.
					var __rm = _members.InstanceMethods.StartCreateInstance ("(Ljava/util/zip/ZipFile;Ljava/util/zip/ZipEntry;)V", GetType (), __args);
					SetHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Ljava/util/zip/ZipFile;Ljava/util/zip/ZipEntry;)V", this, __args);
				} finally {
				// Only raw handles were copied into the buffer, so this keeps both arguments
				// reachable until the JNI calls are done.
				global::System.GC.KeepAlive (p0);
				global::System.GC.KeepAlive (p1);
				}
			}

			/// <summary>
			/// The runtime uses this to wrap an existing Java object; transfer says whether the
			/// wrapper takes ownership of the reference.
			/// </summary>
			protected ZipFileInZipEntry (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

	}
	/// <summary>
	/// Peer members for the outer class, kept separate from the nested class's cache.
	/// </summary>
	static readonly JniPeerMembers _members = new XAPeerMembers ("com/alrarex/relinker/ApkLibraryInstaller", typeof (global::Com.Alrarex.Relinker.ApkLibraryInstaller));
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

	protected ApkLibraryInstaller (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

	// Metadata.xml XPath constructor reference: path="/api/package[@name='com.alrarex.relinker']/class[@name='ApkLibraryInstaller']/constructor[@name='ApkLibraryInstaller' and count(parameter)=0]"
	[Register (".ctor", "()V", "")]
	public unsafe ApkLibraryInstaller ()
		: base (
			unchecked ((global::System.IntPtr) 0)
		, JniHandleOwnership.DoNotTransfer)
	{

		if (base.Handle != global::System.IntPtr.Zero)
			return;

		try {

			// A null argument buffer matches the no-argument ()V constructor signature.
			var __rm = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
			SetHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		} finally {
		}
	}

	/// <summary>
	/// Cached callback delegate, created lazily on the first request and reused after that.
	/// </summary>
	static Delegate? cb_installLibrary_Landroid_content_Context_arrayLjava_lang_String_Ljava_lang_String_Ljava_io_File_Lcom_alrarex_relinker_ReLinkerInstance_;
#pragma warning disable 0169
	/// <summary>
	/// The Register attribute on InstallLibrary names this method, and the runtime calls it when it
	/// binds the Java installLibrary to a managed subclass's override.
	/// </summary>
	static Delegate GetInstallLibrary_Landroid_content_Context_arrayLjava_lang_String_Ljava_lang_String_Ljava_io_File_Lcom_alrarex_relinker_ReLinkerInstance_Handler ()
	{
		if (cb_installLibrary_Landroid_content_Context_arrayLjava_lang_String_Ljava_lang_String_Ljava_io_File_Lcom_alrarex_relinker_ReLinkerInstance_ == null)
			cb_installLibrary_Landroid_content_Context_arrayLjava_lang_String_Ljava_lang_String_Ljava_io_File_Lcom_alrarex_relinker_ReLinkerInstance_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr, IntPtr, IntPtr>) n_InstallLibrary_Landroid_content_Context_arrayLjava_lang_String_Ljava_lang_String_Ljava_io_File_Lcom_alrarex_relinker_ReLinkerInstance_);
		return cb_installLibrary_Landroid_content_Context_arrayLjava_lang_String_Ljava_lang_String_Ljava_io_File_Lcom_alrarex_relinker_ReLinkerInstance_;
	}

	/// <summary>
	/// Java reaches this entry point when a managed override exists. It wraps each raw handle
	/// without taking ownership, because Java still owns those references, then calls the virtual
	/// InstallLibrary. Afterwards it copies the managed array back into the Java array so the Java
	/// caller sees any edits the override made.
	/// </summary>
	static void n_InstallLibrary_Landroid_content_Context_arrayLjava_lang_String_Ljava_lang_String_Ljava_io_File_Lcom_alrarex_relinker_ReLinkerInstance_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1, IntPtr native_p2, IntPtr native_p3, IntPtr native_p4)
	{
		global::Com.Alrarex.Relinker.ApkLibraryInstaller __this = global::Java.Lang.Object.GetObject<global::Com.Alrarex.Relinker.ApkLibraryInstaller> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		global::Android.Content.Context? p0 = global::Java.Lang.Object.GetObject<global::Android.Content.Context> (native_p0, JniHandleOwnership.DoNotTransfer)!;
		// The strings are copied into a new managed array, so edits to it reach Java only through
		// the CopyArray below.
		string[]? p1 = (string[]?) JNIEnv.GetArray (native_p1, JniHandleOwnership.DoNotTransfer, typeof (string));
		string? p2 = JNIEnv.GetString (native_p2, JniHandleOwnership.DoNotTransfer);
		global::Java.IO.File? p3 = global::Java.Lang.Object.GetObject<global::Java.IO.File> (native_p3, JniHandleOwnership.DoNotTransfer)!;
		global::Com.Alrarex.Relinker.ReLinkerInstance? p4 = global::Java.Lang.Object.GetObject<global::Com.Alrarex.Relinker.ReLinkerInstance> (native_p4, JniHandleOwnership.DoNotTransfer)!;
		__this.InstallLibrary (p0, p1, p2, p3, p4);
		if (p1 != null)
			JNIEnv.CopyArray (p1, native_p1);
	}
#pragma warning restore 0169

	// Metadata.xml XPath method reference: path="/api/package[@name='com.alrarex.relinker']/class[@name='ApkLibraryInstaller']/method[@name='installLibrary' and count(parameter)=5 and parameter[1][@type='android.content.Context'] and parameter[2][@type='java.lang.String[]'] and parameter[3][@type='java.lang.String'] and parameter[4][@type='java.io.File'] and parameter[5][@type='com.alrarex.relinker.ReLinkerInstance']]"
	[Register ("installLibrary", "(Landroid/content/Context;[Ljava/lang/String;Ljava/lang/String;Ljava/io/File;Lcom/alrarex/relinker/ReLinkerInstance;)V", "GetInstallLibrary_Landroid_content_Context_arrayLjava_lang_String_Ljava_lang_String_Ljava_io_File_Lcom_alrarex_relinker_ReLinkerInstance_Handler")]
	public virtual unsafe void InstallLibrary (global::Android.Content.Context p0, string[] p1, string p2, global::Java.IO.File p3, global::Com.Alrarex.Relinker.ReLinkerInstance p4)
	{
		// NewArray and NewString create local references that this method owns; the finally block
		// frees them.
		IntPtr native_p1 = global::Android.Runtime.JNIEnv.NewArray (p1);
		IntPtr native_p2 = global::Android.Runtime.JNIEnv.NewString (p2);
		try {
			JniArgumentValue* __args = stackalloc JniArgumentValue [5];
			__args [0] = new JniArgumentValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			__args [1] = new JniArgumentValue (native_p1);
			__args [2] = new JniArgumentValue (native_p2);
			__args [3] = new JniArgumentValue (p3 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p3).Handle);
			__args [4] = new JniArgumentValue (p4 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p4).Handle);
			// Calls the Java installLibrary with the five converted arguments.
			_members.InstanceMethods.InvokeVirtualVoidMethod ("installLibrary.(Landroid/content/Context;[Ljava/lang/String;Ljava/lang/String;Ljava/io/File;Lcom/alrarex/relinker/ReLinkerInstance;)V", this, __args);
		} finally {
			// Java-side changes to the array are copied back into p1 before its local reference is
			// dropped. When p1 is null no array reference was made, so nothing is copied or
			// deleted.
			if (p1 != null) {
				JNIEnv.CopyArray (native_p1, p1);
				JNIEnv.DeleteLocalRef (native_p1);
			}
			JNIEnv.DeleteLocalRef (native_p2);
			// Only handles were passed to Java, so the wrapper objects are kept alive until the
			// call has returned.
			global::System.GC.KeepAlive (p0);
			global::System.GC.KeepAlive (p1);
			global::System.GC.KeepAlive (p3);
			global::System.GC.KeepAlive (p4);
		}
	}

	}
}
