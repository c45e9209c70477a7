/*
 * Demonstrates the library. Standard input is parsed as an Order through GetRequestBodyAsync and
 * printed. NLog is then set to write JSON to the console, and one successful and one failed
 * HttpResult go through HttpRequestNLog and PushLog. NLog is configured before any logging call,
 * and LogManager.Shutdown runs last so pending lines are flushed.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Bravitor.Http;
using Microsoft.AspNetCore.Http;
using NLog;
using NLog.Config;
using NLog.Layouts;
using NLog.Targets;

namespace Example
{
    public class Order
    {
        public string Id { get; set; }

        public int Qty { get; set; }
    }

    /// <summary>
    /// Reads an order from standard input, then logs two calls to both loggers.
    /// </summary>
    public static class Program
    {
        public static async Task Main()
        {
            var context = new DefaultHttpContext();
            // ReadToEnd waits for the end of input, and the text becomes a UTF-8 MemoryStream read
            // from position 0.
            context.Request.Body = new MemoryStream(Encoding.UTF8.GetBytes(Console.In.ReadToEnd()));
            var order = await context.GetRequestBodyAsync<Order>();
            Console.WriteLine(order == null ? "The body gave null." : $"Order {order.Id}, quantity {order.Qty}");

            // Each event property becomes its own JSON field, and the logger name, such as
            // RequestLog_orders, fills the logger field.
            var layout = new JsonLayout { IncludeEventProperties = true, Attributes = { new JsonAttribute("logger", "${logger}") } };
            var config = new LoggingConfiguration();
            config.AddRuleForAllLevels(new ConsoleTarget { Layout = layout });
            LogManager.Configuration = config;

            // NullLogger drops its own records, yet the extensions still reach NLog, as the tests
            // show.
            var logger = Microsoft.Extensions.Logging.Abstractions.NullLogger.Instance;
            var succeeded = new HttpResult<Order>
            {
                OriginalUrl = "/orders", Data = order, Duration = 42, StatusCode = HttpStatusCode.OK, OriginalContent = "saved"
            };
            // Status 502 lies outside 200–299, so IsSuccessStatusCode is false for this result.
            var failed = new HttpResult<Order>
            {
                OriginalUrl = "/orders", Data = order, Duration = 900, StatusCode = HttpStatusCode.BadGateway, Message = "timed out"
            };
            logger.HttpRequestNLog(succeeded, "orders", "t1");
            logger.HttpRequestNLog(failed, "orders", "t2");
            logger.PushLog(succeeded, "orders", "h1");
            logger.PushLog(failed, "orders", "h1");
            LogManager.Shutdown();
        }
    }
}
