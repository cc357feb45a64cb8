// Stand-in for Dapper.Contrib (the package is not served here), written from how this project calls it:
// [Table], [Write(false)] and InsertAsync of one entity or of a list, inside a transaction, as the
// SQL Server adapter does it (one INSERT per row; a single insert answers SCOPE_IDENTITY() or 0).
using System;
using System.Collections;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace Dapper.Contrib.Extensions
{
    [AttributeUsage(AttributeTargets.Class)]
    public class TableAttribute : Attribute
    {
        public TableAttribute(string tableName) { Name = tableName; }
        public string Name { get; set; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class WriteAttribute : Attribute
    {
        public WriteAttribute(bool write) { Write = write; }
        public bool Write { get; }
    }

    public static class SqlMapperExtensions
    {
        public static async Task<int> InsertAsync<T>(this IDbConnection connection, T entityToInsert, IDbTransaction transaction = null, int? commandTimeout = null) where T : class
        {
            var type = typeof(T);
            var isList = entityToInsert is IEnumerable && type != typeof(string);
            if (isList)
                type = type.IsArray ? type.GetElementType() : type.GetGenericArguments().First();

            var table = type.GetCustomAttribute<TableAttribute>(true)?.Name ?? type.Name + "s";
            var columns = type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.GetCustomAttribute<WriteAttribute>(true)?.Write != false)
                .Select(p => p.Name).ToList();
            var sql = $"insert into {table} ({string.Join(", ", columns)}) values ({string.Join(", ", columns.Select(c => "@" + c))})";

            if (isList)
                return await connection.ExecuteAsync(sql, entityToInsert, transaction, commandTimeout);

            var id = await connection.ExecuteScalarAsync(sql + ";select SCOPE_IDENTITY() id", entityToInsert, transaction, commandTimeout);
            return id == null || id is DBNull ? 0 : Convert.ToInt32(id);
        }
    }
}
