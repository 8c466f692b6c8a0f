using DRAROTIA.Core.Database.Models;
using System.Collections.Generic;
using System;
using System.Linq;
using System.Data.Odbc;
using Oracle.ManagedDataAccess.Types;
using Oracle.ManagedDataAccess.Client;
using System.Drawing;
using System.Numerics;
using DRAROTIA.Core.Enums;
using DRAROTIA.Core.Models;
using System.Net.Http;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
#if NETFRAMEWORK
using Newtonsoft.Json.Linq;
#else
using System.Text.Json.Nodes;
#endif

namespace SydaNix
{
    public class DBBase
    {
        internal DBServiceSKY_Lib.DBConfiguration dBConfiguration;
        internal int mappingID;
        public DB_TYPE dbType;
        internal string tableName = "";
        internal string primaryKey = "";

        internal string sServiceConfigTable = "DorleLor_Config";
        internal string sCloudServiceTable = "ID_CloudService";
        internal string sysColumnImage = ESystemField.sys_picture.ToString();

        public DBBase(DBServiceSKY_Lib.DBConfiguration dBConfiguration, string tableName, string primaryKey, int mappingID) {
            this.dBConfiguration = dBConfiguration;
            this.tableName = tableName;
            this.primaryKey = primaryKey;
            this.mappingID = mappingID;
        }
        public void SetDbType(DB_TYPE type) {
            this.dbType = type;
        }
        public virtual void Connect() { }
        public virtual bool isConnected() { return false; }

        public virtual void ConnectToMasterDB(){ }
        public virtual void Disconnect() { }
        public virtual void ExecuteSQLQuery(string query) { }

        public virtual bool DatabaseExists(string dbName) {
            return false;
        }

        public virtual List<String> GetSystemDatabases() { 
            return new List<string>();
        }

        public virtual List <String> GetDatabaseTables(string databaseName) { 
            return new List<string>(); 
        }
        public virtual void CreateConfigTable() { }
        public virtual void Update_AddDeleteDate() { }
        public virtual void Update_AddOnlinePictureTable() { }

        public virtual string GetDBDataType( DB_DataType dataType) {
            if (dbType == DB_TYPE.MS_SQL)
            {
            switch (dataType)
            {
                case DB_DataType.INT_PRIMARY_KEY:
                    return "INT IDENTITY (1,1) PRIMARY KEY";
                case DB_DataType.BIGINT_PRIMARY_KEY:
                    return "BIGINT IDENTITY (1,1) PRIMARY KEY";
                case DB_DataType.INT:
                    return "INT";
                case DB_DataType.TINYINT:
                    return "TINYINT";
                case DB_DataType.BIGINT:
                    return "BIGINT";
                case DB_DataType.VARCHAR:
                    return "VARCHAR(250)";
                case DB_DataType.VARCHAR_MAX:
                    return "VARCHAR(MAX)";
                case DB_DataType.DATETIME:
                    return "DATETIME";
                case DB_DataType.BLOB:
                    return "VARBINARY(MAX)";
                case DB_DataType.NVARCHAR:
                    return "NVARCHAR(250)";
                case DB_DataType.NVARCHAR_MAX:
                    return "NVARCHAR(MAX)";
                case DB_DataType.BIT:
                    return "BIT";
                default:
                    return "";
            }
            }
            return "";
        }

        public virtual List<List<object>> Select(string selectStatement) { return new List<List<object>>(); }

        public virtual List<object> SingleSelect(string selectStatement) { return new List<object>(); }
        /// <summary>
        /// Fragt in der Datenbankversion die aktuelle Schemaversion ab
        /// </summary>
        /// <returns>Schemaversion der aktuellen Datenbank</returns>
        internal int GetDBVersion()
        {
            int version = 0;
            try
            {
                string sSQL = string.Format("SELECT {0} ", DB_ColumnNames.versionNumber)+
                string.Format("from {0}{1} ", dBConfiguration.schema, DB_Tables.IDO360_DBVersion)+
                string.Format("WHERE {0}=1;", DB_ColumnNames.versionId);

                version = (int)(Select(sSQL))[0][0];

            }catch (Exception ){
            }
            return version;
        }
        /// <summary>
        /// Abruf der Zusatzfelder im Kundenstamm
        /// </summary>
        /// <param name="customerTable">Name der Kundenstammtabelle</param>
        /// <param name="schema">Schema des Kundenstamm</param>
        /// <returns>Kundenstammfelder als Liste mit Informationen</returns>
        public virtual List<CustomerField> GetCustomerColums(string customerTable, string schema) { return new List<CustomerField>(); }
        public virtual void InsertNewCustomerEntry(ref CustomerRecord entry, string schema) { }
        public virtual void UpdateCustomerEntry(CustomerRecord customerData, string schema) { }
        public virtual void GetCustomerEntry(ref CustomerRecord customerData, string schema) { }
        public virtual void InsertProtocolEntry(ProtocolEntry entry, string insertVals = "", string insertCols = "") { }
        /// <summary>
        /// Alle verfügbaren Kartenlayouts und deren Parameter aus der Datenbank abfragen
        /// </summary>
        /// <returns>Liste von allen verfügbaren Kartenlayouts und deren Parameter</returns>
        public virtual List<IDO360_CardType> GetCardTypes() { return new List<IDO360_CardType>(); }
        public virtual void InsertCustomerReferenceData(CustomerRecord entry, PictureConfiguration pictureConfig) { }
        public virtual List<C_DBServiceConfig> GetConfigValues() { return new List<C_DBServiceConfig>(); }
        public virtual void UpdateConfigValue(C_DBServiceConfig configValue) { }

        public virtual bool TestConnection() { return false; }
        public virtual void InsertCustomerImage(string customerId, int mappingId, byte[] image, bool hasMatching = false, string columnName = "", bool isBase64 = false, string schema = "", int userid = 1) { }
        public virtual void UpdateLicense(IDOLicense license) { }
        public virtual void SetExtImage(int cloudServiceId, string img) { }

        public virtual void CreateAutoExportTable() { 
        }
        public virtual void DeleteAutoExportTable() {
        }
        public virtual bool TableExists(string tableName) { return false; }

        public virtual void InsertAutoExportValues(ExportAction action, int cardtypeId, int mappingId, string oldData, string newData) { }

        public virtual bool GetMaxCardnumber(int cardTypeId, ref CustomerRecord customerData, BigInteger from, BigInteger to) { return true; }
        public virtual bool GetGlobalMaxNumber(List<IDO360_CardType> layouts, ref CustomerRecord customerData, BigInteger from, BigInteger to) { return true; }

        public virtual void ExportToDatabase(DatabaseExportSettings databaseExportSettings, List<ExportColumn> columns, string IdentifierValue, bool CanCreateEntries) { 
        }
        public virtual void UpdatePictureNameInCustomerTable(string Id, string column, string value, string schema, string table) { 
        }


        public virtual List<string> SelectValues(List<string> colums, string customerId, bool customerTable, DBServiceSKY_Lib.ServiceConfiguration serviceConfiguration) { 
            return new List<string>();
        }
        public virtual string GetPictureNameFromCustomerTable(string customerID, PictureConfiguration config, DBServiceSKY_Lib.ServiceConfiguration serviceConfiguration){ 
            return "";
        }
        public virtual void ChangeCustomerID() { 
        }
        public virtual string GetKeyValueEntry(string value, string primaryKey, string columnName, string tableName, DBServiceSKY_Lib.ServiceConfiguration serviceConfiguration, int mappingID = 0) {
            return "";
        }
    }
}
