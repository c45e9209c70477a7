/*
 * Reads the HTTP request body as text and deserializes it from JSON into the requested type. A
 * bad-request exception is rethrown unchanged, while any other read failure or parse failure is
 * wrapped in its own new exception that keeps the cause as its inner exception.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;

namespace Bravitor.Http
{
    public static class HttpContextExtensions
    {
        public static async Task<TRequest> GetRequestBodyAsync<TRequest>(this HttpContext httpContext)
        {
            var content = string.Empty;
            try
            {
                // Disposing the reader also disposes the request body stream, so the body can't be
                // read again after this call.
                using (var sr = new System.IO.StreamReader(httpContext.Request.Body))
                {
                  content  = await sr.ReadToEndAsync();
                }
            }
            catch (BadHttpRequestException)
            {
                // The body is already used up, so a bad request is passed on as it is.
                throw;
            }
            catch (Exception e)
            {
                throw new Exception("GetRequestBodyAsync 读取报错", e);
            }

            try
            {
                return JsonConvert.DeserializeObject<TRequest>(content);
            }
            catch (Exception e)
            {
                throw new Exception("GetRequestBodyAsync 解析报错", e);
            }
        }
    }
}
