using Android.Runtime;

namespace TwilioVoice
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.twilio.voice']/interface[@name='RegistrationListener']"
	[Register ("com/twilio/voice/RegistrationListener", "", "TwilioVoice.IRegistrationListenerInvoker")]
	public interface IRegistrationListener : global::Android.Runtime.IJavaObject, global::System.IDisposable {

		// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.voice']/interface[@name='RegistrationListener']/method[@name='onError' and count(parameter)=3 and parameter[1][@type='com.twilio.voice.RegistrationException'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.lang.String']]"
		[Register ("onError", "(Lcom/twilio/voice/RegistrationException;Ljava/lang/String;Ljava/lang/String;)V", "GetOnError_Lcom_twilio_voice_RegistrationException_Ljava_lang_String_Ljava_lang_String_Handler:TwilioVoice.IRegistrationListenerInvoker, TwilioVoice.Android")]
		void OnError (global::TwilioVoice.RegistrationException? p0, string? p1, string? p2);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.voice']/interface[@name='RegistrationListener']/method[@name='onRegistered' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String']]"
		[Register ("onRegistered", "(Ljava/lang/String;Ljava/lang/String;)V", "GetOnRegistered_Ljava_lang_String_Ljava_lang_String_Handler:TwilioVoice.IRegistrationListenerInvoker, TwilioVoice.Android")]
		void OnRegistered (string? p0, string? p1);
	}
}
