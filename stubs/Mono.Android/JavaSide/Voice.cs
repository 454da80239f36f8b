// Stand-in for the voice-calling Java library (com/twilio/voice, tvo/webrtc/audio) and a plain voice service behind its invites and calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Android.Runtime;

namespace JavaSide
{
    internal static class Voice
    {
        const string P = "com/twilio/voice/";
        internal static Func<string, JObject> CallState;
        static int globalLevel = 5;

        public static void Define()
        {
            DefineOptions();
            DefineInvites();
            DefineCall();
            DefineStats();
            DefineErrors();
            DefineLogger();
            DefineAudioDevice();
        }

        static List<JObject> CopyList(object list)
        {
            return list == null ? new List<JObject>() : new List<JObject>((List<JObject>)((JObject)list).Value);
        }

        static JObject CopyMap(object map)
        {
            var pairs = map == null ? new List<KeyValuePair<JObject, JObject>>() : (List<KeyValuePair<JObject, JObject>>)((JObject)map).Value;
            return Jvm.Map(new List<KeyValuePair<JObject, JObject>>(pairs));
        }

        static void DefineOptions()
        {
            Jvm.Define(P + "CallOptions", "java/lang/Object");
            Jvm.Define(P + "ConnectOptions", P + "CallOptions");
            Jvm.Define(P + "AcceptOptions", P + "CallOptions");
            Jvm.Define(P + "CallOptions$Builder", "java/lang/Object");
            Jvm.Define(P + "ConnectOptions$Builder", P + "CallOptions$Builder");
            Jvm.Define(P + "AcceptOptions$Builder", P + "CallOptions$Builder");
            Jvm.On(P + "CallOptions", "getRegion.()Ljava/lang/String;", (self, a) => Jvm.GetField(self, "region.L;"));
            Jvm.On(P + "CallOptions", "getIceOptions.()Lcom/twilio/voice/IceOptions;", (self, a) => Jvm.GetField(self, "iceOptions.L;"));
            Jvm.On(P + "CallOptions", "getPreferredAudioCodecs.()Ljava/util/List;", (self, a) => Jvm.List(CopyList(Jvm.GetField(self, "preferredAudioCodecs.L;"))));
            Jvm.On(P + "ConnectOptions", "getAccessToken.()Ljava/lang/String;", (self, a) => Jvm.GetField(self, "accessToken.L;"));
            Jvm.On(P + "ConnectOptions", "getParams.()Ljava/util/Map;", (self, a) => CopyMap(Jvm.GetField(self, "params.L;")));

            Jvm.On(P + "ConnectOptions$Builder", "<init>.(Ljava/lang/String;)V", (self, a) => self.Fields["accessToken"] = a[0]);
            Jvm.On(P + "AcceptOptions$Builder", "<init>.()V", (self, a) => null);
            foreach (var kind in new[] { "ConnectOptions", "AcceptOptions" })
            {
                string builder = P + kind + "$Builder", result = "L" + P + kind + "$Builder;";
                Jvm.On(builder, "region.(Ljava/lang/String;)" + result, (self, a) => { self.Fields["region"] = a[0]; return self; });
                Jvm.On(builder, "enableInsights.(Z)" + result, (self, a) => { self.Fields["enableInsights"] = a[0]; return self; });
                Jvm.On(builder, "iceOptions.(Lcom/twilio/voice/IceOptions;)" + result, (self, a) => { self.Fields["iceOptions"] = a[0]; return self; });
                Jvm.On(builder, "preferAudioCodecs.(Ljava/util/List;)" + result, (self, a) => { self.Fields["preferredAudioCodecs"] = Jvm.List(CopyList(a[0])); return self; });
                Jvm.On(builder, "params.(Ljava/util/Map;)" + result, (self, a) => { self.Fields["params"] = CopyMap(a[0]); return self; });
                string options = P + kind;
                Jvm.On(builder, "build.()L" + options + ";", (self, a) =>
                {
                    var built = Jvm.New(options);
                    foreach (var field in self.Fields)
                        built.Fields[field.Key] = field.Value;
                    return built;
                });
            }

            Jvm.Define(P + "AudioCodec", "java/lang/Object");
            Jvm.Define(P + "OpusCodec", P + "AudioCodec");
            Jvm.Define(P + "PcmuCodec", P + "AudioCodec");
            Jvm.On(P + "AudioCodec", "<init>.(Ljava/lang/String;)V", (self, a) => self.Fields["name"] = a[0]);
            Jvm.On(P + "OpusCodec", "<init>.()V", (self, a) => self.Fields["name"] = Jvm.Str("opus"));
            Jvm.On(P + "PcmuCodec", "<init>.()V", (self, a) => self.Fields["name"] = Jvm.Str("PCMU"));
            Jvm.On(P + "AudioCodec", "getName.()Ljava/lang/String;", (self, a) => Jvm.GetField(self, "name.L;"));
        }

