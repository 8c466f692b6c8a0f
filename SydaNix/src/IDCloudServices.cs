using System;
using System.Collections.Generic;
using System.Configuration;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using DRAROTIA.Core.Database.Models;
using DRAROTIA.Core.Models;
using DRAROTIA.Core.Services;
using Newtonsoft.Json;

namespace SydaNix
{
    /// <summary>
    /// Client of the cloud picture service. The base address is the appSettings key
    /// "CloudServiceAddress" of the running program's .config file; the environment variable
    /// BACKEND_CLOUD_URL, when set, takes its place. Every call but the token request names the
    /// client by its token as a bearer credential.
    /// </summary>
    public static class IDCloudServices
    {
        /// <summary>
        /// Asks for the client token of a commission. Errors go to the caller.
        /// </summary>
        public static async Task<string> GetClientToken(string commissionName, AdvancedSettings advancedSettings)
        {
            using (HttpClient client = CreateClient(null, advancedSettings))
            {
                HttpResponseMessage response = await client.PostAsync("client/token", JsonContent(new { commissionName }));
                response.EnsureSuccessStatusCode();
                return await response.Content.ReadAsStringAsync();
            }
        }

        /// <summary>
        /// Sends the mail settings of the client. Returns false when the service refuses them,
        /// e.g. for an unknown token.
        /// </summary>
        public static async Task<bool> UpdateClientSettings(string token, string mailSubject, string mailFrom, string mailBody, int linkValidDays, AdvancedSettings advancedSettings, MailServerConfiguration serverConfiguration)
        {
            using (HttpClient client = CreateClient(token, advancedSettings))
            {
                HttpResponseMessage response = await client.PutAsync("client/settings", JsonContent(new { mailSubject, mailFrom, mailBody, linkValidDays, serverConfiguration }));
                return response.IsSuccessStatusCode;
            }
        }

        /// <summary>
        /// Has the service send a test mail of the given kind with the client's mail settings.
        /// Errors go to the caller.
        /// </summary>
        public static async Task SendTestEMailImg(string token, string mailAddress, string mailType, AdvancedSettings advancedSettings)
        {
            using (HttpClient client = CreateClient(token, advancedSettings))
            {
                HttpResponseMessage response = await client.PostAsync("client/testmail", JsonContent(new { mailAddress, mailType }));
                response.EnsureSuccessStatusCode();
            }
        }

        /// <summary>
        /// Requests a picture for one customer record; the service mails the upload link to
        /// mailAddress. Returns the service id of the request as text. Errors go to the caller.
        /// </summary>
        public static async Task<string> RequestExtImage(string token, CustomerRecord record, string frontLayout, string rearLayout, string mailAddress, CloudServiceOption option, AdvancedSettings advancedSettings)
        {
            List<CustomerObject> values = new List<CustomerObject>();
            foreach (CustomerDBData data in record.customerDataList)
            {
                values.Add(new CustomerObject { columnName = data.column.name, columnValue = data.value });
            }
            foreach (SystemDBData data in record.systemDataList)
            {
                values.Add(new CustomerObject { columnName = data.column.systemField.ToString(), columnValue = data.value });
            }

            using (HttpClient client = CreateClient(token, advancedSettings))
            {
                HttpResponseMessage response = await client.PostAsync("images/requests", JsonContent(new { customerId = record.primaryKeyValue, values, frontLayout, rearLayout, mailAddress, option }));
                response.EnsureSuccessStatusCode();
                return await response.Content.ReadAsStringAsync();
            }
        }

        /// <summary>
        /// Lists the service ids whose pictures are ready to fetch, as the JSON array the service
        /// sends. Returns null when the service refuses, e.g. for an unknown token.
        /// </summary>
        public static async Task<dynamic> GetAvailableImages(string token, string serial, AdvancedSettings advancedSettings)
        {
            using (HttpClient client = CreateClient(token, advancedSettings))
            {
                HttpResponseMessage response = await client.GetAsync("images/available?serial=" + Uri.EscapeDataString(serial ?? ""));
                if (!response.IsSuccessStatusCode)
                {
                    return null;
                }
                return JsonConvert.DeserializeObject(await response.Content.ReadAsStringAsync());
            }
        }

        /// <summary>
        /// Fetches one picture as base64. The content is empty unless the status is a success.
        /// </summary>
        public static async Task<CloudServiceResponse> GetImage(string token, int cloudServiceId, AdvancedSettings advancedSettings)
        {
            using (HttpClient client = CreateClient(token, advancedSettings))
            {
                HttpResponseMessage response = await client.GetAsync("images/" + cloudServiceId);
                CloudServiceResponse ret = new CloudServiceResponse();
                ret.StatusCode = response.StatusCode;
                ret.ResponseContent = response.IsSuccessStatusCode ? await response.Content.ReadAsStringAsync() : "";
                return ret;
            }
        }

        private static HttpClient CreateClient(string token, AdvancedSettings advancedSettings)
        {
            string address = Environment.GetEnvironmentVariable("BACKEND_CLOUD_URL") ?? ConfigurationManager.AppSettings["CloudServiceAddress"]
                ?? throw new InvalidOperationException("Cloud service address is not set (appSettings CloudServiceAddress).");

            HttpClientHandler handler = new HttpClientHandler();
            if (advancedSettings.useProxyForOnlineServices)
            {
                var webProxy = advancedSettings.GetCurrentProxy();
                if (webProxy != null)
                {
                    handler.Proxy = webProxy;
                }
            }

            HttpClient client = new HttpClient(handler);
            client.BaseAddress = new Uri(address.TrimEnd('/') + "/");
            if (token != null)
            {
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);
            }
            return client;
        }

        private static StringContent JsonContent(object body)
        {
            return new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");
        }
    }

    /// <summary>
    /// The answer to GetImage: the HTTP status and the picture as base64.
    /// </summary>
    public class CloudServiceResponse
    {
        public HttpStatusCode StatusCode { get; set; }
        public string ResponseContent { get; set; }
    }
}
