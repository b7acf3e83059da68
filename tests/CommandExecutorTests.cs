/*
 * Tests CommandExecutor against the device that DeviceTestBase connects it to, and against a local
 * listener that never answers. EchoArgs builds one request carrying "hello", with only the
 * expected ack id and the timeout varied between tests. The first test checks that the call
 * succeeds with the reply's text only when the ack id matches. The second checks that silence
 * gives a failure no sooner than the timeout. The third checks that an uploaded file downloads
 * back byte for byte and that downloading an unknown path fails.
 */
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Teltonika.Functional;
using UI.Core.Communication;
using UI.Core.Communication.Models;
using UI.Core.Helpers.Enums.AdvancedCommand;
using Xunit;

namespace UI.Core.Tests
{
    public class CommandExecutorTests : DeviceTestBase
    {
        /// <summary>
        /// The request id, payload and Nack id stay fixed, so a difference between two calls can
        /// come only from the ack id or the timeout.
        /// </summary>
        private static StatusTransferArgs EchoArgs(ushort ackId, int timeout)
        {
            return new StatusTransferArgs
            {
                RequestId = (CommandId)0x0010,
                PayloadBytes = Encoding.ASCII.GetBytes("hello"),
                ResponseAckId = (ResponseId)ackId,
                ResponseNackId = ResponseId.Nack,
                ResponseTimeout = timeout
            };
        }

        [Fact]
        public async Task DynamicCommandSucceedsOnlyOnItsAckId()
        {
            Result<string> acked = await Executor.OnExecuteDynamicCommand(CancellationToken.None, EchoArgs(0x0011, 5000));
            // Same request as above; only the expected ack id changes, so this failure comes from
            // the reply's id not matching 0x0012.
            Result<string> otherId = await Executor.OnExecuteDynamicCommand(CancellationToken.None, EchoArgs(0x0012, 5000));

            Assert.Equal("hello", acked.Value);
            Assert.True(otherId.IsFailure);
        }

        [Fact]
        public async Task DynamicCommandFailsWhenPeerStaysSilentPastTimeout()
        {
            // Port 0 lets the system choose a free port; the listener never accepts or writes, so
            // the executor receives nothing.
            var silentPeer = new TcpListener(IPAddress.Loopback, 0);
            silentPeer.Start();
            using (var client = new TcpClient("127.0.0.1", ((IPEndPoint)silentPeer.LocalEndpoint).Port))
            {
                Stopwatch clock = Stopwatch.StartNew();
                Result<string> result = await new CommandExecutor(client.GetStream())
                    .OnExecuteDynamicCommand(CancellationToken.None, EchoArgs(0x0011, 300));

                Assert.True(result.IsFailure);
                // The timeout given is 300, so this checks that the failure waited for it, with 10
                // ms of slack.
                Assert.True(clock.ElapsedMilliseconds >= 290);
            }

            silentPeer.Stop();
        }

        [Fact]
        public async Task UploadedFileDownloadsWithSameBytesAndMissingFileFails()
        {
            string local = Path.GetTempFileName();
            string copy = Path.GetTempFileName();
            // The bytes include 0 and 255, so the round trip covers both ends of the byte range.
            File.WriteAllBytes(local, new byte[] { 0, 1, 2, 250, 255 });

            Result upload = await Executor.UploadFileToDevice(local, "/sd/data.bin", CancellationToken.None);
            Result download = await Executor.DownloadFileFromDevice(copy, "/sd/data.bin", CancellationToken.None);
            // This path was never uploaded, so the download must fail rather than yield an empty
            // file.
            Result missing = await Executor.DownloadFileFromDevice(copy, "/sd/none.bin", CancellationToken.None);

            Assert.True(upload.IsSuccess && download.IsSuccess);
            Assert.Equal(File.ReadAllBytes(local), File.ReadAllBytes(copy));
            Assert.True(missing.IsFailure);
        }
    }
}