        static void DefineInvites()
        {
            Jvm.Define(P + "CallInvite", "java/lang/Object", "android/os/Parcelable");
            Jvm.Define(P + "CancelledCallInvite", "java/lang/Object", "android/os/Parcelable");
            foreach (var kind in new[] { "CallInvite", "CancelledCallInvite" })
            {
                string klass = P + kind;
                Jvm.On(klass, "getCallSid.()Ljava/lang/String;", (self, a) => self.Fields["callSid"]);
                Jvm.On(klass, "getFrom.()Ljava/lang/String;", (self, a) => self.Fields["from"]);
                Jvm.On(klass, "getTo.()Ljava/lang/String;", (self, a) => self.Fields["to"]);
                Jvm.On(klass, "describeContents.()I", (self, a) => 0);
                Jvm.On(klass, "writeToParcel.(Landroid/os/Parcel;I)V", (self, a) =>
                {
                    var parcel = (JObject)a[0];
                    foreach (var field in new[] { "callSid", "from", "to" })
                        Platform.Write(parcel, Jvm.Str((JObject)self.Fields[field]));
                    if (kind == "CallInvite")
                        foreach (var pair in (List<KeyValuePair<JObject, JObject>>)((JObject)self.Fields["customParameters"]).Value)
                            Platform.Write(parcel, new[] { Jvm.Str(pair.Key), Jvm.Str(pair.Value) });
                    Platform.Write(parcel, null);
                    return null;
                });
                var creator = Jvm.Define(klass + "$Creator", "java/lang/Object", "android/os/Parcelable$Creator");
                Jvm.Static(klass, "CREATOR.Landroid/os/Parcelable$Creator;", () => Jvm.New(creator));
                Jvm.On(creator.Name, "createFromParcel.(Landroid/os/Parcel;)Ljava/lang/Object;", (self, a) =>
                {
                    var parcel = (JObject)a[0];
                    var invite = Jvm.New(klass);
                    foreach (var field in new[] { "callSid", "from", "to" })
                        invite.Fields[field] = Jvm.Str((string)Platform.Read(parcel));
                    var pairs = new List<KeyValuePair<JObject, JObject>>();
                    for (var pair = Platform.Read(parcel) as string[]; pair != null; pair = Platform.Read(parcel) as string[])
                        pairs.Add(new KeyValuePair<JObject, JObject>(Jvm.Str(pair[0]), Jvm.Str(pair[1])));
                    invite.Fields["customParameters"] = Jvm.Map(pairs);
                    return invite;
                });
            }
            Jvm.On(P + "CallInvite", "getCustomParameters.()Ljava/util/Map;", (self, a) => CopyMap(self.Fields["customParameters"]));
            Jvm.On(P + "CallInvite", "accept.(Landroid/content/Context;Lcom/twilio/voice/Call$Listener;)Lcom/twilio/voice/Call;",
                (self, a) => VoiceService.Accept(self, null, (JObject)a[1]));
            Jvm.On(P + "CallInvite", "accept.(Landroid/content/Context;Lcom/twilio/voice/AcceptOptions;Lcom/twilio/voice/Call$Listener;)Lcom/twilio/voice/Call;",
                (self, a) => VoiceService.Accept(self, (JObject)a[1], (JObject)a[2]));
            // Declining the invite only marks its record "rejected" and sends nothing to the
            // caller, whereas the real `reject` signals the rejection back to the service. A later
            // `accept` of the same invite then fails with error 31008.
            Jvm.On(P + "CallInvite", "reject.(Landroid/content/Context;)V", (self, a) => VoiceService.Reject(self));
        }

