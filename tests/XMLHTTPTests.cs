/*
 * Checks the XMLHTTP wrapper against an HttpListener on a loopback port, which echoes each request
 * as method|query|content type|body. xUnit builds a new instance for each test, so every test gets
 * its own port, listener and serving thread. Dispose closes the listener, which makes the blocked
 * GetContext throw and the thread return.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using EesyXMLHTTP;
using Xunit;

public class XMLHTTPTests : IDisposable
{
    private HttpListener listener = new HttpListener();
    private string url = "http://127.0.0.1:" + FreePort() + "/";

    public XMLHTTPTests()
    {
        listener.Prefixes.Add(url);
        listener.Start();
        new Thread(Serve) { IsBackground = true }.Start();
    }

    public void Dispose()
    {
        listener.Close();
    }

    private static int FreePort()
    {
        // Port 0 lets the system pick a free port, which is released at once, so it is only likely
        // to stay free.
        TcpListener tcp = new TcpListener(IPAddress.Loopback, 0);
        tcp.Start();
        int port = ((IPEndPoint)tcp.LocalEndpoint).Port;
        tcp.Stop();
        return port;
    }

    //回显收到的方法、查询串、内容类型和正文；/missing 回 404
    private void Serve()
    {
        while (true)
        {
            HttpListenerContext context;
            try
            {
                context = listener.GetContext();
            }
            catch (Exception)
            {
                return;
            }
            HttpListenerRequest request = context.Request;
            string body = new StreamReader(request.InputStream).ReadToEnd();
            // A missing content type adds nothing, leaving an empty field between the bars.
            byte[] reply = Encoding.UTF8.GetBytes(request.HttpMethod + "|" + request.Url.Query + "|" + request.ContentType + "|" + body);
            if (request.Url.AbsolutePath == "/missing")
                context.Response.StatusCode = 404;
            context.Response.OutputStream.Write(reply, 0, reply.Length);
            context.Response.Close();
        }
    }

    private string Send(XMLHTTP.SendMethod method, string address)
    {
        using (XMLHTTP http = new XMLHTTP())
        {
            // The POST test expects the leading question mark dropped from the body, and the GET
            // test expects it kept in the query.
            return http.SendCommand(method, new XMLHTTP.ST_Param { Url = address, Parameters = "?name=ab&n=2" });
        }
    }

    [Fact]
    public void PostSendsTheParametersAsFormBody()
    {
        Assert.Equal("POST||application/x-www-form-urlencoded|name=ab&n=2", Send(XMLHTTP.SendMethod.POST, url + "form"));
    }

    [Fact]
    public void GetSendsTheParametersInTheQuery()
    {
        Assert.Equal("GET|?name=ab&n=2||", Send(XMLHTTP.SendMethod.GET, url + "form"));
    }

    [Fact]
    public void ErrorsComeBackAsTheResult()
    {
        // An empty URL gives null, and an error status comes back as its number in place of the
        // body.
        Assert.Null(Send(XMLHTTP.SendMethod.POST, ""));
        Assert.Equal("404", Send(XMLHTTP.SendMethod.GET, url + "missing"));
        //无人应答时返回异常消息
        string refused = Send(XMLHTTP.SendMethod.GET, "http://127.0.0.1:" + FreePort() + "/");
        Assert.False(string.IsNullOrEmpty(refused));
        Assert.False(refused.StartsWith("GET"));
    }
}
