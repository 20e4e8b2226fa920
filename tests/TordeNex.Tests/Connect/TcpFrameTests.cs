/*
 * Checks that TcpFrameReader buffers bytes across Append calls and returns only complete frames.
 * Append uses the first count bytes of the array it is given. A frame split over several reads
 * comes out once its last byte arrives, and two frames in one read both come out, in order.
 */
using System.Linq;
using Shared.Connect.Tcp;
using Shared.Connect.Tcp.Reader;
using Shared.Connect.Tcp.Writer;
using Xunit;

namespace TordeNex.Tests.Connect
{
    /// <summary>The booking channel's framing: a message is whole only when its body's length has come.</summary>
    public class TcpFrameTests
    {
        [Fact]
        public void MessagesSplitAcrossReadsOrSharingOneReadComeWhole()
        {
            // Builds a booking frame with the message's ToFrame and a cancel frame with
            // TcpFrame.Write over serialized bytes. Both forms must parse the same way.
            var booking = new InitBookMessage1202 { Phone = "0911222333", CarType = 23, FavComp = new() { 1 } }.ToFrame();
            var cancel = TcpFrame.Write(BaMessageType.OperatorCancel, Shared.Connect.SerializeByte.ByteSerializer.Serialize(new OperatorCancelMessage2151 { BookId = "B1", Message = "none" }));
            var reader = new TcpFrameReader();

            // Three bytes are fewer than a frame header, so nothing is returned yet.
            Assert.Empty(reader.Append(booking, 3)); // not even the header
            // Starting from byte 3, a count of Length - 4 delivers everything except the booking's
            // last byte.
            Assert.Empty(reader.Append(booking[3..], booking.Length - 4)); // all but the last byte
            // One read carries the booking's final byte followed by the whole cancel frame.
            var both = booking[^1..].Concat(cancel).ToArray();
            var messages = reader.Append(both, both.Length);

            Assert.Equal(new[] { BaMessageType.InitBook, BaMessageType.OperatorCancel }, messages.Select(m => m.Type));
            var sent = messages[0].Read<InitBookMessage1202>();
            Assert.Equal(("0911222333", 23, 1), (sent.Phone, sent.CarType, sent.FavComp.Single()));
            Assert.Equal("none", messages[1].Read<OperatorCancelMessage2151>().Message);
            // An empty read after both frames returns nothing.
            Assert.Empty(reader.Append(new byte[0], 0));
        }
    }
}
