/*
 * Round-trips objects through ByteSerializer. Only properties marked with PropertyIndex are
 * written. Fields go in index order, with nothing emitted for skipped indexes, and on an equal
 * index the base class property comes first. Null values, lists, nested objects, enum numbers
 * outside the declared members, and bodies cut short must all come back as expected.
 */
using System.Collections.Generic;
using System.Linq;
using Shared.Connect.SerializeByte;
using Xunit;

namespace TordeNex.Tests.Connect
{
    public class ByteSerializerTests
    {
        public class OrderBase
        {
            /// <summary>
            /// Shares index 2 with SameIndex in the derived class; the expected bytes show which of
            /// the two is written first.
            /// </summary>
            [PropertyIndex(Index = 2)] public short Second { get; set; }
        }

        public class OrderDto : OrderBase
        {
            [PropertyIndex(Index = 0)] public byte First { get; set; }
            [PropertyIndex(Index = 2)] public byte SameIndex { get; set; }
            [PropertyIndex(Index = 7)] public bool Last { get; set; }
            /// <summary>
            /// Has no PropertyIndex, so it is not written and reads back as 0.
            /// </summary>
            public int NotSerialized { get; set; }
        }

        public class Child
        {
            [PropertyIndex(Index = 1)] public string Name { get; set; }
            [PropertyIndex(Index = 2)] public int Value { get; set; }
        }

        public class Parent
        {
            [PropertyIndex(Index = 1)] public string Text { get; set; }
            [PropertyIndex(Index = 2)] public List<int> Numbers { get; set; }
            [PropertyIndex(Index = 3)] public List<string> Words { get; set; }
            [PropertyIndex(Index = 4)] public Child Child { get; set; }
            [PropertyIndex(Index = 5)] public List<Child> Children { get; set; }
        }

        /// <summary>
        /// The byte underlying type makes Status take one byte on the wire.
        /// </summary>
        public enum Status : byte { Off = 0, On = 1 }

        public class Versioned
        {
            [PropertyIndex(Index = 1)] public Status Status { get; set; }
            [PropertyIndex(Index = 2)] public int Count { get; set; }
            [PropertyIndex(Index = 3)] public string Note { get; set; }
        }

        [Fact]
        public void Fields_AreWrittenByIndex_WithGaps_BaseClassFirstOnEqualIndex()
        {
            var dto = new OrderDto { First = 5, Second = 0x0102, SameIndex = 7, Last = true, NotSerialized = 99 };

            var bytes = ByteSerializer.Serialize(dto);

            // Trace: First 5 becomes 05. Second 0x0102 becomes 02 01, low byte first, at index 2
            // before SameIndex. SameIndex 7 becomes 07. Last true becomes 01. Indexes 1 and 3 to 6
            // add no bytes, and there is no header or length.
            Assert.Equal(new byte[] { 0x05, 0x02, 0x01, 0x07, 0x01 }, bytes);
            var back = ByteSerializer.Deserialize<OrderDto>(bytes);
            Assert.Equal((5, (short)0x0102, 7, true, 0), (back.First, back.Second, back.SameIndex, back.Last, back.NotSerialized));
        }

        [Fact]
        public void NullsListsAndNestedObjects_RoundTrip()
        {
            var full = new Parent
            {
                Text = "héllo",
                Numbers = new List<int> { 1, -2, 300 },
                Words = new List<string> { "a", null, "c" },
                Child = new Child { Name = "kid", Value = 42 },
                Children = new List<Child> { new Child { Name = "x", Value = 1 }, null, new Child { Value = 3 } },
            };

            // Nulls inside lists and nested objects, including a nested object with a null Name,
            // come back in place.
            var back = ByteSerializer.Deserialize<Parent>(ByteSerializer.Serialize(full));

            Assert.Equal("héllo", back.Text);
            Assert.Equal(new[] { 1, -2, 300 }, back.Numbers);
            Assert.Equal(new[] { "a", null, "c" }, back.Words);
            Assert.Equal(("kid", 42), (back.Child.Name, back.Child.Value));
            Assert.Equal(3, back.Children.Count);
            Assert.Equal(("x", 1), (back.Children[0].Name, back.Children[0].Value));
            Assert.Null(back.Children[1]);
            Assert.Equal((null, 3), (back.Children[2].Name, back.Children[2].Value));

            // A Parent with every property null comes back with nulls, not empty strings or empty
            // lists.
            var empty = ByteSerializer.Deserialize<Parent>(ByteSerializer.Serialize(new Parent()));
            Assert.Null(empty.Text);
            Assert.Null(empty.Numbers);
            Assert.Null(empty.Words);
            Assert.Null(empty.Child);
            Assert.Null(empty.Children);
        }

        [Fact]
        public void UnknownEnumNumber_RoundTrips()
        {
            // 42 is not a declared Status member, yet it is written and read back as the same
            // number.
            var back = ByteSerializer.Deserialize<Versioned>(ByteSerializer.Serialize(new Versioned { Status = (Status)42, Count = 7 }));

            Assert.Equal((Status)42, back.Status);
            Assert.Equal(7, back.Count);
        }

        [Fact]
        public void TruncatedBody_LeavesLaterFieldsAtDefaults()
        {
            var bytes = ByteSerializer.Serialize(new Versioned { Status = Status.On, Count = 7, Note = "n" });

            // Keeping one byte leaves only the Status field. Count and Note are left at their
            // defaults instead of causing an error.
            var back = ByteSerializer.Deserialize<Versioned>(bytes.Take(1).ToArray());

            Assert.Equal(Status.On, back.Status);
            Assert.Equal(0, back.Count);
            Assert.Null(back.Note);
        }
    }
}
