/*
 * Downloads pictures ordered from an external online picture service and works them into customer
 * records. RunExternalImagesFetch reads the online-picture configuration and field mappings
 * through two DBWrapper instances, then asks the service which requests have uploaded images. For
 * each request it checks the remaining credits, downloads the image as base64 and stores it
 * against the request. It then processes the completed requests: it saves each picture to a file
 * or the database, updates the customer record's updated and photo-taken values, writes system
 * data and an auto-export entry, and marks the request finished. Finished and old requests are
 * cleared at the end, and the stop flag set through SetStopExternalImagesFetch is checked before
 * each item in both loops.
 */
using SydaNix;
using DBServiceSKY_Lib;
using DRAROTIA.Core.Enums;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace GarleVik.Controllers
{
    public class ExternalImagesFetch
    {
        /// <summary>
        /// Read at the start of every item in both loops of RunExternalImagesFetch; the run never
        /// resets it, so after a stop it stays set until SetStopExternalImagesFetch(false) is
        /// called.
        /// </summary>
        private bool _stopExternalImagesFetch;
        private ServiceConfiguration _serviceConfiguration;
        /// <summary>
        /// Passed to GetSystemFields so the system field list matches this database version.
        /// </summary>
        private int _DBVersion;
        /// <summary>
        /// Only its pictureConfig.picturesInFile value is read, to choose between saving pictures
        /// to a file and storing them in the database.
        /// </summary>
        private DRAROTIA.Core.Models.SystemConfiguration _systemConfiguration;
        /// <summary>
        /// Used for every credit check and for each SetRequested call that takes credits after a
        /// successful download.
        /// </summary>
        private DRAROTIA.Core.Models.IDOLicense _license;

        /// <summary>
        /// Only stores the dependencies; no database or network work happens until
        /// RunExternalImagesFetch is called.
        /// </summary>
        public ExternalImagesFetch(ServiceConfiguration serviceConfiguration, int DBVersion, DRAROTIA.Core.Models.SystemConfiguration systemConfiguration, DRAROTIA.Core.Models.IDOLicense license)
        {
            _serviceConfiguration = serviceConfiguration;
            _DBVersion = DBVersion;
            _systemConfiguration = systemConfiguration;
            _license = license;
        }

        /// <summary>
        /// Setting true makes a running fetch return before its next request or completed item; the
        /// item in progress still finishes, and the clean-up at the end of the run is skipped.
        /// </summary>
        public void SetStopExternalImagesFetch(bool stop)
        {
            _stopExternalImagesFetch = stop;
        }

        /// <summary>
        /// Runs one full pass: checks the configuration, downloads pending images, works completed
        /// requests into the database, then clears the request list. The outer catch logs any
        /// exception, so the returned task completes instead of faulting.
        /// </summary>
        public async Task RunExternalImagesFetch()
        {
            try
            {
                DRAROTIA.Core.Models.IDO360_User user = new DRAROTIA.Core.Models.IDO360_User();

                // The wrapper built with true serves the service configuration, system fields,
                // users and the request table; the plain one serves customer fields and customer
                // data.
                var dbWrapper = new DBWrapper(_serviceConfiguration);
                var dbWrapperNeutral = new DBWrapper(_serviceConfiguration, true);

                var configurationExtImg = dbWrapperNeutral.GetServiceConfiguration(DBServiceConfig.onlinePicture);
                var onlinePictureConfiguration = FunctionsWrapper.GetOnlinePictureConfiguration(configurationExtImg);
                // With no configuration or the feature switched off, the method logs and returns
                // before any field, user or network access.
                if (onlinePictureConfiguration == null || !onlinePictureConfiguration.useFeature)
                {
                    DBServiceLogger.Instance.WriteEntry("Ext. image not configured or not active. Restarting timer.", System.Diagnostics.EventLogEntryType.Information, GarleVik.Models.LogComponent.ExtImageGET, true);
                    return;
                }

                var columnConfiguration = dbWrapperNeutral.GetColumnConfigurations();
                var systemFields = dbWrapperNeutral.GetSystemFields(_DBVersion);
                var customerFields = dbWrapper.GetCustomerFields();
                var cardTypeList = dbWrapperNeutral.GetCardTypeList();
                var userList = dbWrapperNeutral.GetUsers();
                // Seeds the user with the configured id, so the id is still set if the lookup
                // below fails.
                user.userId = onlinePictureConfiguration.userId;
                try
                {
                    // First throws when no user has the configured id; the empty catch then keeps
                    // the seeded user, so later InsertExtImg calls get the configured id either
                    // way.
                    user = userList.Where(x => x.userId == user.userId).ToList().First();
                }
                catch (Exception ex) { }
                var advancedSettings = dbWrapperNeutral.GetSystemConfiguration().advancedSettings;

                // Runs before the sys_picture search, so that loop reads mapToColumn after the
                // column configuration has been matched onto the system fields.
                DBWrapper.MatchSystemColConfigNeutral(columnConfiguration, ref systemFields);

                var pictureColumnEnabled = false;
                var pictureColumnName = "";
                var isVarbinaryType = false;
                // The picture column is enabled only when a sys_picture field maps to a non-empty
                // column name; the first such match wins.
                foreach (var systemField in systemFields)
                {
                    if (systemField.systemField == ESystemField.sys_picture)
                    {
                        if (!string.IsNullOrEmpty(systemField.configuration.mapToColumn))
                        {
                            pictureColumnName = systemField.configuration.mapToColumn;
                            pictureColumnEnabled = true;
                            break;
                        }
                    }
                }
                if (pictureColumnEnabled)
                {
                    // isVarbinaryType becomes true only when the mapped column is found among the
                    // customer fields with a type other than NVARCHAR; if the column is not found,
                    // it stays false and the picture is written as text.
                    foreach (var customerField in dbWrapper.GetCustomerFields())
                    {
                        if (customerField.name.Equals(pictureColumnName) && customerField.type != DB_DataType.NVARCHAR)
                        {
                            isVarbinaryType = true;
                            break;
                        }
                    }
                }

                List<Int32> requestList = new List<Int32>();
                // On failure the error is logged and requestList stays empty, so no downloads
                // happen, but completed requests are still worked into the database below.
                try
                {
                    DBServiceLogger.Instance.WriteEntry(string.Format("Request uploaded images. Proxy active: {0}.", advancedSettings.useProxyForOnlineServices), System.Diagnostics.EventLogEntryType.Information, GarleVik.Models.LogComponent.ExtImageGET, true);
                    requestList = await FunctionsWrapper.RequestImagesAsync(onlinePictureConfiguration.token, advancedSettings);
                    DBServiceLogger.Instance.WriteEntry(string.Format("Request uploaded images finished. {0} image(s) to fetch.", requestList.Count), System.Diagnostics.EventLogEntryType.Information, GarleVik.Models.LogComponent.ExtImageGET, true);
                }
                catch (Exception ex)
                {
                    var innerExceptionMsg = string.IsNullOrEmpty(ex.InnerException?.Message) ? "" : " Inner exception: " + ex.InnerException.Message;
                    DBServiceLogger.Instance.WriteEntry("Error fetching images: " + ex.Message + " " + innerExceptionMsg, System.Diagnostics.EventLogEntryType.Error, GarleVik.Models.LogComponent.ExtImageGET, true);
                }

                foreach (var cloudServiceId in requestList)
                {
                    if (_stopExternalImagesFetch)
                        return;

                    var rType = dbWrapperNeutral.GetRequestType(cloudServiceId);

                    // determine required credits for finding contact in registry (100) or BVD Business Search (200)
                    int requiredCredits = 100;
                    // Any request type not listed keeps the default of 100. Example: a
                    // BvdByCriteria request needs 200, so a remaining balance of 150 stops the
                    // run.
                    switch (rType)
                    {
                        case RequestType.RegistryBySearch:
                            requiredCredits = 100;
                            break;
                        case RequestType.BvdByCriteria:
                            requiredCredits = 200;
                            break;
                    }

                    // check remaining credits
                    String errorMessage = "";
                    DBServiceLogger.Instance.WriteEntry(string.Format("Check remaining credits for service-ID {0}. Proxy active: {1}.", cloudServiceId, advancedSettings.useProxyForOnlineServices), System.Diagnostics.EventLogEntryType.Information, GarleVik.Models.LogComponent.ExtImageGET, true);
                    // errorMessage is filled by reference; even when it is set, the returned value
                    // is still compared against the required credits below.
                    var remainingCredits = FunctionsWrapper.GetRemainingCredits(_license, DRAROTIA_Option.ContactFinder, ref errorMessage, advancedSettings);
                    if (!string.IsNullOrEmpty(errorMessage))
                    {
                        DBServiceLogger.Instance.WriteEntry("Error getting remaining credits: " + errorMessage, System.Diagnostics.EventLogEntryType.Error, GarleVik.Models.LogComponent.ExtImageGET, true);
                    }
                    else
                    {
                        // Credits are logged in units of 100, for example a balance of 300 logs as
                        // 3.
                        var pictureCreditsRemaining = remainingCredits / 100;
                        DBServiceLogger.Instance.WriteEntry(string.Format("Remaining credits for service-ID {0}: {1}", cloudServiceId, pictureCreditsRemaining), System.Diagnostics.EventLogEntryType.Information, GarleVik.Models.LogComponent.ExtImageGET, true);
                    }
                    // This returns rather than continuing, so one short balance ends the whole
                    // run, including the completed-request processing and the clean-up.
                    if (remainingCredits < requiredCredits)
                    {
                        try
                        {
                            DBServiceLogger.Instance.WriteEntry(string.Format("Not enough credits for service-ID {0}. ", cloudServiceId) +
                            string.Format("Remaining: {0}, required: {1}. Restarting timer.", remainingCredits / 100, requiredCredits / 100), System.Diagnostics.EventLogEntryType.Information, GarleVik.Models.LogComponent.ExtImageGET, true);
                        }
                        catch (Exception ex) { }
                        return;
                    }

                    try
                    {
                        DBServiceLogger.Instance.WriteEntry(string.Format("Fetch image for service-ID {0}. Proxy active: {1}.", cloudServiceId, advancedSettings.useProxyForOnlineServices), System.Diagnostics.EventLogEntryType.Information, GarleVik.Models.LogComponent.ExtImageGET, true);
                        // A failing download or database write is caught per request below, so the
                        // loop goes on with the next service id.
                        var cloudResponse = await IDCloudServices.GetImage(onlinePictureConfiguration.token, cloudServiceId, advancedSettings);
                        DBServiceLogger.Instance.WriteEntry(string.Format("Fetch image for service-ID {0} finished. Status code: {1}.", cloudServiceId, cloudResponse.StatusCode), System.Diagnostics.EventLogEntryType.Information, GarleVik.Models.LogComponent.ExtImageGET, true);
                        var base64 = cloudResponse.ResponseContent;
                        // The response content is stored even when it is empty; credits are only
                        // taken when SetExtImage succeeds and the base64 is non-empty.
                        if (dbWrapperNeutral.SetExtImage(cloudServiceId, base64))
                        {
                            if (!string.IsNullOrEmpty(base64))
                            {
                                DBServiceLogger.Instance.WriteEntry(string.Format("Base64 for service-ID {0} inserted into DB.", cloudServiceId), System.Diagnostics.EventLogEntryType.Information, GarleVik.Models.LogComponent.ExtImageGET, true);
                                // One credit is taken for the contact lookup and, for
                                // BvdByCriteria, one more for the business search, so such a
                                // request logs "2 credit(s)", matching its 200 required.
                                int reqCredits = 1;
                                FunctionsWrapper.SetRequested(_license, DRAROTIA_Option.ContactFinder, advancedSettings);
                                if (rType == RequestType.BvdByCriteria)
                                {
                                    FunctionsWrapper.SetRequested(_license, DRAROTIA_Option.BvdBusinessSearch, advancedSettings);
                                    reqCredits++;
                                }
                                DBServiceLogger.Instance.WriteEntry(string.Format("{0} credit(s) taken for service-ID {1}.", reqCredits, cloudServiceId), System.Diagnostics.EventLogEntryType.Information, GarleVik.Models.LogComponent.ExtImageGET, true);
                            }
                            else
                            {
                                DBServiceLogger.Instance.WriteEntry(string.Format("Base64 for service-ID {0} empty, no credit taken", cloudServiceId), System.Diagnostics.EventLogEntryType.Information, GarleVik.Models.LogComponent.ExtImageGET, true);
                                // Each message here is written twice, once with true and once with
                                // false as the last argument.
                                DBServiceLogger.Instance.WriteEntry(string.Format("Base64 for service-ID {0} empty, no credit taken", cloudServiceId), System.Diagnostics.EventLogEntryType.Information, GarleVik.Models.LogComponent.ExtImageGET, false);
                            }
                        }
                        else
                        {
                            DBServiceLogger.Instance.WriteEntry(string.Format("Error inserting base64 for service-ID {0} into DB", cloudServiceId), System.Diagnostics.EventLogEntryType.Information, GarleVik.Models.LogComponent.ExtImageGET, true);
                            DBServiceLogger.Instance.WriteEntry(string.Format("Error inserting base64 for service-ID {0} into DB", cloudServiceId), System.Diagnostics.EventLogEntryType.Information, GarleVik.Models.LogComponent.ExtImageGET, false);
                        }
                    }
                    catch (Exception ex)
                    {
                        var innerExceptionMsg = string.IsNullOrEmpty(ex.InnerException?.Message) ? "" : " Inner exception: " + ex.InnerException.Message;
                        DBServiceLogger.Instance.WriteEntry("Fetch service-ID " + cloudServiceId + ": " + ex.Message + " " +
                                                            innerExceptionMsg, System.Diagnostics.EventLogEntryType.Error, GarleVik.Models.LogComponent.ExtImageGET, true);
                        DBServiceLogger.Instance.WriteEntry("Fetch service-ID " + cloudServiceId + ": " + ex.Message + " " +
                                                            innerExceptionMsg, System.Diagnostics.EventLogEntryType.Error, GarleVik.Models.LogComponent.ExtImageGET, false);
                    }
                }

                // work finished image requests into DB
                DBServiceLogger.Instance.WriteEntry("Start working external images into DB.", System.Diagnostics.EventLogEntryType.Information, GarleVik.Models.LogComponent.ExtImageGET, true);
                // This second phase runs even when no new downloads happened, and works every
                // request the request table reports as completed.
                var completedRequests = dbWrapperNeutral.GetCompletedRequests();
                DBServiceLogger.Instance.WriteEntry(string.Format("External images to work into DB: {0}.", completedRequests.Count), System.Diagnostics.EventLogEntryType.Information, GarleVik.Models.LogComponent.ExtImageGET, true);
                foreach (var request in completedRequests)
                {
                    if (_stopExternalImagesFetch)
                        return;
                    var imgRequest = request;
                    // imgObj is filled by reference; an empty value means no picture is available,
                    // and the request is not marked finished.
                    dbWrapperNeutral.GetImgRequestValue(ref imgRequest);
                    if (!String.IsNullOrEmpty(imgRequest.imgObj))
                    {
                        // previousRecord is a snapshot of the customer before the picture change,
                        // later passed to the auto-export entry as the previous state.
                        var previousRecord = dbWrapperNeutral.InitCustomerDataObject(_serviceConfiguration, systemFields);
                        try
                        {
                            DBWrapper.MatchSystemColumnConfigs(columnConfiguration, ref previousRecord.systemDataList);
                            previousRecord.primaryKeyValue = imgRequest.customerId;
                            foreach (var customerField in customerFields)
                            {
                                var customerDBData = new DRAROTIA.Core.Database.Models.CustomerDBData();
                                customerDBData.column = customerField;
                                previousRecord.customerDataList.Add(customerDBData);
                            }
                            dbWrapper.GetCustomerEntryData(ref previousRecord);
                            dbWrapperNeutral.GetSystemEntryData(ref previousRecord);
                            DRAROTIA.Core.Database.Controllers.SystemFieldUtility.MapCustomerValuesToSystem(ref previousRecord, cardTypeList, userList);
                        }
                        catch (Exception ex)
                        { }
                        try
                        {

                            // In file mode, "1" is stored in place of the image data and the
                            // picture itself goes through pictureRecord into a file. Otherwise the
                            // base64 goes into the request-side table and, when a picture column
                            // is mapped and the customer database is writable, into that column
                            // too.
                            if (_systemConfiguration.pictureConfig.picturesInFile)
                            {
                                DBServiceLogger.Instance.WriteEntry("Saving picture to file for customer ID " + imgRequest.customerId + ".", System.Diagnostics.EventLogEntryType.Information, GarleVik.Models.LogComponent.ExtImageGET, true);
                                var pictureRecord = dbWrapperNeutral.InitCustomerDataObject(_serviceConfiguration, systemFields);
                                pictureRecord.primaryKeyValue = imgRequest.customerId;
                                DBWrapper.SetPicture(imgRequest.imgObj, ref pictureRecord);
                                dbWrapperNeutral.InsertExtImg(imgRequest.customerId, _serviceConfiguration.mappingID, "1", false, "", false, user.userId);
                                new PictureFromFileWrapper(_serviceConfiguration).SavePictureToFile(pictureRecord, false);
                            }
                            else
                            {
                                DBServiceLogger.Instance.WriteEntry("Inserting picture into DB for customer ID " + imgRequest.customerId + ".", System.Diagnostics.EventLogEntryType.Information, GarleVik.Models.LogComponent.ExtImageGET, true);
                                dbWrapperNeutral.InsertExtImg(imgRequest.customerId, _serviceConfiguration.mappingID, imgRequest.imgObj, false, "", false, user.userId);
                                if (pictureColumnEnabled && !_serviceConfiguration.isCustomerReadOnly)
                                {
                                    // The negated isVarbinaryType tells the customer-side insert
                                    // whether the target column holds text; the user id here is 1
                                    // rather than the configured user.
                                    dbWrapper.InsertExtImg(imgRequest.customerId, _serviceConfiguration.mappingID, imgRequest.imgObj, pictureColumnEnabled, pictureColumnName, !isVarbinaryType, 1);
                                }
                            }

                            // update picture date and username into drarotia360 db
                            var updatedRecord = dbWrapperNeutral.InitCustomerDataObject(_serviceConfiguration, systemFields);
                            DBWrapper.MatchSystemColumnConfigs(columnConfiguration, ref updatedRecord.systemDataList);
                            updatedRecord.primaryKeyValue = imgRequest.customerId;
                            foreach (var customerField in customerFields)
                            {
                                var customerDBData = new DRAROTIA.Core.Database.Models.CustomerDBData();
                                customerDBData.column = customerField;
                                updatedRecord.customerDataList.Add(customerDBData);
                            }
                            dbWrapper.GetCustomerEntryData(ref updatedRecord);
                            dbWrapperNeutral.GetSystemEntryData(ref updatedRecord);
                            DRAROTIA.Core.Database.Controllers.SystemFieldUtility.MapCustomerValuesToSystem(ref updatedRecord, cardTypeList, userList);
                            // Sets the configured online-picture user and the current time as the
                            // update stamp, and the same moment as the photo-taken date, before
                            // system values are copied back into the customer columns.
                            DBWrapper.SetUpdated(onlinePictureConfiguration.userName, onlinePictureConfiguration.userId, DateTime.Now, ref updatedRecord);
                            DBWrapper.SetPhotoTaken(DateTime.Now, ref updatedRecord);
                            DBWrapper.MapSystemValuesToCustomer(ref updatedRecord);
                            // A read-only customer database skips the customer update, but the
                            // system data and export entry are still written.
                            if (!_serviceConfiguration.isCustomerReadOnly)
                            {
                                dbWrapper.UpdateCustomerData(updatedRecord);
                            }
                            dbWrapperNeutral.InsertSystemData(updatedRecord);

                            // Write export file
                            dbWrapperNeutral.InsertAutoExportEntry(updatedRecord, DRAROTIA.Core.Models.ExportAction.PictureUpdate, previousRecord);

                            // Reached only when every step above succeeded; an exception leaves
                            // the request unfinished.
                            dbWrapperNeutral.SetRequestFinished(imgRequest.id);
                            DBServiceLogger.Instance.WriteEntry("External image for customer ID " + imgRequest.customerId + " worked into DB successfully.", System.Diagnostics.EventLogEntryType.Information, GarleVik.Models.LogComponent.ExtImageGET, true);
                        }
                        catch (Exception ex)
                        {
                            var innerExceptionMsg = string.IsNullOrEmpty(ex.InnerException?.Message) ? "" : " Inner exception: " + ex.InnerException.Message;
                            DBServiceLogger.Instance.WriteEntry(ex.Message + " " + innerExceptionMsg, System.Diagnostics.EventLogEntryType.Error, GarleVik.Models.LogComponent.ExtImageGET, true);
                            DBServiceLogger.Instance.WriteEntry(ex.Message + " " + innerExceptionMsg, System.Diagnostics.EventLogEntryType.Error, GarleVik.Models.LogComponent.ExtImageGET, false);
                        }
                    }
                    else
                    {
                        DBServiceLogger.Instance.WriteEntry(string.Format("Base64 for service-ID {0} empty, no image inserted", request.cloudServiceId), System.Diagnostics.EventLogEntryType.Information, GarleVik.Models.LogComponent.ExtImageGET, true);
                        DBServiceLogger.Instance.WriteEntry(string.Format("Base64 for service-ID {0} empty, no image inserted", request.cloudServiceId), System.Diagnostics.EventLogEntryType.Information, GarleVik.Models.LogComponent.ExtImageGET, false);
                    }
                }

                // clean up external images request itemlist
                DBServiceLogger.Instance.WriteEntry("Finished working external images into DB. Clearing finished and old requests.", System.Diagnostics.EventLogEntryType.Information, GarleVik.Models.LogComponent.ExtImageGET, true);
                // Reached only when neither loop returned early through the stop flag or a credit
                // shortfall.
                dbWrapperNeutral.ClearFinishedRequests();
                dbWrapperNeutral.ClearOldRequests();
                DBServiceLogger.Instance.WriteEntry("Cleared finished and old requests.", System.Diagnostics.EventLogEntryType.Information, GarleVik.Models.LogComponent.ExtImageGET, true);
            }
            catch (Exception ex)
            {
                // The inner exception's message is appended only when it is non-empty.
                var innerExceptionMsg = string.IsNullOrEmpty(ex.InnerException?.Message) ? "" : " Inner exception: " + ex.InnerException.Message;
                DBServiceLogger.Instance.WriteEntry("General error: " + ex.Message + " " + innerExceptionMsg, System.Diagnostics.EventLogEntryType.Error, GarleVik.Models.LogComponent.ExtImageGET, true);
                DBServiceLogger.Instance.WriteEntry("General error: " + ex.Message + " " + innerExceptionMsg, System.Diagnostics.EventLogEntryType.Error, GarleVik.Models.LogComponent.ExtImageGET, false);
            }
        }
    }
}
