// Stand-in for the game's receipt validation server (a game's server is not rebuilt). It listens on
// this machine and answers "true" when the posted purchase token was issued by the store stand-in
// for that product, "false" otherwise. WWWRedirect.txt points the game's receipt address here.
using System.IO;
using System.Net;
using System.Threading.Tasks;
using System.Web;
using Boomlagoon.JSON;
using UnityEngine.Purchasing;

public static class ReceiptServer
{
    public const string Address = "http://127.0.0.1:5080/";
    static HttpListener listener;

    public static void Start()
    {
        if (listener != null) return;
        listener = new HttpListener();
        listener.Prefixes.Add(Address);
        listener.Start();
        Task.Run(Serve);
    }

    public static void Stop()
    {
        listener?.Close();
        listener = null;
    }

    static async Task Serve()
    {
        HttpListener current = listener;
        while (current.IsListening)
        {
            HttpListenerContext context;
            try { context = await current.GetContextAsync(); }
            catch (HttpListenerException) { return; }
            catch (System.ObjectDisposedException) { return; }
            string body = new StreamReader(context.Request.InputStream).ReadToEnd();
            JSONObject payload = JSONObject.Parse(HttpUtility.ParseQueryString(body)["payload"] ?? "");
            bool valid = payload != null && StandInStore.Issued(payload.GetString("token"), payload.GetString("productId"));
            using (var writer = new StreamWriter(context.Response.OutputStream)) writer.Write(valid ? "true" : "false");
        }
    }
}
