namespace DRAROTIA.Core.Database.Models
{
    /// <summary>
    /// One column of a protocol row's data JSON.
    /// </summary>
    public class ProtocolData
    {
        public string columnName { get; set; }
        public string columnValue { get; set; }
    }
}
