using DRAROTIA.Core.AutoDelete.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;
using System.Collections.Generic;

namespace DRAROTIA.Core.AutoDelete.Controllers
{
    public static class AutoDeleteConfigUtility
    {
        public static string ToJson(AutoDeleteConfig config)
        {
            try
            {
                if (config == null)
                    config = CreateDefault();

                // A null config is serialized as the default rule set, never as "null".
                return JsonConvert.SerializeObject(config, Formatting.Indented);
            }
            catch (Exception)
            {
                // Fallback: return a minimal valid JSON if serialization fails
                var fallback = CreateDefault();
                return JsonConvert.SerializeObject(fallback, Formatting.Indented);
            }
        }

        /// <summary>
        /// Never returns null. Blank, "null" or malformed input all give the default config, whose
        /// rules are disabled.
        /// </summary>
        public static AutoDeleteConfig FromJson(string json)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(json))
                    return CreateDefault();

                // Deserialize; unknown properties are silently ignored
                var config = JsonConvert.DeserializeObject<AutoDeleteConfig>(json);

                if (config == null)
                    return CreateDefault();

                // Ensure Rules list is never null
                if (config.Rules == null)
                    config.Rules = new List<AutoDeleteRule>();

                return config;
            }
            catch (JsonException)
            {
                // Malformed JSON → return safe default
                return CreateDefault();
            }
            catch (Exception)
            {
                // Any other failure, such as an enum name that does not exist, also falls back to
                // the defaults, which discards the entire stored configuration.
                return CreateDefault();
            }
        }

        /// <summary>
        /// Creates a default configuration with two disabled rules:
        /// Rule 1: Clear image after 30 days (ClearImage)
        /// Rule 2: Delete record after 365 days (DeleteRecord)
        /// </summary>
        public static AutoDeleteConfig CreateDefault()
        {
            return new AutoDeleteConfig
            {
                Rules = new List<AutoDeleteRule>
                {
                    new AutoDeleteRule
                    {
                        // Both default rules are disabled and have no date column, so they take no
                        // effect until configured.
                        Enabled = false,
                        DateColumn = string.Empty,   // noch nicht konfiguriert
                        DeleteAfterDays = 30,
                        ActionType = DeleteActionType.ClearImage,
                    },
                    new AutoDeleteRule
                    {
                        Enabled = false,
                        DateColumn = string.Empty,   // noch nicht konfiguriert
                        DeleteAfterDays = 365,
                        ActionType = DeleteActionType.DeleteRecord,
                    }
                }
            };
        }
    }
}
