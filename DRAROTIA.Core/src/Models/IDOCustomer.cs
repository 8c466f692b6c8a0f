
/*
 * Plain data for a customer: database id, name and customer number.
 */
namespace DRAROTIA.Core.Models
{
    public class IDOCustomer
    {
        public int id { get; set; }
        public string customerName { get; set; }
        public int customerNumber { get; set; }
    }
}
