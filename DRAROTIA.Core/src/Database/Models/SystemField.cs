using DRAROTIA.Core.Enums;

namespace DRAROTIA.Core.Database.Models
{
    /// <summary>
    /// A system field of the reference table; systemFieldName is the enum name without "sys_".
    /// </summary>
    public class SystemField
    {
        public string systemFieldName { get; set; }
        public ESystemField systemField { get; set; }
        public string localeName { get; set; }
        public DB_DataType type { get; set; }
        public ColumnConfiguration configuration { get; set; } = new ColumnConfiguration();
    }
}
