/*
 * Checks two core helpers: the plugin CRC that ConvertToPluginCRC writes in place into a
 * commission XML string, and the two-way mapping between transponder names and numeric ids in
 * TranspondersLib. The CRC test builds strings that differ only in name or only in transponder
 * type, which shows which part of the string feeds the checksum.
 */
using DRAROTIA.Core.Transponders;
using DRAROTIA.Core.UniC10_Plugin_CRC;
using Xunit;

namespace Backend.Tests
{
    public class CoreTests
    {
        /// <summary>
        /// Builds a minimal commission document whose crc attribute holds four zeros starting at
        /// character 17, so the tests can read the converted value by position.
        /// </summary>
        private static string Commission(string transponder, string name)
        {
            return "<commission crc=\"0000\" name=\"" + name + "\"><transponder type=\"" + transponder + "\"></transponder></commission>";
        }

        [Fact]
        public void PluginCrcCoversOnlyTheTransponderPart()
        {
            string a = Commission("Mifare Classic 1k", "A"), b = Commission("Mifare Classic 1k", "B"), c = Commission("Legic Prime", "A");
            CRC_Converter.ConvertToPluginCRC(ref a);
            CRC_Converter.ConvertToPluginCRC(ref b);
            CRC_Converter.ConvertToPluginCRC(ref c);

            // The prefix <commission crc=" is 17 characters long, so Substring(17, 4) is exactly
            // the four CRC digits. a and b differ only in name and must share a CRC, while c
            // differs in transponder type and must not.
            string crcA = a.Substring(17, 4);
            Assert.Matches("^[0-9A-F]{4}$", crcA);
            Assert.NotEqual("0000", crcA);
            Assert.Equal(crcA, b.Substring(17, 4));
            Assert.NotEqual(crcA, c.Substring(17, 4));
            Assert.Equal(Commission("Mifare Classic 1k", "A").Substring(21), a.Substring(21));
        }

        [Fact]
        public void TransponderNamesAndIdsMapBothWays()
        {
            int id = TranspondersLib.GetTransponderId("Hitag S");
            Assert.Equal((int)TranspondersRoot.Transponder_HITAGS, id);
            Assert.Equal("Hitag S", TranspondersLib.GetTransponderName(id));
            // Unknown names give id 0, and id 0 gives an empty name, so 0 is the not-found value
            // in both directions.
            Assert.Equal(0, TranspondersLib.GetTransponderId("no such chip"));
            Assert.Equal("", TranspondersLib.GetTransponderName(0));
            foreach (string name in TranspondersLib.GetTransponderNames())
                Assert.Equal(name, TranspondersLib.GetTransponderName(TranspondersLib.GetTransponderId(name)));
        }
    }
}
