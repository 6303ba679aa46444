// Stand-in for the Unity engine's WWW and WWWForm (no Unity code): the request is made for real, at once, with HttpClient.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;

namespace UnityEngine
{
    public sealed class WWWForm
    {
        readonly List<string> fields = new List<string>();

        public void AddField(string fieldName, string value)
        {
            fields.Add(Uri.EscapeDataString(fieldName) + "=" + Uri.EscapeDataString(value ?? ""));
        }

        // application/x-www-form-urlencoded
        public byte[] data => Encoding.UTF8.GetBytes(string.Join("&", fields));
    }

    public sealed class WWW
    {
        public string text { get; } = "";
        public string error { get; }
        public bool isDone { get; }

        // A new client per request, so that HttpClient.DefaultProxy (http_proxy) is read now.
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            try
            {
                using HttpClient client = new HttpClient(new HttpClientHandler()) { Timeout = TimeSpan.FromSeconds(20) };
                using HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, url);
                request.Content = new ByteArrayContent(postData ?? new byte[0]);
                request.Content.Headers.ContentType = new MediaTypeHeaderValue("application/x-www-form-urlencoded");
                foreach (KeyValuePair<string, string> h in headers ?? new Dictionary<string, string>())
                {
                    // A Content-Type entry in headers is refused here because it is a content
                    // header, so the body always goes as form data, while Unity's WWW sends the
                    // Content-Type it is given.
                    request.Headers.TryAddWithoutValidation(h.Key, h.Value);
                }
                using HttpResponseMessage response = client.Send(request);
                text = new StreamReader(response.Content.ReadAsStream()).ReadToEnd();
                if (!response.IsSuccessStatusCode)
                {
                    error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                error = e.GetBaseException().Message;
            }
            isDone = true;
        }
    }
}
