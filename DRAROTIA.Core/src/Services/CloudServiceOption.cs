/*
 * Image background options for a cloud service, defaulting to a transparent background with white
 * as the fill color.
 */
using System.Drawing;

namespace DRAROTIA.Core.Services
{
    public class CloudServiceOption
    {
        public bool removeImageBackground { get; set; }
        public bool useTransparentBackground { get; set; }
        public bool useBackgroundColorFill { get; set; }
        public Color backgroundColor { get; set; }
        public string backgroundColorHEX { get; set; }

        public bool useBackgroundImage { get; set; }
        public string backgroundImage { get; set; }

        public CloudServiceOption()
        {
            useTransparentBackground = true;
            backgroundColor = Color.White;
            backgroundImage = "";
            // The hex string drops the alpha byte and is computed only here. For White, 0xFFFFFFFF
            // & 0x00FFFFFF gives FFFFFF, so the result is "#FFFFFF"; later changes to
            // backgroundColor do not update it.
            backgroundColorHEX = "#" + (backgroundColor.ToArgb() & 0x00FFFFFF).ToString("X6");
    }
    }
}
