/*
 * Frames each request as a packet, writes it to the device stream and turns the next packet read
 * back into a Result. A semaphore lets requests through one at a time. A read that outlives its
 * request's timeout is kept in _pendingRead, so only one read of the stream runs at once. The file
 * methods go through FileRequest, which expects the request id plus one as the ack and waits 30 s;
 * OnExecuteDynamicCommand takes its ack id and timeout from its arguments.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Teltonika.Functional;
using UI.Core.Communication.Models;
using UI.Core.Device;
using UI.Core.Helpers.Enums.AdvancedCommand;

namespace UI.Core.Communication
{
    /// <summary>
    /// Sends requests to the device over a stream and waits for their answers. A packet is a ushort
    /// id, an int payload length and the payload, little-endian.
    /// </summary>
    public class CommandExecutor : ICommunication
    {
        private const int FileResponseTimeout = 30000;

        private readonly Stream _device;
        /// <summary>
        /// Has a single slot, so a second request waits here until the first has its answer or has
        /// timed out.
        /// </summary>
        private readonly SemaphoreSlim _oneAtATime = new SemaphoreSlim(1, 1);
        private Task<(ushort Id, byte[] Payload)> _pendingRead;

        public CommandExecutor(Stream device)
        {
            _device = device;
        }

        public async Task<Result<string>> OnExecuteDynamicCommand(CancellationToken cancellationToken, StatusTransferArgs args)
        {
            // Success depends on the ack id alone: any other id, Nack included, fails with the
            // answer's payload read as ASCII.
            Result<byte[]> answer = await Request((ushort)args.RequestId, args.PayloadBytes, (ushort)args.ResponseAckId,
                args.ResponseTimeout, cancellationToken);

            return answer.IsFailure ? Result.Fail<string>(answer.Error) : Result.Ok(Encoding.ASCII.GetString(answer.Value));
        }

        public async Task<Result> UploadFileToDevice(string filePath, string devicePath, CancellationToken cancellationToken)
        {
            // For devicePath "/sd/a.txt", the file's bytes start at offset 10, after nine path
            // bytes and the zero byte.
            byte[] payload = Encoding.ASCII.GetBytes(devicePath + "\0").Concat(File.ReadAllBytes(filePath)).ToArray();

            return await FileRequest(CommandId.FileUpload, payload, cancellationToken);
        }

        public async Task<Result> DownloadFileFromDevice(string filePath, string devicePath, CancellationToken cancellationToken)
        {
            Result<byte[]> answer = await FileRequest(CommandId.FileDownload, Encoding.ASCII.GetBytes(devicePath), cancellationToken);
            if (answer.IsSuccess)
            {
                File.WriteAllBytes(filePath, answer.Value);
            }

            return answer;
        }

        public async Task<Result<DeviceFileInfo>> RequestFileInfo(string devicePath, CancellationToken cancellationToken)
        {
            Result<byte[]> answer = await FileRequest(CommandId.FileInfo, Encoding.ASCII.GetBytes(devicePath), cancellationToken);

            // The answer is read as two uints, the timestamp at offset 0 and the size at offset 4,
            // which is the order DeviceFileInfo's constructor takes.
            return answer.IsFailure
                ? Result.Fail<DeviceFileInfo>(answer.Error)
                : Result.Ok(new DeviceFileInfo(BitConverter.ToUInt32(answer.Value, 0), BitConverter.ToUInt32(answer.Value, 4)));
        }

        public async Task<Result> DeleteFilesFromDevice(IEnumerable<string> devicePaths, CancellationToken cancellationToken)
        {
            // Paths are joined with a zero byte between each and none at the end, so "/sd/a" and
            // "/sd/b" give 11 bytes.
            return await FileRequest(CommandId.FileDelete, Encoding.ASCII.GetBytes(string.Join("\0", devicePaths)), cancellationToken);
        }

        private Task<Result<byte[]>> FileRequest(CommandId requestId, byte[] payload, CancellationToken cancellationToken)
        {
            // The ack is the next id; for example, FileInfo 0x0104 is acknowledged by 0x0105.
            return Request((ushort)requestId, payload, (ushort)(requestId + 1), FileResponseTimeout, cancellationToken);
        }

        /// <summary>
        /// Succeeds with the answer's payload when the answer has the ack id; any other answer, or none
        /// within the timeout, is a failure.
        /// </summary>
        private async Task<Result<byte[]>> Request(ushort requestId, byte[] payload, ushort ackId, int timeout,
            CancellationToken cancellationToken)
        {
            await _oneAtATime.WaitAsync(cancellationToken);
            try
            {
                // An answer that came in after its request had timed out belongs to no one.
                if (_pendingRead != null && _pendingRead.IsCompleted)
                {
                    _pendingRead = null;
                }

                // For id 0x0010 and payload "hello", the packet is 11 bytes: two id bytes, four
                // length bytes holding 5, then the five payload bytes.
                byte[] packet = BitConverter.GetBytes(requestId).Concat(BitConverter.GetBytes(payload.Length)).Concat(payload).ToArray();
                await _device.WriteAsync(packet, 0, packet.Length, cancellationToken);

                Task<(ushort Id, byte[] Payload)> read = _pendingRead ?? ReadPacket();
                // A cancelled token ends the delay task early, so this branch also handles
                // cancellation: it saves the read before rethrowing.
                if (await Task.WhenAny(read, Task.Delay(timeout, cancellationToken)) != read)
                {
                    // The read goes on, so that two reads never share the stream; a late answer is dropped
                    // by the next request.
                    _pendingRead = read;
                    cancellationToken.ThrowIfCancellationRequested();

                    return Result.Fail<byte[]>($"No answer from the device within {timeout} ms");
                }

                _pendingRead = null;
                (ushort id, byte[] answer) = await read;

                return id == ackId
                    ? Result.Ok(answer)
                    : Result.Fail<byte[]>($"Device answered 0x{id:X4}: {Encoding.ASCII.GetString(answer)}");
            }
            finally
            {
                _oneAtATime.Release();
            }
        }

        private async Task<(ushort Id, byte[] Payload)> ReadPacket()
        {
            byte[] header = await ReadBytes(6);

            // The header is two id bytes followed by four length bytes; a length of zero yields an
            // empty payload without any read.
            return (BitConverter.ToUInt16(header, 0), await ReadBytes(BitConverter.ToInt32(header, 2)));
        }

        private async Task<byte[]> ReadBytes(int count)
        {
            byte[] buffer = new byte[count];
            for (int offset = 0; offset < count;)
            {
                // ReadAsync may return fewer bytes than asked for, so the loop keeps reading until
                // count bytes have arrived.
                int read = await _device.ReadAsync(buffer, offset, count - offset);
                if (read == 0)
                {
                    throw new EndOfStreamException("The device closed the connection");
                }

                offset += read;
            }

            return buffer;
        }
    }
}
