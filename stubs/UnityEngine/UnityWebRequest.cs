// Stand-in for Unity's web request: a real HTTP GET, made in full when it is sent.
using System;
using System.Net.Http;

namespace UnityEngine.Networking;

public class UnityWebRequest : IDisposable
{
    static readonly HttpClient client = new();
    string url;

    public bool chunkedTransfer { get; set; }
    public bool isNetworkError { get; private set; }
    public bool isHttpError { get; private set; }
    public bool isDone { get; private set; }
    public string error { get; private set; }
    public DownloadHandler downloadHandler { get; } = new();

    public static UnityWebRequest Get(string uri) => new UnityWebRequest { url = uri };

    /// <summary>
    /// Blocks until the whole response has been read and returns the request itself, whereas
    /// Unity's SendWebRequest returns an asynchronous operation that finishes on later frames.
    /// </summary>
    public UnityWebRequest SendWebRequest()
    {
        try
        {
            HttpResponseMessage response = client.GetAsync(url).Result;
            downloadHandler.text = response.Content.ReadAsStringAsync().Result;
            isHttpError = (int)response.StatusCode >= 400;
            error = isHttpError ? "HTTP " + (int)response.StatusCode : null;
        }
        catch (AggregateException e)
        {
            isNetworkError = true;
            error = e.GetBaseException().Message;
        }
        isDone = true;
        return this;
    }

    public void Dispose()
    {
    }
}

public class DownloadHandler
{
    public string text { get; internal set; }
}
