/*
 * Lets C# code call the Java ReLinker class and implement its four nested Java interfaces. Each
 * static method turns its C# arguments into JNI values, calls the matching Java static method
 * through the shared _members lookup, and wraps any returned object as a ReLinkerInstance. Each
 * invoker class wraps a Java object that implements one nested interface. Its public methods call
 * into Java through method IDs that are looked up once and then cached, and its static n_ methods
 * carry calls from Java into a C# implementation. ILoadListenerImplementor turns the two listener
 * callbacks into C# events. An invoker's constructor must store class_ref before any method ID
 * lookup, and Dispose frees that reference.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Alrarex.Relinker
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.alrarex.relinker']/class[@name='ReLinker']"
	[global::Android.Runtime.Register ("com/alrarex/relinker/ReLinker", DoNotGenerateAcw=true)]
	public class ReLinker : global::Java.Lang.Object {
		/// <summary>
		/// Returns the Java class handle from the shared _members lookup, so it names the same
		/// class that every static call below uses. The new modifier hides the base class member of
		/// the same name.
		/// </summary>
		internal new static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Returns the shared lookup so that the base Java.Lang.Object resolves instance members
		/// against the ReLinker Java class rather than its own.
		/// </summary>
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// ThresholdClass and ThresholdType both come from _members, so the base class is told this
		/// wrapper's Java class and managed type without a fresh lookup.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Shared by every static call and peer lookup of this class. It resolves the Java class
		/// "com/alrarex/relinker/ReLinker" and looks up the method IDs by the keys used below.
		/// </summary>
		internal static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("com/alrarex/relinker/ReLinker", typeof (global::Com.Alrarex.Relinker.ReLinker));

		/// <summary>
		/// Wraps a Java object that already exists instead of creating one. The transfer value
		/// tells the base class whether this wrapper now owns the handle it is given.
		/// </summary>
		protected ReLinker (IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.alrarex.relinker']/class[@name='ReLinker']/method[@name='force' and count(parameter)=0]"
		[global::Android.Runtime.RegisterAttribute ("force", "()Lcom/alrarex/relinker/ReLinkerInstance;", "")]
		public static unsafe global::Com.Alrarex.Relinker.ReLinkerInstance Force ()
		{
			// With no arguments the argument pointer is null. The key joins the method name and
			// its JNI signature with a dot, and it must match the Java method exactly or the
			// lookup fails. The call returns a local reference, and TransferLocalRef hands it to
			// GetObject, which takes ownership of it. For that reason no separate DeleteLocalRef
			// follows.
			try {
				global::Java.Interop.JniObjectReference __result = _members.StaticMethods.InvokeObjectMethod ("force.()Lcom/alrarex/relinker/ReLinkerInstance;", null);
				return global::Java.Lang.Object.GetObject<global::Com.Alrarex.Relinker.ReLinkerInstance> (__result.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.alrarex.relinker']/class[@name='ReLinker']/method[@name='loadLibrary' and count(parameter)=2 and parameter[1][@type='android.content.Context'] and parameter[2][@type='java.lang.String']]"
		[global::Android.Runtime.RegisterAttribute ("loadLibrary", "(Landroid/content/Context;Ljava/lang/String;)V", "")]
		public static unsafe void LoadLibrary (global::Android.Content.Context? p0, string? p1)
		{
			// Makes a Java string as a local reference. The finally block deletes it whether the
			// Java call returns or throws.
			IntPtr native_p1 = global::Android.Runtime.JNIEnv.NewString (p1);
			try {
				// The argument array lives on the stack and is gone when the method returns. Its
				// slots must follow the signature order: slot 0 is the Context and slot 1 is the
				// String. A null Context is passed as IntPtr.Zero, which Java receives as null.
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				__args [1] = new JniArgumentValue (native_p1);
				_members.StaticMethods.InvokeVoidMethod ("loadLibrary.(Landroid/content/Context;Ljava/lang/String;)V", __args);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p1);
				// Keeps the Context wrapper reachable until the Java call has finished, so its
				// handle is not released while Java still uses it. The string needs no such call
				// because its Java copy is held by native_p1 until the line above.
				GC.KeepAlive (p0);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.alrarex.relinker']/class[@name='ReLinker']/method[@name='loadLibrary' and count(parameter)=3 and parameter[1][@type='android.content.Context'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='com.alrarex.relinker.ReLinker.LoadListener']]"
		[global::Android.Runtime.RegisterAttribute ("loadLibrary", "(Landroid/content/Context;Ljava/lang/String;Lcom/alrarex/relinker/ReLinker$LoadListener;)V", "")]
		public static unsafe void LoadLibrary (global::Android.Content.Context? p0, string? p1, global::Com.Alrarex.Relinker.ReLinker.ILoadListener? p2)
		{
			// Same steps as the two-argument overload, with a listener added in slot 2. A null
			// listener is sent to Java as a null reference.
			IntPtr native_p1 = global::Android.Runtime.JNIEnv.NewString (p1);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				__args [1] = new JniArgumentValue (native_p1);
				__args [2] = new JniArgumentValue (p2 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p2).Handle);
				_members.StaticMethods.InvokeVoidMethod ("loadLibrary.(Landroid/content/Context;Ljava/lang/String;Lcom/alrarex/relinker/ReLinker$LoadListener;)V", __args);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p1);
				// Both wrappers whose raw handles went into the argument array are kept alive
				// until after the call: the Context and the listener.
				GC.KeepAlive (p0);
				GC.KeepAlive (p2);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.alrarex.relinker']/class[@name='ReLinker']/method[@name='loadLibrary' and count(parameter)=3 and parameter[1][@type='android.content.Context'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.lang.String']]"
		[global::Android.Runtime.RegisterAttribute ("loadLibrary", "(Landroid/content/Context;Ljava/lang/String;Ljava/lang/String;)V", "")]
		public static unsafe void LoadLibrary (global::Android.Content.Context? p0, string? p1, string? p2)
		{
			// Two Java strings are made here, one for each string argument. Both are deleted in
			// the finally block.
			IntPtr native_p1 = global::Android.Runtime.JNIEnv.NewString (p1);
			IntPtr native_p2 = global::Android.Runtime.JNIEnv.NewString (p2);
			try {
				// The slot order is Context, then the first string, then the second string,
				// matching the signature in the key below.
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				__args [1] = new JniArgumentValue (native_p1);
				__args [2] = new JniArgumentValue (native_p2);
				_members.StaticMethods.InvokeVoidMethod ("loadLibrary.(Landroid/content/Context;Ljava/lang/String;Ljava/lang/String;)V", __args);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p1);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p2);
				GC.KeepAlive (p0);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.alrarex.relinker']/class[@name='ReLinker']/method[@name='loadLibrary' and count(parameter)=4 and parameter[1][@type='android.content.Context'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.lang.String'] and parameter[4][@type='com.alrarex.relinker.ReLinker.LoadListener']]"
		[global::Android.Runtime.RegisterAttribute ("loadLibrary", "(Landroid/content/Context;Ljava/lang/String;Ljava/lang/String;Lcom/alrarex/relinker/ReLinker$LoadListener;)V", "")]
		public static unsafe void LoadLibrary (global::Android.Content.Context? p0, string? p1, string? p2, global::Com.Alrarex.Relinker.ReLinker.ILoadListener? p3)
		{
			// The four-argument overload combines the two earlier patterns. The two strings become
			// local references that are deleted later, and the two object arguments pass their
			// existing handles.
			IntPtr native_p1 = global::Android.Runtime.JNIEnv.NewString (p1);
			IntPtr native_p2 = global::Android.Runtime.JNIEnv.NewString (p2);
			try {
				// Slots 0 to 3 hold the Context, the two strings and the listener, in the order
				// the JNI signature lists them.
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				__args [0] = new JniArgumentValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				__args [1] = new JniArgumentValue (native_p1);
				__args [2] = new JniArgumentValue (native_p2);
				__args [3] = new JniArgumentValue (p3 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p3).Handle);
				_members.StaticMethods.InvokeVoidMethod ("loadLibrary.(Landroid/content/Context;Ljava/lang/String;Ljava/lang/String;Lcom/alrarex/relinker/ReLinker$LoadListener;)V", __args);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p1);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p2);
				// Only the two managed wrappers need KeepAlive. The strings are covered by their
				// local references until the DeleteLocalRef calls above.
				GC.KeepAlive (p0);
				GC.KeepAlive (p3);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.alrarex.relinker']/class[@name='ReLinker']/method[@name='log' and count(parameter)=1 and parameter[1][@type='com.alrarex.relinker.ReLinker.Logger']]"
		[global::Android.Runtime.RegisterAttribute ("log", "(Lcom/alrarex/relinker/ReLinker$Logger;)Lcom/alrarex/relinker/ReLinkerInstance;", "")]
		public static unsafe global::Com.Alrarex.Relinker.ReLinkerInstance Log (global::Com.Alrarex.Relinker.ReLinker.ILogger? p0)
		{
			// Passes the logger's handle, or null, to the Java static method. The returned local
			// reference becomes a ReLinkerInstance wrapper, which owns that reference.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				global::Java.Interop.JniObjectReference __result = _members.StaticMethods.InvokeObjectMethod ("log.(Lcom/alrarex/relinker/ReLinker$Logger;)Lcom/alrarex/relinker/ReLinkerInstance;", __args);
				return global::Java.Lang.Object.GetObject<global::Com.Alrarex.Relinker.ReLinkerInstance> (__result.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Keeps the logger wrapper alive until after the call, even though only its raw
				// handle was stored in the argument array.
				GC.KeepAlive (p0);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.alrarex.relinker']/class[@name='ReLinker']/method[@name='recursively' and count(parameter)=0]"
		[global::Android.Runtime.RegisterAttribute ("recursively", "()Lcom/alrarex/relinker/ReLinkerInstance;", "")]
		public static unsafe global::Com.Alrarex.Relinker.ReLinkerInstance Recursively ()
		{
			// Same pattern as Force: no arguments, and the returned local reference is handed to
			// the new ReLinkerInstance wrapper.
			try {
				global::Java.Interop.JniObjectReference __result = _members.StaticMethods.InvokeObjectMethod ("recursively.()Lcom/alrarex/relinker/ReLinkerInstance;", null);
				return global::Java.Lang.Object.GetObject<global::Com.Alrarex.Relinker.ReLinkerInstance> (__result.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}

		/// <summary>
		/// Carries the Throwable passed to a failure callback to C# event handlers. P0 can be null
		/// because the callback's parameter is nullable.
		/// </summary>
		public class FailureEventArgs : global::System.EventArgs {

			public FailureEventArgs (global::Java.Lang.Throwable? p0)
			{
				this.p0 = p0;
			}

			global::Java.Lang.Throwable? p0;
			public global::Java.Lang.Throwable? P0 {
				get { return p0; }
			}
		}

		/// <summary>
		/// A C# object that Java can call as a LoadListener through its Java peer class. Each
		/// callback is forwarded to whichever C# event handler is attached, with the stored sender
		/// as the event source.
		/// </summary>
		[global::Android.Runtime.Register ("mono/com/alrarex/relinker/ReLinker_LoadListenerImplementor")]
		internal sealed class ILoadListenerImplementor : global::Java.Lang.Object, ILoadListener {

			object sender;

			/// <summary>
			/// StartCreateInstance makes the Java peer object for the no-argument constructor and
			/// returns a local reference. The base class takes ownership of that reference through
			/// TransferLocalRef.
			/// </summary>
			public ILoadListenerImplementor (object sender) :
				base (
					global::Android.Runtime.JNIEnv.StartCreateInstance ("mono/com/alrarex/relinker/ReLinker_LoadListenerImplementor", "()V"),
					JniHandleOwnership.TransferLocalRef)
			{
				// Runs the Java no-argument constructor on the handle that the base constructor
				// now holds. This must wait until the base constructor has stored Handle.
				global::Android.Runtime.JNIEnv.FinishCreateInstance (((global::Java.Lang.Object) this).Handle,
						"()V");
				// The sender is passed unchanged as the first argument of every event raised
				// below.
				this.sender = sender;
			}

			/// <summary>
			/// A public field rather than an event. Every handler attached to it is called on each
			/// failure callback.
			/// </summary>
			public EventHandler<FailureEventArgs> FailureHandler;

			public void Failure (global::Java.Lang.Throwable? p0)
			{
				// The field is read once into a local, so handlers removed between the null check
				// and the call cannot lead to a null invocation.
				var __h = FailureHandler;
				if (__h != null)
					__h (sender, new FailureEventArgs (p0));
			}

			/// <summary>
			/// Raised with an empty EventArgs, because the success callback carries no data.
			/// </summary>
			public EventHandler SuccessHandler;

			public void Success ()
			{
				var __h = SuccessHandler;
				if (__h != null)
					__h (sender, new EventArgs ());
			}

			/// <summary>
			/// Returns true only when neither handler is set. For example, if only SuccessHandler
			/// is attached, it returns false.
			/// </summary>
			internal static bool __IsEmpty (ILoadListenerImplementor value)
			{
				return (value.FailureHandler == null && value.SuccessHandler == null);
			}
		}

		/// <summary>
		/// Wraps a Java object that implements LibraryInstaller. C# calls are sent to Java, and the
		/// static callback sends Java calls to a C# implementation.
		/// </summary>
		[global::Android.Runtime.Register ("com/alrarex/relinker/ReLinker$LibraryInstaller", DoNotGenerateAcw=true)]
		internal class ILibraryInstallerInvoker : global::Java.Lang.Object, ILibraryInstaller {
			/// <summary>
			/// Resolves the interface class itself. Validate uses it only to check that a handle
			/// implements the interface.
			/// </summary>
			internal static readonly global::Java.Interop.JniPeerMembers _members = new global::Java.Interop.JniPeerMembers ("com/alrarex/relinker/ReLinker$LibraryInstaller", typeof (ILibraryInstallerInvoker));

			/// <summary>
			/// A global reference to the wrapped object's runtime class. This may be a class that
			/// implements the interface, not the interface itself. Method IDs are looked up on it,
			/// and Dispose frees it.
			/// </summary>
			IntPtr class_ref;

			/// <summary>
			/// Unlike class_ref, this is the interface class shared by all instances.
			/// </summary>
			static IntPtr java_class_ref {
				get {
					return _members.JniPeerType.PeerReference.Handle;
				}
			}

			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			/// <summary>
			/// Returns the per-instance runtime class rather than the interface class.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

			/// <summary>
			/// Returns the C# object for a handle, using the given transfer rule for ownership.
			/// </summary>
			public static global::Com.Alrarex.Relinker.ReLinker.ILibraryInstaller? GetObject (IntPtr handle, JniHandleOwnership transfer)
			{
				return global::Java.Lang.Object.GetObject<global::Com.Alrarex.Relinker.ReLinker.ILibraryInstaller> (handle, transfer);
			}

			/// <summary>
			/// Runs inside the base constructor call, so a handle that does not implement
			/// LibraryInstaller throws InvalidCastException before any wrapper state exists. The
			/// message names the handle's actual Java class.
			/// </summary>
			static IntPtr Validate (IntPtr handle)
			{
				if (!global::Android.Runtime.JNIEnv.IsInstanceOf (handle, java_class_ref))
					throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
							global::Android.Runtime.JNIEnv.GetClassNameFromInstance (handle), "com.alrarex.relinker.ReLinker.LibraryInstaller"));
				return handle;
			}

			/// <summary>
			/// Deletes the global class reference at most once. Setting class_ref to zero
			/// afterwards makes any repeated Dispose skip the delete. The base class then releases
			/// the object handle.
			/// </summary>
			protected override void Dispose (bool disposing)
			{
				if (this.class_ref != IntPtr.Zero)
					global::Android.Runtime.JNIEnv.DeleteGlobalRef (this.class_ref);
				this.class_ref = IntPtr.Zero;
				base.Dispose (disposing);
			}

			/// <summary>
			/// GetObjectClass returns a local reference that is only valid in the current native
			/// frame. It is promoted to a global reference so later calls can use it, and the local
			/// reference is deleted at once.
			/// </summary>
			public ILibraryInstallerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
			{
				IntPtr __class_ref = global::Android.Runtime.JNIEnv.GetObjectClass (Handle);
				class_ref = global::Android.Runtime.JNIEnv.NewGlobalRef (__class_ref);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (__class_ref);
			}

			/// <summary>
			/// Holds the delegate that Java calls for installLibrary. The getter below creates it
			/// on first request, and the Register attribute on ILibraryInstaller.InstallLibrary
			/// names that getter.
			/// </summary>
			static Delegate? cb_installLibrary_Landroid_content_Context_arrayLjava_lang_String_Ljava_lang_String_Ljava_io_File_Lcom_alrarex_relinker_ReLinkerInstance_;
			static Delegate GetInstallLibrary_Landroid_content_Context_arrayLjava_lang_String_Ljava_lang_String_Ljava_io_File_Lcom_alrarex_relinker_ReLinkerInstance_Handler ()
			{
				// Creates the wrapper around n_InstallLibrary only once. Later requests return the
				// same delegate.
				if (cb_installLibrary_Landroid_content_Context_arrayLjava_lang_String_Ljava_lang_String_Ljava_io_File_Lcom_alrarex_relinker_ReLinkerInstance_ == null)
					cb_installLibrary_Landroid_content_Context_arrayLjava_lang_String_Ljava_lang_String_Ljava_io_File_Lcom_alrarex_relinker_ReLinkerInstance_ = JNINativeWrapper.CreateDelegate (new Action<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr, IntPtr, IntPtr> (n_InstallLibrary_Landroid_content_Context_arrayLjava_lang_String_Ljava_lang_String_Ljava_io_File_Lcom_alrarex_relinker_ReLinkerInstance_));
				return cb_installLibrary_Landroid_content_Context_arrayLjava_lang_String_Ljava_lang_String_Ljava_io_File_Lcom_alrarex_relinker_ReLinkerInstance_;
			}

			/// <summary>
			/// Entered from Java with raw handles. Every conversion uses DoNotTransfer because Java
			/// still owns those references.
			/// </summary>
			static void n_InstallLibrary_Landroid_content_Context_arrayLjava_lang_String_Ljava_lang_String_Ljava_io_File_Lcom_alrarex_relinker_ReLinkerInstance_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1, IntPtr native_p2, IntPtr native_p3, IntPtr native_p4)
			{
				global::Com.Alrarex.Relinker.ReLinker.ILibraryInstaller __this = global::Java.Lang.Object.GetObject<global::Com.Alrarex.Relinker.ReLinker.ILibraryInstaller> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				global::Android.Content.Context? p0 = global::Java.Lang.Object.GetObject<global::Android.Content.Context> (native_p0, JniHandleOwnership.DoNotTransfer);
				// Copies the Java String[] into a new C# array, so the implementation works on a
				// copy.
				string[] p1 = (string[]) global::Android.Runtime.JNIEnv.GetArray (native_p1, JniHandleOwnership.DoNotTransfer, typeof (string));
				string p2 = global::Android.Runtime.JNIEnv.GetString (native_p2, JniHandleOwnership.DoNotTransfer)!;
				global::Java.IO.File? p3 = global::Java.Lang.Object.GetObject<global::Java.IO.File> (native_p3, JniHandleOwnership.DoNotTransfer);
				global::Com.Alrarex.Relinker.ReLinkerInstance? p4 = global::Java.Lang.Object.GetObject<global::Com.Alrarex.Relinker.ReLinkerInstance> (native_p4, JniHandleOwnership.DoNotTransfer);
				__this.InstallLibrary (p0, p1, p2, p3, p4);
				// Writes the array contents back into the Java array, so that changes the C#
				// implementation made are seen by the Java caller.
				if (p1 != null)
					global::Android.Runtime.JNIEnv.CopyArray (p1, native_p1);
			}

			/// <summary>
			/// The method ID is looked up on this instance's class_ref the first time
			/// InstallLibrary runs, then reused.
			/// </summary>
			IntPtr id_installLibrary_Landroid_content_Context_arrayLjava_lang_String_Ljava_lang_String_Ljava_io_File_Lcom_alrarex_relinker_ReLinkerInstance_;
			public unsafe void InstallLibrary (global::Android.Content.Context? p0, string[]? p1, string? p2, global::Java.IO.File? p3, global::Com.Alrarex.Relinker.ReLinkerInstance? p4)
			{
				if (id_installLibrary_Landroid_content_Context_arrayLjava_lang_String_Ljava_lang_String_Ljava_io_File_Lcom_alrarex_relinker_ReLinkerInstance_ == IntPtr.Zero)
					id_installLibrary_Landroid_content_Context_arrayLjava_lang_String_Ljava_lang_String_Ljava_io_File_Lcom_alrarex_relinker_ReLinkerInstance_ = JNIEnv.GetMethodID (class_ref, "installLibrary", "(Landroid/content/Context;[Ljava/lang/String;Ljava/lang/String;Ljava/io/File;Lcom/alrarex/relinker/ReLinkerInstance;)V");
				// NewArray copies the C# array into a new Java String[], and NewString makes a
				// Java string. Both are local references.
				IntPtr native_p1 = JNIEnv.NewArray (p1);
				IntPtr native_p2 = JNIEnv.NewString (p2);
				// The five slots follow the JNI signature order: Context, String[], String, File
				// and ReLinkerInstance.
				JValue* __args = stackalloc JValue [5];
				__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				__args [1] = new JValue (native_p1);
				__args [2] = new JValue (native_p2);
				__args [3] = new JValue (p3 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p3).Handle);
				__args [4] = new JValue (p4 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p4).Handle);
				JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_installLibrary_Landroid_content_Context_arrayLjava_lang_String_Ljava_lang_String_Ljava_io_File_Lcom_alrarex_relinker_ReLinkerInstance_, __args);
				// The Java method may have written into the array, so its contents are copied back
				// into the caller's C# array before the local reference is deleted. When p1 is
				// null there is nothing to copy or free.
				if (p1 != null) {
					JNIEnv.CopyArray (native_p1, p1);
					JNIEnv.DeleteLocalRef (native_p1);
				}
				// The string's local reference is deleted whether or not p1 was null.
				JNIEnv.DeleteLocalRef (native_p2);
			}
		}

		/// <summary>
		/// Wraps a Java object that implements LibraryLoader. Each of its five methods has a
		/// C#-to-Java call that uses a cached method ID and a static Java-to-C# callback.
		/// </summary>
		[global::Android.Runtime.Register ("com/alrarex/relinker/ReLinker$LibraryLoader", DoNotGenerateAcw=true)]
		internal class ILibraryLoaderInvoker : global::Java.Lang.Object, ILibraryLoader {
			internal static readonly global::Java.Interop.JniPeerMembers _members = new global::Java.Interop.JniPeerMembers ("com/alrarex/relinker/ReLinker$LibraryLoader", typeof (ILibraryLoaderInvoker));

			/// <summary>
			/// Per-instance global reference to the wrapped object's runtime class, used for method
			/// ID lookups. Dispose frees it.
			/// </summary>
			IntPtr class_ref;

			static IntPtr java_class_ref {
				get {
					return _members.JniPeerType.PeerReference.Handle;
				}
			}

			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

			public static global::Com.Alrarex.Relinker.ReLinker.ILibraryLoader? GetObject (IntPtr handle, JniHandleOwnership transfer)
			{
				return global::Java.Lang.Object.GetObject<global::Com.Alrarex.Relinker.ReLinker.ILibraryLoader> (handle, transfer);
			}

			/// <summary>
			/// Runs before the base constructor stores the handle. It rejects any object that does
			/// not implement LibraryLoader by throwing InvalidCastException.
			/// </summary>
			static IntPtr Validate (IntPtr handle)
			{
				if (!global::Android.Runtime.JNIEnv.IsInstanceOf (handle, java_class_ref))
					throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
							global::Android.Runtime.JNIEnv.GetClassNameFromInstance (handle), "com.alrarex.relinker.ReLinker.LibraryLoader"));
				return handle;
			}

			/// <summary>
			/// Frees the global class reference once, sets it to zero so a second Dispose skips the
			/// delete, and then lets the base class release the object handle.
			/// </summary>
			protected override void Dispose (bool disposing)
			{
				if (this.class_ref != IntPtr.Zero)
					global::Android.Runtime.JNIEnv.DeleteGlobalRef (this.class_ref);
				this.class_ref = IntPtr.Zero;
				base.Dispose (disposing);
			}

			/// <summary>
			/// Stores a global reference to the runtime class so that the first method ID lookup
			/// can use it. The temporary local reference is deleted straight away.
			/// </summary>
			public ILibraryLoaderInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
			{
				IntPtr __class_ref = global::Android.Runtime.JNIEnv.GetObjectClass (Handle);
				class_ref = global::Android.Runtime.JNIEnv.NewGlobalRef (__class_ref);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (__class_ref);
			}

			/// <summary>
			/// Cached delegate for the loadLibrary callback. It is created the first time its
			/// getter is called, and the getter is named in the Register attribute on
			/// ILibraryLoader.LoadLibrary.
			/// </summary>
			static Delegate? cb_loadLibrary_Ljava_lang_String_;
			static Delegate GetLoadLibrary_Ljava_lang_String_Handler ()
			{
				if (cb_loadLibrary_Ljava_lang_String_ == null)
					cb_loadLibrary_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate (new Action<IntPtr, IntPtr, IntPtr> (n_LoadLibrary_Ljava_lang_String_));
				return cb_loadLibrary_Ljava_lang_String_;
			}

			/// <summary>
			/// Converts the Java string argument with DoNotTransfer, leaving the reference with
			/// Java, then calls the C# implementation.
			/// </summary>
			static void n_LoadLibrary_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				global::Com.Alrarex.Relinker.ReLinker.ILibraryLoader __this = global::Java.Lang.Object.GetObject<global::Com.Alrarex.Relinker.ReLinker.ILibraryLoader> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				string p0 = global::Android.Runtime.JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer)!;
				__this.LoadLibrary (p0);
			}

			IntPtr id_loadLibrary_Ljava_lang_String_;
			/// <summary>
			/// Looks up the method ID on the first call, sends the name as a new Java string, and
			/// deletes that string's local reference after the call.
			/// </summary>
			public unsafe void LoadLibrary (string? p0)
			{
				if (id_loadLibrary_Ljava_lang_String_ == IntPtr.Zero)
					id_loadLibrary_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "loadLibrary", "(Ljava/lang/String;)V");
				IntPtr native_p0 = JNIEnv.NewString (p0);
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (native_p0);
				JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_loadLibrary_Ljava_lang_String_, __args);
				JNIEnv.DeleteLocalRef (native_p0);
			}

			/// <summary>
			/// Cached delegate for the loadPath callback, built lazily in the same way as the
			/// loadLibrary delegate.
			/// </summary>
			static Delegate? cb_loadPath_Ljava_lang_String_;
			static Delegate GetLoadPath_Ljava_lang_String_Handler ()
			{
				if (cb_loadPath_Ljava_lang_String_ == null)
					cb_loadPath_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate (new Action<IntPtr, IntPtr, IntPtr> (n_LoadPath_Ljava_lang_String_));
				return cb_loadPath_Ljava_lang_String_;
			}

			/// <summary>
			/// Same as the loadLibrary callback, except that it forwards to LoadPath.
			/// </summary>
			static void n_LoadPath_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				global::Com.Alrarex.Relinker.ReLinker.ILibraryLoader __this = global::Java.Lang.Object.GetObject<global::Com.Alrarex.Relinker.ReLinker.ILibraryLoader> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				string p0 = global::Android.Runtime.JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer)!;
				__this.LoadPath (p0);
			}

			IntPtr id_loadPath_Ljava_lang_String_;
			/// <summary>
			/// Same steps as LoadLibrary, calling the Java loadPath method through its own cached
			/// method ID.
			/// </summary>
			public unsafe void LoadPath (string? p0)
			{
				if (id_loadPath_Ljava_lang_String_ == IntPtr.Zero)
					id_loadPath_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "loadPath", "(Ljava/lang/String;)V");
				IntPtr native_p0 = JNIEnv.NewString (p0);
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (native_p0);
				JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_loadPath_Ljava_lang_String_, __args);
				JNIEnv.DeleteLocalRef (native_p0);
			}

			/// <summary>
			/// Func rather than Action, because the Java method returns a string handle.
			/// </summary>
			static Delegate? cb_mapLibraryName_Ljava_lang_String_;
			static Delegate GetMapLibraryName_Ljava_lang_String_Handler ()
			{
				if (cb_mapLibraryName_Ljava_lang_String_ == null)
					cb_mapLibraryName_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate (new Func<IntPtr, IntPtr, IntPtr, IntPtr> (n_MapLibraryName_Ljava_lang_String_));
				return cb_mapLibraryName_Ljava_lang_String_;
			}

			/// <summary>
			/// The C# result becomes a new Java string, and its local reference is returned to Java
			/// as the method's result.
			/// </summary>
			static IntPtr n_MapLibraryName_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				global::Com.Alrarex.Relinker.ReLinker.ILibraryLoader __this = global::Java.Lang.Object.GetObject<global::Com.Alrarex.Relinker.ReLinker.ILibraryLoader> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				string p0 = global::Android.Runtime.JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer)!;
				IntPtr __result = global::Android.Runtime.JNIEnv.NewString (__this.MapLibraryName (p0));
				return __result;
			}

			IntPtr id_mapLibraryName_Ljava_lang_String_;
			/// <summary>
			/// CallObjectMethod returns a local reference. GetString with TransferLocalRef converts
			/// it and takes ownership, so only the argument string is deleted here.
			/// </summary>
			public unsafe string MapLibraryName (string? p0)
			{
				if (id_mapLibraryName_Ljava_lang_String_ == IntPtr.Zero)
					id_mapLibraryName_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "mapLibraryName", "(Ljava/lang/String;)Ljava/lang/String;");
				IntPtr native_p0 = JNIEnv.NewString (p0);
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (native_p0);
				string __ret = JNIEnv.GetString (JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id_mapLibraryName_Ljava_lang_String_, __args), JniHandleOwnership.TransferLocalRef)!;
				JNIEnv.DeleteLocalRef (native_p0);
				return __ret;
			}

			/// <summary>
			/// Cached delegate for supportedAbis. It takes no argument beyond the environment and
			/// object handles.
			/// </summary>
			static Delegate? cb_supportedAbis;
			static Delegate GetSupportedAbisHandler ()
			{
				if (cb_supportedAbis == null)
					cb_supportedAbis = JNINativeWrapper.CreateDelegate (new Func<IntPtr, IntPtr, IntPtr> (n_SupportedAbis));
				return cb_supportedAbis;
			}

			/// <summary>
			/// Copies the C# result into a new Java String[] and returns it to Java as a local
			/// reference.
			/// </summary>
			static IntPtr n_SupportedAbis (IntPtr jnienv, IntPtr native__this)
			{
				global::Com.Alrarex.Relinker.ReLinker.ILibraryLoader __this = global::Java.Lang.Object.GetObject<global::Com.Alrarex.Relinker.ReLinker.ILibraryLoader> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				return JNIEnv.NewArray (__this.SupportedAbis ());
			}

			IntPtr id_supportedAbis;
			/// <summary>
			/// With no arguments, no argument array is built. The returned Java array is copied
			/// into a C# string[], and TransferLocalRef releases the Java reference.
			/// </summary>
			public unsafe string[] SupportedAbis ()
			{
				if (id_supportedAbis == IntPtr.Zero)
					id_supportedAbis = JNIEnv.GetMethodID (class_ref, "supportedAbis", "()[Ljava/lang/String;");
				return (string[]) JNIEnv.GetArray (JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id_supportedAbis), JniHandleOwnership.TransferLocalRef, typeof (string))!;
			}

			/// <summary>
			/// Cached delegate for unmapLibraryName, built lazily like the one for mapLibraryName.
			/// </summary>
			static Delegate? cb_unmapLibraryName_Ljava_lang_String_;
			static Delegate GetUnmapLibraryName_Ljava_lang_String_Handler ()
			{
				if (cb_unmapLibraryName_Ljava_lang_String_ == null)
					cb_unmapLibraryName_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate (new Func<IntPtr, IntPtr, IntPtr, IntPtr> (n_UnmapLibraryName_Ljava_lang_String_));
				return cb_unmapLibraryName_Ljava_lang_String_;
			}

			/// <summary>
			/// Mirrors the mapLibraryName callback: the Java string comes in, the C# result goes
			/// out as a new Java string.
			/// </summary>
			static IntPtr n_UnmapLibraryName_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				global::Com.Alrarex.Relinker.ReLinker.ILibraryLoader __this = global::Java.Lang.Object.GetObject<global::Com.Alrarex.Relinker.ReLinker.ILibraryLoader> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				string p0 = global::Android.Runtime.JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer)!;
				IntPtr __result = global::Android.Runtime.JNIEnv.NewString (__this.UnmapLibraryName (p0));
				return __result;
			}

			IntPtr id_unmapLibraryName_Ljava_lang_String_;
			/// <summary>
			/// Same steps as MapLibraryName, with its own method ID. The argument string is deleted
			/// after the returned string has been converted.
			/// </summary>
			public unsafe string UnmapLibraryName (string? p0)
			{
				if (id_unmapLibraryName_Ljava_lang_String_ == IntPtr.Zero)
					id_unmapLibraryName_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "unmapLibraryName", "(Ljava/lang/String;)Ljava/lang/String;");
				IntPtr native_p0 = JNIEnv.NewString (p0);
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (native_p0);
				string __ret = JNIEnv.GetString (JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id_unmapLibraryName_Ljava_lang_String_, __args), JniHandleOwnership.TransferLocalRef)!;
				JNIEnv.DeleteLocalRef (native_p0);
				return __ret;
			}
		}

		/// <summary>
		/// Wraps a Java object that implements LoadListener. Success and Failure call into Java,
		/// and the n_ callbacks carry Java's calls into a C# implementation.
		/// </summary>
		[global::Android.Runtime.Register ("com/alrarex/relinker/ReLinker$LoadListener", DoNotGenerateAcw=true)]
		internal class ILoadListenerInvoker : global::Java.Lang.Object, ILoadListener {
			internal static readonly global::Java.Interop.JniPeerMembers _members = new global::Java.Interop.JniPeerMembers ("com/alrarex/relinker/ReLinker$LoadListener", typeof (ILoadListenerInvoker));

			/// <summary>
			/// Global reference to the wrapped object's runtime class. The method IDs below are
			/// looked up on it.
			/// </summary>
			IntPtr class_ref;

			static IntPtr java_class_ref {
				get {
					return _members.JniPeerType.PeerReference.Handle;
				}
			}

			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

			public static global::Com.Alrarex.Relinker.ReLinker.ILoadListener? GetObject (IntPtr handle, JniHandleOwnership transfer)
			{
				return global::Java.Lang.Object.GetObject<global::Com.Alrarex.Relinker.ReLinker.ILoadListener> (handle, transfer);
			}

			/// <summary>
			/// Throws InvalidCastException, naming the actual Java class, when the handle does not
			/// implement LoadListener.
			/// </summary>
			static IntPtr Validate (IntPtr handle)
			{
				if (!global::Android.Runtime.JNIEnv.IsInstanceOf (handle, java_class_ref))
					throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
							global::Android.Runtime.JNIEnv.GetClassNameFromInstance (handle), "com.alrarex.relinker.ReLinker.LoadListener"));
				return handle;
			}

			/// <summary>
			/// Deletes the class reference at most once, then lets the base class release the
			/// object.
			/// </summary>
			protected override void Dispose (bool disposing)
			{
				if (this.class_ref != IntPtr.Zero)
					global::Android.Runtime.JNIEnv.DeleteGlobalRef (this.class_ref);
				this.class_ref = IntPtr.Zero;
				base.Dispose (disposing);
			}

			/// <summary>
			/// Stores the runtime class as a global reference and frees the local reference that
			/// GetObjectClass returned.
			/// </summary>
			public ILoadListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
			{
				IntPtr __class_ref = global::Android.Runtime.JNIEnv.GetObjectClass (Handle);
				class_ref = global::Android.Runtime.JNIEnv.NewGlobalRef (__class_ref);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (__class_ref);
			}

			/// <summary>
			/// Cached delegate for the failure callback, named in the Register attribute on
			/// ILoadListener.Failure.
			/// </summary>
			static Delegate? cb_failure_Ljava_lang_Throwable_;
			static Delegate GetFailure_Ljava_lang_Throwable_Handler ()
			{
				if (cb_failure_Ljava_lang_Throwable_ == null)
					cb_failure_Ljava_lang_Throwable_ = JNINativeWrapper.CreateDelegate (new Action<IntPtr, IntPtr, IntPtr> (n_Failure_Ljava_lang_Throwable_));
				return cb_failure_Ljava_lang_Throwable_;
			}

			/// <summary>
			/// Wraps the Throwable handle without taking ownership and forwards it to the C#
			/// listener.
			/// </summary>
			static void n_Failure_Ljava_lang_Throwable_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				global::Com.Alrarex.Relinker.ReLinker.ILoadListener __this = global::Java.Lang.Object.GetObject<global::Com.Alrarex.Relinker.ReLinker.ILoadListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				global::Java.Lang.Throwable? p0 = global::Java.Lang.Object.GetObject<global::Java.Lang.Throwable> (native_p0, JniHandleOwnership.DoNotTransfer);
				__this.Failure (p0);
			}

			IntPtr id_failure_Ljava_lang_Throwable_;
			/// <summary>
			/// The Throwable is passed by its existing handle, so no local reference is made and
			/// none needs deleting.
			/// </summary>
			public unsafe void Failure (global::Java.Lang.Throwable? p0)
			{
				if (id_failure_Ljava_lang_Throwable_ == IntPtr.Zero)
					id_failure_Ljava_lang_Throwable_ = JNIEnv.GetMethodID (class_ref, "failure", "(Ljava/lang/Throwable;)V");
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_failure_Ljava_lang_Throwable_, __args);
			}

			/// <summary>
			/// Cached delegate for the success callback, which has no parameters.
			/// </summary>
			static Delegate? cb_success;
			static Delegate GetSuccessHandler ()
			{
				if (cb_success == null)
					cb_success = JNINativeWrapper.CreateDelegate (new Action<IntPtr, IntPtr> (n_Success));
				return cb_success;
			}

			/// <summary>
			/// Forwards Java's success call to the C# listener.
			/// </summary>
			static void n_Success (IntPtr jnienv, IntPtr native__this)
			{
				global::Com.Alrarex.Relinker.ReLinker.ILoadListener __this = global::Java.Lang.Object.GetObject<global::Com.Alrarex.Relinker.ReLinker.ILoadListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				__this.Success ();
			}

			IntPtr id_success;
			/// <summary>
			/// Not marked unsafe: with no arguments, no stack-allocated argument array is needed.
			/// </summary>
			public void Success ()
			{
				if (id_success == IntPtr.Zero)
					id_success = JNIEnv.GetMethodID (class_ref, "success", "()V");
				JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_success);
			}
		}

		/// <summary>
		/// Wraps a Java object that implements Logger. Log calls into Java, and n_Log carries
		/// Java's calls into a C# logger.
		/// </summary>
		[global::Android.Runtime.Register ("com/alrarex/relinker/ReLinker$Logger", DoNotGenerateAcw=true)]
		internal class ILoggerInvoker : global::Java.Lang.Object, ILogger {
			internal static readonly global::Java.Interop.JniPeerMembers _members = new global::Java.Interop.JniPeerMembers ("com/alrarex/relinker/ReLinker$Logger", typeof (ILoggerInvoker));

			IntPtr class_ref;

			static IntPtr java_class_ref {
				get {
					return _members.JniPeerType.PeerReference.Handle;
				}
			}

			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

			public static global::Com.Alrarex.Relinker.ReLinker.ILogger? GetObject (IntPtr handle, JniHandleOwnership transfer)
			{
				return global::Java.Lang.Object.GetObject<global::Com.Alrarex.Relinker.ReLinker.ILogger> (handle, transfer);
			}

			/// <summary>
			/// Throws InvalidCastException when the handle's class does not implement Logger. The
			/// message includes that class's name.
			/// </summary>
			static IntPtr Validate (IntPtr handle)
			{
				if (!global::Android.Runtime.JNIEnv.IsInstanceOf (handle, java_class_ref))
					throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
							global::Android.Runtime.JNIEnv.GetClassNameFromInstance (handle), "com.alrarex.relinker.ReLinker.Logger"));
				return handle;
			}

			/// <summary>
			/// Deletes the global class reference if one is held, clears it so a repeated call
			/// skips the delete, then lets the base class release the object.
			/// </summary>
			protected override void Dispose (bool disposing)
			{
				if (this.class_ref != IntPtr.Zero)
					global::Android.Runtime.JNIEnv.DeleteGlobalRef (this.class_ref);
				this.class_ref = IntPtr.Zero;
				base.Dispose (disposing);
			}

			/// <summary>
			/// Stores the runtime class as a global reference for the method ID lookup in Log, and
			/// deletes the temporary local reference.
			/// </summary>
			public ILoggerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
			{
				IntPtr __class_ref = global::Android.Runtime.JNIEnv.GetObjectClass (Handle);
				class_ref = global::Android.Runtime.JNIEnv.NewGlobalRef (__class_ref);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (__class_ref);
			}

			/// <summary>
			/// Cached delegate for the log callback, created on first request and named in the
			/// Register attribute on ILogger.Log.
			/// </summary>
			static Delegate? cb_log_Ljava_lang_String_;
			static Delegate GetLog_Ljava_lang_String_Handler ()
			{
				if (cb_log_Ljava_lang_String_ == null)
					cb_log_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate (new Action<IntPtr, IntPtr, IntPtr> (n_Log_Ljava_lang_String_));
				return cb_log_Ljava_lang_String_;
			}

			/// <summary>
			/// Converts the message without taking ownership of the Java string and passes it to
			/// the C# logger.
			/// </summary>
			static void n_Log_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				global::Com.Alrarex.Relinker.ReLinker.ILogger __this = global::Java.Lang.Object.GetObject<global::Com.Alrarex.Relinker.ReLinker.ILogger> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				string p0 = global::Android.Runtime.JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer)!;
				__this.Log (p0);
			}

			IntPtr id_log_Ljava_lang_String_;
			/// <summary>
			/// Looks up the log method ID on the first call, then sends the message as a new Java
			/// string and deletes that local reference after the call.
			/// </summary>
			public unsafe void Log (string? p0)
			{
				if (id_log_Ljava_lang_String_ == IntPtr.Zero)
					id_log_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "log", "(Ljava/lang/String;)V");
				IntPtr native_p0 = JNIEnv.NewString (p0);
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (native_p0);
				JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_log_Ljava_lang_String_, __args);
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		// Metadata.xml XPath interface reference: path="/api/package[@name='com.alrarex.relinker']/class[@name='ReLinker']/interface[@name='ReLinker.LibraryInstaller']"
		[Register ("com/alrarex/relinker/ReLinker$LibraryInstaller", "", "Com.Alrarex.Relinker.ReLinker/ILibraryInstallerInvoker")]
		public interface ILibraryInstaller : IJavaObject {

			// Metadata.xml XPath method reference: path="/api/package[@name='com.alrarex.relinker']/class[@name='ReLinker']/interface[@name='ReLinker.LibraryInstaller']/method[@name='installLibrary' and count(parameter)=5 and parameter[1][@type='android.content.Context'] and parameter[2][@type='java.lang.String[]'] and parameter[3][@type='java.lang.String'] and parameter[4][@type='java.io.File'] and parameter[5][@type='com.alrarex.relinker.ReLinkerInstance']]"
			[global::Android.Runtime.Register ("installLibrary", "(Landroid/content/Context;[Ljava/lang/String;Ljava/lang/String;Ljava/io/File;Lcom/alrarex/relinker/ReLinkerInstance;)V", "GetInstallLibrary_Landroid_content_Context_arrayLjava_lang_String_Ljava_lang_String_Ljava_io_File_Lcom_alrarex_relinker_ReLinkerInstance_Handler:Com.Alrarex.Relinker.ReLinker/ILibraryInstallerInvoker, EltaLio.Relinker.Droid")]
			void InstallLibrary (global::Android.Content.Context? p0, string[]? p1, string? p2, global::Java.IO.File? p3, global::Com.Alrarex.Relinker.ReLinkerInstance? p4);

		}
		// Metadata.xml XPath interface reference: path="/api/package[@name='com.alrarex.relinker']/class[@name='ReLinker']/interface[@name='ReLinker.LibraryLoader']"
		[Register ("com/alrarex/relinker/ReLinker$LibraryLoader", "", "Com.Alrarex.Relinker.ReLinker/ILibraryLoaderInvoker")]
		public interface ILibraryLoader : IJavaObject {

			// Metadata.xml XPath method reference: path="/api/package[@name='com.alrarex.relinker']/class[@name='ReLinker']/interface[@name='ReLinker.LibraryLoader']/method[@name='loadLibrary' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			[global::Android.Runtime.Register ("loadLibrary", "(Ljava/lang/String;)V", "GetLoadLibrary_Ljava_lang_String_Handler:Com.Alrarex.Relinker.ReLinker/ILibraryLoaderInvoker, EltaLio.Relinker.Droid")]
			void LoadLibrary (string? p0);

			// Metadata.xml XPath method reference: path="/api/package[@name='com.alrarex.relinker']/class[@name='ReLinker']/interface[@name='ReLinker.LibraryLoader']/method[@name='loadPath' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			[global::Android.Runtime.Register ("loadPath", "(Ljava/lang/String;)V", "GetLoadPath_Ljava_lang_String_Handler:Com.Alrarex.Relinker.ReLinker/ILibraryLoaderInvoker, EltaLio.Relinker.Droid")]
			void LoadPath (string? p0);

			// Metadata.xml XPath method reference: path="/api/package[@name='com.alrarex.relinker']/class[@name='ReLinker']/interface[@name='ReLinker.LibraryLoader']/method[@name='mapLibraryName' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			[global::Android.Runtime.Register ("mapLibraryName", "(Ljava/lang/String;)Ljava/lang/String;", "GetMapLibraryName_Ljava_lang_String_Handler:Com.Alrarex.Relinker.ReLinker/ILibraryLoaderInvoker, EltaLio.Relinker.Droid")]
			string MapLibraryName (string? p0);

			// Metadata.xml XPath method reference: path="/api/package[@name='com.alrarex.relinker']/class[@name='ReLinker']/interface[@name='ReLinker.LibraryLoader']/method[@name='supportedAbis' and count(parameter)=0]"
			[global::Android.Runtime.Register ("supportedAbis", "()[Ljava/lang/String;", "GetSupportedAbisHandler:Com.Alrarex.Relinker.ReLinker/ILibraryLoaderInvoker, EltaLio.Relinker.Droid")]
			string[] SupportedAbis ();

			// Metadata.xml XPath method reference: path="/api/package[@name='com.alrarex.relinker']/class[@name='ReLinker']/interface[@name='ReLinker.LibraryLoader']/method[@name='unmapLibraryName' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			[global::Android.Runtime.Register ("unmapLibraryName", "(Ljava/lang/String;)Ljava/lang/String;", "GetUnmapLibraryName_Ljava_lang_String_Handler:Com.Alrarex.Relinker.ReLinker/ILibraryLoaderInvoker, EltaLio.Relinker.Droid")]
			string UnmapLibraryName (string? p0);

		}
		// Metadata.xml XPath interface reference: path="/api/package[@name='com.alrarex.relinker']/class[@name='ReLinker']/interface[@name='ReLinker.LoadListener']"
		[Register ("com/alrarex/relinker/ReLinker$LoadListener", "", "Com.Alrarex.Relinker.ReLinker/ILoadListenerInvoker")]
		public interface ILoadListener : IJavaObject {

			// Metadata.xml XPath method reference: path="/api/package[@name='com.alrarex.relinker']/class[@name='ReLinker']/interface[@name='ReLinker.LoadListener']/method[@name='failure' and count(parameter)=1 and parameter[1][@type='java.lang.Throwable']]"
			[global::Android.Runtime.Register ("failure", "(Ljava/lang/Throwable;)V", "GetFailure_Ljava_lang_Throwable_Handler:Com.Alrarex.Relinker.ReLinker/ILoadListenerInvoker, EltaLio.Relinker.Droid")]
			void Failure (global::Java.Lang.Throwable? p0);

			// Metadata.xml XPath method reference: path="/api/package[@name='com.alrarex.relinker']/class[@name='ReLinker']/interface[@name='ReLinker.LoadListener']/method[@name='success' and count(parameter)=0]"
			[global::Android.Runtime.Register ("success", "()V", "GetSuccessHandler:Com.Alrarex.Relinker.ReLinker/ILoadListenerInvoker, EltaLio.Relinker.Droid")]
			void Success ();

		}
		// Metadata.xml XPath interface reference: path="/api/package[@name='com.alrarex.relinker']/class[@name='ReLinker']/interface[@name='ReLinker.Logger']"
		[Register ("com/alrarex/relinker/ReLinker$Logger", "", "Com.Alrarex.Relinker.ReLinker/ILoggerInvoker")]
		public interface ILogger : IJavaObject {

			// Metadata.xml XPath method reference: path="/api/package[@name='com.alrarex.relinker']/class[@name='ReLinker']/interface[@name='ReLinker.Logger']/method[@name='log' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			[global::Android.Runtime.Register ("log", "(Ljava/lang/String;)V", "GetLog_Ljava_lang_String_Handler:Com.Alrarex.Relinker.ReLinker/ILoggerInvoker, EltaLio.Relinker.Droid")]
			void Log (string? p0);

		}

	}
}
