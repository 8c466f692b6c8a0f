/*
 * A customer id and name with its commissions; the list starts null.
 */
using System.Collections.Generic;

namespace DRAROTIA.Core.Models
{
    public class UniC10Customer
    {
        public List<UniC10Commission> commissions;
        public uint customerID;
        public string name;
    }
}
