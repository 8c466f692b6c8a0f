/*
 * One license option and whether it is active, as filled in by IDOLicense.BuildLicense.
 */
using DRAROTIA.Core.Enums;

namespace DRAROTIA.Core.Models
{
    public class LicenseOption
    {
        public DRAROTIA_Option option { get; set; }
        public bool isActive { get; set; }
    }
}
