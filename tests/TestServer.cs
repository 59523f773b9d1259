/*
 * The tests' HTTP server on 127.0.0.1: Pages maps a path to its body, other paths are a 404,
 * /echo answers with the method, the X-Token header and the body, and /hang never answers.
 */
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

static class TestServer
{
    public static readonly Dictionary<string, string> Pages = new Dictionary<string, string>();
    public static readonly string Url;

    static TestServer()
    {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        Url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
        probe.Stop();
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add(Url);
        listener.Start();
        Task.Run(async () => { while (true) Answer(await listener.GetContextAsync()); });
    }

    static void Answer(HttpListenerContext context)
    {
        HttpListenerRequest request = context.Request;
        string path = request.Url.AbsolutePath;
        if (path == "/hang") return;
        string body = path != "/echo" ? Pages.GetValueOrDefault(path)
            : request.HttpMethod + " " + request.Headers["X-Token"] + " " + new StreamReader(request.InputStream).ReadToEnd();
        if (body == null) context.Response.StatusCode = 404;
        else context.Response.OutputStream.Write(Encoding.UTF8.GetBytes(body));
        context.Response.Close();
    }
}
