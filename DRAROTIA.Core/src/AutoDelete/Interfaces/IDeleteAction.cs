/*
 * One auto-delete step: a label, its kind, and execution against a context.
 */
using DRAROTIA.Core.AutoDelete.Models;

namespace DRAROTIA.Core.AutoDelete.Interfaces
{
    public interface IDeleteAction
    {
        string DisplayName { get; }
        DeleteActionType ActionType { get; }
        void Execute(DeleteActionContext context);
    }
}
