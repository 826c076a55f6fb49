/*
 * Tests how the GeoCOM client encodes requests and decodes replies without a device, through an
 * in-memory connection that keeps the bytes sent and plays back prepared reply bytes. Connect
 * builds the reply from a success header, the argument bytes and a closing carriage return. The
 * tests then compare the exact request bytes, or read back the return code and the decoded out
 * values. A second class finds the solution folder, loads the instruments assembly from the build
 * output and calls a motion check through reflection.
 */
using System.Reflection;
using GeoComClient;

namespace GARSALIA.Tests.Instruments
{
    /// <summary>
    /// GeoCOM binary requests and replies through GeoCom, on a byte stream the test gives.
    /// </summary>
    public class GeoComClientTests
    {
        /// <summary>
        /// A connection that records what is sent and answers from the given reply bytes.
        /// </summary>
        private sealed class StreamConnection : ConnectionInterface
        {
            /// <summary>
            /// Both receive methods read this one stream, so each read continues where the previous
            /// one stopped.
            /// </summary>
            private readonly MemoryStream _reply;

            public StreamConnection(params byte[] reply) : base(true)
            {
                _reply = new MemoryStream(reply);
            }

            /// <summary>
            /// Only the latest request is kept, because each Send replaces it.
            /// </summary>
            public byte[] Sent { get; private set; }

            public override bool Open() => true;
            public override void Close() { }
            public override void Clear() { }
            public override TimeSpan Timeout { get; set; }
            public override bool IsOpen => true;
            public override string ServerAddress => "stream";

            protected override void Send(byte[] bytesToSend) => Sent = bytesToSend;
            protected override byte ReceiveSingleByte() => (byte)_reply.ReadByte();
            /// <summary>
            /// A new reader starts at the stream's current position, so it follows on from bytes
            /// already taken by ReceiveSingleByte.
            /// </summary>
            protected override byte[] Receive(int length) => new BinaryReader(_reply).ReadBytes(length);
        }

        // Reply header: '!', reply flag 0x20 | transaction 1, return code 0 (big-endian).
        private static readonly byte[] OkReply = { 0x21, 0x21, 0x00, 0x00 };

        private static (GeoCom, StreamConnection) Connect(params byte[] replyArguments)
        {
            // The reply ends with byte 13 (carriage return), after the header and arguments.
            var connection = new StreamConnection(OkReply.Concat(replyArguments).Append((byte)13).ToArray());
            var geoCom = new GeoCom();
            geoCom.SetCommunicationChannel(connection);
            return (geoCom, connection);
        }

        [Fact]
        public void RequestIsBigEndianWithHeaderAndTerminator()
        {
            var (geoCom, connection) = Connect();

            // The return value 0 comes from the zero return code in OkReply.
            Assert.Equal(0, geoCom.AUT_FastPositioning(1.5, -2.0, 0.25, GeoComTypes.AUT_ATRMODE.AUT_TARGET));

            // Each double takes eight big-endian bytes, the enum takes four, and the request ends
            // with CR LF.
            byte[] expected =
            {
                0x21, 0x01, 0x23, 0x5E,                          // '!', transaction 1, RPC 9054
                0x3F, 0xF8, 0, 0, 0, 0, 0, 0,                    // 1.5
                0xC0, 0x00, 0, 0, 0, 0, 0, 0,                    // -2.0
                0x3F, 0xD0, 0, 0, 0, 0, 0, 0,                    // 0.25
                0, 0, 0, 1,                                      // AUT_TARGET as Int32
                13, 10,
            };
            // The whole array is compared, so any extra, missing or reordered byte fails the test.
            Assert.Equal(expected, connection.Sent);
        }

        [Fact]
        public void ReplyDecodesReturnCodeAndValues()
        {
            // The four argument bytes form the Int32 1, which decodes as ON.
            var (geoCom, _) = Connect(0, 0, 0, 1);
            Assert.Equal(0, geoCom.AUT_GetATRStatus(out var state));
            Assert.Equal(GeoComTypes.ON_OFF_TYPE.ON, state);

            (geoCom, _) = Connect(0x40, 0x09, 0x21, 0xFB, 0x54, 0x44, 0x2D, 0x18); // pi, big-endian
            Assert.Equal(0, geoCom.CSV_GetIntTemp(out var temperature));
            // Exact equality holds because the eight bytes decode to exactly the same double.
            Assert.Equal(Math.PI, temperature);

            // This reply is built without OkReply, so its header carries a non-zero code. The same
            // client is reused on the new channel.
            var error = new StreamConnection(0x21, 0x21, 0x22, 0x06, 13); // return code 8710 (GRC_AUT + 6)
            geoCom.SetCommunicationChannel(error);
            // A non-zero code is returned as the method's result, not thrown.
            Assert.Equal(GeoComTypes.GRC_AUT + 6, geoCom.AUT_AbortJob());
        }

        [Fact]
        public void FixedSizeStringEndsAtItsTerminator()
        {
            // Image number 7, quality 90, sub-function 0, then the 20-char prefix "img" ended by NUL.
            var (geoCom, _) = Connect(0, 0, 0, 7, 0, 0, 0, 90, 0, 0, 0, 0, (byte)'i', (byte)'m', (byte)'g', 0);
            // Reply fields are read in order: image number, quality, sub-function, then the
            // fixed-length prefix.
            Assert.Equal(0, geoCom.IMG_GetTccConfig(GeoComTypes.IMG_MEM_TYPE.IMG_INTERNAL_MEMORY, out var config));
            Assert.Equal(90u, config.ulQuality);
            // The char array can hold trailing NULs, and TrimEnd drops them before comparing.
            Assert.Equal("img", new string(config.szFileNamePrefix).TrimEnd('\0'));
        }
    }

    /// <summary>
    /// 060's motion checks, loaded from the program build (net10.0-windows) beside the engine.
    /// </summary>
    public class MeasurementUtilitiesTests
    {
        [Fact]
        public void APoseThatMovedOnceAndThenStaysStillIsReportedOnce()
        {
            // Walks up from the test output folder until it reaches the folder that holds
            // Program.sln.
            var dir = new DirectoryInfo(AppContext.BaseDirectory);
            while (!File.Exists(Path.Combine(dir.FullName, "Program.sln")))
                dir = dir.Parent;
            // Uses the test assembly's own build configuration, or Debug if none is set, so the
            // loaded assembly comes from the same build.
            var configuration = typeof(MeasurementUtilitiesTests).Assembly.GetCustomAttribute<AssemblyConfigurationAttribute>()?.Configuration ?? "Debug";
            var instruments = Assembly.LoadFrom(Path.Combine(dir.FullName, "build", "SA", "bin", configuration, "net10.0-windows", "GARSALIA.Instruments.dll"));
            // The method is looked up by name and invoked with a null target, so it is static.
            var moved = instruments.GetType("GARSALIA.Instruments.MeasurementUtilities").GetMethod("Moved6dBeyondTolerance");
            var pose = new GARSALIA.Core.NTransform(new GARSALIA.Core.NVector3(5, 0, 0));

            Assert.True((bool)moved.Invoke(null, new object[] { pose, 0.01 }));
            // An equal copy of the same pose now reports no movement, which shows the method
            // remembers the previous pose between calls.
            Assert.False((bool)moved.Invoke(null, new object[] { new GARSALIA.Core.NTransform(pose), 0.01 }));
        }
    }
}
