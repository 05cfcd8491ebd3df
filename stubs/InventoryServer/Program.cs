// Stand-in for the inventory server ElviRex reports to: "InventoryServer.exe <port> <folder>" listens
// on http://127.0.0.1:<port>/, stores the body of each request it receives in <folder>/request-<n>.json
// (n counts from 1), prints one line per request, and answers 200 "OK". It runs until it is ended.
using System;
using System.IO;
using System.Net;
using System.Text;

namespace InventoryServer
{
    static class Program
    {
        static int Main(string[] args)
        {
            int port;
            if (args.Length != 2 || !int.TryParse(args[0], out port) || port < 1 || port > 65535)
            {
                Console.Error.WriteLine("usage: InventoryServer.exe <port> <folder>");
                return 1;
            }
            string folder = Path.GetFullPath(args[1]);
            Directory.CreateDirectory(folder);

            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            Console.WriteLine("listening on 127.0.0.1:" + port + ", storing requests in " + folder);

            for (int count = 1; ; count++)
            {
                HttpListenerContext context = listener.GetContext();
                string body;
                using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                {
                    body = reader.ReadToEnd();
                }
                string file = Path.Combine(folder, string.Format("request-{0}.json", count));
                File.WriteAllText(file, body);
                Console.WriteLine("{0} {1} kind {2} from {3}: {4} bytes -> {5}", context.Request.HttpMethod, context.Request.Url.AbsolutePath,
                    context.Request.Headers["X-Request-Kind"], context.Request.Headers["X-Caller"], body.Length, file);

                byte[] answer = Encoding.UTF8.GetBytes("OK");
                context.Response.StatusCode = 200;
                context.Response.ContentType = "text/plain";
                context.Response.ContentLength64 = answer.Length;
                context.Response.OutputStream.Write(answer, 0, answer.Length);
                context.Response.Close();
            }
        }
    }
}
