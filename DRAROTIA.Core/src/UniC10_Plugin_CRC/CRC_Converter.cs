using System;
using System.Collections.Generic;
using System.Text;

namespace DRAROTIA.Core.UniC10_Plugin_CRC
{
    public static class CRC_Converter
    {
        /// <summary>
        /// This method return the plugin CRC with the given xml as ref. The old CRC is changed with the new one.
        /// </summary>
        /// <param name="UniC10_XML"></param>
        public static void ConvertToPluginCRC(ref string UniC10_XML)
        {
            // The seed is the value XORed into the register whenever the shifted-out bit differs
            // from the input bit, so it acts as the reflected polynomial. The register itself
            // always starts at zero.
            int seed = 0x8428;
            ushort crc;           

            // Only the text from the opening transponder tag through its closing tag is
            // checksummed. When there is no closing tag the substring is empty and the checksum is
            // 0000.
            string onlyTransponderGroup = GetTransponderSubstring(UniC10_XML);
            // The bytes are taken as ISO-8859-1, so each character maps to one byte. Another
            // encoding would change the checksum for any non-ASCII text.
            byte[] bytesTransponderGroup = System.Text.Encoding.GetEncoding("iso-8859-1").GetBytes(onlyTransponderGroup);

            crc = CalculateCRC_CCITT((ushort)seed, bytesTransponderGroup);

            string modifiedString = UniC10_XML;
            int crcIndex = GetCRCIndex(modifiedString);

            // Exactly four characters after crc=" are overwritten with four uppercase hex digits,
            // so the attribute must already hold a four-character value. For example, a checksum
            // of 0x1A2F is written as "1A2F".
            modifiedString = modifiedString.Remove(crcIndex, 4).Insert(crcIndex, crc.ToString("X4"));

            UniC10_XML = modifiedString;
        }

        private static int GetCRCIndex(string Content)
        {
            // If the attribute is missing, IndexOf returns -1 and the result is 16, so the replace
            // lands at a wrong position. The attribute must directly follow "<commission " with a
            // single space.
            return Content.IndexOf("<commission " + "crc=") + "<commission ".Length + "crc=\"".Length;
        }
        private static string GetTransponderSubstring(string xml)
        {
            string result = "";
            int start_index = xml.IndexOf("<transponder");
            int end_index = xml.IndexOf("</transponder>");

            if (end_index < 0)
            {
                return result;
            }

            // The length runs through the end of the closing tag. If "<transponder" is missing,
            // start_index is -1 and Substring throws.
            int len = end_index + ("</transponder>").Length - start_index;
            result = xml.Substring(start_index, len);
            return result;
        }

        /// <summary>
        /// This method calculates the CRC-CCITT for the given array and the given seed
        /// 
        /// compute 16-Bit user defined CCITT bit by bit
        ///
        /// CRC Parameters:
        /// The seed value: seed
        /// number of serial: InputBits(8) // Length of 1 char in C#
        ///
        ///  Notation:
        /// The LSB will be reiceved first
        ///
        /// format: uint16_t seed
        /// </summary>
        private static UInt16 CalculateCRC_CCITT(UInt16 seed, byte[] InputData)
        {
            UInt16 crc_res = 0;

            // Each byte is fed least significant bit first, eight steps per byte. This shifts the
            // caller's array in place, so bytesTransponderGroup holds zeros afterwards.
            for (int x = 0; x < InputData.Length; x++)
            {
                for (int i = 0; i < 8; i++)
                {
                    crc_res = Accum_CRC(seed, InputData[x], crc_res);
                    InputData[x] = (byte)(InputData[x] >> 1);
                }
            }
           return crc_res;
        }
        /// <summary>
        /// This method calculates the result of a CRC over different Input Bytes
        /// it will calculate after the given seed (crc_res=Seed)
        /// </summary>
        private static UInt16 Accum_CRC(UInt16 seed, byte InputByte, UInt16 crc_res)
        {
            UInt16 xorMask = 0; // varible for seed modified or not
            bool bit_res;

            // The feedback bit is the XOR of the current input bit and the register's lowest bit.
            bit_res = (Convert.ToBoolean((InputByte & 0x01) ^ (crc_res & 0x0001)));

            if (bit_res == true)
            {
                xorMask = seed;
            } else {
                xorMask = 0;
            }

            // The shift must come before the XOR, otherwise the seed's top bit would be shifted
            // out.
            crc_res = (UInt16)(crc_res >> 1);                                   // shift crc
            crc_res = (UInt16)(crc_res ^ xorMask);                                // crc register XOR gate

            return crc_res;
        }
    }
}
