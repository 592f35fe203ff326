// Stand-in for the game maker's more-games server, which can't be had here: it is a private web
// server. A small static file server on 127.0.0.1 serving the files in MoreGamesServer/www/
// beside the program; "{base}" in a .json file is replaced by the server's base URL.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;

/// <summary>
/// The more-games server on this machine.
/// </summary>
public static class MoreGamesServer
{
    private static readonly object gate = new object();
    private static HttpListener listener;
    private static string baseUrl;

    /// <summary>
    /// Starts the server on a free port (if it is not running) and returns its base URL, e.g.
    /// "http://127.0.0.1:PORT/".
    /// </summary>
    public static string Start()
    {
        lock (gate)
        {
            if (listener != null)
            {
                return baseUrl;
            }

            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            var url = "http://127.0.0.1:" + port + "/";
            var newListener = new HttpListener();
            newListener.Prefixes.Add(url);
            newListener.Start();

            listener = newListener;
            baseUrl = url;
            Task.Run(() => Serve(newListener, url));
            Debug.Log("MoreGamesServer: serving " + Root + " at " + url);
            return url;
        }
    }

    /// <summary>
    /// Stops the server.
    /// </summary>
    public static void Stop()
    {
        lock (gate)
        {
            if (listener == null)
            {
                return;
            }
            listener.Close();
            listener = null;
            baseUrl = null;
        }
    }

    private static string Root
    {
        get { return Path.Combine(AppContext.BaseDirectory, "MoreGamesServer", "www"); }
    }

    private static async Task Serve(HttpListener server, string url)
    {
        while (server.IsListening)
        {
            HttpListenerContext context;
            try
            {
                context = await server.GetContextAsync();
            }
            catch (Exception)
            {
                // The listener was stopped.
                return;
            }

            try
            {
                Answer(context, url);
            }
            catch (Exception e)
            {
                Debug.LogError("MoreGamesServer: " + e.Message);
                try
                {
                    context.Response.Abort();
                }
                catch (Exception)
                {
                }
            }
        }
    }

    private static void Answer(HttpListenerContext context, string url)
    {
        var response = context.Response;
        var file = FileFor(context.Request.Url.AbsolutePath);

        if (context.Request.HttpMethod != "GET" && context.Request.HttpMethod != "HEAD")
        {
            response.StatusCode = 405;
            response.Close();
            return;
        }
        if (file == null)
        {
            response.StatusCode = 404;
            response.Close();
            return;
        }

        byte[] body;
        string extension = Path.GetExtension(file).ToLowerInvariant();
        if (extension == ".json")
        {
            body = Encoding.UTF8.GetBytes(File.ReadAllText(file).Replace("{base}", url));
            response.ContentType = "application/json; charset=utf-8";
        }
        else
        {
            body = File.ReadAllBytes(file);
            response.ContentType = extension == ".png" ? "image/png" : "application/octet-stream";
        }

        response.StatusCode = 200;
        response.ContentLength64 = body.Length;
        if (context.Request.HttpMethod == "GET")
        {
            response.OutputStream.Write(body, 0, body.Length);
        }
        response.Close();
    }

    /// <summary>
    /// The file under the root that the path names, or null when there is none.
    /// </summary>
    private static string FileFor(string path)
    {
        var relative = Uri.UnescapeDataString(path ?? string.Empty).TrimStart('/');
        if (relative.Length == 0)
        {
            return null;
        }

        var root = Path.GetFullPath(Root) + Path.DirectorySeparatorChar;
        var full = Path.GetFullPath(Path.Combine(root, relative));
        if (!full.StartsWith(root, StringComparison.Ordinal) || !File.Exists(full))
        {
            return null;
        }
        return full;
    }
}
