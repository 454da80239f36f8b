using System;
using Android.Runtime;

namespace Tvo.Webrtc.Audio
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='tvo.webrtc.audio']/interface[@name='AudioDeviceModule']"
	[Register ("tvo/webrtc/audio/AudioDeviceModule", "", "Tvo.Webrtc.Audio.IAudioDeviceModuleInvoker")]
	public interface IAudioDeviceModule : IJavaObject, IDisposable {

		// Metadata.xml XPath method reference: path="/api/package[@name='tvo.webrtc.audio']/interface[@name='AudioDeviceModule']/method[@name='getNativeAudioDeviceModulePointer' and count(parameter)=0]"
		long NativeAudioDeviceModulePointer {
			// The invoker named here carries the callbacks for Java implementations of this
			// interface, so a managed implementation does not need its own registration.
			[Register ("getNativeAudioDeviceModulePointer", "()J", "GetGetNativeAudioDeviceModulePointerHandler:Tvo.Webrtc.Audio.IAudioDeviceModuleInvoker, TwilioVoice.Android")]
			get;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='tvo.webrtc.audio']/interface[@name='AudioDeviceModule']/method[@name='release' and count(parameter)=0]"
		[Register ("release", "()V", "GetReleaseHandler:Tvo.Webrtc.Audio.IAudioDeviceModuleInvoker, TwilioVoice.Android")]
		void Release ();

		// Metadata.xml XPath method reference: path="/api/package[@name='tvo.webrtc.audio']/interface[@name='AudioDeviceModule']/method[@name='setMicrophoneMute' and count(parameter)=1 and parameter[1][@type='boolean']]"
		[Register ("setMicrophoneMute", "(Z)V", "GetSetMicrophoneMute_ZHandler:Tvo.Webrtc.Audio.IAudioDeviceModuleInvoker, TwilioVoice.Android")]
		void SetMicrophoneMute (bool p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='tvo.webrtc.audio']/interface[@name='AudioDeviceModule']/method[@name='setSpeakerMute' and count(parameter)=1 and parameter[1][@type='boolean']]"
		[Register ("setSpeakerMute", "(Z)V", "GetSetSpeakerMute_ZHandler:Tvo.Webrtc.Audio.IAudioDeviceModuleInvoker, TwilioVoice.Android")]
		void SetSpeakerMute (bool p0);
	}
}
