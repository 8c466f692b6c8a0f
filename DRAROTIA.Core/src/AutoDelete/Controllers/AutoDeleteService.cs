/*
 * Runs every enabled rule of an auto-delete configuration against the system and customer
 * databases. For each rule it asks the query service for the affected IDs, builds the matching
 * delete action from the rule's action type and executes it with a context carrying both
 * providers. A failing rule becomes an error message and the loop goes on, so one rule cannot
 * block the rest. The result counts as successful only when no rule failed.
 */
using DRAROTIA.Core.AutoDelete.Interfaces;
using DRAROTIA.Core.AutoDelete.Models;
using DRAROTIA.Core.Common.Models;
using DRAROTIA.Core.Database.Controllers;
using DRAROTIA.Core.Database.Interfaces;
using DRAROTIA.Core.Database.Models;
using DRAROTIA.Core.Models;
using System;
using System.Collections.Generic;

namespace DRAROTIA.Core.AutoDelete.Controllers
{
    public class AutoDeleteService
    {
        /// <summary>
        /// Set to AutoDeleteQueryService by the parameterless constructor; no other implementation
        /// can be passed in.
        /// </summary>
        private readonly IAutoDeleteQueryService _queryService;

        public AutoDeleteService()
        {
            _queryService = new AutoDeleteQueryService();
        }

        public OperationResult Run(
            AutoDeleteConfig autoDeleteConfig,
            SystemConfiguration systemConfig,
            DatabaseConfiguration systemDbConfig,
            DatabaseConfiguration customerDbConfig)
        {
            var result = new OperationResult();

            if (autoDeleteConfig == null) throw new ArgumentNullException(nameof(autoDeleteConfig));
            if (systemConfig == null) throw new ArgumentNullException(nameof(systemConfig));
            if (systemDbConfig == null) throw new ArgumentNullException(nameof(systemDbConfig));
            // Both providers are created once and shared by all rules. customerDbConfig is passed
            // on without a null check.
            IDbProvider systemDb = DbProviderFactory.Create(systemDbConfig);
            IDbProvider customerDb = DbProviderFactory.Create(customerDbConfig);
            foreach (AutoDeleteRule rule in autoDeleteConfig.Rules)
            {
                // Disabled rules are skipped and leave no entry in the result.
                if (!rule.Enabled)
                    continue;

                try
                {
                    ExecuteRule(rule, systemConfig, systemDb, customerDb);
                }
                catch (Exception ex)
                {
                    // Only the exception message is kept, tagged with the rule's action type; the
                    // stack trace is not recorded.
                    result.Errors.Add($"[AutoDeleteService] Regel '{rule.ActionType}' fehlgeschlagen: {ex.Message}");
                }
            }

            result.Success = result.Errors.Count == 0;
            return result;
        }

        /// <summary>
        /// An exception from any of the four steps propagates to Run, which records it as this
        /// rule's error.
        /// </summary>
        private void ExecuteRule(
          AutoDeleteRule rule,
          SystemConfiguration systemConfig,
          IDbProvider systemProvider,
          IDbProvider customerProvider)
        {
            // 1. Query-Service — gibt alle betroffenen customerIDs zurück
            IEnumerable<string> ids = _queryService.GetAffectedIds(
                rule: rule,
                systemConfig: systemConfig,
                systemDb: systemProvider,
                customerDb: customerProvider);

            // 2. Action instanziieren — kein Kontext, NUR den Typ vom Rule
            IDeleteAction action = DeleteActionFactory.Create(rule);

            // 3. Kontext aufbauen — enthält Systemdaten + IDs + UserId
            DeleteActionContext context = new DeleteActionContext
            {
                SystemDb = systemProvider,
                CustomerDb = customerProvider,
                SystemConfig = systemConfig,
                Ids = ids,
                DeleteActionUserId = rule.AutoDeleteUserId
            };

            // 4. Action ausführen — ClearImage oder DeleteRecord
            action.Execute(context);
        }
    }
}
