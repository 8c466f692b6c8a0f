/*
 * Enum of five named constants, valued by position: filterID 0 through filterJSON 4.
 */
namespace SydaNix
{
    public enum SavedFilterColumns
    {
     filterID,
     filterName,
     userID,
    isActive,
    filterJSON
    }
}
