/*
 * Enum of three constants valued by declaration order, settingsId 0 to savedDataColumns 2.
 */
namespace SydaNix
{
    public enum UserSettingsColumns
    {
        settingsId,
        userId,
        savedDataColumns
    }
}
