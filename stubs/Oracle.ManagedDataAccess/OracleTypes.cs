// Stand-in for the Oracle managed client's Oracle.ManagedDataAccess.Types namespace. The project
// imports the namespace but uses none of its types, so it holds only this placeholder.
namespace Oracle.ManagedDataAccess.Types
{
    internal static class NamespacePlaceholder
    {
    }
}
