/*
 * Checks a license object for validity and for single options, calls the license web service for
 * credits, usage records and license lookup, and turns JSON strings stored in
 * C_DBServiceConfig.value into typed settings objects. The three license-service calls follow one
 * path: build a POST to url plus an endpoint, use the configured proxy only when
 * useProxyForOnlineServices is set and GetCurrentProxy returns one, send a JSON body with a Basic
 * authorization header from authStr, then read the whole response as text. TryWebApi repeats these
 * steps without the authorization header and posts to a fixed preview endpoint. The only shared
 * state is the two private static fields, set at type initialization and not reassigned in this
 * class. The settings getters catch parse errors and fall back to defaults, while every web call
 * except GetRemainingCredits lets exceptions reach the caller.
 */
using DBServiceSKY_Lib;
using DRAROTIA.Core.Enums;
using DRAROTIA.Core.Models;
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Net;
using System.Net.NetworkInformation;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using System.Runtime.ExceptionServices;


namespace SydaNix
{
    public static class FunctionsWrapper
    {
        /// <summary>
        /// Basic credentials: a user:token pair taken as UTF-8 bytes and Base64-encoded, sent as
        /// "Basic " + authStr on each license-service call; computed once, when the class is first
        /// used.
        /// </summary>
        private static string authStr = Convert.ToBase64String(Encoding.UTF8.GetBytes($"LICENSE_USER:LICENSE_TOKEN_PLACEHOLDER"));
        /// <summary>
        /// Base address of the license service; each call appends an endpoint path such as
        /// /FindLicense.
        /// </summary>
        private static string url = "https://license.vendor.example";
        
        /// <summary>
        /// Returns false at the first failing check, in this order: missing license, inactive flag,
        /// empty regKey, type NONE, server mismatch, not yet valid, expired; only a license that
        /// passes all seven checks returns true.
        /// </summary>
        public static bool License_IsLicensed(IDOLicense foundLicense, ServiceConfiguration config)
        {
            bool ret = true;

            if (foundLicense == null)
            {
                return false;
            }

            if (!foundLicense.isActive)
            {
                return false;
            }

            if (string.IsNullOrEmpty(foundLicense.regKey))
            {
                return false;
            }

            if (foundLicense.type == DRAROTIA.Core.Enums.SoftwareType.NONE)
            {
                return false;
            }

            // Case-insensitive match of the configured system database server against the server
            // the license was registered for, e.g. "SQL01" and "sql01" match.
            if (!config.systemDatabase.server.ToLower().Equals(foundLicense.regServer.ToLower()))
            {
                return false;
            }

            // A null bound counts as open; a validFrom equal to the current time passes, because
            // only a later start is rejected.
            if (foundLicense.validFrom != null && foundLicense.validFrom > DateTime.Now)
            {
                return false;
            }

            if (foundLicense.validTo != null && foundLicense.validTo < DateTime.Now)
            {
                return false;
            }

            return ret;
        }

