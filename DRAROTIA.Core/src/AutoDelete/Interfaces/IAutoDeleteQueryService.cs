using System.Collections.Generic;
using DRAROTIA.Core.AutoDelete.Models;
using DRAROTIA.Core.Database.Interfaces;
using DRAROTIA.Core.Models;

namespace DRAROTIA.Core.AutoDelete.Interfaces
{
    /// <summary>
    /// Determines the IDs of the records affected by an auto-delete rule.
    /// </summary>
    public interface IAutoDeleteQueryService
    {
        /// <summary>
        /// IDs are returned as strings so that both numeric and text primary keys can be carried.
        /// </summary>
        IEnumerable<string> GetAffectedIds(AutoDeleteRule rule, SystemConfiguration systemConfig, IDbProvider systemDb, IDbProvider customerDb);
    }
}
