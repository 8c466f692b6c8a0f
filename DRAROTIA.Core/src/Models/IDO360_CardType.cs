/*
 * Holds the settings of a card type: print sides, coding, magnetic encoding, reading, automatic
 * numbering within numFrom to numTo, reports, cloud image options, UID converters and coding
 * files. The constructor creates every nested object so none starts null, points cardIDColumn at
 * the text of RequiredCustomerFields.cardId, and sets both UID converter names to HEX. Temporary
 * fields are private and are exchanged only through GetTempFields and SetTempFields.
 */
using System;
using System.Collections.Generic;

using DRAROTIA.Core.Enums;
using DRAROTIA.Core.Services;
using DRAROTIA.Core.SystemFields;
using System.Numerics;

namespace DRAROTIA.Core.Models
{
    public class IDO360_CardType
    {
        internal int cardTypeId;
        internal int versionNumber;
        internal string name;
        internal string layoutFront;
        internal string layoutBack;
        internal int catId;
        public bool printFront { get; set; }
        public bool printBack { get; set; }
        public bool prePrintDialog { get; set; }
        public bool code { get; set; }
        public bool magnetEncode { get; set; }
        public bool read { get; set; }
        public bool autoNum { get; set; }
        /// <summary>
        /// BigInteger bounds let the numbering range go beyond 64-bit values.
        /// </summary>
        public BigInteger numFrom { get; set; }
        public BigInteger numTo { get; set; }
        public string autoNumCol { get; set; }
        public bool printReport { get; set; }
        public int reportId { get; set; }

        public CloudServiceOption cloudServiceOption { get; set; }

        public string cardIDColumn { get; set; }
        public UniC10CodingInformation uniC10CodingInfo { get; set; }

        public List<CodingFile> codingFiles { get; set; }
        private MagnetEncoding magnetEncoding { get; set; }

        /// <summary>
        /// String containing the display name of the UID converter option.
        /// </summary>
        public string uid1Converter { get; set; }
        /// <summary>
        /// String containing the display name of the UID converter option.
        /// </summary>
        public string uid2Converter { get; set; }

        public UIDConverterSettings converterSettings { get; set; }

        public bool useTempFields { get; set; }

        private List<TempField> tempFields = new List<TempField>();

        public IDO360_CardType()
        {
            uniC10CodingInfo = new UniC10CodingInformation();
            codingFiles = new List<CodingFile>();
            cardIDColumn = RequiredCustomerFields.cardId.ToString();
            cloudServiceOption = new CloudServiceOption();

            uid1Converter = "HEX";
            uid2Converter = "HEX";
            converterSettings = new UIDConverterSettings();
        }

        /// <summary>
        /// Returns the stored list itself, so changes the caller makes show up in this card type.
        /// </summary>
        public List<TempField> GetTempFields()
        {
            return tempFields;
        }

        /// <summary>
        /// Stores the given reference as is, without copying; passing null makes GetTempFields
        /// return null.
        /// </summary>
        public void SetTempFields(List<TempField> fields)
        {
            tempFields = fields;
        }
    }
}
