namespace DRAROTIA.Core.Models
{
    /// <summary>
    /// The group (role) of a user.
    /// </summary>
    public class IDO360_UserGroup
    {
    }
}
