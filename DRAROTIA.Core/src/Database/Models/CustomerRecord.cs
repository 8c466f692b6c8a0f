using System.Collections.Generic;
using DRAROTIA.Core.Enums;

namespace DRAROTIA.Core.Database.Models
{
    /// <summary>
    /// One customer record: its customer-table values and its reference-table (system) values.
    /// The lists are fields because callers pass them by ref.
    /// </summary>
    public class CustomerRecord
    {
        public string primaryKeyValue { get; set; }
        public string primaryKeyColumn { get; set; }
        public int mappingID { get; set; }
        public string customerTable { get; set; }
        public int cardtype { get; set; }
        public List<CustomerDBData> customerDataList = new List<CustomerDBData>();
        public List<SystemDBData> systemDataList = new List<SystemDBData>();

        /// <summary>
        /// The card type held in the system values, 0 when it is missing or empty.
        /// </summary>
        public int GetCardtype()
        {
            foreach (SystemDBData data in systemDataList)
            {
                if (data.column != null && data.column.systemField == ESystemField.sys_cardType)
                {
                    return data.value == null || data.value is System.DBNull ? 0 : System.Convert.ToInt32(data.value);
                }
            }
            return 0;
        }
    }
}
