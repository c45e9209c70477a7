/*
 * Writes one trace record per HTTP call to an NLog logger whose name joins a fixed prefix with the
 * caller's logger name. The URL, sent data, duration, status code and response body go in as
 * structured properties. Success and failure use the same template, but on failure with a blank
 * response body the result's message is first copied into OriginalContent, so the record still
 * carries a reason.
 */
using Microsoft.Extensions.Logging;
using NLog;
using Bravitor.Http;
using Bravitor.Uilitity.Extensions;
using ILogger = Microsoft.Extensions.Logging.ILogger;

namespace System
{
    public static class LoggingExtensions
    {
        public static void HttpRequestNLog<TData>(this ILogger logger, HttpResult<TData> httpResult, string loggerName,
            string traceId = "") where TData : class
        {
            // Stays null when the name check fails, and the null-conditional calls below then
            // write nothing.
            Logger sl = null;
            if (loggerName.IsNotNullOrEmpty())
                sl = LogManager.GetLogger("RequestLog_" + loggerName);
            if (httpResult.IsSuccessStatusCode)
            {
                sl?.Trace("{requestUrl}{requestData}{duration}{responseStatus}{result}{traceId}", httpResult.OriginalUrl,
                    httpResult.Data, httpResult.Duration, httpResult.StatusCode, httpResult.OriginalContent,traceId);
            }
            else
            {
                if (string.IsNullOrWhiteSpace(httpResult.OriginalContent))
                {
                    // This changes the caller's HttpResult, so the message is still in
                    // OriginalContent after the method returns.
                    httpResult.OriginalContent = httpResult.Message;
                }

                sl?.Trace("{requestUrl}{requestData}{duration}{responseStatus}{result}{traceId}", httpResult.OriginalUrl,
                    httpResult.Data, httpResult.Duration, httpResult.StatusCode, httpResult.OriginalContent,traceId);
            }
        }

        /// <summary>
        /// Works the same way as HttpRequestNLog, but uses the PushLog_ prefix and has no trace id
        /// property; for example, loggerName "Order" logs to "PushLog_Order".
        /// </summary>
        public static void PushLog<TData>(this ILogger logger, HttpResult<TData> httpResult, string loggerName,
            string hotelId, bool isNeddSaveDb = false) where TData : class
        {
            Logger sl = null;
            if (loggerName.IsNotNullOrEmpty())
                sl = LogManager.GetLogger("PushLog_" + loggerName);
            
            if (httpResult.IsSuccessStatusCode)
            {
                sl?.Trace("{requestUrl}{requestData}{duration}{responseStatus}{result}", httpResult.OriginalUrl,
                    httpResult.Data, httpResult.Duration, httpResult.StatusCode, httpResult.OriginalContent);
            }
            else
            {
                if (string.IsNullOrWhiteSpace(httpResult.OriginalContent))
                {
                    httpResult.OriginalContent = httpResult.Message;
                }

                sl?.Trace("{requestUrl}{requestData}{duration}{responseStatus}{result}", httpResult.OriginalUrl,
                    httpResult.Data, httpResult.Duration, httpResult.StatusCode, httpResult.OriginalContent);
            }
        }
    }
}
