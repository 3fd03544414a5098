// Stand-in for the geolocation service that getCountry asks: an HTTP server on 127.0.0.1 that answers
// GET /json (and any other path) with the country code it was started with, or a failure for none.
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public class LookupServer
{
    public readonly string Url;

    public LookupServer(string countryCode)
    {
        TcpListener probe = new(IPAddress.Loopback, 0);
        probe.Start();
        string root = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
        probe.Stop();
        HttpListener listener = new();
        listener.Prefixes.Add(root);
        listener.Start();
        Url = root + "json";
        byte[] body = Encoding.UTF8.GetBytes(countryCode == ""
            ? "{\"status\":\"fail\"}"
            : "{\"status\":\"success\",\"countryCode\":\"" + countryCode + "\"}");
        new Thread(() =>
        {
            while (true)
            {
                listener.GetContext().Response.Close(body, false);
            }
        }) { IsBackground = true }.Start();
    }
}
