/*
 * Kinds of auto-delete action, written to JSON by member name, not number.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace DRAROTIA.Core.AutoDelete.Models
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum DeleteActionType
    {
        ClearImage,
        DeleteRecord
    }
}
