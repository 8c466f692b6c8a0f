/*
 * Plain data for a sheet within a batch and its cards, each card with a position, id, UID and
 * result flag; the lists are not initialized.
 */
using System.Collections.Generic;

namespace DRAROTIA.Core.Models
{
    public class BoomSheet
    {
        public uint boomSheetId;
        public uint boomBatchId;
        public uint visibleSheetId;

        public List<BoomSheetCard> boomSheetCards;
    }

    public class BoomSheetCard
    {
        public uint boomSheetCardId;
        public uint pos;
        public ulong cardID;
        public string cardIDNumber;
        public string cardUID;
        public bool cardResult;
    }
}
