using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Xml.Linq;
using Npgsql;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ValteVex.Tests
{
    /// <summary>Calls the service started by host/start.sh, and puts each test's rows into its databases.</summary>
    public static class Host
    {
        public const string Url = "http://127.0.0.1:8181/ValteVex.asmx";
        static readonly HttpClient Http = new HttpClient { Timeout = TimeSpan.FromSeconds(100) };

        /// <summary>A form POST to /ValteVex.asmx/method; returns the text of the answer's one element.</summary>
        public static string Post(string method, params (string Name, object Value)[] args)
        {
            var form = new FormUrlEncodedContent(args.Select(a => new KeyValuePair<string, string>(a.Name, Convert.ToString(a.Value, System.Globalization.CultureInfo.InvariantCulture))));
            var response = Http.PostAsync(Url + "/" + method, form).Result;
            string body = response.Content.ReadAsStringAsync().Result;
            Assert.True(response.IsSuccessStatusCode, body);
            return XDocument.Parse(body).Root.Value;
        }

        public static string Get(string pathAndQuery) => Http.GetStringAsync(Url + pathAndQuery).Result;

        /// <summary>A SOAP 1.1 call; returns the envelope's text.</summary>
        public static string Soap(string method, string header, string body)
        {
            string envelope = "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\">"
                + "<soap:Header>" + header + "</soap:Header><soap:Body><" + method + " xmlns=\"http://gemmarket.example/\">" + body + "</" + method + "></soap:Body></soap:Envelope>";
            var content = new StringContent(envelope, Encoding.UTF8, "text/xml");
            content.Headers.Add("SOAPAction", "\"http://gemmarket.example/" + method + "\"");
            var response = Http.PostAsync(Url, content).Result;
            string text = response.Content.ReadAsStringAsync().Result;
            Assert.True(response.IsSuccessStatusCode, text);
            return text;
        }

        /// <summary>Runs SQL with @p0, @p1 … on a catalog (MarketMonitor or DiamondIDv2).</summary>
        public static void Sql(string catalog, string sql, params object[] values) => Query(catalog, sql, values);

        /// <summary>Runs SQL and returns its rows, each column as text ("" for NULL).</summary>
        public static List<string[]> Query(string catalog, string sql, params object[] values)
        {
            using var conn = new NpgsqlConnection("Host=127.0.0.1;Port=55432;Username=valtevex;Database=" + catalog);
            conn.Open();
            using var cmd = new NpgsqlCommand(sql, conn);
            for (int i = 0; i < values.Length; i++)
                cmd.Parameters.AddWithValue("p" + i, values[i]);
            using var reader = cmd.ExecuteReader();
            var rows = new List<string[]>();
            while (reader.Read())
                rows.Add(Enumerable.Range(0, reader.FieldCount).Select(c => Convert.ToString(reader.GetValue(c), System.Globalization.CultureInfo.InvariantCulture)).ToArray());
            return rows;
        }

        /// <summary>How many more server connections the catalog holds after the call has been made six times: under 3 when
        /// each call gives its connections back to the service's pool (which may still grow to serve two at once).</summary>
        public static int Leaked(string catalog, Action call)
        {
            string count = "SELECT count(*) FROM pg_stat_activity WHERE datname = @p0";
            int before = int.Parse(Query(catalog, count, catalog)[0][0]);
            for (int i = 0; i < 6; i++)
                call();
            return int.Parse(Query(catalog, count, catalog)[0][0]) - before;
        }

        /// <summary>The answer's lines without the trailing empty one.</summary>
        public static string[] Lines(string text) => text.Replace("\r", "").TrimEnd('\n').Split('\n');
    }
}
