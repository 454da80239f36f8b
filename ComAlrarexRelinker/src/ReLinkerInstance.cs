/*
 * Wraps the Java class com/alrarex/relinker/ReLinkerInstance so C# can configure it and then ask
 * it to load a native library. Force, Log and Recursively each call the Java method of the same
 * name and wrap the returned Java object as a ReLinkerInstance, which allows calls to be chained
 * before LoadLibrary. Each call goes through the shared _members using the method's JNI name and
 * signature string, and that string must match the Java class.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Alrarex.Relinker
{
	[global::Android.Runtime.Register ("com/alrarex/relinker/ReLinkerInstance", DoNotGenerateAcw=true)]
	public class ReLinkerInstance : global::Java.Lang.Object {
		internal new static IntPtr class_ref {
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
		/// Built once from the Java class name; each method below looks up its Java method through
		/// this object, and class_ref and ThresholdClass return its class handle.
		/// </summary>
		internal static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("com/alrarex/relinker/ReLinkerInstance", typeof (global::Com.Alrarex.Relinker.ReLinkerInstance));

		protected ReLinkerInstance (IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		[global::Android.Runtime.RegisterAttribute ("force", "()Lcom/alrarex/relinker/ReLinkerInstance;", "")]
		public unsafe global::Com.Alrarex.Relinker.ReLinkerInstance Force ()
		{
			// The argument pointer is null because the Java method takes no parameters.
			// TransferLocalRef hands the returned local reference to the wrapper, so the wrapper
			// releases it.
			global::Java.Interop.JniObjectReference __result = _members.InstanceMethods.InvokeVirtualObjectMethod ("force.()Lcom/alrarex/relinker/ReLinkerInstance;", this, null);
			return global::Java.Lang.Object.GetObject<global::Com.Alrarex.Relinker.ReLinkerInstance> (__result.Handle, JniHandleOwnership.TransferLocalRef);
		}

		[global::Android.Runtime.RegisterAttribute ("log", "(Lcom/alrarex/relinker/ReLinker$Logger;)Lcom/alrarex/relinker/ReLinkerInstance;", "")]
		public unsafe global::Com.Alrarex.Relinker.ReLinkerInstance Log (global::Com.Alrarex.Relinker.ReLinker.ILogger? p0)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null logger reaches Java as a null reference; otherwise the logger's existing
				// JNI handle is passed.
				__args [0] = new JniArgumentValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				global::Java.Interop.JniObjectReference __result = _members.InstanceMethods.InvokeVirtualObjectMethod ("log.(Lcom/alrarex/relinker/ReLinker$Logger;)Lcom/alrarex/relinker/ReLinkerInstance;", this, __args);
				return global::Java.Lang.Object.GetObject<global::Com.Alrarex.Relinker.ReLinkerInstance> (__result.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Keeps p0 reachable until the Java call has returned, so its handle stays valid
				// while Java uses it.
				GC.KeepAlive (p0);
			}
		}

		[global::Android.Runtime.RegisterAttribute ("recursively", "()Lcom/alrarex/relinker/ReLinkerInstance;", "")]
		public unsafe global::Com.Alrarex.Relinker.ReLinkerInstance Recursively ()
		{
			global::Java.Interop.JniObjectReference __result = _members.InstanceMethods.InvokeVirtualObjectMethod ("recursively.()Lcom/alrarex/relinker/ReLinkerInstance;", this, null);
			return global::Java.Lang.Object.GetObject<global::Com.Alrarex.Relinker.ReLinkerInstance> (__result.Handle, JniHandleOwnership.TransferLocalRef);
		}

		[global::Android.Runtime.RegisterAttribute ("loadLibrary", "(Landroid/content/Context;Ljava/lang/String;)V", "")]
		public unsafe void LoadLibrary (global::Android.Content.Context? p0, string? p1)
		{
			// Turns the C# string into a Java string local reference, which the finally block
			// deletes whether or not loadLibrary throws.
			IntPtr native_p1 = global::Android.Runtime.JNIEnv.NewString (p1);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				__args [1] = new JniArgumentValue (native_p1);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("loadLibrary.(Landroid/content/Context;Ljava/lang/String;)V", this, __args);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p1);
				GC.KeepAlive (p0);
			}
		}
	}
}
