// Test helpers: call the running back end (./start) over HTTP and put rows into its database.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using Npgsql;

namespace ws_api.Tests
{
    public static class Api
    {
        static readonly HttpClient Http = new HttpClient
        {
            BaseAddress = new Uri(Environment.GetEnvironmentVariable("RAVI_API") ?? "http://127.0.0.1:8080/"),
            Timeout = TimeSpan.FromMinutes(3)
        };

        public static JsonNode Get(string url, params (string Name, string Value)[] headers) => Send(HttpMethod.Get, url, null, headers);

        public static JsonNode Post(string url, object body, params (string Name, string Value)[] headers) => Send(HttpMethod.Post, url, body, headers);

        static JsonNode Send(HttpMethod method, string url, object body, (string Name, string Value)[] headers)
        {
            var request = new HttpRequestMessage(method, url);
            foreach (var h in headers) request.Headers.Add(h.Name, h.Value);
            if (body != null) request.Content = new StringContent(JsonSerializer.Serialize(body), Encoding.UTF8, "application/json");
            var response = Http.Send(request);
            var text = response.Content.ReadAsStringAsync().Result;
            if (!response.IsSuccessStatusCode) throw new Exception($"{(int)response.StatusCode} {url}: {text}");
            return Node(JsonDocument.Parse(text).RootElement);
        }

        // Rows of "tfd.*, tt.aciklama as satir_not" name a column twice, as SQL Server answers them: keep the first.
        static JsonNode Node(JsonElement e) => e.ValueKind switch
        {
            JsonValueKind.Object => new JsonObject(e.EnumerateObject().GroupBy(p => p.Name).Select(g => KeyValuePair.Create(g.Key, Node(g.First().Value)))),
            JsonValueKind.Array => new JsonArray(e.EnumerateArray().Select(Node).ToArray()),
            JsonValueKind.Null => null,
            _ => JsonValue.Create(e)
        };

        /// <summary>The app root (AnaDizin): the folder holding ws_api.csproj.</summary>
        public static string Root
        {
            get
            {
                var dir = new DirectoryInfo(AppContext.BaseDirectory);
                while (!File.Exists(Path.Combine(dir.FullName, "ws_api.csproj"))) dir = dir.Parent;
                return dir.FullName;
            }
        }
    }

    public static class Db
    {
        const string Conn = "Host=127.0.0.1;Database=ravi;Username=ravi;Password=ravi";

        /// <summary>Runs SQL with $1, $2 ... parameters and returns the first column of the first row.</summary>
        public static object Scalar(string sql, params object[] args)
        {
            using var conn = new NpgsqlConnection(Conn);
            conn.Open();
            using var cmd = new NpgsqlCommand(sql, conn);
            foreach (var a in args) cmd.Parameters.Add(new NpgsqlParameter { Value = a ?? DBNull.Value });
            return cmd.ExecuteScalar();
        }

        /// <summary>Inserts one row: the properties of <paramref name="row"/> are the columns.</summary>
        public static void Insert(string table, object row)
        {
            var props = row.GetType().GetProperties();
            Scalar($"insert into {table} ({string.Join(",", props.Select(p => p.Name))}) values ({string.Join(",", props.Select((p, i) => "$" + (i + 1)))})",
                props.Select(p => p.GetValue(row)).ToArray());
        }

        /// <summary>A number no other test uses, for keys of rows a test puts in.</summary>
        public static int NewKey()
        {
            Scalar("create sequence if not exists test_keys start 100000");
            return Convert.ToInt32(Scalar("select nextval('test_keys')"));
        }
    }
}
