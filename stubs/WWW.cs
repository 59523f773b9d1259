/*
 * Stand-in for the Unity engine's WWW: the request is sent through HttpClient on the thread pool
 * when the object is made, a GET without data and a POST with it; isDone turns true once the
 * answer is in.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW
    {
        static HttpClient client = new HttpClient();
        volatile bool done;

        public WWW(string url) : this(url, null, null)
        {
        }

        public WWW(string url, byte[] postData) : this(url, postData, null)
        {
        }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            HttpRequestMessage request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
            if (postData != null) request.Content = new ByteArrayContent(postData);
            if (headers != null)
            {
                foreach (KeyValuePair<string, string> header in headers)
                {
                    if (!request.Headers.TryAddWithoutValidation(header.Key, header.Value))
                        request.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
                }
            }
            Task.Run(() => Send(request));
        }

        public bool isDone => done;

        public string text { get; private set; }

        // Null on success, else the status line ("404 Not Found") or the exception's message.
        public string error { get; private set; }

        async Task Send(HttpRequestMessage request)
        {
            try
            {
                using HttpResponseMessage response = await client.SendAsync(request);
                text = await response.Content.ReadAsStringAsync();
                if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e)
            {
                error = e.Message;
            }
            done = true;
        }
    }
}
