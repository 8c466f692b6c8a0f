/*
 * Summary row of a coding batch: ids, name, card count, first and last coding time, and the
 * linked, closed and selectable flags.
 */
using System;

namespace DRAROTIA.Core.Models
{
    public class ProtocolSelection
    {
        public uint combiCardBatchID;
        public uint codingBatchID;
        public string batchName;
        public uint numOfCards;
        public DateTime firstCoding;
        public DateTime lastCoding;
        public bool IsLinked;
        public bool IsClosed;
        public bool IsSelectable;
    }
}
