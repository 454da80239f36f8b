/*
 * Maps Java class names in the com/twilio/voice package to managed binding types, so the runtime
 * can find the .NET type for a Java object from that package. RegisterPackages gives the runtime
 * one package prefix paired with one lookup delegate. The runtime calls that delegate with a class
 * name. The delegate builds the mapping table on first use and passes the table and name to
 * Lookup, which turns the matching entry into a Type.
 */
namespace Java.Interop
{
	internal class __TypeRegistrations
	{
		/// <summary>
		/// Each entry is a "java/class/Name:Managed.Type" pair, where $ marks a Java nested class
		/// and / the managed nested type; the field stays null until the first lookup fills it, and
		/// later calls reuse it.
		/// </summary>
		static string[] package_com_twilio_voice_mappings;

		public static void RegisterPackages ()
		{
			// The two arrays are parallel: the delegate at index 0 serves the package at index 0,
			// so a new package needs an entry in both arrays at the same position.
			global::Java.Interop.TypeManager.RegisterPackages (
				new[] { "com/twilio/voice" },
				new[] { new System.Converter<string, global::System.Type> (lookup_com_twilio_voice_package) }
			);
		}

		static global::System.Type Lookup (string[] mappings, string javaType)
		{
			// A null result means javaType matched no entry, for example a class in this package
			// with no binding, and the method then returns null instead of a type.
			var type = global::Java.Interop.TypeManager.LookupTypeMapping (mappings, javaType);
			if (type == null)
				return null;
			// Resolves the managed type name taken from the matching entry to a Type.
			return global::System.Type.GetType (type);
		}

		static global::System.Type lookup_com_twilio_voice_package (string klass)
		{
			if (package_com_twilio_voice_mappings == null)
			{
				package_com_twilio_voice_mappings = new[] { "com/twilio/voice/AcceptOptions:TwilioVoice.AcceptOptions", "com/twilio/voice/AcceptOptions$Builder:TwilioVoice.AcceptOptions/Builder", "com/twilio/voice/AudioCodec:TwilioVoice.AudioCodec", "com/twilio/voice/BaseTrackStats:TwilioVoice.BaseTrackStats", "com/twilio/voice/BuildConfig:TwilioVoice.BuildConfig", "com/twilio/voice/Call:TwilioVoice.Call", "com/twilio/voice/Call$Issue:TwilioVoice.Call/Issue", "com/twilio/voice/Call$Score:TwilioVoice.Call/Score", "com/twilio/voice/Call$State:TwilioVoice.Call/State", "com/twilio/voice/CallException:TwilioVoice.CallException", "com/twilio/voice/CallInvite:TwilioVoice.CallInvite", "com/twilio/voice/CallOptions:TwilioVoice.CallOptions", "com/twilio/voice/CallOptions$Builder:TwilioVoice.CallOptions/Builder", "com/twilio/voice/CancelledCallInvite:TwilioVoice.CancelledCallInvite", "com/twilio/voice/ConnectOptions:TwilioVoice.ConnectOptions", "com/twilio/voice/ConnectOptions$Builder:TwilioVoice.ConnectOptions/Builder", "com/twilio/voice/IceCandidatePairState:TwilioVoice.IceCandidatePairState", "com/twilio/voice/IceCandidatePairStats:TwilioVoice.IceCandidatePairStats", "com/twilio/voice/IceCandidateStats:TwilioVoice.IceCandidateStats", "com/twilio/voice/IceOptions:TwilioVoice.IceOptions", "com/twilio/voice/IceOptions$Builder:TwilioVoice.IceOptions/Builder", "com/twilio/voice/IceServer:TwilioVoice.IceServer", "com/twilio/voice/IceTransportPolicy:TwilioVoice.IceTransportPolicy", "com/twilio/voice/InternalCall:TwilioVoice.InternalCall", "com/twilio/voice/LocalAudioTrackStats:TwilioVoice.LocalAudioTrackStats", "com/twilio/voice/LocalTrackStats:TwilioVoice.LocalTrackStats", "com/twilio/voice/Logger:TwilioVoice.Logger", "com/twilio/voice/LogLevel:TwilioVoice.LogLevel", "com/twilio/voice/LogModule:TwilioVoice.LogModule", "com/twilio/voice/OpusCodec:TwilioVoice.OpusCodec", "com/twilio/voice/PcmuCodec:TwilioVoice.PcmuCodec", "com/twilio/voice/RegistrationException:TwilioVoice.RegistrationException", "com/twilio/voice/RemoteAudioTrackStats:TwilioVoice.RemoteAudioTrackStats", "com/twilio/voice/RemoteTrackStats:TwilioVoice.RemoteTrackStats", "com/twilio/voice/StatsReport:TwilioVoice.StatsReport", "com/twilio/voice/Voice:TwilioVoice.Voice", "com/twilio/voice/Voice$NetworkChangeEvent:TwilioVoice.Voice/NetworkChangeEvent", "com/twilio/voice/Voice$RegistrationChannel:TwilioVoice.Voice/RegistrationChannel", "com/twilio/voice/VoiceException:TwilioVoice.VoiceException" };
			}
			return Lookup (package_com_twilio_voice_mappings, klass);
		}
	}
}
