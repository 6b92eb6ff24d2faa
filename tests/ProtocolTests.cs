/*
 * Builds packets with one ServoCommunicationCore and compares them byte for byte, as spaced hex,
 * with fixed sequences; a reply is checked by CheckCRC before and after one bit is flipped.
 */
using System.Collections.Generic;
using ServoAPI.app.models;
using Xunit;

namespace ServoTests
{
    // The packet builders and CRC of ServoCommunicationCore against the wire vectors of the protocol.
    public class ProtocolTests
    {
        /// <summary>
        /// BitConverter gives dash-separated pairs such as "01-08"; the dashes become spaces to
        /// match the layout of the expected strings.
        /// </summary>
        static string Hex(byte[] b) => System.BitConverter.ToString(b).Replace("-", " ");
        readonly ServoCommunicationCore core = new ServoCommunicationCore();

        [Fact]
        public void PacketBuildersMatchTheWireVectors()
        {
            Assert.Equal("01 08 00 00 55 AA 5F 24", Hex(core.GetDetectPacket(1)));
            Assert.Equal("7F 08 00 00 55 AA 55 3A", Hex(core.GetDetectPacket(0x7F)));
            Assert.Equal("01 03 20 00 00 04 4F C9", Hex(core.GetServoReadPacket(1, 0x2000, 4)));
            // 3330 is 0x0D02, sent as 0D 02 and then 00 00, so the low word comes first.
            Assert.Equal("01 10 20 20 00 02 04 0D 02 00 00 CB 1A", Hex(core.GetServoWritePacket(1, 0x2020, 3330)));
        }

        [Fact]
        public void MultiWriteSendsLowWordFirstForEachValue()
        {
            var p = core.GetServoMultiWritePacket(1, 0x0100, new List<int> { 0x12345678, -1 });
            // 15 bytes as spaced hex make 44 characters, so only the header and data are compared;
            // CheckCRC covers the last two bytes.
            Assert.Equal("01 10 01 00 00 04 08 56 78 12 34 FF FF FF FF", Hex(p).Substring(0, 44));
            Assert.True(core.CheckCRC(p));
        }

        [Fact]
        public void CheckCrcRejectsACorruptedReply()
        {
            var ack = new byte[] { 0x01, 0x10, 0x20, 0x20, 0x00, 0x02, 0x4B, 0xC2 };
            Assert.True(core.CheckCRC(ack));
            // Flips one bit of the address byte (0x20 becomes 0x21), which the CRC check must
            // catch.
            ack[3] ^= 1;
            Assert.False(core.CheckCRC(ack));
        }
    }
}
