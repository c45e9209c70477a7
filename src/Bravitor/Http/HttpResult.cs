using System.Net;

namespace Bravitor.Http
{
    /// <summary>
    /// The outcome of an HTTP call, as the logging extensions write it.
    /// </summary>
    public class HttpResult<TData> where TData : class
    {
        public string OriginalUrl { get; set; }

        public TData Data { get; set; }

        /// <summary>
        /// The call's elapsed milliseconds.
        /// </summary>
        public long Duration { get; set; }

        public HttpStatusCode StatusCode { get; set; }

        public string OriginalContent { get; set; }

        public string Message { get; set; }

        /// <summary>
        /// True for a status code from 200 to 299.
        /// </summary>
        public bool IsSuccessStatusCode
        {
            get { return (int)StatusCode >= 200 && (int)StatusCode <= 299; }
        }
    }
}
