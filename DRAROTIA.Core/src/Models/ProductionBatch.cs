/*
 * Plain data for a production batch: its coding batch, production config and commissions; no field
 * is initialized.
 */
using System.Collections.Generic;

namespace DRAROTIA.Core.Models
{
    public class ProductionBatch
    {
        public uint productionBatchId;
        public uint codingBatchId;
        public string codingBatchName;

        public ProductionConfig config;

        public List<UniC10Commission> commissions;
    }
}
