/*
 * Exported protocol row: a card group id with a separate presence flag, input value, card UID,
 * numeric coding result, creation time and chip details.
 */
using System;
using System.Numerics;

namespace DRAROTIA.Core.Models
{
    public class ProtocolExport
    {
        public bool hasCardGroupID;
        public BigInteger cardGroupID;
        public string inputValue;
        public string cardUID;
        public uint codingResult;
        public DateTime createdDate;
        public string chipType;
        public string chipVersion;
    }
}
