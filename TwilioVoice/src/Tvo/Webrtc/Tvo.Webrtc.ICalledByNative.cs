using Android.Runtime;

namespace Tvo.Webrtc
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='tvo.webrtc']/interface[@name='CalledByNative']"
	[Register ("tvo/webrtc/CalledByNative", "", "Tvo.Webrtc.ICalledByNativeInvoker")]
	public interface ICalledByNative : global::Java.Lang.Annotation.IAnnotation {

		// Metadata.xml XPath method reference: path="/api/package[@name='tvo.webrtc']/interface[@name='CalledByNative']/method[@name='value' and count(parameter)=0]"
		[Register ("value", "()Ljava/lang/String;", "GetValueHandler:Tvo.Webrtc.ICalledByNativeInvoker, TwilioVoice.Android")]
		string? Value ();
	}
}
