using Android.Runtime;

namespace Tvo.Webrtc
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='tvo.webrtc']/interface[@name='NativeClassQualifiedName']"
	[Register ("tvo/webrtc/NativeClassQualifiedName", "", "Tvo.Webrtc.INativeClassQualifiedNameInvoker")]
	public interface INativeClassQualifiedName : global::Java.Lang.Annotation.IAnnotation {

		// Metadata.xml XPath method reference: path="/api/package[@name='tvo.webrtc']/interface[@name='NativeClassQualifiedName']/method[@name='value' and count(parameter)=0]"
		[Register ("value", "()Ljava/lang/String;", "GetValueHandler:Tvo.Webrtc.INativeClassQualifiedNameInvoker, TwilioVoice.Android")]
		string? Value ();
	}
}
