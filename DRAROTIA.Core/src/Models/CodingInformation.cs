/*
 * Models the coding configuration of card types. CodingFile groups CodingField entries with
 * internal CodingSettings, and CodingInformation and UniC10CodingInformation collect coding files
 * under a card id field and a maximum card id. UIDConverterSettings pairs two CustomUIDConverter
 * records. CodingField stores its value source as three flags, and the FieldSource property is the
 * way to read and set them consistently.
 */
using System.Collections.Generic;

namespace DRAROTIA.Core.Models
{
    public class CodingSettings
    {
        public List<VarDataField> varDataFields { get; set; }

        public string transponderType { get; set; }

        internal string xmlString;
        public uint CommissionVersionID { get; set; }

        public CodingSettings()
        {
            varDataFields = new List<VarDataField>();
            CommissionVersionID = 0;
            transponderType = "";
            xmlString = "";
        }



    }
    /// <summary>
    /// Class to store the uid converter settings.
    /// </summary>
    public class UIDConverterSettings
    {
        public CustomUIDConverter uid1 { get; set; }
        public CustomUIDConverter uid2 { get; set; }

        public UIDConverterSettings()
        {
            uid1 = new CustomUIDConverter();
            uid2 = new CustomUIDConverter();
        }
    }

    /// <summary>
    /// Class to store the settings for one of the custom converters (custom/salto).
    /// </summary>
    public class CustomUIDConverter
    {
        public int ConverterID { get; set; }
        public string CustomerColumn { get; set; }

        /// <summary>
        /// ConverterID stays -1 and CustomerColumn stays empty until configured.
        /// </summary>
        public CustomUIDConverter()
        {
            ConverterID = -1;
            CustomerColumn = "";
        }
    }





    public class UniC10CodingInformation
    {
        public string maxCardId = "";
        public int savedCommission;
        public List<CodingFile> commissions;
        public string batchName;
        public CodingField cardIdField;

        public int codingBatchId;

        /// <summary>
        /// Only commissions is created here; batchName, cardIdField and the other fields keep their
        /// type defaults.
        /// </summary>
        public UniC10CodingInformation()
        {
            commissions = new List<CodingFile>();
        }
    }

    public class CodingInformation
    {
        public string maxCardId = "";
        public List<CodingFile> codingFiles;
        public CodingField cardIdField;

        public CodingInformation()
        {
            codingFiles = new List<CodingFile>();
        }
    }

    public class CodingFile
    {
        internal CodingSettings codingSettings;
        public int id { get; set; }
        public string fileName { get; set; }

        public List<CodingField> codingFields { get; set; }

        /// <summary>
        /// Each coding file gets its own empty field list and its own settings object.
        /// </summary>
        public CodingFile()
        {
            codingFields = new List<CodingField>();
            codingSettings = new CodingSettings();
        }
    }

    public class CodingField
    {
        internal int id { get; set; }
        public bool useDbColumn { get; set; }
        public string areaName { get; set; }

        public string value { get; set; }

        public bool useSalto { get; set; }
        public bool useFixedValue { get; set; }

        /// <summary>
        /// Reads the flags by priority: useDbColumn wins over useSalto, and anything else reports
        /// FixedValue, so useFixedValue itself is never read. With both useDbColumn and useSalto
        /// true, the result is Database.
        /// </summary>
        public CodingFieldSource FieldSource {
            get
            {
                if (useDbColumn) return CodingFieldSource.Database;
                else if (useSalto) return CodingFieldSource.Salto;
                else return CodingFieldSource.FixedValue;
            }
            set
            {
                // Clearing all three flags first keeps at most one of them set. A value outside
                // the three handled members leaves every flag false, which the getter then reports
                // as FixedValue.
                useDbColumn = false;
                useFixedValue = false;
                useSalto = false;

                if (value == CodingFieldSource.Database)
                {
                    useDbColumn = true;
                } else if (value == CodingFieldSource.FixedValue)
                {
                    useFixedValue = true;
                } else if (value == CodingFieldSource.Salto)
                {
                    useSalto = true;
                }   
            }
        }
    }
}
