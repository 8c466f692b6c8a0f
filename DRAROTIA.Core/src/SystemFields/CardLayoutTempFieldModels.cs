/*
 * Holds a TempFieldType enum, with Text at 0 as its default, and string constants naming two
 * tables and their columns. TempFieldColumns.Id and TempFieldCardLayoutColumns.TempFieldId hold
 * the same string.
 */
namespace DRAROTIA.Core.SystemFields
{
    public enum TempFieldType
    {
        Text,
        Number,
        Date,
        Boolean,  //checkboxes
        Image,
    }

    public static class TempFieldTables
    {
        public const string TempField = "IDO_TempField";
        public const string TempFieldLayout = "IDO_TempFieldLayout";
    }

    public static class TempFieldColumns
    {
        public const string Id = "TempFieldId";
        public const string Name = "TempFieldName";
        public const string Options = "TempFieldOptions";
    }

    public static class TempFieldCardLayoutColumns
    {
        public const string Id = "TempFieldCardLayoutID";
        /// <summary>
        /// Same column name string as TempFieldColumns.Id, so queries joining the two tables name
        /// it identically.
        /// </summary>
        public const string TempFieldId = "TempFieldId";
        public const string CardLayoutId = "CardLayoutId";
    }
}
