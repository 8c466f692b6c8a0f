/*
 * Abstracts one database backend. ProtocolService builds its INSERT from FormatParameter
 * placeholders and GetCurrentDateSql for the timestamp, then binds values through CreateParameter
 * using the same bare names it gave FormatParameter.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using DRAROTIA.Core.Database.Models;
using DRAROTIA.Core.Enums;

namespace DRAROTIA.Core.Database.Interfaces
{
    public interface IDbProvider
    {
        DB_TYPE DbType { get; }
        DatabaseConfiguration Config { get; }
        IDbConnection CreateConnection();
        string GetCurrentDateSql();
        string FormatParameter(string name);
        DbParameter CreateParameter(string name, object value);
        List<CustomerField> GetCustomerFields(string tableName);
        bool TableExists(string tableName);
        string QuoteIdentifier(string identifier);
    }
}