        static void DefineCall()
        {
            CallState = Platform.Enum(P + "Call$State", "CONNECTING", "RINGING", "CONNECTED", "RECONNECTING", "DISCONNECTED");
            Jvm.Define(P + "InternalCall", "java/lang/Object");
            Jvm.Define(P + "Call", P + "InternalCall");
            Jvm.On(P + "InternalCall", "getSid.()Ljava/lang/String;", (self, a) => self.Fields["sid"]);
            Jvm.On(P + "InternalCall", "getState.()Lcom/twilio/voice/Call$State;", (self, a) => self.Fields["state"]);
            Jvm.On(P + "InternalCall", "isMuted.()Z", (self, a) => Jvm.GetField(self, "muted.Z"));
            // The stub only stores the flag for `isMuted` and the local audio level in
            // `VoiceService.GetStats`; the real `mute` also silences the microphone audio sent on
            // the call.
            Jvm.On(P + "InternalCall", "mute.(Z)V", (self, a) => self.Fields["muted"] = a[0]);
            // The stub sends no DTMF tones on the call, unlike the real `sendDigits`.
            // `VoiceService.SendDigits` only checks each character and appends the string to the
            // record that `DigitsSent` reads back.
            Jvm.On(P + "InternalCall", "sendDigits.(Ljava/lang/String;)V", (self, a) => VoiceService.SendDigits(self, Jvm.Str((JObject)a[0])));
            Jvm.On(P + "InternalCall", "disconnect.()V", (self, a) => VoiceService.Disconnect(self));
        }

        static void DefineStats()
        {
            Jvm.Define(P + "StatsReport", "java/lang/Object");
            Jvm.Define(P + "BaseTrackStats", "java/lang/Object");
            Jvm.Define(P + "LocalTrackStats", P + "BaseTrackStats");
            Jvm.Define(P + "RemoteTrackStats", P + "BaseTrackStats");
            Jvm.Define(P + "LocalAudioTrackStats", P + "LocalTrackStats");
            Jvm.Define(P + "RemoteAudioTrackStats", P + "RemoteTrackStats");
            Jvm.Define(P + "IceCandidateStats", "java/lang/Object");
            Jvm.Define(P + "IceCandidatePairStats", "java/lang/Object");
            Jvm.On(P + "StatsReport", "getPeerConnectionId.()Ljava/lang/String;", (self, a) => self.Fields["peerConnectionId"]);
            foreach (var list in new[] { "LocalAudioTrackStats", "RemoteAudioTrackStats", "IceCandidateStats", "IceCandidatePairStats" })
            {
                var field = char.ToLowerInvariant(list[0]) + list.Substring(1);
                Jvm.On(P + "StatsReport", "get" + list + ".()Ljava/util/List;", (self, a) => Jvm.List(CopyList(self.Fields[field])));
            }
            Jvm.On(P + "LocalTrackStats", "<init>.(Ljava/lang/String;ILjava/lang/String;Ljava/lang/String;DJIJ)V", (self, a) =>
                TrackStats(self, a, "bytesSent", "packetsSent", "roundTripTime"));
            Jvm.On(P + "RemoteTrackStats", "<init>.(Ljava/lang/String;ILjava/lang/String;Ljava/lang/String;DJI)V", (self, a) =>
                TrackStats(self, a, "bytesReceived", "packetsReceived"));
        }

