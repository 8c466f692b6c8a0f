/*
 * Request for credits of one option under a license serial number; defaults to an empty serial and
 * DRAROTIA_Option.unic10interface.
 */
using DRAROTIA.Core.Enums;

namespace DRAROTIA.Core.Models
{
    public class IDO_CreditRequest
    {
        public string licenseSNR { get; set; }
        public DRAROTIA_Option option { get; set; }

        public IDO_CreditRequest()
        {
            licenseSNR = "";
            option = DRAROTIA_Option.unic10interface;
        }
    }
}
