using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Shared.Connect.SerializeByte;
using Shared.Core.Log;

namespace Shared.Connect.Tcp
{
    /// <summary>The booking channel's messages (the readers' and writers' suffixes).</summary>
    public enum BaMessageType : short
    {
        /// <summary>App → dispatch: the booking (InitBookMessage1202).</summary>
        InitBook = 1202,

        /// <summary>Dispatch → app: the cars sought near the pickup (CarsInfoMessage2102).</summary>
        CarsInfo = 2102,

        /// <summary>Dispatch → app: the car that took the booking (CatchedCarMessage2104).</summary>
        CatchedCar = 2104,

        /// <summary>Dispatch → app: the goods order's sender payment (OrderTripMessage2118).</summary>
        OrderTrip = 2118,

        /// <summary>Dispatch → app: the driver of the goods order (OrderDriverInfoMessage2119).</summary>
        OrderDriverInfo = 2119,

        /// <summary>Dispatch → app: no car; the operator cancelled (OperatorCancelMessage2151).</summary>
        OperatorCancel = 2151
    }

    /// <summary>A message the app sends: its type, then its [PropertyIndex] fields (ByteSerializer).</summary>
    public abstract class AbstractSentMessage
    {
        public abstract BaMessageType GetMessageType();

        public byte[] ToFrame() => TcpFrame.Write(GetMessageType(), ByteSerializer.Serialize(this));
    }

    /// <summary>A message received: its type and its body, read as the type's reader class.</summary>
    public class BaMessage
    {
        public BaMessage(BaMessageType type, byte[] body)
        {
            Type = type;
            Body = body;
        }

        public BaMessageType Type { get; }

        public byte[] Body { get; }

        public T Read<T>() => ByteSerializer.Deserialize<T>(Body);
    }

    /// <summary>
    /// The channel's framing, little-endian: the message type (int16), the body's length in bytes
    /// (int32), then the body.
    /// </summary>
    public static class TcpFrame
    {
        public const int HeaderLength = 6;

        public static byte[] Write(BaMessageType type, byte[] body)
        {
            body ??= Array.Empty<byte>();
            var frame = new byte[HeaderLength + body.Length];
            BitConverter.TryWriteBytes(new Span<byte>(frame, 0, 2), (short)type);
            BitConverter.TryWriteBytes(new Span<byte>(frame, 2, 4), body.Length);
            Buffer.BlockCopy(body, 0, frame, HeaderLength, body.Length);
            return frame;
        }
    }

    /// <summary>Collects the bytes read from the channel and gives each message once it is whole.</summary>
    public class TcpFrameReader
    {
        private readonly MemoryStream _pending = new MemoryStream();

        public List<BaMessage> Append(byte[] buffer, int count)
        {
            _pending.Write(buffer, 0, count);
            var data = _pending.ToArray();
            var messages = new List<BaMessage>();
            var offset = 0;
            while (data.Length - offset >= TcpFrame.HeaderLength)
            {
                var length = BitConverter.ToInt32(data, offset + 2);
                if (length < 0) throw new InvalidDataException("negative body length " + length);
                if (data.Length - offset - TcpFrame.HeaderLength < length) break;
                var body = new byte[length];
                Buffer.BlockCopy(data, offset + TcpFrame.HeaderLength, body, 0, length);
                messages.Add(new BaMessage((BaMessageType)BitConverter.ToInt16(data, offset), body));
                offset += TcpFrame.HeaderLength + length;
            }

            _pending.SetLength(0);
            _pending.Write(data, offset, data.Length - offset);
            return messages;
        }
    }

    /// <summary>
    /// The app's TCP channel to dispatch: connects, sends messages and hands each message received
    /// to Received (on the reading thread); Closed runs once when the channel ends (null: closed here).
    /// </summary>
    public class TcpChannel : IDisposable
    {
        private readonly TcpClient _client = new TcpClient();
        private readonly CancellationTokenSource _stop = new CancellationTokenSource();
        private NetworkStream _stream;

        public Action<BaMessage> Received { get; set; }

        public Action<Exception> Closed { get; set; }

        public async Task ConnectAsync(string host, int port)
        {
            await _client.ConnectAsync(host, port);
            _stream = _client.GetStream();
            _ = ReadLoop();
        }

        public async Task SendAsync(AbstractSentMessage message)
        {
            var frame = message.ToFrame();
            await _stream.WriteAsync(frame, 0, frame.Length);
        }

        private async Task ReadLoop()
        {
            var reader = new TcpFrameReader();
            var buffer = new byte[4096];
            Exception error = null;
            try
            {
                int read;
                while ((read = await _stream.ReadAsync(buffer, 0, buffer.Length, _stop.Token)) > 0)
                    foreach (var message in reader.Append(buffer, read))
                        Received?.Invoke(message);
            }
            catch (Exception e) when (!_stop.IsCancellationRequested)
            {
                Logger.Debug("TcpChannel", e.Message);
                error = e;
            }
            catch (Exception)
            {
                // Closed here.
            }

            Closed?.Invoke(error);
        }

        public void Dispose()
        {
            _stop.Cancel();
            _client.Dispose();
        }
    }
}
