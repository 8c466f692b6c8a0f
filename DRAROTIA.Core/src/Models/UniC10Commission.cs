/*
 * Plain data for a commission: customer, state, link, version, transponder type, laser layouts and
 * activity per side, and second-encoder flags. No field has a default, so the string fields start
 * null.
 */
using DRAROTIA.Core.Enums;

namespace DRAROTIA.Core.Models
{
    public class UniC10Commission
    {
        public uint commissionID;
        public string name;
        public uint customerID;
        public string customerName;
        public uint commissionState;
        public string commissionLink;
        public CommissionVersion commissionVersion;
        public string transType;
        public string LaserLayoutFront;
        public string LaserLayoutBack;
        public bool active_laser_F;
        public bool active_laser_B;

        public bool useEncoder2;
        public bool codeAtStation2;

        //added for access: first transponder, since Encode2 does not exist here
        public uint transponderID;
    }
}
