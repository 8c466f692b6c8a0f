
/*
 * Plain data for a card category: numeric id, name and description.
 */
namespace DRAROTIA.Core.Models
{
    public class IDO360_CardCategory
    {
        public int id;
        public string name;
        public string description;
    }
}
