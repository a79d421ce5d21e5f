// 替代 Windows 的 MSXML2 COM 库（这里没有 COM）：XMLHTTPClass 只有 XMLHTTP.cs 调用的成员，
// 请求交给 System.Net.HttpWebRequest 发出。
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;

namespace MSXML2
{
    public class XMLHTTPClass
    {
        private string method;
        private string url;
        private string user;
        private string password;
        private Dictionary<string, string> headers = new Dictionary<string, string>();

        public int status;
        public object responseBody;

        //记下请求，由 send 同步发出
        public void open(string method, string url, bool isAsync, string user, string password)
        {
            // isAsync is ignored and send always blocks, unlike MSXML2, where true makes send
            // return before the reply.
            this.method = method;
            this.url = url;
            this.user = user;
            this.password = password;
            headers.Clear();
        }

        public void setRequestHeader(string name, string value)
        {
            headers[name] = value;
        }

        public void send(object body)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = method;
            foreach (KeyValuePair<string, string> header in headers)
            {
                //框架不许在 Headers 里设 Content-Type
                if (string.Equals(header.Key, "Content-Type", StringComparison.OrdinalIgnoreCase))
                    request.ContentType = header.Value;
                else
                    request.Headers[header.Key] = header.Value;
            }
            if (!string.IsNullOrEmpty(user))
                request.Credentials = new NetworkCredential(user, password);
            if (body != null)
            {
                // A byte-array body is sent as its ToString text, not as its bytes as MSXML2 sends
                // it.
                byte[] data = Encoding.UTF8.GetBytes(body.ToString());
                using (Stream stream = request.GetRequestStream())
                {
                    stream.Write(data, 0, data.Length);
                }
            }

            HttpWebResponse response;
            try
            {
                response = (HttpWebResponse)request.GetResponse();
            }
            catch (WebException e)
            {
                //4xx、5xx 也是回复；没有回复时异常照抛
                response = e.Response as HttpWebResponse;
                if (response == null)
                    throw;
            }
            using (response)
            using (MemoryStream ms = new MemoryStream())
            {
                response.GetResponseStream().CopyTo(ms);
                status = (int)response.StatusCode;
                responseBody = ms.ToArray();
            }
        }
    }
}
