/*
 * Credit usage summary with a counter, totals per credit kind and the individual CreditEntry
 * bookings; the list is created empty, so callers can add to it directly.
 */
using System.Collections.Generic;

namespace DRAROTIA.Core.Models
{
    public class CreditProtocol
    {
        public int counter { get; set; }
        public int creditsUsed { get; set; }
        public int creditsOnlinePicture { get; set; }
        public int creditsWallet { get; set; }
        public int creditsRemoveBackground { get; set; }

        public List<CreditEntry> entries { get; set; }

        public CreditProtocol()
        {
            entries = new List<CreditEntry>();
        }
    }
}
