
/*
 * Pairs a record id with an enum's numeric value and its text form.
 */
namespace DRAROTIA.Core.Models
{
    public class IDO_SOption
    {
        public int id { get; set; }

        public int enumVal { get; set; }

        public string enumStr { get; set; }
    }
}