        internal static object TrackStats(JObject self, object[] a, params string[] more)
        {
            var names = new[] { "trackId", "packetsLost", "codec", "ssrc", "timestamp" }.Concat(more).ToArray();
            for (int n = 0; n < names.Length; n++)
                self.Fields[names[n]] = a[n];
            return null;
        }

        static void DefineErrors()
        {
            Jvm.Define(P + "VoiceException", "java/lang/Exception");
            Jvm.Define(P + "CallException", P + "VoiceException");
            Jvm.Define(P + "RegistrationException", P + "VoiceException");
            foreach (var klass in new[] { "VoiceException", "CallException", "RegistrationException" })
                Jvm.On(P + klass, "<init>.(ILjava/lang/String;Ljava/lang/String;)V", (self, a) => Error(self, (int)a[0], (JObject)a[1], (JObject)a[2]));
            Jvm.On(P + "VoiceException", "getErrorCode.()I", (self, a) => self.Fields["errorCode"]);
            Jvm.On(P + "VoiceException", "getExplanation.()Ljava/lang/String;", (self, a) => Jvm.GetField(self, "explanation.L;"));
            var errors = new Dictionary<string, int>
            {
                { "AuthorizationInvalidAccessTokenException", 31201 },
                { "CallCancelledException", 31008 },
                { "CallConnectionErrorException", 31005 },
                { "CallTwiMLApplicationNotFoundException", 21218 },
                { "MalformedInvalidRequestException", 31100 },
                { "MediaClientLocalDescFailedErrorCode", 53400 },
                { "MediaClientRemoteDescFailedErrorCode", 53402 },
                { "MediaConnectionErrorCode", 53405 },
                { "MediaNoSupportedCodecErrorCode", 53404 },
                { "MediaServerLocalDescFailedErrorCode", 53401 },
                { "MediaServerRemoteDescFailedErrorCode", 53403 },
                { "SignalingConnectionDisconnectedErrorCode", 53001 },
            };
            foreach (var error in errors)
            {
                var words = System.Text.RegularExpressions.Regex.Replace(error.Key.Replace("ErrorCode", "").Replace("Exception", ""), "(?<=[a-z])(?=[A-Z])", " ");
                Jvm.Static(P + "CallException", error.Key + ".Lcom/twilio/voice/CallException;", () => CallException(error.Value, words, null));
            }
        }

        static object Error(JObject self, int code, JObject message, JObject explanation)
        {
            self.Fields["errorCode"] = code;
            self.Fields["message"] = message;
            self.Fields["explanation"] = explanation;
            return null;
        }

        internal static JObject CallException(int code, string message, string explanation)
        {
            var e = Jvm.New(P + "CallException");
            Error(e, code, Jvm.Str(message), Jvm.Str(explanation));
            return e;
        }

        static void DefineLogger()
        {
            // Levels are android.util.Log priorities (VERBOSE 2 .. ERROR 6); INHERIT (8) follows the global level.
            Jvm.Define(P + "Logger", "java/lang/Object");
            Platform.Enum(P + "LogLevel", "ALL", "TRACE", "DEBUG", "INFO", "WARNING", "ERROR", "FATAL", "OFF");
            Platform.Enum(P + "LogModule", "CORE", "PLATFORM", "SIGNALING", "WEBRTC");
            Jvm.On(P + "Logger", "getLogLevel.()I", (self, a) => globalLevel);
            Jvm.On(P + "Logger", "setLogLevel.(I)V", (self, a) => globalLevel = (int)a[0]);
            Jvm.On(P + "Logger", "getLogger.(Ljava/lang/Class;)Lcom/twilio/voice/Logger;", (self, a) =>
            {
                var logger = Jvm.New(P + "Logger");
                var klass = a[0] == null ? "Voice" : ((JClass)((JObject)a[0]).Value).Name;
                logger.Fields["tag"] = klass.Substring(klass.LastIndexOfAny(new[] { '/', '$' }) + 1);
                logger.Fields["level"] = 8;
                return logger;
            });
            Jvm.On(P + "Logger", "setLevel.(I)V", (self, a) => self.Fields["level"] = a[0]);
            var levels = new[] { "Verbose", "Debug", "Info", "Warn", "Error" };
            for (int n = 0; n < levels.Length; n++)
            {
                int priority = n + 2;
                string letter = levels[n].Substring(0, 1).ToLowerInvariant();
                Jvm.On(P + "Logger", "is" + levels[n] + "Enabled.()Z", (self, a) => Enabled(self, priority));
                Jvm.On(P + "Logger", letter + ".(Ljava/lang/String;)V", (self, a) => Write(self, priority, (JObject)a[0], null));
                Jvm.On(P + "Logger", letter + ".(Ljava/lang/String;Ljava/lang/Throwable;)V", (self, a) => Write(self, priority, (JObject)a[0], (JObject)a[1]));
            }
        }

