/*
 * Integration tests for the report route's bank opening balances: rows are seeded with
 * parameterised Npgsql commands, the route is called through an in-memory server, and the JSON
 * keys b1calculatedValue to b6calculatedValue are checked. Exec runs each insert as its own
 * autocommitted statement, so all rows are committed before Read sends its request. Receipts and
 * payments carry dd-MM-yyyy text dates and account codes; transfers carry timestamps and the
 * sub-head ID as text.
 */
using System;
using System.Configuration;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using System.Web.Http;
using Newtonsoft.Json.Linq;
using Npgsql;
using Xunit;

namespace BILLING.API.Tests
{
    // Each test clears the five tables of billing_test, inserts its own rows and calls the
    // report as the program joins it: WebApiConfig.Register over an in-memory HttpServer.
    public class ReportControllerTests
    {
        /// <summary>
        /// xUnit creates a new instance for every test, so this clearing runs before each one.
        /// </summary>
        public ReportControllerTests()
        {
            // The quotes keep PostgreSQL from folding the mixed-case table names to lowercase.
            Exec("TRUNCATE \"ReceiptDebitDetails\", \"PaymentCreditDetails\", \"SubHeadMasters\", \"ContraEntryCreditDetails\", \"ContraEntryDebitDetails\"");
        }

        [Fact]
        public async Task OpeningBalancesCountOnlyEarlierRowsOfEachBank()
        {
            // Bank 1: receipts 10000, payments 2500, transfers out 1000 and in 500 give 7000.
            // 02-01-2024 is the 2nd of January: read month first it would fall after the date.
            SubHead(11, "1001-A-002");
            Receipt("1001-A-002", "02-01-2024", 10000m);
            // 14-01-2024 parses only day first, as month 14 does not exist.
            Payment("1001-A-002", "14-01-2024", 2500m);
            // SubHead(11, ...) above is what attaches this transfer to bank 1's account code.
            TransferOut("11", new DateTime(2024, 1, 10), 1000m);
            TransferIn("11", new DateTime(2024, 1, 5), 500m);
            // Rows dated on the date itself belong to that day, not to the opening balance.
            Receipt("1001-A-002", "15-01-2024", 999m);
            TransferIn("11", new DateTime(2024, 1, 15), 999m);
            // Bank 2: 3000 - 400 - 200 + 100.
            SubHead(12, "1001-A-003");
            Receipt("1001-A-003", "01-12-2023", 3000m);
            // Dated on the report date itself, so it stays out and bank 2 keeps 2500.
            Payment("1001-A-003", "15-01-2024", 999m);
            Payment("1001-A-003", "31-12-2023", 400m);
            TransferOut("12", new DateTime(2023, 12, 31), 200m);
            TransferIn("12", new DateTime(2024, 1, 14), 100m);
            // Bank 3 has no sub-head: its receipts and payments still count.
            Receipt("1001-A-004", "10-01-2024", 800m);
            Payment("1001-A-004", "11-01-2024", 300m);

            var json = await Read("15-01-2024");

            // Without excluding the two 999 rows dated 15-01-2024, bank 1 would read 8998.
            Assert.Equal(7000m, (decimal?)json["b1calculatedValue"]);
            Assert.Equal(2500m, (decimal?)json["b2calculatedValue"]);
            Assert.Equal(500m, (decimal?)json["b3calculatedValue"]);
            // Banks 4 to 6 have no rows; expected 0, not null.
            Assert.Equal(0m, (decimal?)json["b4calculatedValue"]);
            Assert.Equal(0m, (decimal?)json["b5calculatedValue"]);
            Assert.Equal(0m, (decimal?)json["b6calculatedValue"]);
        }

