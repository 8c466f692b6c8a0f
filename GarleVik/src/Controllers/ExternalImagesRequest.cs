/*
 * Processes queued external image requests. Configuration and lookup lists are loaded once; then,
 * for each pending request, the customer record is rebuilt, its card type, print layouts and mail
 * address are resolved, and the data is sent to the cloud image service. The returned service ID
 * is stored back on the request. Two DBWrapper instances share the work: one reads customer data,
 * and the other (design flag true) reads configuration, requests and system data.
 * SetStopExternalImagesRequest ends the loop before the next request, and failures are written to
 * the log file and contained per request.
 */
using GarleVik.Controllers;
using GarleVik.Models;
using SydaNix;
using DRAROTIA.Core.Database.Controllers;
using DRAROTIA.Core.Database.Models;
using DRAROTIA.Core.Models;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading.Tasks;

namespace GarleVik.Controllers
{
    public class ExternalImagesRequest
    {
        /// <summary>
        /// Read only at the start of each loop pass, so a request already being sent finishes
        /// before a stop takes effect.
        /// </summary>
        bool _stopExternalImagesRequest;
        private DBServiceSKY_Lib.ServiceConfiguration _serviceConfiguration;
        private int _dBVersion;

        public ExternalImagesRequest(DBServiceSKY_Lib.ServiceConfiguration serviceConfiguration, int DBVersion)
        {
            _serviceConfiguration = serviceConfiguration;
            _dBVersion = DBVersion;
        }

