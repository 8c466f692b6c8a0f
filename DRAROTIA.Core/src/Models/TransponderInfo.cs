/*
 * Transponder display name, index and internal name; both names start empty.
 */
namespace DRAROTIA.Core.Models
{
    public class TransponderInfo
    {
        public string TransponderName = "";
        public int TransponderIndex;

        public string internalName = "";
    }
}
