/*
 * Writes change events for customer records into the auto-export table of the system database: one
 * row per record with the event kind, card type, mapping and the record's columns as JSON before
 * and after. Both entry points return without doing anything when that table does not exist.
 * BuildExportColumns flattens each record into name/value pairs, Json.NET serialises them, and
 * ExecuteInsert inserts the row on a fresh connection with parameterised values.
 */
using DRAROTIA.Core.Database.Interfaces;
using DRAROTIA.Core.Database.Models;
using DRAROTIA.Core.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.ExceptionServices;

namespace DRAROTIA.Core.AutoDelete.Controllers
{
    public static class AutoExportService
    {
        public static void InsertAutoExportEntry(
            CustomerRecord dataNew,
            ExportAction action,
            IDbProvider systemDb,
            CustomerRecord dataOld = null)
        {
            // A null record is ignored. systemDb is not checked and is used right away.
            if (dataNew == null) return;
            if (!systemDb.TableExists(AutoExportLibrary.autoExportTable)) return;

            List<ExportColumn> exportColumns = BuildExportColumns(dataNew);
            // Without an old record the old data is an empty list, which serialises to "[]".
            List<ExportColumn> exportOldColumns = dataOld != null
          ? BuildExportColumns(dataOld)
          : new List<ExportColumn>();

            string newDataJSON = JsonConvert.SerializeObject(exportColumns);
            string oldDataJSON = JsonConvert.SerializeObject(exportOldColumns);

            ExecuteInsert(systemDb, action, dataNew.cardtype, dataNew.mappingID, oldDataJSON, newDataJSON);
        }

        public static void InsertAutoExportEntriesBulk(
            List<CustomerRecord> newRecords,
            ExportAction action,
            IDbProvider systemDb,
            List<CustomerRecord> oldRecords = null)
        {
            if (newRecords == null || newRecords.Count == 0) return;
            if (!systemDb.TableExists(AutoExportLibrary.autoExportTable)) return;

            // Old records are matched to new ones by primaryKeyValue. ToDictionary throws on two
            // old records with the same key, and this happens before any insert.
            var oldLookup = oldRecords?.ToDictionary(r => r.primaryKeyValue) ?? new Dictionary<string, CustomerRecord>();

            ExceptionDispatchInfo failure = null;
            foreach (CustomerRecord dataNew in newRecords)
            {
                // One bad record does not stop the others; the first failure is rethrown once
                // all records have been tried.
                try
                {
                    // A new record with no matching old record gets an empty old-data list.
                    oldLookup.TryGetValue(dataNew.primaryKeyValue, out CustomerRecord dataOld);

                    List<ExportColumn> exportNewColumns = BuildExportColumns(dataNew);
                    List<ExportColumn> exportOldColumns = dataOld != null
                        ? BuildExportColumns(dataOld)
                        : new List<ExportColumn>();

                    string newDataJSON = JsonConvert.SerializeObject(exportNewColumns);
                    string oldDataJSON = JsonConvert.SerializeObject(exportOldColumns);

                    ExecuteInsert(systemDb, action, dataNew.cardtype, dataNew.mappingID, oldDataJSON, newDataJSON);
                }
                catch (Exception ex)
                {
                    // Only the first exception is kept. ExceptionDispatchInfo keeps its original
                    // stack trace when it is rethrown after the loop.
                    failure = failure ?? ExceptionDispatchInfo.Capture(ex);
                }
            }
            failure?.Throw();
        }

        /// <summary>
        /// Customer columns come first, named by their column name, followed by system fields named
        /// by the systemField enum's ToString. A record with both lists null yields an empty list.
        /// </summary>
        private static List<ExportColumn> BuildExportColumns(CustomerRecord record)
        {
            var list = new List<ExportColumn>();

            if (record.customerDataList != null)
            {
                foreach (CustomerDBData cell in record.customerDataList)
                {
                    list.Add(new ExportColumn
                    {
                        columnName = cell.column.name,
                        value = cell.value
                    });
                }
            }

            if (record.systemDataList != null)
            {
                foreach (SystemDBData sysCell in record.systemDataList)
                {
                    list.Add(new ExportColumn
                    {
                        columnName = sysCell.column.systemField.ToString(),
                        value = sysCell.value
                    });
                }
            }

            return list;
        }

        private static void ExecuteInsert(IDbProvider systemDb, ExportAction action, int cardtypeId, int mappingId, string oldData, string newData)
        {
            try
            {
                using (var conn = systemDb.CreateConnection())
                {
                    conn.Open();
                    using (var cmd = conn.CreateCommand())
                    {
                        // Table and column names are built into the text, while all five values go
                        // in as provider-formatted parameters. Their names must match the
                        // CreateParameter calls below, and the schema string is prefixed directly
                        // to the table name.
                        cmd.CommandText = $@"
                            INSERT INTO {systemDb.Config.schema}{AutoExportLibrary.autoExportTable}
                            ({AutoExportTable.exportEvent},
                             {AutoExportTable.cardtypeID},
                             {AutoExportTable.mappingID},
                             {AutoExportTable.oldDataJSON},
                             {AutoExportTable.newDataJSON})
                            VALUES
                            ({systemDb.FormatParameter("action")},
                             {systemDb.FormatParameter("cardtypeId")},
                             {systemDb.FormatParameter("mappingId")},
                             {systemDb.FormatParameter("oldData")},
                             {systemDb.FormatParameter("newData")})";

                        // The export action is stored as its integer enum value.
                        cmd.Parameters.Add(systemDb.CreateParameter("action", (int)action));
                        cmd.Parameters.Add(systemDb.CreateParameter("cardtypeId", cardtypeId));
                        cmd.Parameters.Add(systemDb.CreateParameter("mappingId", mappingId));
                        cmd.Parameters.Add(systemDb.CreateParameter("oldData", oldData));
                        cmd.Parameters.Add(systemDb.CreateParameter("newData", newData));

                        cmd.ExecuteNonQuery();
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }
    }
}