        [Fact]
        public async Task NullAmountInACountedRowMakesOnlyThatBankNull()
        {
            Receipt("1001-A-002", "01-01-2024", 100m);
            // Exec turns this null into DBNull.Value, so the stored DebitAmount is SQL NULL.
            Receipt("1001-A-002", "02-01-2024", null);
            Receipt("1001-A-003", "01-01-2024", 50m);

            var json = await Read("15-01-2024");

            // The 100 receipt does not survive: a null amount in an earlier row leaves bank 1 JSON
            // null rather than 100.
            Assert.Equal(JTokenType.Null, json["b1calculatedValue"].Type);
            Assert.Equal(50m, (decimal?)json["b2calculatedValue"]);
        }

        [Fact]
        public async Task RouteValueIsCutAtTheFirstCommaAndMustBeADate()
        {
            Receipt("1001-A-002", "10-01-2024", 10m);

            // Were the part after the comma used, 10-01-2024 would be later than 01-01-2000 and
            // the value 0; 10 shows the first date wins.
            var json = await Read("15-01-2024,01-01-2000");
            Assert.Equal(10m, (decimal?)json["b1calculatedValue"]);

            var response = await Get("not-a-date");
            Assert.Equal(HttpStatusCode.InternalServerError, response.StatusCode);
            // The exception type appears in the body because Get sets
            // IncludeErrorDetailPolicy.Always.
            Assert.Contains("System.FormatException", await response.Content.ReadAsStringAsync());
        }

        static async Task<HttpResponseMessage> Get(string datee)
        {
            // Built anew per call, as at application start, so requests share no route state.
            var config = new HttpConfiguration { IncludeErrorDetailPolicy = IncludeErrorDetailPolicy.Always };
            WebApiConfig.Register(config);
            using (var client = new HttpClient(new HttpServer(config)))
            {
                // GetAsync buffers the whole body before returning, so the content is still
                // readable after the client is disposed.
                return await client.GetAsync("http://localhost/api/Report/getPrevRecandPayBankCashbook/" + datee);
            }
        }

        static async Task<JObject> Read(string datee)
        {
            var response = await Get(datee);
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            return JObject.Parse(await response.Content.ReadAsStringAsync());
        }

        static void SubHead(int id, string code) =>
            Exec("INSERT INTO \"SubHeadMasters\" (\"ID\", \"SubHeadCode\") VALUES (@p0, @p1)", id, code);

        static void Receipt(string account, string date, decimal? amount) =>
            Exec("INSERT INTO \"ReceiptDebitDetails\" (\"DebitByAccountId\", \"ReceiptDate\", \"DebitAmount\") VALUES (@p0, @p1, @p2)", account, date, amount);

        static void Payment(string account, string date, decimal? amount) =>
            Exec("INSERT INTO \"PaymentCreditDetails\" (\"CreditToAccountId\", \"PaymentDate\", \"CreditAmount\") VALUES (@p0, @p1, @p2)", account, date, amount);

        static void TransferOut(string subHeadId, DateTime date, decimal amount) =>
            Exec("INSERT INTO \"ContraEntryCreditDetails\" (\"CreditToAccountId\", \"ContraEntryDate\", \"CreditAmount\") VALUES (@p0, @p1, @p2)", subHeadId, date, amount);

        static void TransferIn(string subHeadId, DateTime date, decimal amount) =>
            Exec("INSERT INTO \"ContraEntryDebitDetails\" (\"DebitByAccountId\", \"ContraEntryDate\", \"DebitAmount\") VALUES (@p0, @p1, @p2)", subHeadId, date, amount);

        static void Exec(string sql, params object[] values)
        {
            using (var connection = new NpgsqlConnection(ConfigurationManager.ConnectionStrings["ApplicationEntities"].ConnectionString))
            using (var command = new NpgsqlCommand(sql, connection))
            {
                for (var i = 0; i < values.Length; i++)
                {
                    // A null Value would count as unset in ADO.NET; DBNull.Value sends SQL NULL
                    // instead.
                    command.Parameters.AddWithValue("p" + i, values[i] ?? DBNull.Value);
                }
                connection.Open();
                command.ExecuteNonQuery();
            }
        }
    }
}
