using System.Text.Json;

namespace PropertyFuzeData
{
    /// <summary>
    /// Reads from a Rent Manager REST server.
    /// </summary>
    internal static class RentManagerRest
    {
        private static readonly HttpClient Http = new HttpClient();

        /// <summary>
        /// GETs path under the server at url, with the reference in a header, and reads the JSON answer as T.
        /// Throws HttpRequestException when the server can't be reached or answers with an error.
        /// </summary>
        internal static T Get<T>(string url, string path, string reference)
        {
            using HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Get, $"{url.TrimEnd('/')}/{path}");
            request.Headers.Add("X-Reference", reference);
            using HttpResponseMessage response = Http.Send(request);
            response.EnsureSuccessStatusCode();
            return JsonSerializer.Deserialize<T>(response.Content.ReadAsStream(), JsonSerializerOptions.Web)!;
        }
    }
}
