// Stand-in for the BestHTTP library: HTTPRequest, HTTPResponse, HTTPMethods and Forms.HTTPFormUsage handed
// on to System.Net.Http. Every request goes to this machine: the address's scheme, host and port are
// replaced by the setting GAME_HTTP_SERVER (default http://127.0.0.1:8080), its path is kept.
// Send waits for the answer and calls the callback at once (response null when none came).
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using BestHTTP.Forms;

namespace BestHTTP
{
    public enum HTTPMethods
    {
        Post
    }

    public delegate void OnRequestFinishedDelegate(HTTPRequest originalRequest, HTTPResponse response);

    public class HTTPResponse
    {
        public int StatusCode { get; internal set; }
        public string Message { get; internal set; }
    }

    public class HTTPRequest
    {
        readonly Dictionary<string, string> fields = new Dictionary<string, string>();
        readonly Dictionary<string, string> headers = new Dictionary<string, string>();
        readonly OnRequestFinishedDelegate callback;

        public Uri Uri { get; }
        public HTTPMethods MethodType { get; }
        public HTTPFormUsage FormUsage { get; set; }
        public TimeSpan Timeout { get; set; } = TimeSpan.FromSeconds(60);

        public HTTPRequest(Uri uri, HTTPMethods methodType, OnRequestFinishedDelegate callback)
        {
            Uri = uri;
            MethodType = methodType;
            this.callback = callback;
        }

        public void AddField(string fieldName, string value) => fields[fieldName] = value;

        public void AddHeader(string name, string value) => headers[name] = value;

        /// <summary>The address the request really goes to: the same path on this machine's server.</summary>
        public static Uri ThisMachine(Uri uri)
        {
            var server = new Uri(Environment.GetEnvironmentVariable("GAME_HTTP_SERVER") ?? "http://127.0.0.1:8080");
            return new UriBuilder(uri) { Scheme = server.Scheme, Host = server.Host, Port = server.Port }.Uri;
        }

        public HTTPRequest Send()
        {
            HTTPResponse response = null;
            try
            {
                using var client = new HttpClient { Timeout = Timeout };
                using var message = new HttpRequestMessage(new HttpMethod(MethodType.ToString().ToUpperInvariant()), ThisMachine(Uri));
                message.Content = new StringContent(JsonSerializer.Serialize(fields), Encoding.UTF8, "application/json");
                foreach (var header in headers)
                {
                    if (!message.Headers.TryAddWithoutValidation(header.Key, header.Value))
                    {
                        message.Content.Headers.Remove(header.Key);
                        message.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
                    }
                }
                using var answer = client.Send(message);
                response = new HTTPResponse
                {
                    StatusCode = (int)answer.StatusCode,
                    Message = answer.ReasonPhrase
                };
            }
            catch (Exception e) when (e is HttpRequestException || e is OperationCanceledException)
            {
                UnityEngine.Debug.LogWarning("HTTPRequest " + Uri + ": " + e.Message);
            }
            callback?.Invoke(this, response);
            return this;
        }
    }
}

namespace BestHTTP.Forms
{
    /// <summary>How the fields are sent; RawJSon sends them as one JSON object.</summary>
    public enum HTTPFormUsage
    {
        RawJSon
    }
}
