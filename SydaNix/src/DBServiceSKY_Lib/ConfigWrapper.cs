using System;
using System.IO;
using DRAROTIA.Core.Extensions;
using Newtonsoft.Json;

namespace DBServiceSKY_Lib
{
    /// <summary>
    /// Keeps the ServiceConfiguration in one file that the service and the configuration program
    /// share; the environment variable DORLELOR_CONFIG names another file.
    /// </summary>
    public static class ConfigWrapper
    {
        public static string ConfigFile =
            Environment.GetEnvironmentVariable("DORLELOR_CONFIG") ??
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "DorleLor", "ServiceConfiguration.cfg");

        public static void SaveConfiguration(ServiceConfiguration configuration)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(ConfigFile));
            File.WriteAllText(ConfigFile, JsonConvert.SerializeObject(configuration).Encrypt());
        }

        /// <summary>
        /// Returns null when no configuration has been saved yet.
        /// </summary>
        public static ServiceConfiguration LoadConfiguration()
        {
            if (!File.Exists(ConfigFile))
                return null;
            return JsonConvert.DeserializeObject<ServiceConfiguration>(File.ReadAllText(ConfigFile).Decrypt());
        }
    }
}