        public void SetStopExternalImagesRequest(bool stop)
        {
            _stopExternalImagesRequest = stop;
        }
        public async Task RunExternalImagesRequest()
        {
            try
            {
                DBWrapper dBWrapper = new DBWrapper(_serviceConfiguration, false);
                DBWrapper dBWrapperDesign = new DBWrapper(_serviceConfiguration, true);

                // If loading fails, the default object is kept and the run goes on;
                // advancedSettings and the default card type options are then read from it.
                SystemConfiguration systemConfiguration = new SystemConfiguration();
                try
                {
                    systemConfiguration = dBWrapperDesign.GetSystemConfiguration();
                }
                catch (Exception ex)
                {
                    DBServiceLogger.Instance.WriteEntry("Get System Configuration failed: " + ex.Message, System.Diagnostics.EventLogEntryType.Error, LogComponent.ExtImagePOST, true);
                }

                // These lookup lists are loaded once per run and reused for every request.
                List<CustomerField> dbFields = dBWrapper.GetCustomerFields();
                List<ColumnConfiguration> columnConfigs = dBWrapperDesign.GetColumnConfigurations();
                List<IDO360_CardType> cardtypes = dBWrapperDesign.GetCardTypeList();
                List<IDO360_User> users = dBWrapperDesign.GetUsers();
                List<SystemField> systemFields = dBWrapperDesign.GetSystemFields(_dBVersion);

                //udaje tykajici se online sluzeb
                C_DBServiceConfig externalService = dBWrapperDesign.GetServiceConfiguration(DBServiceConfig.onlinePicture);
                OnlinePictureConfiguration onlinePictureConfiguration = FunctionsWrapper.GetOnlinePictureConfiguration(externalService);
                AdvancedSettings advancedSettings = systemConfiguration.advancedSettings;

                // Without an enabled online picture configuration, the run returns here and no
                // request is read or changed.
                if (onlinePictureConfiguration == null || onlinePictureConfiguration.useFeature == false)
                {
                    DBServiceLogger.Instance.WriteEntry("Ext. img configuration not found or feature not enabled.", EventLogEntryType.Information, LogComponent.ExtImagePOST, true);
                    return;
                }
                DBServiceLogger.Instance.WriteEntry("Ext. image request started.", EventLogEntryType.Information, LogComponent.ExtImagePOST, true);


                List<ExternalImageRequest> externalImageRequests = dBWrapperDesign.GetRequests(RequestType.ExtImg);
                DBServiceLogger.Instance.WriteEntry(string.Format("Ext. image requests to process: {0}.", externalImageRequests.Count), EventLogEntryType.Information, LogComponent.ExtImagePOST, true);

                foreach (ExternalImageRequest request in externalImageRequests)
                {
                    // Returning here leaves the remaining requests untouched in the queue.
                    if (_stopExternalImagesRequest)
                        return;

                    try
                    {
                        DBServiceLogger.Instance.WriteEntry("Fetch record for ID: " + request.customerId + ".", EventLogEntryType.Information, LogComponent.ExtImagePOST, true);
                        // A fresh record is built for each request. It holds the system fields
                        // from the design database matched to their column settings, the request's
                        // customer ID as key, and one empty entry per customer field, which
                        // GetCustomerEntryData then fills by reference.
                        CustomerRecord customerRecord = dBWrapperDesign.InitCustomerDataObject(_serviceConfiguration, systemFields);
                        DBWrapper.MatchSystemColumnConfigs(columnConfigs, ref customerRecord.systemDataList);
                        customerRecord.primaryKeyValue = request.customerId;
                        foreach (CustomerField field in dbFields)
                        {
                            CustomerDBData data = new CustomerDBData();
                            data.column = field;
                            customerRecord.customerDataList.Add(data);
                        }

                        dBWrapper.GetCustomerEntryData(ref customerRecord);
                        dBWrapperDesign.GetSystemEntryData(ref customerRecord);
                        SystemFieldUtility.MapCustomerValuesToSystem(ref customerRecord, cardtypes, users); // Map customer fields (cardtype, user, operator) to system fields

                        // The default card type is used only when the option is on, its ID is
                        // positive and mapping left the card type at 0.
                        if (systemConfiguration.useDefaultCardtype && systemConfiguration.defaultCardtypeId > 0 && customerRecord.cardtype == 0)
                        {
                            customerRecord.cardtype = systemConfiguration.defaultCardtypeId;
                        }
                        DBServiceLogger.Instance.WriteEntry("Fetch record for ID (done): " + request.customerId + ".", EventLogEntryType.Information, LogComponent.ExtImagePOST, true);

                        // A record that still has no card type cannot be sent, so its request is
                        // marked finished and later runs will not pick it up again.
                        if (customerRecord.cardtype == 0)
                        {
                            DBServiceLogger.Instance.WriteEntry(string.Format("Request ID {0} skipped, no cardtype found for record {1}", request.id, customerRecord.primaryKeyValue), EventLogEntryType.Warning, LogComponent.ExtImagePOST, true);
                            dBWrapperDesign.SetRequestFinished(request.id);
                            continue;
                        }

                        string frontPrintLayout = ""; string rearPrintLayout = "";
                        dBWrapperDesign.GetCardLayouts(ref frontPrintLayout, ref rearPrintLayout, customerRecord.cardtype);
                        IDO360_CardType cardtypeDetails = dBWrapperDesign.GetCardtype(customerRecord.cardtype);
                        ClearLayouts(ref frontPrintLayout, ref rearPrintLayout);

                        // A missing mail address skips the request without marking it finished.
                        string mailAddr = FindMailAddr(onlinePictureConfiguration.mailColumn, customerRecord);
                        if (string.IsNullOrEmpty(mailAddr))
                        {
                            DBServiceLogger.Instance.WriteEntry(string.Format("Request ID {0} skipped, no mail address found for record {1}", request.id, customerRecord.primaryKeyValue) + " in " + onlinePictureConfiguration.mailColumn, EventLogEntryType.Warning, LogComponent.ExtImagePOST, true);
                            continue;
                        }

                        try
                        {
                            DBServiceLogger.Instance.WriteEntry(string.Format("Request ID {0} for record {1} is being processed. ", request.id, customerRecord.primaryKeyValue) + string.Format("Proxy active: {0}.", advancedSettings.useProxyForOnlineServices), EventLogEntryType.Information, LogComponent.ExtImagePOST, true);
                            // The service result is converted to an int. If the call or the
                            // conversion throws, the catch below logs it and SetExtImgRequestID is
                            // not reached for this request.
                            int serviceId = Convert.ToInt32(await IDCloudServices.RequestExtImage(onlinePictureConfiguration.token, customerRecord, frontPrintLayout, rearPrintLayout, mailAddr, cardtypeDetails.cloudServiceOption, advancedSettings));
                            DBServiceLogger.Instance.WriteEntry(string.Format("Request ID {0} for record {1} processed successfully. ", request.id, customerRecord.primaryKeyValue) + string.Format("Service ID: {0}.", serviceId), EventLogEntryType.Information, LogComponent.ExtImagePOST, true);
                            dBWrapperDesign.SetExtImgRequestID(serviceId, request.id, onlinePictureConfiguration.linkValidDays, cardtypeDetails.cloudServiceOption.removeImageBackground);
                            DBServiceLogger.Instance.WriteEntry(string.Format("Request ID {0} for record {1} updated with Service ID: {2}.", request.id, customerRecord.primaryKeyValue, serviceId), EventLogEntryType.Information, LogComponent.ExtImagePOST, true);
                        }
                        catch (Exception ex)
                        {
                            // The inner exception message is appended only when there is one.
                            string innerEx = string.IsNullOrEmpty(ex.InnerException?.Message) ? "" : " Inner exception: " + ex.InnerException.Message;
                            DBServiceLogger.Instance.WriteEntry(string.Format("Error processing request {0} for record {1}: ", request.id, customerRecord.primaryKeyValue) + ex.Message + " " + innerEx, EventLogEntryType.Error, LogComponent.ExtImagePOST, true);
                        }

                        customerRecord = null;
                        cardtypeDetails = null;
                    }
                    catch (Exception ex)
                    {
                        // A record that fails to load is logged like a failed request; the others go on.
                        string innerEx = string.IsNullOrEmpty(ex.InnerException?.Message) ? "" : " Inner exception: " + ex.InnerException.Message;
                        DBServiceLogger.Instance.WriteEntry(string.Format("Error processing request {0} for record {1}: ", request.id, request.customerId) + ex.Message + " " + innerEx, EventLogEntryType.Error, LogComponent.ExtImagePOST, true);
                    }
                }

            }
            catch (Exception ex)
            {
                // Errors outside the per-request handling, such as loading the lookup lists or the
                // request list, end the run and are written both to the file and to the event log.
                string innerEx = string.IsNullOrEmpty(ex.InnerException?.Message) ? "" : " Inner exception: " + ex.InnerException.Message;
                DBServiceLogger.Instance.WriteEntry("General error: " + ex.Message + " " + innerEx, EventLogEntryType.Error, LogComponent.ExtImagePOST, true);
                DBServiceLogger.Instance.WriteEntry("General error: " + ex.Message + " " + innerEx, EventLogEntryType.Error, LogComponent.ExtImagePOST, false);
            }
        }

