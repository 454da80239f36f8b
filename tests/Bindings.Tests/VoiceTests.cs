/*
 * Exercises the voice bindings: VoiceService from JavaSide delivers invites and cancellations to a
 * message listener, reports stats and records sent digits, while the tests drive option builders,
 * invites, calls, parcels, exception codes, loggers and the legacy audio device module. Call
 * events are captured as strings such as "connected <sid>", so whole event sequences can be
 * compared exactly. xUnit creates a new instance for each test, so the listener lists start empty
 * every time.
 */
using Android.Content;
using Android.OS;
using Java.Interop;
using JavaSide;
using TwilioVoice;
using Tvo.Webrtc.Audio;
using Xunit;

namespace Bindings.Tests
{
    public class VoiceTests
    {
        /// <summary>
        /// Collects invites and cancellations in arrival order; Invite() takes the newest, and V4
        /// expects exactly one cancellation.
        /// </summary>
        class MessageListener : Java.Lang.Object, IMessageListener
        {
            public readonly List<CallInvite> Invites = new List<CallInvite>();
            public readonly List<CancelledCallInvite> Cancelled = new List<CancelledCallInvite>();
            public void OnCallInvite(CallInvite p0) => Invites.Add(p0);
            public void OnCancelledCallInvite(CancelledCallInvite p0) => Cancelled.Add(p0);
        }

        /// <summary>
        /// Records call events as "&lt;event&gt; &lt;sid&gt;" strings so tests can compare exact
        /// sequences; Error keeps the exception of the last connect failure, while a disconnect's
        /// exception is not kept.
        /// </summary>
        class CallListener : Java.Lang.Object, Call.IListener
        {
            public readonly List<string> Events = new List<string>();
            public CallException Error;
            public void OnConnected(Call p0) => Events.Add("connected " + p0.Sid);
            public void OnConnectFailure(Call p0, CallException p1) { Events.Add("failed " + p0.Sid); Error = p1; }
            public void OnDisconnected(Call p0, CallException p1) => Events.Add("disconnected " + p0.Sid);
        }

        /// <summary>
        /// Keeps only the list from the latest OnStats call.
        /// </summary>
        class StatsListener : Java.Lang.Object, IStatsListener
        {
            public IList<StatsReport> Reports;
            public void OnStats(IList<StatsReport> p0) => Reports = p0;
        }

        /// <summary>
        /// The APK path does not exist; calls get a context whose data folder is the temporary
        /// folder.
        /// </summary>
        readonly Context context = new Context("/nonexistent/app.apk", Path.GetTempPath());
        readonly MessageListener messages = new MessageListener();
        readonly CallListener calls = new CallListener();

        /// <summary>
        /// Reads Last right after Invite, so VoiceService.Invite has to call OnCallInvite before it
        /// returns; otherwise Last throws on the empty list. Every call adds another invite, so a
        /// test calling it twice gets two distinct ones.
        /// </summary>
        CallInvite Invite()
        {
            VoiceService.Invite(messages, "client:caseta", "client:residente", new Dictionary<string, string> { { "casa", "12" } });
            return messages.Invites.Last();
        }

        [Fact]
        public void V1_V3_BuildConnectOptionsWithChosenCodecsAndReadBack()
        {
            var builder = new ConnectOptions.Builder("token-1");
            // Every setter returns the builder itself (checked with Assert.Same below), so the
            // chain and builder.Build see the same settings.
            var same = builder.Params(new Dictionary<string, string> { { "to", "residente" } }).Region("us1").EnableInsights(false).PreferAudioCodecs(new List<AudioCodec> { new PcmuCodec(), new OpusCodec() });
            var options = builder.Build();

            Assert.Same(builder, same);
            Assert.Equal("token-1", options.AccessToken);
            Assert.Equal("residente", options.Params["to"]);
            Assert.Equal("us1", options.Region);
            // Preferred codecs keep the order given: PCMU before opus.
            Assert.Equal(new[] { "PCMU", "opus" }, options.PreferredAudioCodecs.Select(c => c.Name));
            // Options that are never set, here IceOptions, come back null.
            Assert.Null(options.IceOptions);
        }

        [Fact]
        public void V2_BuildAcceptOptions()
        {
            var options = new AcceptOptions.Builder().Region("ie1").EnableInsights(true).PreferAudioCodecs(new List<AudioCodec> { new PcmuCodec() }).Build();

            Assert.Equal("ie1", options.Region);
            // Single fails unless exactly the one codec given is kept.
            Assert.Equal("PCMU", Assert.Single(options.PreferredAudioCodecs).Name);
        }

