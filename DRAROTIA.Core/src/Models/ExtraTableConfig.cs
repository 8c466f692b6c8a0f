namespace DRAROTIA.Core.Models
{
    public class ExtraTableConfig
    {
        public bool isBcom { get; set; }
        /// <summary>
        /// Schema name of the column. Default dbo
        /// </summary>
        public string schemaName { get; set; }

        public bool isDexicon { get; set; }

        /// <summary>
        /// When no schema is given, "dbo" is used.
        /// </summary>
        public ExtraTableConfig()
        {
            schemaName = "dbo";
        }
    }
}
