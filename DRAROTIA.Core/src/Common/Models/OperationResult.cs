/*
 * Carries the outcome of an operation: a success flag, a message, and error and warning lists that
 * start empty.
 */
using System.Collections.Generic;

namespace DRAROTIA.Core.Common.Models
{
    public class OperationResult
    {
        public bool Success { get; set; }
        public string Message { get; set; }
        public List<string> Errors { get; set; } = new List<string>();
        public List<string> Warnings { get; set; } = new List<string>();
    }
}
