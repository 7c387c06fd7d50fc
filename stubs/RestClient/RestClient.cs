// Replacement for the REST client library (namespace Proyecto26) and its promise library
// (namespace RSG): only the members the game calls. Requests are real HTTP, made at once; a
// promise is settled when it is returned.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using UnityEngine;

namespace RSG
{
    /// <summary>
    /// Promises here are settled when created: Then runs its callback at once unless the promise
    /// holds an error, and Catch runs its handler at once when it does. Requests go out
    /// synchronously through HttpClient with a ten-second timeout, whereas the real client sends
    /// them through UnityWebRequest and settles its promise later.
    /// </summary>
    public interface IPromise
    {
        IPromise Then(Action onResolved);
        IPromise Catch(Action<Exception> onRejected);
    }

    public interface IPromise<T>
    {
        IPromise Then(Action<T> onResolved);
        IPromise<T> Catch(Action<Exception> onRejected);
    }

    public class Promise : IPromise
    {
        readonly Exception error;
        public Promise(Exception error = null) { this.error = error; }

        internal static IPromise Run(Action action)
        {
            try { action(); return new Promise(); }
            catch (Exception e) { return new Promise(e); }
        }

        public IPromise Then(Action onResolved) => error != null ? this : Run(onResolved);
        public IPromise Catch(Action<Exception> onRejected) { if (error != null) onRejected(error); return this; }
    }

    public class Promise<T> : IPromise<T>
    {
        readonly T value;
        readonly Exception error;
        public Promise(T value) { this.value = value; }
        public Promise(Exception error) { this.error = error; }

        public IPromise Then(Action<T> onResolved) => error != null ? new Promise(error) : Promise.Run(() => onResolved(value));
        public IPromise<T> Catch(Action<Exception> onRejected) { if (error != null) onRejected(error); return this; }
    }
}

namespace Proyecto26
{
    using RSG;

    public class RequestHelper
    {
        public string Uri;
        public object Body;
        public Dictionary<string, string> Headers = new Dictionary<string, string>();
    }

    public class ResponseHelper
    {
        public long StatusCode;
        public string Text;
    }

    public class RequestException : Exception
    {
        public readonly long StatusCode;
        public RequestException(string message, long statusCode = 0, Exception inner = null) : base(message, inner) { StatusCode = statusCode; }
    }

    public static class RestClient
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        public static IPromise<ResponseHelper> Get(RequestHelper options) => Send(HttpMethod.Get, options);

        public static IPromise<T> Post<T>(RequestHelper options)
        {
            ResponseHelper response = null;
            Exception error = null;
            Send(HttpMethod.Post, options).Then(r => response = r).Catch(e => error = e);
            if (error != null) return new Promise<T>(error);
            try { return new Promise<T>(JsonUtility.FromJson<T>(response.Text)); }
            catch (Exception e) { return new Promise<T>(e); }
        }

        /// <summary>A refused connection or an answer outside 2xx is a rejection.</summary>
        static IPromise<ResponseHelper> Send(HttpMethod method, RequestHelper options)
        {
            try
            {
                var request = new HttpRequestMessage(method, options.Uri);
                if (options.Body != null)
                    request.Content = new StringContent(JsonUtility.ToJson(options.Body), Encoding.UTF8, "application/json");
                foreach (var h in options.Headers)
                    if (!h.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase)) request.Headers.TryAddWithoutValidation(h.Key, h.Value);
                using var answer = client.Send(request);
                string text = answer.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                if (!answer.IsSuccessStatusCode)
                    return new Promise<ResponseHelper>(new RequestException("HTTP " + (int)answer.StatusCode + " " + text, (long)answer.StatusCode));
                return new Promise<ResponseHelper>(new ResponseHelper { StatusCode = (long)answer.StatusCode, Text = text });
            }
            catch (Exception e)
            {
                return new Promise<ResponseHelper>(new RequestException(e.Message, 0, e));
            }
        }
    }
}
