namespace DRAROTIA.Core.Database.Models
{
    /// <summary>
    /// Configuration of one column, stored as JSON per mapping; id and name come from their own
    /// columns.
    /// </summary>
    public class ColumnConfiguration
    {
        public int id { get; set; }
        public string name { get; set; }
        public string mapToColumn { get; set; }
        public bool isVisible { get; set; }
        public bool isBlocked { get; set; }
    }
}
