/*
 * Maps a rule's action type to the action object that carries it out, and lists the actions for
 * display. Create returns a new ClearImageAction or DeleteRecordAction and throws
 * NotSupportedException for any other type. GetAvailable builds fresh instances of both.
 */
using DRAROTIA.Core.AutoDelete.Interfaces;
using DRAROTIA.Core.AutoDelete.Models;
using System;

namespace DRAROTIA.Core.AutoDelete.Controllers
{
    public static class DeleteActionFactory
    {
        public static IDeleteAction Create(AutoDeleteRule rule)
        {
            if (rule == null) throw new ArgumentNullException(nameof(rule));

            switch (rule.ActionType)
            {
                case DeleteActionType.ClearImage:
                    return new ClearImageAction();
                case DeleteActionType.DeleteRecord:
                    return new DeleteRecordAction();
                default:
                    throw new NotSupportedException($"ActionType '{rule.ActionType}' wird nicht unterstützt.");
            }
        }

        public static IDeleteAction[] GetAvailable()
        {
            return new IDeleteAction[]
            {
                new ClearImageAction(),
                new DeleteRecordAction()
            };
        }
    }
}
