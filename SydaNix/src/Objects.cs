/*
 * Plain data classes for configuration rows, import and export settings, wallet and picture-mail
 * options, client locks and per-user column order, with defaults set in initializers or
 * constructors. FunctionsWrapper fills several of them through Newtonsoft, which runs the default
 * constructor first, so these defaults apply to any member the stored JSON leaves out and to the
 * fallback objects used when parsing fails. DatabaseExportSettings is the only class with logic
 * beyond defaults, deriving on-update information from its ExportFields list.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using static System.Net.Mime.MediaTypeNames;

namespace SydaNix
{
    /// <summary>
    /// Fields start at 0, false or empty strings, and requestType at ExtImg, so a new instance has
    /// no null strings.
    /// </summary>
    public class ExternalImageRequest
    {
        public int id = 0;
        public bool receivedFromCloudService = false;
        public int cloudServiceId;
        public string customerId = "";
        public string imgObj = "";
        public string sigObj = "";

        public RequestType requestType = RequestType.ExtImg;
    }

    /// <summary>
    /// A tagged configuration row; the FunctionsWrapper getters parse value as JSON into the
    /// matching settings type.
    /// </summary>
    public class C_DBServiceConfig
    {
        public int id = 0;
        public string tag = "";
        public string value = "";
    }


    /// <summary>
    /// A new instance has userName admin with userId 1, useFeature on and a non-null
    /// serverConfiguration.
    /// </summary>
    public class OnlinePictureConfiguration
    {

        public int linkValidDays = 0;
        public string token = "";

        public string mailSubject = "";
        public string mailFrom = "";
        public string mailBody = "";
        public string mailColumn = "";
        public string testMailAddr = "";

        public string userName = "admin";
        public int userId = 1;

        public bool useFeature = true;

        public MailServerConfiguration serverConfiguration = new MailServerConfiguration();

    }

    public class MailServerConfiguration
    {
        public bool useCustomerMailServer = false;
        public string server = "";
        /// <summary>
        /// The port is stored as text and defaults to 465.
        /// </summary>
        public string port = "465";
        public string user = "";
        public string password = "";

        public string fromDomain = "mailservice.example";
        public string fromName = "ID.Service";
    }

    public class WalletConfiguration
    {
        public string token = "";
        public string mailSubject = "";
        public string mailFrom = "";
        public string mailBody = "";
        public string mailColumn = "";
        public string testMailAddr = "";

        /// <summary>
        /// The constructor creates all four info fields with index 1 to 4, so none are null on an
        /// instance built through it.
        /// </summary>
        public WalletInfoField infoField1;
        public WalletInfoField infoField2;
        public WalletInfoField infoField3;
        public WalletInfoField infoField4;

        public string walletName = "";

        public Color labelColor = Color.DarkBlue;
        public Color textColor = Color.Black;
        public Color backgroundColor = Color.WhiteSmoke;

        public string logoBase64 = "";

        public string backText = "";

        public bool useFeature = true;

        public int defaultValidInYears = 1;

        public WalletConfiguration()
        {
            infoField1 = new WalletInfoField();
            infoField1.index = 1;
            infoField2 = new WalletInfoField();
            infoField2.index = 2;
            infoField3 = new WalletInfoField();
            infoField3.index = 3;
            infoField4 = new WalletInfoField();
            infoField4.index = 4;
        }

    }

    public class WalletInfoField
    {
        /// <summary>
        /// Stays 0 until assigned; WalletConfiguration sets 1 to 4.
        /// </summary>
        public int index = 0;
        public bool isVisible = false;
        public string valueText = "";
        public string Alias = "";

    }

    public class ImportSettings
    {
        /// <summary>
        /// Starts empty; GetImportSettings adds five default entries when the stored JSON yields
        /// null.
        /// </summary>
        public List<Import> imports { get; set; }

        public ImportSettings()
        {
            this.imports = new List<Import>();
        }
    }

    public class DBFileField
    {
        public string dbFieldName { get; set; }
        public string fileField { get; set; }

        public DBFileField()
        {
            dbFieldName = "";
            fileField  = "";
        }
    }
    public class Import
    {
        public bool active { get; set; }
        public ImportInterval importInterval { get; set; }
        public int intervalMinutes { get; set; }

        public bool useIntervalTimerange { get; set; }
        public string intervalFrom { get; set; }
        public string intervalTo { get; set; }
        public string timeStamp { get; set; }
        public DRAROTIA.Core.Models.IDO360_User user { get; set; }
        public string importFile { get; set; }
        public bool deleteAfterImport { get; set; }
        public bool firstLineHeader { get; set; }
        public string separator { get; set; }
        public int fileEncoder { get; set; }
        public bool archiveAfterImport { get; set; }
        public string archiveFileName { get; set; }
        public string keyValueColumn { get; set; }
        public int defaultCardtype { get; set; }
        public List<DBFileField> dBFileFields { get; set; }

        public string imageDir { get; set; }
        public string imageFormatEnding { get; set; }

        public bool useImageFormatHelper { get; set; }
        public string datetimeFormat { get; set; }


        /// <summary>
        /// Defaults: ';' separator, dd.MM.yyyy date format, interval Unknown with one minute, 00:00
        /// for timeStamp and both range ends, and no user; bool and int members not set here start
        /// at false and 0.
        /// </summary>
        public Import()
        {
            this.importFile = "";
            this.separator = ";";
            this.archiveFileName = "";
            this.keyValueColumn = "";
            this.datetimeFormat = "dd.MM.yyyy";
            this.dBFileFields = new List<DBFileField>();
            this.importInterval = ImportInterval.Unknown;
            this.timeStamp = "00:00";
            this.intervalMinutes = 1;
            this.useIntervalTimerange = false;
            this.intervalFrom = "00:00";
            this.intervalTo = "00:00";
            this.user = null;
        }
    }

    public class ExportSettings
    {
        public bool active { get; set; }
        public bool addHeader { get; set; }
        public int textFormat { get; set; }
        public string exportFileName { get; set; }
        public bool onInsert { get; set; }
        public bool onUpdate { get; set; }
        public bool onDelete { get; set; }
        public List<string> onUpdateFields { get; set; }
        public List<string> exportFields { get; set; }
        public List<int> cardtypes { get; set; }
        public string separator { get; set; }

        public bool exportImage { get; set; }
        public string exportImgDir { get; set; }
        public string exportImgName { get; set; }
        public string imgFormat { get; set; }

        /// <summary>
        /// exportImgDir and exportImgName are both set to empty by one chained assignment;
        /// textFormat and the flags stay at 0 and false, and exportFileName stays null.
        /// </summary>
        public ExportSettings()
        {
            onUpdateFields = new List<string>();
            cardtypes = new List<int>();
            exportFields = new List<string>();
            separator = ";";
            exportImgDir = exportImgName = "";
            imgFormat = ".jpeg";

        }
    }

    public class DatabaseExportSettings
    {
        public bool Active { get; set; }
        public bool OnInsert { get; set; }
        public bool OnUpdate { get; set; }
        public bool OnDelete { get; set; }
        /// <summary>
        /// The initializers turn on the customer server connection and entry creation and give
        /// empty strings, empty lists and a new DBConfiguration, so a fresh instance has no null
        /// members.
        /// </summary>
        public bool UseCustomerServerConnection { get; set; } = true;
        public string CustomerIdentifier { get; set; } = "";
        public DBServiceSKY_Lib.DBConfiguration ExportConnection { get; set; } = new DBServiceSKY_Lib.DBConfiguration();
        public string ExportTable { get; set; } = "";
        public string ExportIdentifier { get; set; } = "";
        public List<int> Cardtypes { get; set; } = new List<int>();
        public List<ExportField> ExportFields { get; set; } = new List<ExportField>();
        public bool CanCreateEntries { get; set; } = true;

        /// <summary>
        /// Returns true at the first ExportField flagged IsOnUpdateField; an empty ExportFields
        /// list gives false.
        /// </summary>
        public bool HasOnUpdateFields()
        {
            bool ret = false;

            foreach (ExportField ef in ExportFields)
            {
                if (ef.IsOnUpdateField)
                    return true;
            }
            return ret;
        }

        /// <summary>
        /// Collects FieldName from each flagged field in list order, duplicates included, e.g.
        /// flags on A and C among A, B, C give [A, C].
        /// </summary>
        public List<string> GetOnUpdateFieldNames()
        {
            List<string> ret = new List<string>();

            foreach (ExportField ef in ExportFields)
            {
                if (ef.IsOnUpdateField)
                    ret.Add(ef.FieldName);
            }
            return ret;
        }

    }

    public class ExportField
    {

        public bool IsOnUpdateField { get; set; }

        public bool ExportFieldValue { get; set; }
        public int MinLength { get; set; }
        public string FieldName { get; set; } = "";
        public string ExportDBFieldName { get; set; } = "";
        public string FillerCharacter { get; set; } = "";

    }

    public class ExtraTableConfig
    {
        public bool isBcom { get; set; } = false;
        public string schemaName { get; set; } = "dbo";
    }

    public class ClientLock
    {
        public int clientLockID;
        public string physAddr;
        public DateTime lockTimestamp;

        public ClientLock()
        {
            this.clientLockID = 0;
            this.physAddr = "";
            // new DateTime() is DateTime.MinValue, which stays until a timestamp is set.
            this.lockTimestamp = new DateTime();
        }
    }

    public class UserCustomSettings
    {
        public int userId;
        public List<ColumnOrder> savedOrder;

        public UserCustomSettings()
        {
            // savedOrder starts as an empty list, and userId stays 0 until set.
            this.savedOrder = new List<ColumnOrder>();
        }
    }

    public class ColumnOrder
    {
        public string columnName;
        public int displayedIndex;
    }

    public class PreDefColVal
    {
        public int id;
        public string customerColumn;
        public string value;
    }
}
