// Stand-in for the tracking device at the far end of the cable. It listens on loopback and answers
// CommandExecutor's packets (ushort id, int payload length, payload, little-endian): files are kept
// in memory, IO values come from a table its caller fills, and any other request is echoed back.
// A request with id N is answered by N + 1 and the answer's payload, or by Nack and an ASCII reason.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace Stubs
{
    public class DeviceStandIn : IDisposable
    {
        // The device's side of the ids in UI.Core.Helpers.Enums.AdvancedCommand.
        private const ushort FileUpload = 0x0100;
        private const ushort FileDownload = 0x0102;
        private const ushort FileInfo = 0x0104;
        private const ushort FileDelete = 0x0106;
        private const ushort IoRead = 0x0108;
        private const ushort Nack = 0xFFFF;

        private readonly TcpListener _listener = new TcpListener(IPAddress.Loopback, 0);

        public DeviceStandIn()
        {
            _listener.Start();
            Task.Run(Accept);
        }

        public int Port => ((IPEndPoint)_listener.LocalEndpoint).Port;

        public ConcurrentDictionary<string, (byte[] Bytes, uint Written)> Files { get; } =
            new ConcurrentDictionary<string, (byte[] Bytes, uint Written)>();

        public ConcurrentDictionary<int, string> IoValues { get; } = new ConcurrentDictionary<int, string>();

        public void Dispose()
        {
            _listener.Stop();
        }

        private async Task Accept()
        {
            while (true)
            {
                TcpClient client = await _listener.AcceptTcpClientAsync();
                _ = Task.Run(() => Serve(client));
            }
        }

        private void Serve(TcpClient client)
        {
            using (client)
            using (var reader = new BinaryReader(client.GetStream()))
            using (var writer = new BinaryWriter(client.GetStream()))
            {
                // Ends with an EndOfStreamException when the other side closes the connection.
                while (true)
                {
                    ushort id = reader.ReadUInt16();
                    byte[] payload = reader.ReadBytes(reader.ReadInt32());
                    byte[] answer;
                    try
                    {
                        answer = Answer(id, payload);
                        id++;
                    }
                    catch (KeyNotFoundException e)
                    {
                        answer = Encoding.ASCII.GetBytes(e.Message);
                        id = Nack;
                    }

                    writer.Write(id);
                    writer.Write(answer.Length);
                    writer.Write(answer);
                    writer.Flush();
                }
            }
        }

        private byte[] Answer(ushort id, byte[] payload)
        {
            string text = Encoding.ASCII.GetString(payload);
            switch (id)
            {
                case FileUpload:
                    int end = Array.IndexOf(payload, (byte)0);
                    Files[text.Substring(0, end)] = (payload.Skip(end + 1).ToArray(), (uint)DateTimeOffset.UtcNow.ToUnixTimeSeconds());
                    return new byte[0];
                case FileDownload:
                    return Find(text).Bytes;
                case FileInfo:
                    (byte[] Bytes, uint Written) file = Find(text);
                    return BitConverter.GetBytes(file.Written).Concat(BitConverter.GetBytes((uint)file.Bytes.Length)).ToArray();
                case FileDelete:
                    // Nothing is deleted unless every path is there.
                    string[] paths = text.Split('\0');
                    Array.ForEach(paths, path => Find(path));
                    Array.ForEach(paths, path => Files.TryRemove(path, out _));
                    return new byte[0];
                case IoRead:
                    ushort ioId = BitConverter.ToUInt16(payload, 0);
                    return IoValues.TryGetValue(ioId, out string value)
                        ? Encoding.ASCII.GetBytes(value)
                        : throw new KeyNotFoundException($"No IO {ioId}");
                default:
                    return payload;
            }
        }

        private (byte[] Bytes, uint Written) Find(string path)
        {
            return Files.TryGetValue(path, out (byte[] Bytes, uint Written) file)
                ? file
                : throw new KeyNotFoundException($"No file {path}");
        }
    }
}
