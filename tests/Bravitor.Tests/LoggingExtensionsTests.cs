/*
 * Checks what HttpRequestNLog and PushLog write through NLog. The logger name is the given name
 * with a RequestLog_ or PushLog_ prefix. The event properties carry url, data, duration, status
 * and result, plus traceId for requests only. The constructor gives each test a fresh
 * MemoryTarget, so target.Logs holds only that test's lines.
 */
using System;
using System.Net;
using Bravitor.Http;
using NLog;
using NLog.Config;
using NLog.Targets;
using Xunit;

namespace Bravitor.Tests
{
    /// <summary>
    /// NLog's configuration is global: all tests that log stay in this class, run one at a time.
    /// </summary>
    public class LoggingExtensionsTests
    {
        /// <summary>
        /// NullLogger drops its own records, yet lines still reach the target, so the extensions
        /// log through NLog directly.
        /// </summary>
        private static readonly Microsoft.Extensions.Logging.ILogger logger =
            Microsoft.Extensions.Logging.Abstractions.NullLogger.Instance;

        /// <summary>
        /// Renders the logger name, then the properties as key=value pairs joined by ", " in the
        /// order they were added. The assertions compare exact strings, so reordering properties
        /// breaks them.
        /// </summary>
        private readonly MemoryTarget target = new MemoryTarget { Layout = "${logger}|${all-event-properties}" };

        public LoggingExtensionsTests()
        {
            var config = new LoggingConfiguration();
            config.AddRuleForAllLevels(target);
            LogManager.Configuration = config;
        }

        private static HttpResult<string> Result(HttpStatusCode status, string content)
        {
            return new HttpResult<string>
            {
                OriginalUrl = "u", Data = "d1", Duration = 12, StatusCode = status,
                OriginalContent = content, Message = "boom"
            };
        }

        [Fact]
        public void HttpRequestNLog_WritesTheOutcomeAndFallsBackToMessage()
        {
            logger.HttpRequestNLog(Result(HttpStatusCode.OK, "ok"), "svc", "t1");
            // Whitespace content counts as missing, so result shows Message "boom". The final
            // assertion shows that value is written back into the passed result.
            var failed = Result(HttpStatusCode.InternalServerError, " ");
            logger.HttpRequestNLog(failed, "svc", "t2");

            Assert.Equal(new[]
            {
                "RequestLog_svc|requestUrl=u, requestData=d1, duration=12, responseStatus=OK, result=ok, traceId=t1",
                "RequestLog_svc|requestUrl=u, requestData=d1, duration=12, responseStatus=InternalServerError, result=boom, traceId=t2"
            }, target.Logs);
            Assert.Equal("boom", failed.OriginalContent);
        }

        [Fact]
        public void PushLog_WritesTheOutcomeWithoutTraceId()
        {
            logger.PushLog(Result(HttpStatusCode.OK, "ok"), "svc", "h1");

            // No traceId appears, even though "h1" was passed.
            Assert.Equal(new[]
            {
                "PushLog_svc|requestUrl=u, requestData=d1, duration=12, responseStatus=OK, result=ok"
            }, target.Logs);
        }

        [Fact]
        public void EmptyLoggerName_WritesNothingAndDoesNotThrow()
        {
            // Tries both a success and a failure status, so the empty-name case is checked on each
            // path.
            foreach (var status in new[] { HttpStatusCode.OK, HttpStatusCode.BadGateway })
            {
                logger.HttpRequestNLog(Result(status, ""), "", "t1");
                logger.PushLog(Result(status, ""), "", "h1");
            }

            Assert.Empty(target.Logs);
        }
    }
}
