// Stand-in for ReqRespDNClient.Request, the request/response client ElviRex reports to its server
// with. A request is an HTTP POST of the data (UTF-8 text) to http://sHostServer:sPort/, carrying the
// request kind and the caller's tag as headers; a 2xx answer is success, and its body is the response.
using System;
using System.IO;
using System.Net;
using System.Text;

namespace ReqRespDNClient
{
    public class Request
    {
        /// <summary>The outcome of a request.</summary>
        public enum rrCode : int
        {
            RR_SUCCESS = 0,
            RR_CONNECT_FAILED = 0x10,   // the server could not be reached
            RR_TIMEOUT = 0x11,          // no answer in time
            RR_SERVER_ERROR = 0x20,     // the server answered with a status other than 2xx
            RR_BAD_REQUEST = 0x30,      // host or port do not make an address
        }

        public static string sLogFilePath = "";
        public static ushort sPort = 0;
        public static string sHostServer = "";

        const int TimeoutMilliseconds = 30000;
        static readonly object logLock = new object();

        /// <summary>
        /// Sends data as a request of the given kind. With bReadResponse the answer's body comes back
        /// in response, otherwise response is empty. Returns true when the server answered with success.
        /// </summary>
        public bool SendRequest(int requestKind, string data, out string response, out rrCode code, bool bReadResponse, string callerTag)
        {
            response = "";
            HttpWebRequest request;
            try
            {
                request = (HttpWebRequest)WebRequest.Create(new UriBuilder("http", sHostServer, sPort, "/").Uri);
            }
            catch (Exception e)
            {
                code = rrCode.RR_BAD_REQUEST;
                Log(callerTag, "bad address " + sHostServer + ":" + sPort + ": " + e.Message);
                return false;
            }

            try
            {
                byte[] body = Encoding.UTF8.GetBytes(data ?? "");
                request.Method = "POST";
                request.ContentType = "application/json; charset=utf-8";
                request.Timeout = TimeoutMilliseconds;
                request.ReadWriteTimeout = TimeoutMilliseconds;
                request.Headers["X-Request-Kind"] = requestKind.ToString();
                request.Headers["X-Caller"] = callerTag ?? "";
                request.ContentLength = body.Length;
                using (Stream stream = request.GetRequestStream())
                {
                    stream.Write(body, 0, body.Length);
                }

                using (var answer = (HttpWebResponse)request.GetResponse())
                {
                    if (bReadResponse)
                    {
                        using (var reader = new StreamReader(answer.GetResponseStream(), Encoding.UTF8))
                        {
                            response = reader.ReadToEnd();
                        }
                    }
                }
                code = rrCode.RR_SUCCESS;
                return true;
            }
            catch (WebException e)
            {
                // GetResponse throws for a status other than 2xx as well; its answer is then in e.Response.
                if (e.Status == WebExceptionStatus.ProtocolError && e.Response != null)
                {
                    code = rrCode.RR_SERVER_ERROR;
                    using (var reader = new StreamReader(e.Response.GetResponseStream(), Encoding.UTF8))
                    {
                        response = reader.ReadToEnd();
                    }
                    e.Response.Close();
                }
                else if (e.Status == WebExceptionStatus.Timeout)
                {
                    code = rrCode.RR_TIMEOUT;
                }
                else
                {
                    code = rrCode.RR_CONNECT_FAILED;
                }
                Log(callerTag, "request " + requestKind + " to " + request.RequestUri + " failed: " + e.Message);
                return false;
            }
            catch (IOException e)
            {
                code = rrCode.RR_CONNECT_FAILED;
                Log(callerTag, "request " + requestKind + " to " + request.RequestUri + " failed: " + e.Message);
                return false;
            }
        }

        static void Log(string callerTag, string message)
        {
            if (string.IsNullOrEmpty(sLogFilePath))
                return;
            try
            {
                lock (logLock)
                {
                    File.AppendAllText(sLogFilePath, string.Format("{0:yyyy-MM-dd HH:mm:ss.fff} REQUEST: [{1}] {2}{3}",
                        DateTime.Now, callerTag, message, Environment.NewLine));
                }
            }
            catch (IOException)
            {
                // The log is a help only; a request is not failed because its line could not be written.
            }
        }
    }
}
