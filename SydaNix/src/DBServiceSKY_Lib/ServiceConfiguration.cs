using DRAROTIA.Core.Database.Models;
using DRAROTIA.Core.Models;

namespace DBServiceSKY_Lib
{
    /// <summary>
    /// Connection data of one database of the service.
    /// </summary>
    public class DBConfiguration : DatabaseConfiguration
    {
    }

    /// <summary>
    /// The service's settings: the system and customer databases and the customer table mapping.
    /// </summary>
    public class ServiceConfiguration
    {
        public DBConfiguration systemDatabase { get; set; } = new DBConfiguration();
        public DBConfiguration customerDatabase { get; set; } = new DBConfiguration();
        public string customerTableName { get; set; }
        public string customerPrimaryKey { get; set; }
        public int mappingID { get; set; }
        public bool isCustomerReadOnly { get; set; }
        public ExtraTableConfig extraTableConfig { get; set; } = new ExtraTableConfig();
    }
}
