using Android.Runtime;

namespace Tvo.Webrtc
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='tvo.webrtc']/interface[@name='CalledByNativeUnchecked']"
	[Register ("tvo/webrtc/CalledByNativeUnchecked", "", "Tvo.Webrtc.ICalledByNativeUncheckedInvoker")]
	public interface ICalledByNativeUnchecked : global::Java.Lang.Annotation.IAnnotation {

		// Metadata.xml XPath method reference: path="/api/package[@name='tvo.webrtc']/interface[@name='CalledByNativeUnchecked']/method[@name='value' and count(parameter)=0]"
		[Register ("value", "()Ljava/lang/String;", "GetValueHandler:Tvo.Webrtc.ICalledByNativeUncheckedInvoker, TwilioVoice.Android")]
		string? Value ();
	}
}