        static bool Enabled(JObject logger, int priority)
        {
            int level = (int)logger.Fields["level"];
            return priority >= (level == 8 ? globalLevel : level);
        }

        static object Write(JObject logger, int priority, JObject message, JObject throwable)
        {
            if (!Enabled(logger, priority))
                return null;
            var line = "VDIWE"[priority - 2] + "/" + logger.Fields["tag"] + ": " + Jvm.Str(message);
            if (throwable != null)
                line += " " + throwable.Class.Name.Replace('/', '.') + ": " + Jvm.Str(Jvm.GetField(throwable, "message.L;") as JObject);
            Logcat.Out.WriteLine(line);
            return null;
        }

        static void DefineAudioDevice()
        {
            const string Adm = "tvo/webrtc/audio/LegacyAudioDeviceModule";
            Jvm.Define(Adm, "java/lang/Object", "tvo/webrtc/audio/AudioDeviceModule");
            Jvm.On(Adm, "<init>.()V", (self, a) => self.Fields["native"] = Marshal.AllocHGlobal(64).ToInt64());
            Jvm.On(Adm, "Create.()Ltvo/webrtc/audio/AudioDeviceModule;", (self, a) =>
            {
                var module = Jvm.New(Adm);
                Jvm.Construct(module, module.Class, "()V", new object[0]);
                return module;
            });
            Jvm.On(Adm, "getNativeAudioDeviceModulePointer.()J", (self, a) => Jvm.GetField(self, "native.J"));
            Jvm.On(Adm, "setMicrophoneMute.(Z)V", (self, a) => Live(self).Fields["microphoneMute"] = a[0]);
            Jvm.On(Adm, "setSpeakerMute.(Z)V", (self, a) => Live(self).Fields["speakerMute"] = a[0]);
            Jvm.On(Adm, "release.()V", (self, a) =>
            {
                Marshal.FreeHGlobal(new IntPtr((long)Live(self).Fields["native"]));
                return self.Fields["native"] = 0L;
            });
        }

        static JObject Live(JObject module)
        {
            if ((long)Jvm.GetField(module, "native.J") == 0)
                throw Jvm.Throw("java/lang/IllegalStateException", "The audio device module was released");
            return module;
        }
    }

    /// <summary>Where the voice library's Logger writes its lines (stand-in for logcat).</summary>
    public static class Logcat
    {
        public static TextWriter Out { get; set; } = Console.Out;
    }

    /// <summary>
    /// A plain stand-in for the voice service: it sends invites to a message listener, cancels
    /// them, and runs the calls that accepted invites become (state, mute, digits, disconnect, stats).
    /// </summary>
    public static class VoiceService
    {
        sealed class CallRecord
        {
            public string Status = "pending";
            public string Digits = "";
            public JObject Call;
            public JObject Listener;
            public string Codec;
            public DateTime Connected;
        }

        static readonly Dictionary<string, CallRecord> calls = new Dictionary<string, CallRecord>();
        const string P = "com/twilio/voice/";

