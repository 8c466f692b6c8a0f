using DRAROTIA.Core.Enums;

namespace DRAROTIA.Core.Database.Models
{
    /// <summary>
    /// Connection data of one database; schema carries its trailing dot (e.g. "dbo.").
    /// </summary>
    public class DatabaseConfiguration
    {
        public DB_TYPE dbType { get; set; }
        public string server { get; set; }
        public string port { get; set; }
        public string databaseName { get; set; }
        public string dbUserName { get; set; }
        public string dbUserPassword { get; set; }
        public bool useWindowsAuth { get; set; }
        public bool useEncryptedConnection { get; set; }
        public string schema { get; set; }
    }
}
