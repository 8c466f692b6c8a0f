/*
 * Records one credit booking: the option it was for, its date, and an option name that starts
 * empty.
 */
using DRAROTIA.Core.Enums;
using System;

namespace DRAROTIA.Core.Models
{
    public class CreditEntry
    {
        public DRAROTIA_Option option { get; set; }
        public DateTime creditDate { get; set; }
        public string optionName { get; set; }

        public CreditEntry()
        {
            optionName = "";
        }
    }
}
