/*
 * Dropdown modes; with no converter attached, Json.NET writes them as numbers 0–2.
 */
using DRAROTIA.Core.Enums;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace DRAROTIA.Core.Database.Models
{
    public enum DropdownMode
    {
        DISABLED,
        CUSTOM,
        DBVALUES
    }
}
