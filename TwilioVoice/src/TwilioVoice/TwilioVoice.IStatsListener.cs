using Android.Runtime;

namespace TwilioVoice
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.twilio.voice']/interface[@name='StatsListener']"
	[Register ("com/twilio/voice/StatsListener", "", "TwilioVoice.IStatsListenerInvoker")]
	public interface IStatsListener : global::Android.Runtime.IJavaObject, global::System.IDisposable {

		// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.voice']/interface[@name='StatsListener']/method[@name='onStats' and count(parameter)=1 and parameter[1][@type='java.util.List']]"
		[Register ("onStats", "(Ljava/util/List;)V", "GetOnStats_Ljava_util_List_Handler:TwilioVoice.IStatsListenerInvoker, TwilioVoice.Android")]
		void OnStats (global::System.Collections.Generic.IList<global::TwilioVoice.StatsReport>? p0);
	}
}
