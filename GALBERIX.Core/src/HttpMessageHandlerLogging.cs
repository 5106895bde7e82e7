/*
 * A DelegatingHandler that wraps each request in an HttpClient handler chain. It builds a text
 * description of the request line and any text body, forwards the request to the inner handler,
 * then describes the response status, elapsed time and a truncated text body. The response is
 * returned unchanged. A body counts as text when the content is StringContent or a Content-Type
 * header contains one of the listed substrings.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace GALBERIX.Core
{
    /// <inheritdoc />
    public class HttpMessageHandlerLogging : DelegatingHandler
    {
        /// <summary>
        /// These are matched as substrings of the lowercased Content-Type, so "application/json;
        /// charset=utf-8" matches "json". "image/png" matches none, so its body is never read.
        /// </summary>
        private readonly string[] _types = new string[] { "html", "text", "xml", "json", "txt", "x-www-form-urlencoded" };

        /// <summary>
        /// Initializes a new instance of the <see cref="HttpMessageHandlerLogging" /> class.
        /// </summary>
        /// <param name="httpMessageHandler">The HTTP message handler.</param>
        public HttpMessageHandlerLogging(HttpMessageHandler httpMessageHandler = null) : base(httpMessageHandler ?? new HttpClientHandler())
        {
        }

        /// <inheritdoc />
        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            var req = request;

            var sb = new StringBuilder();
            sb.AppendLine();
            sb.AppendLine("========= Request =========");
            sb.AppendLine($"{req.Method} {req.RequestUri.PathAndQuery}");
            if (req.Content != null)
            {
                if (req.Content is StringContent || IsTextBasedContentType(req.Headers) || IsTextBasedContentType(req.Content.Headers))
                {
                    var result = await req.Content.ReadAsStringAsync();
                    sb.AppendLine("Request content: " + result);
                }
            }

            sb.AppendLine("===========================");
            sb.AppendLine();

            sb.Clear();
            // Both timestamps use the local wall clock, so the duration covers the whole inner
            // handler call, including network time, and can shift if the system clock changes
            // meanwhile.
            var start = DateTime.Now;
            // Let the request being processed
            var response = await base.SendAsync(request, cancellationToken);

            var stop = DateTime.Now;
            sb.AppendLine();
            sb.AppendLine("========= Response =========");
            var resp = response;
            sb.AppendLine($"From: {req.RequestUri.PathAndQuery} {(int)resp.StatusCode} {resp.ReasonPhrase}");
            sb.AppendLine($"Duration: {stop - start}");
            if (resp.Content != null)
            {
                if (resp.Content is StringContent || IsTextBasedContentType(resp.Headers) || IsTextBasedContentType(resp.Content.Headers))
                {
                    var result = await resp.Content.ReadAsStringAsync();
                    // Only the first 4000 characters are kept, and "..." is appended in every
                    // case, so a 10-character body is still shown followed by the ellipsis.
                    sb.AppendLine("Response content: " + string.Join("", result.Cast<char>().Take(4000)) + "...");
                }
            }
            sb.AppendLine("============================");
            sb.AppendLine();



            return response;
        }

        /// <summary>
        /// Determines whether [is text based content type] [the specified headers].
        /// </summary>
        /// <param name="headers">The headers.</param>
        /// <returns><c>true</c> if [is text based content type] [the specified headers]; otherwise, <c>false</c>.</returns>
        private bool IsTextBasedContentType(HttpHeaders headers)
        {
            // A headers collection without a Content-Type entry counts as not text, so that body
            // is skipped.
            if (!headers.TryGetValues("Content-Type", out var values))
            {
                return false;
            }
            // Several header values are joined with spaces and lowercased, so the substring test
            // in _types ignores case.
            var header = string.Join(" ", values).ToLowerInvariant();

            return _types.Any(t => header.Contains(t));
        }
    }
}
