namespace DRAROTIA.Core.Models
{
    /// <summary>
    /// A user of the system database; pw holds the decrypted password.
    /// </summary>
    public class IDO360_User
    {
        public int userId { get; set; }
        public string userName { get; set; }
        public string pw { get; set; }
        public int roleId { get; set; }
        public bool blocked { get; set; }
        public bool uidLoginActive { get; set; }
        public string uidLoginVal { get; set; }
        public string displayedName { get; set; }
        public bool active { get; set; }
        public IDO360_UserGroup userRole { get; set; }
    }
}
