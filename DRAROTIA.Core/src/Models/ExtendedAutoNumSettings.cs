/*
 * Two flags that adjust automatic numbering, one for re-numbering and one for kiosk use.
 */
namespace DRAROTIA.Core.Models
{
    public class ExtendedAutoNumSettings
    {
        public bool ReAutoNum;
        public bool DisableAutoNumInKiosk;
    }
}