        /// <summary>
        /// Scans options for the first entry with the dbServiceTool option and returns that entry's
        /// isActive; a null license or no matching entry gives false, and later entries for the
        /// same option are ignored because of the break.
        /// </summary>
        public static bool License_DBServiceActive(IDOLicense foundLicense)
        {
            bool ret = false;

            if (foundLicense != null)
            {
                foreach (LicenseOption lo in foundLicense.options)
                {
                    if (lo.option == DRAROTIA.Core.Enums.DRAROTIA_Option.dbServiceTool)
                    {
                        ret = lo.isActive;
                        break;
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Same first-match scan as License_DBServiceActive, for the autoImport option.
        /// </summary>
        public static bool License_AutoImportActive(IDOLicense foundLicense)
        {
            bool ret = false;

            if (foundLicense != null)
            {
                foreach (LicenseOption lo in foundLicense.options)
                {
                    if (lo.option == DRAROTIA.Core.Enums.DRAROTIA_Option.autoImport)
                    {
                        ret = lo.isActive;
                        break;
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Same first-match scan as License_DBServiceActive, for the autoExport option.
        /// </summary>
        public static bool License_AutoExportActive(IDOLicense foundLicense)
        {
            bool ret = false;

            if (foundLicense != null)
            {
                foreach (LicenseOption lo in foundLicense.options)
                {
                    if(lo.option == DRAROTIA.Core.Enums.DRAROTIA_Option.autoExport)
                    {
                        ret = lo.isActive;
                        break;
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Same first-match scan as License_DBServiceActive, for the onlinePictureService option.
        /// </summary>
        public static bool License_OnlinePictureServiceActive(IDOLicense foundLicense)
        {
            bool ret = false;

            if (foundLicense != null)
            {
                foreach(LicenseOption lo in foundLicense.options)
                {
                    if(lo.option == DRAROTIA.Core.Enums.DRAROTIA_Option.onlinePictureService)
                    {
                        ret = lo.isActive;
                        break;

                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Same first-match scan as License_DBServiceActive, for the RemoveBackground option.
        /// </summary>
        public static bool License_RemoveBackgroundActive(IDOLicense foundLicense)
        {
            bool ret = false;

            if (foundLicense != null)
            {
                foreach (LicenseOption lo in foundLicense.options)
                {
                    if (lo.option == DRAROTIA.Core.Enums.DRAROTIA_Option.RemoveBackground)
                    {
                        ret = lo.isActive;
                        break;

                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Asks the license service how many credits remain for one option of this license, sending
        /// an IDO_CreditRequest with the serial number and option; the response body must be a bare
        /// JSON integer. Network errors, error statuses thrown by GetResponse and parse errors are
        /// all caught: errMsg gets the message and 0 is returned, so a caller must check errMsg to
        /// tell a failure from a real zero.
        /// </summary>
        public static int GetRemainingCredits(IDOLicense license, DRAROTIA_Option option, ref string errMsg, AdvancedSettings advancedSettings)
        {
            int ret = 0;

            IDO_CreditRequest req = new IDO_CreditRequest();

            // This runs before the try, so a null license throws to the caller instead of being
            // reported through errMsg.
            req.licenseSNR = license.serialNumber;

            req.option = option;

            try
            {

                var httpWebRequest = (HttpWebRequest)WebRequest.Create(url + "/GetNewAvailableCredits");
                // Without the option, or when GetCurrentProxy returns null, the request keeps the
                // default WebRequest proxy.
                if (advancedSettings.useProxyForOnlineServices)
                {
                    var webProxy = advancedSettings.GetCurrentProxy();
                    if (webProxy != null)
                    {
                        httpWebRequest.Proxy = webProxy;
                    }
                }
                httpWebRequest.Method = "POST";

                var json = System.Text.Json.JsonSerializer.Serialize(req);
                if (!string.IsNullOrEmpty(json))
                {
                    byte[] data = Encoding.UTF8.GetBytes(json);
                    httpWebRequest.ContentType = "application/json";
                    httpWebRequest.ContentLength = data.Length;
                    // The Authorization header is added by hand, so the credentials go out with
                    // the first request.
                    httpWebRequest.PreAuthenticate = true;
                    httpWebRequest.Headers.Add("Authorization", "Basic " + authStr);
                    // ContentType, ContentLength and headers must all be set before the request
                    // stream is opened, and exactly ContentLength bytes must be written.
                    using (Stream stream = httpWebRequest.GetRequestStream())
                    {
                        stream.Write(data, 0, data.Length);
                    }
                }

                var response = (HttpWebResponse)httpWebRequest.GetResponse();

                var responseString = "";

                using (var streamReader = new StreamReader(response.GetResponseStream()))
                {
                    responseString = streamReader.ReadToEnd();
                }
                response.Close();

                // A body of 42 gives 42; a quoted or empty body throws here and ends up in errMsg
                // with a return value of 0.
                ret = System.Text.Json.JsonSerializer.Deserialize<int>(responseString);
            }
            catch (Exception e)
            {
                errMsg = e.Message;
            }

            return ret;
        }

        /// <summary>
        /// Posts the same IDO_CreditRequest to /InsertRequest to record a request for the option.
        /// The response text is read and then discarded; success means only that no exception was
        /// thrown, and any exception is rethrown unchanged.
        /// </summary>
        public static void SetRequested(IDOLicense license, DRAROTIA_Option option, AdvancedSettings advancedSettings)
        {
            IDO_CreditRequest req = new IDO_CreditRequest();

            req.licenseSNR = license.serialNumber;

            req.option = option;

            try
            {
                var httpWebRequest = (HttpWebRequest)WebRequest.Create(url + "/InsertRequest");
                if (advancedSettings.useProxyForOnlineServices)
                {
                    var webProxy = advancedSettings.GetCurrentProxy();
                    if (webProxy != null)
                    {
                        httpWebRequest.Proxy = webProxy;
                    }
                }
                httpWebRequest.Method = "POST";

                var json = System.Text.Json.JsonSerializer.Serialize(req);
                if (!string.IsNullOrEmpty(json))
                {
                    byte[] data = Encoding.UTF8.GetBytes(json);
                    httpWebRequest.ContentType = "application/json";
                    httpWebRequest.ContentLength = data.Length;
                    httpWebRequest.PreAuthenticate = true;
                    httpWebRequest.Headers.Add("Authorization", "Basic " + authStr);
                    using (Stream stream = httpWebRequest.GetRequestStream())
                    {
                        stream.Write(data, 0, data.Length);
                    }
                }

                var response = (HttpWebResponse)httpWebRequest.GetResponse();

                var responseString = "";

                using (var streamReader = new StreamReader(response.GetResponseStream()))
                {
                    responseString = streamReader.ReadToEnd();
                }
                response.Close();
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Looks up a license by serial number at /FindLicense and returns the IDOLicense read from
        /// the response; every failure propagates to the caller.
        /// </summary>
        public static IDOLicense GetLicenseOnline(string SNR, AdvancedSettings advancedSettings)
        {
            IDOLicense ret = new IDOLicense();
            try
            {

                var httpWebRequest = (HttpWebRequest)WebRequest.Create(url + "/FindLicense");
                if (advancedSettings.useProxyForOnlineServices)
                {
                    var webProxy = advancedSettings.GetCurrentProxy();
                    if (webProxy != null)
                    {
                        httpWebRequest.Proxy = webProxy;
                    }
                }
                httpWebRequest.Method = "POST";

                // Serializing a plain string gives a JSON string literal, so the body is the
                // serial number in quotes, e.g. ABC-1 is sent as "ABC-1".
                var json = System.Text.Json.JsonSerializer.Serialize(SNR);
                if (!string.IsNullOrEmpty(json))
                {
                    byte[] data = Encoding.UTF8.GetBytes(json);
                    httpWebRequest.ContentType = "application/json";
                    httpWebRequest.ContentLength = data.Length;
                    httpWebRequest.PreAuthenticate = true;
                    httpWebRequest.Headers.Add("Authorization", "Basic " + authStr);
                    using (Stream stream = httpWebRequest.GetRequestStream())
                    {
                        stream.Write(data, 0, data.Length);
                    }
                }

                var response = (HttpWebResponse)httpWebRequest.GetResponse();

                var responseString = "";

                using (var streamReader = new StreamReader(response.GetResponseStream()))
                {
                    responseString = streamReader.ReadToEnd();
                }
                response.Close();

                ret = System.Text.Json.JsonSerializer.Deserialize<IDOLicense>(responseString);
            }

            catch
            {
                throw;
            }



            return ret;

        }


        /// <summary>
        /// Wraps a layout name and a column-to-value dictionary in an FR_WebObject, posts it to a
        /// preview endpoint and writes the returned image to testimg.png in the current working
        /// directory, replacing any earlier file. No exceptions are caught here.
        /// </summary>
        public static void TryWebApi(string front, Dictionary<string, object>data, AdvancedSettings advancedSettings)
        {
            FR_WebObject webObject = new FR_WebObject();

            webObject.layout = front;

            // One CustomerObject per dictionary entry; each value keeps its runtime type, so
            // Newtonsoft serializes it as that type.
            foreach(var item in data)
            {
                CustomerObject customerObject = new CustomerObject();
                customerObject.columnName = item.Key;
                customerObject.columnValue = item.Value;
                webObject.data.Add(customerObject);
            }

            var webObjectJson = Newtonsoft.Json.JsonConvert.SerializeObject(webObject);

            var httpWebRequest = (HttpWebRequest)WebRequest.Create("https://localhost:7104/GetPreviewBase64");
            if (advancedSettings.useProxyForOnlineServices)
            {
                var webProxy = advancedSettings.GetCurrentProxy();
                if (webProxy != null)
                {
                    httpWebRequest.Proxy = webProxy;
                }
            }
            httpWebRequest.Method = "POST";

            // The Newtonsoft JSON is serialized a second time, so the body is a JSON string whose
            // content is the object's JSON, e.g. {"layout":"A",...} goes out as
            // "{\"layout\":\"A\",...}".
            var json = System.Text.Json.JsonSerializer.Serialize(webObjectJson);
            if (!string.IsNullOrEmpty(json))
            {
                byte[] payload = Encoding.UTF8.GetBytes(json);
                httpWebRequest.ContentType = "application/json";
                httpWebRequest.ContentLength = payload.Length;

                

                using (Stream stream = httpWebRequest.GetRequestStream())
                {
                    stream.Write(payload, 0, payload.Length);
                }
            }

            var response = (HttpWebResponse)httpWebRequest.GetResponse();

            var responseString = "";

            using (var streamReader = new StreamReader(response.GetResponseStream()))
            {
                responseString = streamReader.ReadToEnd();
            }
            response.Close();

            // The response must be a JSON string holding Base64 image data; it is unquoted here,
            // then decoded to raw bytes.
            var resp = System.Text.Json.JsonSerializer.Deserialize<string>(responseString);
            File.WriteAllBytes("testimg.png", System.Convert.FromBase64String(resp));
        }

        /// <summary>
        /// Parses the JSON in serviceConfig.value with Newtonsoft; when parsing throws, the freshly
        /// built default configuration is returned instead.
        /// </summary>
        public static OnlinePictureConfiguration GetOnlinePictureConfiguration(C_DBServiceConfig serviceConfig)
        {
            OnlinePictureConfiguration ret = new OnlinePictureConfiguration();

            try
            {
                ret = (OnlinePictureConfiguration)Newtonsoft.Json.JsonConvert.DeserializeObject(serviceConfig.value, typeof(OnlinePictureConfiguration));
            }
            catch (Exception) { }

            return ret;
        }


        /// <summary>
        /// Same pattern as GetOnlinePictureConfiguration; when parsing throws, the result is a
        /// WalletConfiguration with its constructor defaults.
        /// </summary>
        public static WalletConfiguration GetWalletConfiguration(C_DBServiceConfig serviceConfig)
        {
            WalletConfiguration ret = new WalletConfiguration();

            try
            {
                ret = (WalletConfiguration)Newtonsoft.Json.JsonConvert.DeserializeObject(serviceConfig.value, typeof(WalletConfiguration));
            }
            catch (Exception) { }

            return ret;
        }

        /// <summary>
        /// receives config containing importsettings from database
        /// </summary>
        /// <param name="serviceConfig"> config value containing importsettings, expected to be an ImportSettings object serialized as JSON</param>
        /// <returns>ImportSettings which are set to the serviceconfig or empty settings( 5 times) </returns>
        public static ImportSettings GetImportSettings(C_DBServiceConfig serviceConfig)
        {
            // Three outcomes: the parsed settings when the JSON yields an object; settings with
            // five default Import entries when it yields null; and an ImportSettings with an empty
            // imports list when parsing throws, because the catch skips the five-entry fill.
            ImportSettings ret = new ImportSettings();

            try
            {
                ImportSettings _ret = (ImportSettings)Newtonsoft.Json.JsonConvert.DeserializeObject(serviceConfig.value, typeof(ImportSettings));

                if(_ret != null)
                    ret = _ret;
                else
                {

                    ret.imports.Add(new Import());
                    ret.imports.Add(new Import());
                    ret.imports.Add(new Import());
                    ret.imports.Add(new Import());
                    ret.imports.Add(new Import());
                }
            }
            catch (Exception) { }

            return ret;
        }

        /// <summary>
        /// receives a object from database that contains the exportsettings
        /// </summary>
        /// <param name="serviceConfig">C_DBServiceConfig object retreived from service</param>
        /// <returns>List of 5 ExportSettings objects and one DatabaseExportSettings object with values from the JSON value of the c_dbserviceconfig object or default ones</returns>
        public static List<object> GetExportSettings(C_DBServiceConfig serviceConfig)
        {
            // Always ends with six entries: five export slots followed by one database export
            // slot, filled from the stored JSON where possible and padded with defaults.
            List<object> ret = new List<object>();

            try
            {
                // The stored value is expected to be a JSON array; each element is turned back
                // into JSON text with ToString and parsed as its own type.
                List<object> _ret = (List<object>)Newtonsoft.Json.JsonConvert.DeserializeObject(serviceConfig.value, typeof(List<object>));

                if (_ret != null)
                {
                    // An array with fewer than five elements throws at the first missing index,
                    // and the entries added before that stay in ret. With three elements, three
                    // ExportSettings are added, index 3 throws, the catch cannot read an array as
                    // one ExportSettings, and the padding adds two default ExportSettings and one
                    // DatabaseExportSettings.
                    ret.Add(Newtonsoft.Json.JsonConvert.DeserializeObject<ExportSettings>(_ret[0].ToString())); 
                    ret.Add(Newtonsoft.Json.JsonConvert.DeserializeObject<ExportSettings>(_ret[1].ToString())); 
                    ret.Add(Newtonsoft.Json.JsonConvert.DeserializeObject<ExportSettings>(_ret[2].ToString())); 
                    ret.Add(Newtonsoft.Json.JsonConvert.DeserializeObject<ExportSettings>(_ret[3].ToString()));
                    ret.Add(Newtonsoft.Json.JsonConvert.DeserializeObject<ExportSettings>(_ret[4].ToString()));
                    // The sixth element is read only when the array has exactly six; with five, or
                    // more than six, the database slot gets the default below.
                    if(_ret.Count == 6)
                        ret.Add(Newtonsoft.Json.JsonConvert.DeserializeObject<DatabaseExportSettings>(_ret[5].ToString())); 
                }
            }
            catch (Exception) 
            {
                try
                {
                    // Handles a value that holds one ExportSettings object instead of an array;
                    // that object becomes slot 0.
                    ExportSettings single = (ExportSettings)Newtonsoft.Json.JsonConvert.DeserializeObject(serviceConfig.value, typeof(ExportSettings));

                    if(single != null)
                    {
                        ret.Add(single);
                    }
                }
                catch(Exception) { }
            }

            // Padding completes the six-slot layout; a single fallback object, for example, gives
            // 1 + 4 default ExportSettings + 1 DatabaseExportSettings = 6.
            for (int i = ret.Count; i < 5; i++)
                ret.Add(new ExportSettings());
            for (int i = ret.Count; i < 6; i++)
                ret.Add(new DatabaseExportSettings());

            return ret;
        }

        /// <summary>
        /// Gets available image ids through IDCloudServices.GetAvailableImages, passing an empty
        /// serial, and flattens the dynamic result into ints; a null result gives an empty list and
        /// exceptions are rethrown.
        /// </summary>
        public static async Task<List<int>> RequestImagesAsync(string Token, AdvancedSettings advancedSettings)
        {
            List<int> res = new List<int>();

            try
            {
                string serial = "";
                dynamic json = await IDCloudServices.GetAvailableImages(Token, serial, advancedSettings);

                if (json != null)
                {
                    // Joining and then splitting on ';' turns the returned items into text tokens,
                    // and only tokens that parse as int are kept, e.g. items 12, abc, 7 give [12,
                    // 7].
                    string dataString = string.Join(";", json); // complete data joined by ';'

                    res = dataString.Split(';').Where(x => int.TryParse(x, out _)).Select(int.Parse).ToList();
                }

                return res;
            }
            catch (Exception)
            {
                throw;
            }
        }
    }
}
