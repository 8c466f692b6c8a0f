/*
 * Tests IDCloudServices and FunctionsWrapper.RequestImagesAsync against an HTTP service at
 * BACKEND_CLOUD_URL. A second HttpClient calls that service's test endpoints: it reads the mails
 * sent and uploads an image for a requested id. Each test first obtains a token for its own
 * commission name and then passes it, with an empty AdvancedSettings, to every call.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using DRAROTIA.Core.Database.Models;
using DRAROTIA.Core.Models;
using DRAROTIA.Core.Services;
using Newtonsoft.Json.Linq;
using SydaNix;
using Xunit;

namespace Backend.Tests
{
    /// <summary>
    /// The cloud picture client against stubs/CloudStandIn, which the test run starts at
    /// BACKEND_CLOUD_URL (the client reads the same variable).
    /// </summary>
    public class CloudServicesTests
    {
        private static readonly AdvancedSettings adv = new AdvancedSettings();
        /// <summary>
        /// The trailing slash is trimmed and one appended, so relative paths like "test/mails"
        /// resolve under the base path. If the variable is unset, TrimEnd on null fails during type
        /// initialisation.
        /// </summary>
        private static readonly HttpClient standIn = new HttpClient { BaseAddress = new Uri(Environment.GetEnvironmentVariable("BACKEND_CLOUD_URL").TrimEnd('/') + "/") };

        [Fact]
        public async Task TokenIsIssuedAndItsMailSettingsAreUsed()
        {
            string token = await IDCloudServices.GetClientToken("Commission Mail", adv);
            Assert.True(await IDCloudServices.UpdateClientSettings(token, "Your picture", "office@example.org", "Hello %Name%", 7, adv, new MailServerConfiguration()));
            await IDCloudServices.SendTestEMailImg(token, "test@example.org", "Image", adv);

            JArray mails = JArray.Parse(await standIn.GetStringAsync("test/mails"));
            Assert.Contains(mails, m => (string)m["to"] == "test@example.org" && (string)m["mailSubject"] == "Your picture");
        }

        [Fact]
        public async Task RequestedImageIsListedAndFetchedOnceUploaded()
        {
            string token = await IDCloudServices.GetClientToken("Commission Images", adv);
            CustomerRecord record = new CustomerRecord { primaryKeyValue = "17" };
            record.customerDataList.Add(new CustomerDBData { column = new CustomerField { name = "Email" }, value = "anna@example.org" });
            int serviceId = Convert.ToInt32(await IDCloudServices.RequestExtImage(token, record, "front", "rear", "anna@example.org", new CloudServiceOption(), adv));
            // Right after the request, no image is ready, so the list is empty.
            Assert.Empty(await FunctionsWrapper.RequestImagesAsync(token, adv));

            string base64 = Convert.ToBase64String(new byte[] { 1, 2, 3 });
            (await standIn.PutAsync("test/image/" + serviceId, new StringContent(base64))).EnsureSuccessStatusCode();
            Assert.Equal(new List<int> { serviceId }, await FunctionsWrapper.RequestImagesAsync(token, adv));
            CloudServiceResponse response = await IDCloudServices.GetImage(token, serviceId, adv);
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            Assert.Equal(base64, response.ResponseContent);
        }

        [Fact]
        public async Task UnknownTokenOrIdFails()
        {
            Assert.False(await IDCloudServices.UpdateClientSettings("unknown", "s", "f", "b", 1, adv, null));
            Assert.Empty(await FunctionsWrapper.RequestImagesAsync("unknown", adv));

            string token = await IDCloudServices.GetClientToken("Commission Unknown", adv);
            CloudServiceResponse response = await IDCloudServices.GetImage(token, 999999, adv);
            Assert.Equal(HttpStatusCode.NotFound, response.StatusCode);
            // An id the service does not know yields 404 with an empty body rather than an
            // exception.
            Assert.Equal("", response.ResponseContent);
        }
    }
}