        /// <summary>An incoming call: builds its invite and calls the listener's onCallInvite. Returns the call SID.</summary>
        public static string Invite(IJavaObject messageListener, string from, string to, IDictionary<string, string> customParameters)
        {
            var sid = "CA" + Guid.NewGuid().ToString("N");
            var invite = Jvm.New(P + "CallInvite");
            invite.Fields["callSid"] = Jvm.Str(sid);
            invite.Fields["from"] = Jvm.Str(from);
            invite.Fields["to"] = Jvm.Str(to);
            invite.Fields["customParameters"] = Jvm.Map((customParameters ?? new Dictionary<string, string>())
                .Select(p => new KeyValuePair<JObject, JObject>(Jvm.Str(p.Key), Jvm.Str(p.Value))).ToList());
            lock (calls)
                calls[sid] = new CallRecord();
            Jvm.Callback(Jvm.Get(messageListener.Handle), "onCallInvite.(Lcom/twilio/voice/CallInvite;)V", invite);
            return sid;
        }

        /// <summary>The caller hangs up before an answer: calls the listener's onCancelledCallInvite.</summary>
        public static void Cancel(IJavaObject messageListener, string callSid)
        {
            CallRecord record;
            lock (calls)
                record = calls[callSid];
            record.Status = "cancelled";
            var cancelled = Jvm.New(P + "CancelledCallInvite");
            cancelled.Fields["callSid"] = Jvm.Str(callSid);
            cancelled.Fields["from"] = Jvm.Str("");
            cancelled.Fields["to"] = Jvm.Str("");
            Jvm.Callback(Jvm.Get(messageListener.Handle), "onCancelledCallInvite.(Lcom/twilio/voice/CancelledCallInvite;)V", cancelled);
        }

        /// <summary>The digits a call has sent so far.</summary>
        public static string DigitsSent(string callSid)
        {
            lock (calls)
                return calls[callSid].Digits;
        }

