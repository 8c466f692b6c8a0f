/*
 * Pairs a ProtocolAction with the license it concerns, a comment and a user.
 */
using DRAROTIA.Core.Enums;

namespace DRAROTIA.Core.Models
{
    public class ProtocolObject
    {
        public ProtocolAction action { get; set; }
        public IDOLicense license { get; set; }
        public string comment { get; set; }
        public string user { get; set; }
    }
}
