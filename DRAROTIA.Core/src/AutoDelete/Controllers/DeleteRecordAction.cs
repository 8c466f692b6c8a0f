/*
 * Deletes the affected records from the reference table and, when a customer database is present,
 * from the customer table. The records are loaded first so that protocol and export get the data
 * as it was. The order is fixed: load fields, configurations, card types and users; load and map
 * the records; delete from both tables; then write protocol entries and export rows marked DELETE.
 */
using DRAROTIA.Core.AutoDelete.Interfaces;
using DRAROTIA.Core.AutoDelete.Models;
using DRAROTIA.Core.Database.Controllers;
using DRAROTIA.Core.Enums;
using DRAROTIA.Core.Database.Models;
using DRAROTIA.Core.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DRAROTIA.Core.AutoDelete.Controllers
{
    public class DeleteRecordAction : IDeleteAction
    {
        public string DisplayName => "Datensatz löschen";
        public DeleteActionType ActionType => DeleteActionType.DeleteRecord;

        public void Execute(DeleteActionContext context)
        {
            if (context == null) throw new ArgumentNullException(nameof(context));
            if (context.Ids == null) throw new ArgumentNullException(nameof(context.Ids));

            List<SystemField> systemFields = SystemFieldUtility.GetAllSystemFields();
            // Reads the customer field definitions, so a customer database is needed from here on,
            // even though the customer-table delete is guarded later.
            List<CustomerField> customerFields = context.CustomerDb.GetCustomerFields(context.SystemConfig.customerTable);
            List<ColumnConfiguration> columnConfigs = ColumnConfigurationLoader.LoadColumnConfigurations(context.SystemConfig.activeTableID, context.SystemDb);
            List<IDO360_CardType> cardTypes = CardTypeLoader.LoadCardTypes(context.SystemDb);
            List<IDO360_User> users = UserLoader.LoadUsers(context.SystemDb, "dbo");

            string deleteActionUserName = users.FirstOrDefault(u => u.userId == context.DeleteActionUserId)?.userName;

            SystemFieldUtility.AssignConfigurations(systemFields, columnConfigs);
            CustomerFieldUtility.AssignConfigurations(customerFields, columnConfigs);

            SystemField imageField = SystemFieldUtility.GetByEnum(systemFields, ESystemField.sys_picture);
            SystemField updateDateField = SystemFieldUtility.GetByEnum(systemFields, ESystemField.sys_updatedDate);
            SystemField updateUserField = SystemFieldUtility.GetByEnum(systemFields, ESystemField.sys_updatedByUser);

            // Records laden BEVOR sie gelöscht werden — damit in Protokoll und Export
            // die echten ursprünglichen Daten stehen
            List<CustomerRecord> oldRecords = CustomerRecordLoader.LoadBulk(
                context.Ids.ToList(),
                context.SystemConfig,
                context.SystemDb,
                context.CustomerDb,
                systemFields,
                customerFields);
            FieldMappingUtility.MapCustomerValuesToSystemBulk(oldRecords, cardTypes, users);

            // Reference rows are deleted first. If this throws, the customer table stays untouched
            // and no protocol or export entry is written.
            DeleteFromSystemTable(context);

            if (context.CustomerDb != null)
                DeleteFromCustomerTable(context);

            ProtocolService.InsertProtocolEntriesBulk(oldRecords, context.SystemDb, context.SystemConfig,
                cardTypes, context.DeleteActionUserId, UserAction.AUTODELETE_RECORD);

            // No old-record list is passed, so each export row carries the loaded data as new data
            // and "[]" as old data.
            AutoExportService.InsertAutoExportEntriesBulk(oldRecords, DRAROTIA.Core.Models.ExportAction.DELETE, context.SystemDb);
        }

        private void DeleteFromSystemTable(DeleteActionContext context)
        {
            try
            {
                using (var conn = context.SystemDb.CreateConnection())
                {
                    conn.Open();
                    using (var cmd = conn.CreateCommand())
                    {
                        // Ids are quoted with single quotes doubled, as in
                        // ClearImageAction.BuildIdList. With no ids the list is '' and only an
                        // empty key matches.
                        cmd.CommandText = $@"
                            DELETE FROM {DB_Tables.IDO360_CustomerTableReference}
                            WHERE customerID IN ('{string.Join("','", context.Ids.Select(id => id?.Replace("'", "''")))}')
                            AND mappingID = {context.SystemConfig.activeTableID}";

                        cmd.ExecuteNonQuery();
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        private void DeleteFromCustomerTable(DeleteActionContext context)
        {
            try
            {
                using (var conn = context.CustomerDb.CreateConnection())
                {
                    conn.Open();
                    using (var cmd = conn.CreateCommand())
                    {
                        // Rows are matched by the configured primary key column alone, with no
                        // mapping filter.
                        cmd.CommandText = $@"
                            DELETE FROM {context.SystemConfig.customerTable}
                            WHERE {context.SystemConfig.customerPrimaryKey} IN ('{string.Join("','", context.Ids.Select(id => id?.Replace("'", "''")))}')";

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
