/*
 * Plain data for one batch: its coding batch, commission ids, transponder ids, first commission
 * and customer names, and card id range text.
 */
using System.Collections.Generic;

namespace DRAROTIA.Core.Models
{
    public class BoomBatch
    {
        public uint boomBatchId;
        public uint codingBatchId;
        public string codingBatchName;
        public List<uint> commissionIds;
        public string firstCommissionName;
        public string firstCustomerName;
        public List<ushort> transponderIds;
        public string cardIDRange;
    }
}
