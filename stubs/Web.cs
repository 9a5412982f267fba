// Stands in for WWW: the request runs on a background task with a shared HttpClient (which
// follows http_proxy and https_proxy); a coroutine yielding it resumes on the frame after it is
// done. Besides the system's roots, it trusts the certificate in the PEM file named by
// WWW_TRUSTED_CERT (the promo server stand-in's); host names are checked as ever.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction
    {
        static readonly HttpClient client = new HttpClient(new HttpClientHandler { ServerCertificateCustomValidationCallback = Trusted })
        {
            Timeout = TimeSpan.FromSeconds(10)
        };
        readonly Task task;
        byte[] data;
        string failure;

        public WWW(string url) : this(url, null, null)
        {
        }

        public WWW(string url, byte[] postData) : this(url, postData, null)
        {
        }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            var request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
            if (postData != null)
            {
                request.Content = new ByteArrayContent(postData);
                request.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
            }
            foreach (var h in headers ?? new Dictionary<string, string>())
            {
                if (!request.Headers.TryAddWithoutValidation(h.Key, h.Value) && request.Content != null)
                {
                    request.Content.Headers.Remove(h.Key);
                    request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                }
            }
            task = Task.Run(async () =>
            {
                try
                {
                    using HttpResponseMessage response = await client.SendAsync(request);
                    data = await response.Content.ReadAsByteArrayAsync();
                    if (!response.IsSuccessStatusCode)
                    {
                        failure = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
                catch (Exception e)
                {
                    failure = e.InnerException?.Message ?? e.Message;
                    data = new byte[0];
                }
            });
        }

        static bool Trusted(HttpRequestMessage request, X509Certificate2 certificate, X509Chain chain, SslPolicyErrors errors)
        {
            string file = Environment.GetEnvironmentVariable("WWW_TRUSTED_CERT");
            if (errors != SslPolicyErrors.RemoteCertificateChainErrors || file == null || !File.Exists(file))
            {
                return errors == SslPolicyErrors.None;
            }
            chain.ChainPolicy.TrustMode = X509ChainTrustMode.CustomRootTrust;
            chain.ChainPolicy.CustomTrustStore.ImportFromPemFile(file);
            return chain.Build(certificate);
        }

        public bool isDone => task.IsCompleted;
        // Frames here are not paced in real time, so a coroutine yielding the request waits for
        // its answer (at most the client's timeout) and resumes on the next frame.
        public override bool keepWaiting => !task.Wait(TimeSpan.FromSeconds(11));
        public string error => isDone ? failure : null;
        public byte[] bytes => isDone ? data : new byte[0];
        public string text => Encoding.UTF8.GetString(bytes);
    }
}
