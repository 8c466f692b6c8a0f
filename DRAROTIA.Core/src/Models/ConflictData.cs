/*
 * Holds groups of conflicting protocol export records and an index into them.
 */
using System.Collections.Generic;


namespace DRAROTIA.Core.Models
{
    public class ConflictData
    {
        public List<List<ProtocolExport>> conflictingRecords;
        public int conflictingIndex;
    }
}