        [Fact]
        public void V4_InspectAcceptAndRejectInvites()
        {
            var invite = Invite();
            Assert.Equal("client:caseta", invite.From);
            Assert.Equal("client:residente", invite.To);
            Assert.Equal("12", invite.CustomParameters["casa"]);

            // Accepting returns a call with the invite's sid and fires exactly one connected event
            // on the listener before Accept returns.
            var call = invite.Accept(context, calls);
            Assert.Equal(invite.CallSid, call.Sid);
            Assert.Same(Call.State.Connected, call.GetState());
            Assert.Equal("connected " + invite.CallSid, Assert.Single(calls.Events));

            var rejected = Invite();
            rejected.Reject(context);
            // A rejected invite can still be accepted, but the call comes back already
            // Disconnected.
            Assert.Same(Call.State.Disconnected, rejected.Accept(context, calls).GetState());

            var cancelled = Invite();
            // Cancel delivers a CancelledCallInvite with the same sid to the message listener; it
            // is the first cancellation in this test, hence Single.
            VoiceService.Cancel(messages, cancelled.CallSid);
            Assert.Equal(cancelled.CallSid, Assert.Single(messages.Cancelled).CallSid);
        }

        [Fact]
        public void V5_ParcelInviteAndReadBack()
        {
            var invite = Invite();
            var parcel = Parcel.Obtain();
            invite.WriteToParcel(parcel, ParcelableWriteFlags.None);
            // Writing leaves the parcel's position at the end; rewinding to 0 lets
            // CreateFromParcel read from the start.
            parcel.SetDataPosition(0);

            // Creator builds a new CallInvite (NotSame) whose sid, sender and custom parameters
            // equal the original's.
            var back = Assert.IsType<CallInvite>(CallInvite.Creator.CreateFromParcel(parcel));
            Assert.NotSame(invite, back);
            Assert.Equal(invite.CallSid, back.CallSid);
            Assert.Equal(invite.From, back.From);
            Assert.Equal(invite.CustomParameters, back.CustomParameters);
            Assert.Equal(0, back.DescribeContents());
        }

        [Fact]
        public void V6_StatsReportsAndTheirFields()
        {
            var options = new AcceptOptions.Builder().PreferAudioCodecs(new List<AudioCodec> { new PcmuCodec() }).Build();
            var call = Invite().Accept(context, options, calls);
            var stats = new StatsListener();
            // The reports are read right after GetStats, so OnStats has to be called before
            // GetStats returns.
            VoiceService.GetStats(call, stats);

            var report = Assert.Single(stats.Reports);
            Assert.StartsWith("PC", report.PeerConnectionId);
            var local = Assert.Single(report.LocalAudioTrackStats);
            Assert.Equal("PCMU", local.Codec);
            // Bytes sent follow 160 bytes per packet: 50 packets sent must report 8000 bytes.
            Assert.Equal(local.PacketsSent * 160L, local.BytesSent);
            Assert.Equal("PCMU", Assert.Single(report.RemoteAudioTrackStats).Codec);
            // Each report carries two ICE candidates and one candidate pair.
            Assert.Equal(2, report.IceCandidateStats.Count);
            Assert.Single(report.IceCandidatePairStats);
            // Stats fields are writable and read back what was set.
            local.PacketsLost = 3;
            Assert.Equal(3, local.PacketsLost);
        }

        [Fact]
        public void V7_InCallControlsThroughInternalCall()
        {
            // Accept's result is held as an InternalCall to reach Mute, SendDigits and Disconnect.
            InternalCall call = Invite().Accept(context, calls);
            call.Mute(true);
            call.SendDigits("12#");
            call.Disconnect();

            Assert.True(call.IsMuted);
            // DigitsSent returns what was recorded for the sid exactly as sent, '#' included.
            Assert.Equal("12#", VoiceService.DigitsSent(call.Sid));
            Assert.Same(Call.State.Disconnected, call.GetState());
            // Disconnect adds the second event, so the listener sees connected then disconnected
            // and nothing else.
            Assert.Equal(new[] { "connected " + call.Sid, "disconnected " + call.Sid }, calls.Events);
        }

