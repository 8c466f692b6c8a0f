using DRAROTIA.Core.Enums;

namespace DRAROTIA.Core.Database.Models
{
    /// <summary>
    /// A column of the customer table with its type and its column configuration.
    /// </summary>
    public class CustomerField
    {
        public string name { get; set; }
        public DB_DataType type { get; set; }
        public string maxLen { get; set; }
        public string unknownType { get; set; }
        public ColumnConfiguration configuration { get; set; } = new ColumnConfiguration();
    }
}
