using System;
using System.Collections.Generic;
using System.Linq;
using DRAROTIA.Core.Database.Models;
using DRAROTIA.Core.Enums;

namespace DRAROTIA.Core.Database.Controllers
{
    /// <summary>
    /// Lookups on customer table fields, the customer-side sibling of SystemFieldUtility.
    /// </summary>
    public static class CustomerFieldUtility
    {
        /// <summary>
        /// Gives each field the configuration of the same name; the first match wins.
        /// </summary>
        public static void AssignConfigurations(List<CustomerField> fields, List<ColumnConfiguration> configs)
        {
            foreach (CustomerField field in fields)
            {
                ColumnConfiguration config = configs.FirstOrDefault(c => string.Equals(c.name, field.name));
                if (config != null)
                    field.configuration = config;
            }
        }

        public static CustomerField GetByName(List<CustomerField> fields, string name)
        {
            return fields.FirstOrDefault(f => string.Equals(f.name, name, StringComparison.OrdinalIgnoreCase));
        }

        public static bool IsNumericType(CustomerField field)
        {
            return field != null && (field.type == DB_DataType.INT || field.type == DB_DataType.BIGINT || field.type == DB_DataType.TINYINT);
        }
    }
}
