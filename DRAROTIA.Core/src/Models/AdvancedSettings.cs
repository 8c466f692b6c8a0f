using System.Net;

namespace DRAROTIA.Core.Models
{
    /// <summary>
    /// Advanced settings; online services go through the system proxy when useProxyForOnlineServices
    /// is set.
    /// </summary>
    public class AdvancedSettings
    {
        public bool useProxyForOnlineServices { get; set; }

        public IWebProxy GetCurrentProxy()
        {
            return WebRequest.GetSystemWebProxy();
        }
    }
}
