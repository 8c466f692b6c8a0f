using System.Drawing;

namespace SyvoRa.Properties
{
    /// <summary>
    /// The program's two icons (help and search). The original images are not part of the
    /// sources, so each is a blank bitmap of its size.
    /// </summary>
    internal static class Resources
    {
        internal static Bitmap live_help_24dp_000000_FILL0_wght400_GRAD0_opsz24
        {
            get { return new Bitmap(24, 24); }
        }

        internal static Bitmap search_FILL0_wght400_GRAD0_opsz48
        {
            get { return new Bitmap(48, 48); }
        }
    }
}
