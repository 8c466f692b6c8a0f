/*
 * Carries a layout string plus a list of column name and value pairs; TryWebApi in
 * FunctionsWrapper fills it from a dictionary and serializes it as a request body.
 */
using System.Collections.Generic;

namespace SydaNix
{
    public class FR_WebObject
    {
        public string layout { get; set; }
        public List<CustomerObject> data { get; set; }

        public FR_WebObject()
        {
            data = new List<CustomerObject>();
            layout = "";
        }
    }

    public class CustomerObject
    {
        public string columnName { get; set; }
        public object columnValue { get; set; }

        public CustomerObject()
        {
            columnName = "";
            columnValue = null;
        }
    }
}
