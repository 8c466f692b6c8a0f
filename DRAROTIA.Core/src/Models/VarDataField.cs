
/*
 * One variable data area: its name, input type, maximum value and input text.
 */
namespace DRAROTIA.Core.Models
{
    public class VarDataField
    {
        public string areaName { get; set; }
        public VarDataInputType inputType { get; set; }
        public string maxValue { get; set; }
        public string input { get; set; }
    }
}
