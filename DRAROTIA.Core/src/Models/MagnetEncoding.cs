
/*
 * Text for three magnetic stripe tracks, each starting empty rather than null.
 */
namespace DRAROTIA.Core.Models
{
    public class MagnetEncoding
    {
        public string track1 = "";
        public string track2 = "";
        public string track3 = "";
    }
}
