// Stand-in for the edu-service web API that GP_VersionCheck asks for the newest version of its
// program: GET /api/programs/{name} with the clientId and clientSecretKey headers. It answers 401
// when either header is missing, else 200 with the program's platform and versions (newest first)
// from the data file, read on each request.
// Usage: VersionServer [prefix (default http://127.0.0.1:5080/)] [data file (default stubs/VersionServer/programs.json)]
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Json.Nodes;

namespace VersionServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            string prefix = args.Length > 0 ? args[0] : "http://127.0.0.1:5080/";
            string dataFile = args.Length > 1 ? args[1] : "stubs/VersionServer/programs.json";
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            Console.WriteLine("Version API stand-in on " + prefix + ", data from " + dataFile);
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                string path = context.Request.Url.AbsolutePath;
                JsonObject body = new JsonObject { ["status"] = "OK", ["status_code"] = 200, ["status_message"] = "OK", ["alert_message"] = "" };
                if (context.Request.Headers["clientId"] == null || context.Request.Headers["clientSecretKey"] == null)
                {
                    body = new JsonObject { ["status"] = "UNAUTHORIZED", ["status_code"] = 401, ["status_message"] = "clientId and clientSecretKey are required" };
                }
                else if (!path.StartsWith("/api/programs/"))
                {
                    body = new JsonObject { ["status"] = "NOT_FOUND", ["status_code"] = 404, ["status_message"] = "Not found" };
                }
                else
                {
                    JsonNode program = JsonNode.Parse(File.ReadAllText(dataFile));
                    program["programName"] = Uri.UnescapeDataString(path.Substring("/api/programs/".Length));
                    body["data"] = new JsonObject { ["programInfo"] = new JsonArray(program) };
                }
                byte[] bytes = Encoding.UTF8.GetBytes(body.ToJsonString());
                context.Response.StatusCode = (int)body["status_code"];
                context.Response.ContentType = "application/json";
                context.Response.OutputStream.Write(bytes);
                context.Response.Close();
            }
        }
    }
}