        [Fact]
        public void V8_CallAndRegistrationExceptionCodes()
        {
            // The arguments are the code, message and explanation, read back as ErrorCode, Message
            // and Explanation.
            var error = new CallException(CallException.ExceptionTransportError, "Transport error", "socket closed");
            var registration = new RegistrationException(RegistrationException.ExceptionTooManyRequest, "Too many requests", "retry later");

            // ExceptionTransportError is 31009 and ExceptionTooManyRequest 31429; the predefined
            // exceptions carry their constants as codes.
            Assert.Equal(31009, error.ErrorCode);
            Assert.Equal("Transport error", error.Message);
            Assert.Equal("socket closed", error.Explanation);
            Assert.Equal(CallException.ExceptionCallCancelled, CallException.CallCancelledException.ErrorCode);
            Assert.Equal(CallException.ExceptionConnectionError, CallException.CallConnectionErrorException.ErrorCode);
            Assert.Equal(31429, registration.ErrorCode);
        }

        [Fact]
        public void V9_LoggerLevelsAndModules()
        {
            var lines = new StringWriter();
            // Sends log output to a writer so whole lines can be compared; both settings here are
            // static.
            Logcat.Out = lines;
            // At level 5 warnings pass but debug does not: the first D line is dropped and the W
            // line is printed with the throwable appended.
            Logger.LogLevel = 5;
            var log = Logger.GetLogger(Java.Lang.Class.FromType(typeof(CallInvite)));
            log.D("oculto");
            log.W("aviso", CallException.CallCancelledException);
            // A level of 3 on this logger overrides the global 5, so the second D line appears;
            // verbose, below 3, stays off.
            log.SetLevel(3);
            log.D("visible");

            Assert.True(log.IsDebugEnabled);
            Assert.False(log.IsVerboseEnabled);
            // Each line reads level letter, slash, the class's simple name, colon and message; for
            // W the throwable's class and message follow.
            Assert.Equal(new[] { "W/CallInvite: aviso com.twilio.voice.CallException: Call Cancelled", "D/CallInvite: visible" },
                lines.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries));
            // ValueOf returns the same instance as the constant, and Values keeps declaration
            // order.
            Assert.Same(LogLevel.Debug, LogLevel.ValueOf("DEBUG"));
            Assert.Equal(new[] { "ALL", "TRACE", "DEBUG", "INFO", "WARNING", "ERROR", "FATAL", "OFF" }, LogLevel.Values().Select(l => l.Name()));
            Assert.Equal(new[] { "CORE", "PLATFORM", "SIGNALING", "WEBRTC" }, LogModule.Values().Select(m => m.Name()));
        }

#pragma warning disable CS0618
        [Fact]
        public void V10_LegacyAudioDeviceModule()
        {
            // Create returns the module as its base type, hence the cast; a live module has a
            // non-zero native pointer.
            var module = (LegacyAudioDeviceModule)LegacyAudioDeviceModule.Create();
            Assert.NotEqual(0, module.NativeAudioDeviceModulePointer);
            module.SetMicrophoneMute(true);
            module.Release();

            // Release zeroes the pointer; a module made with the constructor gets its own non-zero
            // pointer.
            Assert.Equal(0, module.NativeAudioDeviceModulePointer);
            Assert.NotEqual(0, new LegacyAudioDeviceModule().NativeAudioDeviceModulePointer);
        }

        [Fact]
        public void ReleasedAudioDeviceModuleRefusesMute()
        {
            var module = new LegacyAudioDeviceModule();
            module.Release();

            // After Release, mute calls throw IllegalStateException, which surfaces as a
            // JavaException whose message starts with the Java class name.
            var e = Assert.Throws<JavaException>(() => module.SetSpeakerMute(true));
            Assert.StartsWith("java.lang.IllegalStateException", e.Message);
        }
#pragma warning restore CS0618

        /// <summary>
        /// A cancelled invite still returns a call from Accept, but the listener gets only a
        /// connect failure with the call-cancelled code and no connected event.
        /// </summary>
        [Fact]
        public void AcceptingCancelledInviteFailsWithCallCancelled()
        {
            var invite = Invite();
            VoiceService.Cancel(messages, invite.CallSid);
            var call = invite.Accept(context, calls);

            Assert.Equal("failed " + call.Sid, Assert.Single(calls.Events));
            Assert.Equal(CallException.ExceptionCallCancelled, calls.Error.ErrorCode);
        }

        [Fact]
        public void UnknownLogLevelNameThrows()
        {
            // ValueOf on an unknown name throws, and the Java exception's message names the value
            // asked for.
            var e = Assert.Throws<JavaException>(() => LogLevel.ValueOf("LOUD"));

            Assert.Contains("LOUD", e.Throwable.Message);
        }

        [Fact]
        public void DigitsAfterHangUpThrow()
        {
            var call = Invite().Accept(context, calls);
            call.Disconnect();

            // SendDigits on a disconnected call throws instead of being ignored.
            Assert.Throws<JavaException>(() => call.SendDigits("1"));
        }
    }
}
