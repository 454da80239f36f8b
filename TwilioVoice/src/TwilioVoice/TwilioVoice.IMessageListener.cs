using Android.Runtime;

namespace TwilioVoice
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.twilio.voice']/interface[@name='MessageListener']"
	[Register ("com/twilio/voice/MessageListener", "", "TwilioVoice.IMessageListenerInvoker")]
	public interface IMessageListener : global::Android.Runtime.IJavaObject, global::System.IDisposable {

		// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.voice']/interface[@name='MessageListener']/method[@name='onCallInvite' and count(parameter)=1 and parameter[1][@type='com.twilio.voice.CallInvite']]"
		[Register ("onCallInvite", "(Lcom/twilio/voice/CallInvite;)V", "GetOnCallInvite_Lcom_twilio_voice_CallInvite_Handler:TwilioVoice.IMessageListenerInvoker, TwilioVoice.Android")]
		void OnCallInvite (global::TwilioVoice.CallInvite? p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.voice']/interface[@name='MessageListener']/method[@name='onCancelledCallInvite' and count(parameter)=1 and parameter[1][@type='com.twilio.voice.CancelledCallInvite']]"
		[Register ("onCancelledCallInvite", "(Lcom/twilio/voice/CancelledCallInvite;)V", "GetOnCancelledCallInvite_Lcom_twilio_voice_CancelledCallInvite_Handler:TwilioVoice.IMessageListenerInvoker, TwilioVoice.Android")]
		void OnCancelledCallInvite (global::TwilioVoice.CancelledCallInvite? p0);
	}
}