        /// <summary>Measures a call and hands one report to the stats listener's onStats.</summary>
        public static void GetStats(IJavaObject call, IJavaObject statsListener)
        {
            var c = Jvm.Get(call.Handle);
            var record = Record(c);
            bool live = record.Status == "connected";
            // Packet and byte counts are not measured, as the real SDK's stats are, but computed
            // from time since connect at one 160-byte packet per 20 ms. For example, 1 s connected
            // gives 1000 / 20 = 50 packets and 50 × 160 = 8000 bytes, and any non-connected call
            // reports zero.
            long packets = live ? (long)(DateTime.UtcNow - record.Connected).TotalMilliseconds / 20 : 0;
            double now = (DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalMilliseconds;
            var sid = Jvm.Str((JObject)c.Fields["sid"]);
            var local = Jvm.New(P + "LocalAudioTrackStats");
            Voice.TrackStats(local, new object[] { Jvm.Str("local-" + sid), 0, Jvm.Str(record.Codec), Jvm.Str("1"), now, packets * 160, (int)packets, 0L });
            // The local level is fixed at 0 when muted and 32767 otherwise, and jitter is always
            // 0, rather than values measured from the audio.
            local.Fields["audioLevel"] = (bool)Jvm.GetField(c, "muted.Z") ? 0 : 32767;
            local.Fields["jitter"] = 0;
            var remote = Jvm.New(P + "RemoteAudioTrackStats");
            Voice.TrackStats(remote, new object[] { Jvm.Str("remote-" + sid), 0, Jvm.Str(record.Codec), Jvm.Str("2"), now, packets * 160, (int)packets });
            remote.Fields["audioLevel"] = live ? 32767 : 0;
            remote.Fields["jitter"] = 0;
            var report = Jvm.New(P + "StatsReport");
            report.Fields["peerConnectionId"] = Jvm.Str("PC" + sid.Substring(2));
            report.Fields["localAudioTrackStats"] = Jvm.List(new List<JObject> { local });
            report.Fields["remoteAudioTrackStats"] = Jvm.List(new List<JObject> { remote });
            // ICE candidate and pair entries are blank objects with none of their fields set,
            // while the real report fills them from the connection. A live call always gets two
            // candidates and one pair, and any other status gets empty lists.
            report.Fields["iceCandidateStats"] = Jvm.List(live ? new List<JObject> { Jvm.New(P + "IceCandidateStats"), Jvm.New(P + "IceCandidateStats") } : new List<JObject>());
            report.Fields["iceCandidatePairStats"] = Jvm.List(live ? new List<JObject> { Jvm.New(P + "IceCandidatePairStats") } : new List<JObject>());
            Jvm.Callback(Jvm.Get(statsListener.Handle), "onStats.(Ljava/util/List;)V", Jvm.List(new List<JObject> { report }));
        }

        static CallRecord Record(JObject call)
        {
            lock (calls)
                return calls[Jvm.Str((JObject)call.Fields["sid"])];
        }

        internal static JObject Accept(JObject invite, JObject options, JObject listener)
        {
            var sid = Jvm.Str((JObject)invite.Fields["callSid"]);
            CallRecord record;
            lock (calls)
                record = calls[sid];
            var call = Jvm.New(P + "Call");
            call.Fields["sid"] = invite.Fields["callSid"];
            call.Fields["muted"] = false;
            var codecs = options == null ? null : Jvm.GetField(options, "preferredAudioCodecs.L;") as JObject;
            var first = codecs == null ? null : ((List<JObject>)codecs.Value).FirstOrDefault();
            record.Codec = first == null ? "opus" : Jvm.Str((JObject)first.Fields["name"]);
            record.Call = call;
            record.Listener = listener;
            if (record.Status != "pending")
            {
                call.Fields["state"] = Voice.CallState("DISCONNECTED");
                var error = Voice.CallException(31008, "Call Cancelled", "The invite was " + record.Status + " before it was accepted");
                if (listener != null)
                    Jvm.Callback(listener, "onConnectFailure.(Lcom/twilio/voice/Call;Lcom/twilio/voice/CallException;)V", call, error);
                return call;
            }
            // Unlike the real SDK, which returns the call while still connecting and reports
            // `onConnected` later, the stub passes through CONNECTING at once. It sets CONNECTED
            // and calls `onConnected` before `accept` returns, so the listener receives the call
            // before the caller does and never sees a ringing or connecting state.
            call.Fields["state"] = Voice.CallState("CONNECTING");
            record.Status = "connected";
            record.Connected = DateTime.UtcNow;
            call.Fields["state"] = Voice.CallState("CONNECTED");
            if (listener != null)
                Jvm.Callback(listener, "onConnected.(Lcom/twilio/voice/Call;)V", call);
            return call;
        }

        internal static object Reject(JObject invite)
        {
            lock (calls)
                calls[Jvm.Str((JObject)invite.Fields["callSid"])].Status = "rejected";
            return null;
        }

        internal static object SendDigits(JObject call, string digits)
        {
            var record = Record(call);
            if (record.Status != "connected")
                throw Jvm.Throw("java/lang/IllegalStateException", "The call is not connected");
            foreach (var d in digits ?? "")
                if (!char.IsDigit(d) && d != '*' && d != '#' && d != 'w' && d != 'W')
                    throw Jvm.Throw("java/lang/IllegalArgumentException", "Not a DTMF digit: " + d);
            record.Digits += digits;
            return null;
        }

        internal static object Disconnect(JObject call)
        {
            var record = Record(call);
            // Only a connected call ends here, with `onDisconnected` and a null error. A second
            // disconnect, or one on a call whose invite was cancelled or rejected, returns without
            // any callback.
            if (record.Status != "connected")
                return null;
            record.Status = "disconnected";
            call.Fields["state"] = Voice.CallState("DISCONNECTED");
            if (record.Listener != null)
                Jvm.Callback(record.Listener, "onDisconnected.(Lcom/twilio/voice/Call;Lcom/twilio/voice/CallException;)V", call, null);
            return null;
        }
    }
}