        /// <summary>
        /// Searches customer fields by column name first, then system fields by the enum name of
        /// each systemField. It returns an empty string when nothing matches or the value is null.
        /// For example, if a customer column and a system field both carry the mailColumn name, the
        /// customer value is returned.
        /// </summary>
        private string FindMailAddr(string mailColumn, CustomerRecord data)
        {
            string retVal = "";
            bool found = false;

            foreach (CustomerDBData cdb in data.customerDataList)
            {
                if (cdb.column.name.Equals(mailColumn))
                {
                    retVal = cdb.value == null ? "" : cdb.value.ToString();
                    found = true;
                    break;
                }
            }
            if (!found)
            {
                foreach (SystemDBData sydb in data.systemDataList)
                {

                    if (sydb.column.systemField.ToString().Equals(mailColumn))
                    {
                        retVal = sydb.value == null ? "" : sydb.value.ToString();
                        found = true;
                        break;
                    }
                }

            }
            return retVal;
        }


        /// <summary>
        /// Only one leading '?' is removed from each layout; null or empty layouts are left as they
        /// are.
        /// </summary>
        private void ClearLayouts(ref string front, ref string back)
        {
            if (!string.IsNullOrEmpty(front) && front.StartsWith("?"))
                front = front.Substring(1);
            if (!string.IsNullOrEmpty(back) && back.StartsWith("?"))
                back = back.Substring(1);
        }

    }
}
