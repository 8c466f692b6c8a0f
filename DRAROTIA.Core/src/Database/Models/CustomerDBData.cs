namespace DRAROTIA.Core.Database.Models
{
    /// <summary>
    /// The value of one customer column.
    /// </summary>
    public class CustomerDBData
    {
        public CustomerField column { get; set; }
        public object value { get; set; }
    }
}
