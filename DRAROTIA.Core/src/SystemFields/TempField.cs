/*
 * Temporary field definition with an id, a name, options holding its field type, and a value that
 * is internal to the assembly.
 */
namespace DRAROTIA.Core.SystemFields
{
    public class TempField
    {
        public int TempFieldId { get; set; }
        public string TempFieldName { get; set; } = string.Empty;
        public TempFieldOptions TempFieldOptions { get; set; } = new TempFieldOptions();

        internal object TempFieldValue { get; set; }
    }

    public class TempFieldOptions
    {
        public TempFieldType FieldType { get; set; }
    }
}
