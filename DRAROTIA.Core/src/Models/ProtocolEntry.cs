/*
 * Log entry for a license action with timestamp, comment and user, carrying the full IDOLicense it
 * refers to.
 */
using System;

namespace DRAROTIA.Core.Models
{
    public class LicenseProtocolEntry
    {
        public int id { get; set; }
        public string action { get; set; }
        public DateTime logTimestamp { get; set; }
        public IDOLicense license { get; set; }
        public string comment { get; set; }
        public string user { get; set; }
    }
}
