// Stand-in for the game's ad-config web service: answers get_ad_config and moregame from data/, and serves data/ files (ad images) by name; reached directly or as an http_proxy.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

class Program
{
    static void Main(string[] args)
    {
        string port = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("ADCONFIG_PORT") ?? "8080";
        string data = Environment.GetEnvironmentVariable("ADCONFIG_DATA") ?? Path.Combine(AppContext.BaseDirectory, "data");
        var listener = new HttpListener();
        listener.Prefixes.Add("http://+:" + port + "/");
        listener.Start();
        Console.WriteLine("AdConfigServer on port " + port + ", data " + data);
        while (true)
        {
            var ctx = listener.GetContext();
            var q = ctx.Request.QueryString;
            string table = q["table"] ?? "", name;
            switch (q["Action"])
            {
                case "get_ad_config": name = table.Substring(table.LastIndexOf('_') + 1) + ".txt"; break;
                case "moregame": name = "moregame.txt"; break;
                default: name = ctx.Request.Url.Segments.Last(); break;
            }
            string file = Path.Combine(data, name);
            bool found = name.All(c => char.IsLetterOrDigit(c) || c == '.') && File.Exists(file);
            byte[] body = found ? File.ReadAllBytes(file) : Encoding.UTF8.GetBytes(q["Action"] == "moregame" ? "no_show" : "");
            ctx.Response.StatusCode = found || q["Action"] != null ? 200 : 404;
            ctx.Response.ContentType = name.EndsWith(".txt") ? "text/plain; charset=utf-8" : "application/octet-stream";
            ctx.Response.OutputStream.Write(body, 0, body.Length);
            ctx.Response.Close();
            Console.WriteLine(ctx.Request.Url + " -> " + (found ? name : "nothing"));
        }
    }
}
