
/*
 * User record with userID, logname, roleID and storedPw.
 */
namespace DRAROTIA.Core.Models
{
    public class UniC10User
    {
        public ushort userID;
        public string logname;
        public ushort roleID;
        public string storedPw;
    }
}
