/*
 * A credit amount with an id and activation date; BuildLicense sets only credits.
 */
using System;

namespace DRAROTIA.Core.Models
{
    public class PictureCredit
    {
        public int id { get; set; }
        public int credits { get; set; }
        public DateTime activationDate { get; set; }
    }
}
