/*
 * Checks that GetRequestBodyAsync turns a request body into a typed object and wraps failures in
 * an Exception. The exception's message differs for a JSON parse error and for a stream read
 * error. Each case goes through Read, which puts the stream on a fresh DefaultHttpContext.
 */
using System;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using Bravitor.Http;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;
using Xunit;

namespace Bravitor.Tests
{
    public class HttpContextExtensionsTests
    {
        public class Order
        {
            public string Id { get; set; }

            public int Qty { get; set; }
        }

        private static Task<Order> Read(Stream body)
        {
            var context = new DefaultHttpContext();
            context.Request.Body = body;
            return context.GetRequestBodyAsync<Order>();
        }

        /// <summary>
        /// Encodes the text as UTF-8 into a MemoryStream at position 0, so the whole body is read.
        /// </summary>
        private static Task<Order> Read(string body)
        {
            return Read(new MemoryStream(Encoding.UTF8.GetBytes(body)));
        }

        [Fact]
        public async Task GetRequestBodyAsync_ReadsTheTypedObject()
        {
            var order = await Read("{\"Id\":\"A1\",\"Qty\":3}");

            Assert.Equal("A1", order.Id);
            Assert.Equal(3, order.Qty);
        }

        [Fact]
        public async Task GetRequestBodyAsync_TellsParseFailureFromReadFailure()
        {
            // Truncated JSON fails in parsing, and the wrapper keeps the JsonException as its
            // inner exception.
            var parse = await Assert.ThrowsAsync<Exception>(() => Read("{\"Id\":"));
            Assert.Equal("GetRequestBodyAsync 解析报错", parse.Message);
            Assert.IsAssignableFrom<JsonException>(parse.InnerException);

            // A disposed stream fails on reading, before any parsing, so it gets the other
            // message.
            var disposed = new MemoryStream(new byte[] { 1 });
            disposed.Dispose();
            var read = await Assert.ThrowsAsync<Exception>(() => Read(disposed));
            Assert.Equal("GetRequestBodyAsync 读取报错", read.Message);
        }
    }
}
