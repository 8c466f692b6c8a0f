/*
 * Enum of three named constants, valued by position: columnConfigId 0, columnJSON 2.
 */
namespace SydaNix
{
    public enum TableColumnConfiguration
    {
        columnConfigId,
        columnName,
        columnJSON
    }
}
