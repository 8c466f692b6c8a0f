/*
 * Removes the picture of each affected record and stamps it as updated by the auto-delete user,
 * then logs and exports the change. Execute loads field definitions, column configurations, card
 * types and users, then loads the affected records and takes a snapshot of them. It clears the
 * picture and sets the update date and user in the reference table, and repeats these changes in
 * the mapped customer columns where a mapping exists. The in-memory records are changed the same
 * way, and protocol entries and export rows are written with the snapshot as the old data.
 */
using DRAROTIA.Core.AutoDelete.Interfaces;
using DRAROTIA.Core.AutoDelete.Models;
using DRAROTIA.Core.Database.Controllers;
using DRAROTIA.Core.Enums;
using DRAROTIA.Core.Database.Interfaces;
using DRAROTIA.Core.Database.Models;
using DRAROTIA.Core.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DRAROTIA.Core.AutoDelete.Controllers
{
    public class ClearImageAction : IDeleteAction
    {
        public string DisplayName => "Bild löschen";
        public DeleteActionType ActionType => DeleteActionType.ClearImage;

        public void Execute(DeleteActionContext context)
        {
            if (context == null) throw new ArgumentNullException(nameof(context));
            if (context.Ids == null) throw new ArgumentNullException(nameof(context.Ids));

            List<SystemField> systemFields = SystemFieldUtility.GetAllSystemFields();
            // CustomerDb is used here without a check, so Execute needs a customer database from
            // this point on, even though later steps test it for null.
            List<CustomerField> customerFields = context.CustomerDb.GetCustomerFields(context.SystemConfig.customerTable);
            List<ColumnConfiguration> columnConfigs = ColumnConfigurationLoader.LoadColumnConfigurations(context.SystemConfig.activeTableID, context.SystemDb);
            List<IDO360_CardType> cardTypes = CardTypeLoader.LoadCardTypes(context.SystemDb);
            // The user list resolves the display name of DeleteActionUserId, falling back to
            // "admin" when no user matches, and is also used to map user values onto the records.
            List<IDO360_User> users = UserLoader.LoadUsers(context.SystemDb, "dbo");

            // Benutzername vorab auflösen — ein einziger Zugriff, kein Reload im Loop
            string deleteActionUserName = users.FirstOrDefault(u => u.userId == context.DeleteActionUserId)?.userName ?? "admin";

            // Configurations must be assigned before the fields are looked up, because the
            // mapToColumn checks below read field.configuration.
            SystemFieldUtility.AssignConfigurations(systemFields, columnConfigs);
            CustomerFieldUtility.AssignConfigurations(customerFields, columnConfigs);

            // Felder einmalig auflösen — vor dem Loop
            SystemField imageField = SystemFieldUtility.GetByEnum(systemFields, ESystemField.sys_picture);
            SystemField updateDateField = SystemFieldUtility.GetByEnum(systemFields, ESystemField.sys_updatedDate);
            SystemField updateUserField = SystemFieldUtility.GetByEnum(systemFields, ESystemField.sys_updatedByUser);

            // Records are loaded before anything changes, so they hold the values as they were
            // before clearing.
            List<CustomerRecord> records = CustomerRecordLoader.LoadBulk(
                context.Ids.ToList(),
                context.SystemConfig,
                context.SystemDb,
                context.CustomerDb,
                systemFields,
                customerFields);
            FieldMappingUtility.MapCustomerValuesToSystemBulk(records, cardTypes, users);
            // Makes a deep copy by a JSON round trip, so the changes made to records later do not
            // reach it. It serves as the old data for the export.
            var recordsBeforeClear = Newtonsoft.Json.JsonConvert.DeserializeObject<List<CustomerRecord>>(Newtonsoft.Json.JsonConvert.SerializeObject(records));

            // The reference-table update always runs. Each customer-table update below runs only
            // if its system field is mapped to a customer column and a customer database is
            // present.
            ClearSystemImage(context, imageField, updateDateField, updateUserField);

            if (!string.IsNullOrWhiteSpace(imageField?.configuration?.mapToColumn) && context.CustomerDb != null)
                ClearCustomerImage(context, imageField);

            if (!string.IsNullOrWhiteSpace(updateDateField?.configuration?.mapToColumn) && context.CustomerDb != null)
                UpdateCustomerUpdateDate(context, updateDateField);

            if (!string.IsNullOrWhiteSpace(updateUserField?.configuration?.mapToColumn) && context.CustomerDb != null)
            {
                // The user column is looked up among the customer fields so that its type decides
                // whether the id or the name is written. If the mapped name is not found, the user
                // update is skipped.
                CustomerField customerUserField = CustomerFieldUtility.GetByName(customerFields, updateUserField.configuration.mapToColumn);
                if (customerUserField != null)
                    UpdateCustomerUpdateUser(context, customerUserField, context.DeleteActionUserId, deleteActionUserName);
            }

            // Applies the database changes in memory so protocol and export see the new state.
            // DateTime.Now is the application's local clock, not the database's current date used
            // in the SQL updates.
            foreach (CustomerRecord record in records)
            {
                SystemFieldUtility.SetImageField(record, ESystemField.sys_picture, null);
                SystemFieldUtility.SetDateField(record, ESystemField.sys_updatedDate, DateTime.Now);
                SystemFieldUtility.SetUserField(record, ESystemField.sys_updatedByUser, new IDO360_User() { userId = context.DeleteActionUserId, userName = deleteActionUserName });
            }
            // Copies the changed system values back into each record's customer values.
            FieldMappingUtility.MapSystemValuesToCustomerBulk(records);

            ProtocolService.InsertProtocolEntriesBulk(records, context.SystemDb, context.SystemConfig,
                cardTypes, context.DeleteActionUserId, UserAction.AUTODELETE_IMG);

            // Export rows are written as updates with recordsBeforeClear as the old data, matched
            // by primary key value.
            AutoExportService.InsertAutoExportEntriesBulk(records, DRAROTIA.Core.Models.ExportAction.UPDATE, context.SystemDb, recordsBeforeClear);
        }

        /// <summary>
        /// Writes userId to a numeric column and userName otherwise; for example, an int column
        /// gets 7 and a text column gets the user's name. The defaults 1 and "admin" apply only
        /// when the arguments are omitted, and Execute always passes both.
        /// </summary>
        private void UpdateCustomerUpdateUser(DeleteActionContext context, CustomerField customerUserField, int userId = 1, string userName = "admin")
        {
            try
            {
                using (var conn = context.CustomerDb.CreateConnection())
                {
                    conn.Open();
                    using (var cmd = conn.CreateCommand())
                    {
                        object updateValue = CustomerFieldUtility.IsNumericType(customerUserField) ? (object)userId : userName;

                        cmd.CommandText = $@"
                    UPDATE {context.SystemConfig.customerTable}
                    SET {customerUserField.name} = {context.CustomerDb.FormatParameter("userValue")}
                    WHERE {context.SystemConfig.customerPrimaryKey} IN ({BuildIdList(context.Ids)})";

                        cmd.Parameters.Add(context.CustomerDb.CreateParameter("userValue", updateValue));
                        cmd.ExecuteNonQuery();
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Sets the mapped date column to the customer database's current-date expression for every
        /// affected key.
        /// </summary>
        private void UpdateCustomerUpdateDate(DeleteActionContext context, SystemField updateField)
        {
            try
            {
                using (var conn = context.CustomerDb.CreateConnection())
                {
                    conn.Open();
                    using (var cmd = conn.CreateCommand())
                    {
                        cmd.CommandText = $@"
                    UPDATE {context.SystemConfig.customerTable}
                    SET {updateField.configuration.mapToColumn} = {context.CustomerDb.GetCurrentDateSql()}
                    WHERE {context.SystemConfig.customerPrimaryKey} IN ({BuildIdList(context.Ids)})";

                        cmd.ExecuteNonQuery();
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Clears the picture and sets update user and date in a single statement, limited to the
        /// active mapping. The user id is written into the text as a number.
        /// </summary>
        private void ClearSystemImage(DeleteActionContext context, SystemField imageField, SystemField updateDateField, SystemField updateUserField)
        {
            try
            {
                using (var conn = context.SystemDb.CreateConnection())
                {
                    conn.Open();
                    using (var cmd = conn.CreateCommand())
                    {
                        cmd.CommandText = $@"
                            UPDATE {DB_Tables.IDO360_CustomerTableReference}
                            SET {imageField.systemFieldName} = NULL,
                            {updateUserField.systemFieldName} = {context.DeleteActionUserId},
                            {updateDateField.systemFieldName} = {context.SystemDb.GetCurrentDateSql()}
                            WHERE customerID IN ({BuildIdList(context.Ids)})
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

        private void ClearCustomerImage(DeleteActionContext context, SystemField imageField)
        {
            try
            {
                using (var conn = context.CustomerDb.CreateConnection())
                {
                    conn.Open();
                    using (var cmd = conn.CreateCommand())
                    {
                        cmd.CommandText = $@"
                            UPDATE {context.SystemConfig.customerTable}
                            SET {imageField.configuration.mapToColumn} = NULL
                            WHERE {context.SystemConfig.customerPrimaryKey} IN ({BuildIdList(context.Ids)})";

                        cmd.ExecuteNonQuery();
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Quotes each id and doubles its single quotes, so a and b'c give 'a','b''c'. An empty id
        /// list yields '', so IN matches only an empty key.
        /// </summary>
        private string BuildIdList(IEnumerable<string> ids)
        {
            return $"'{string.Join("','", ids.Select(id => id?.Replace("'", "''")))}'";
        }
    }
}
