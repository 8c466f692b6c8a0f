namespace DRAROTIA.Core.Database.Models
{
    /// <summary>
    /// The value of one system field, with the text shown for it.
    /// </summary>
    public class SystemDBData
    {
        public SystemField column { get; set; }
        public object value { get; set; }
        public string displayValue { get; set; }
    }
}
