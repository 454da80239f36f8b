using Android.Runtime;

namespace Tvo.Webrtc
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='tvo.webrtc']/interface[@name='JNINamespace']"
	[Register ("tvo/webrtc/JNINamespace", "", "Tvo.Webrtc.IJNINamespaceInvoker")]
	public interface IJNINamespace : global::Java.Lang.Annotation.IAnnotation {

		// Metadata.xml XPath method reference: path="/api/package[@name='tvo.webrtc']/interface[@name='JNINamespace']/method[@name='value' and count(parameter)=0]"
		[Register ("value", "()Ljava/lang/String;", "GetValueHandler:Tvo.Webrtc.IJNINamespaceInvoker, TwilioVoice.Android")]
		string? Value ();
	}
}
