// Stand-in for the cloud picture service, which cannot be reached here. It answers only the calls
// that SydaNix.IDCloudServices makes, from what it was given in this run (kept in memory, nothing
// canned), plus two test endpoints: PUT test/image/{requestId} (body: base64 picture) places the
// picture a customer would upload, and GET test/mails lists the mails the service would have sent.
// Usage: mono CloudStandIn.exe http://127.0.0.1:18080/   (runs until killed)
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CloudStandIn
{
    class Client
    {
        public string commissionName;
        public string token;
        public JObject settings;
    }

    class ImageRequest
    {
        public int id;
        public string token;
        public JObject request;
        public string image;
        public bool fetched;
    }

    static class Program
    {
        static readonly List<Client> clients = new List<Client>();
        static readonly List<ImageRequest> requests = new List<ImageRequest>();
        static readonly JArray mails = new JArray();

        static void Main(string[] args)
        {
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(args[0]);
            listener.Start();
            Console.WriteLine("CloudStandIn listening on " + args[0]);
            string basePath = new Uri(args[0]).AbsolutePath;

            while (true)
            {
                HttpListenerContext ctx = listener.GetContext();
                try
                {
                    Handle(ctx, ctx.Request.Url.AbsolutePath.Substring(basePath.Length).Trim('/').Split('/'));
                }
                catch (Exception ex)
                {
                    Reply(ctx, 500, ex.Message);
                }
            }
        }

        static void Handle(HttpListenerContext ctx, string[] path)
        {
            string route = ctx.Request.HttpMethod + " " + string.Join("/", path);
            string body = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
            string auth = ctx.Request.Headers["Authorization"] ?? "";
            Client client = clients.FirstOrDefault(c => auth == "Bearer " + c.token);

            if (route == "POST client/token")
            {
                string commissionName = (string)JObject.Parse(body)["commissionName"];
                client = clients.FirstOrDefault(c => c.commissionName == commissionName);
                if (client == null)
                {
                    client = new Client { commissionName = commissionName, token = Guid.NewGuid().ToString("N") };
                    clients.Add(client);
                }
                Reply(ctx, 200, client.token);
            }
            else if (route == "GET test/mails")
            {
                Reply(ctx, 200, mails.ToString(), "application/json");
            }
            else if (ctx.Request.HttpMethod == "PUT" && path.Length == 3 && path[0] == "test" && path[1] == "image")
            {
                ImageRequest req = requests.FirstOrDefault(r => r.id.ToString() == path[2]);
                if (req == null)
                {
                    Reply(ctx, 404, "unknown request");
                    return;
                }
                req.image = body;
                req.fetched = false;
                Reply(ctx, 204, "");
            }
            else if (client == null)
            {
                Reply(ctx, 401, "unknown token");
            }
            else if (route == "PUT client/settings")
            {
                client.settings = JObject.Parse(body);
                Reply(ctx, 204, "");
            }
            else if (route == "POST client/testmail")
            {
                JObject mail = JObject.Parse(body);
                AddMail(client, (string)mail["mailAddress"], (string)mail["mailType"]);
                Reply(ctx, 204, "");
            }
            else if (route == "POST images/requests")
            {
                ImageRequest req = new ImageRequest { id = requests.Count + 1, token = client.token, request = JObject.Parse(body) };
                requests.Add(req);
                AddMail(client, (string)req.request["mailAddress"], "Request " + req.id);
                Reply(ctx, 200, req.id.ToString());
            }
            else if (route == "GET images/available")
            {
                var ids = requests.Where(r => r.token == client.token && r.image != null && !r.fetched).Select(r => r.id);
                Reply(ctx, 200, JsonConvert.SerializeObject(ids), "application/json");
            }
            else if (ctx.Request.HttpMethod == "GET" && path.Length == 2 && path[0] == "images")
            {
                ImageRequest req = requests.FirstOrDefault(r => r.token == client.token && r.id.ToString() == path[1] && r.image != null);
                if (req == null)
                {
                    Reply(ctx, 404, "no image");
                    return;
                }
                req.fetched = true;
                Reply(ctx, 200, req.image);
            }
            else
            {
                Reply(ctx, 404, "unknown call " + route);
            }
        }

        /// <summary>
        /// Records the mail the service would send, written with the client's mail settings.
        /// </summary>
        static void AddMail(Client client, string to, string type)
        {
            mails.Add(new JObject
            {
                ["to"] = to,
                ["type"] = type,
                ["commissionName"] = client.commissionName,
                ["mailFrom"] = client.settings?["mailFrom"],
                ["mailSubject"] = client.settings?["mailSubject"],
                ["mailBody"] = client.settings?["mailBody"]
            });
        }

        static void Reply(HttpListenerContext ctx, int status, string text, string contentType = "text/plain")
        {
            ctx.Response.StatusCode = status;
            if (status != 204)
            {
                byte[] data = Encoding.UTF8.GetBytes(text);
                ctx.Response.ContentType = contentType + "; charset=utf-8";
                ctx.Response.ContentLength64 = data.Length;
                ctx.Response.OutputStream.Write(data, 0, data.Length);
            }
            ctx.Response.Close();
        }
    }
}
