/*
 * Sends one blocking HTTP request through the MSXML2 COM XMLHTTP object held in XmlHttps and
 * returns the response as text. SendCommand picks POST or GET. Dispose only drops the reference to
 * that object.
 */
using System;
using System.Text;
using System.Windows.Forms;

using MSXML2;
namespace EesyXMLHTTP
{
    public class XMLHTTP : IDisposable
    {
        public XMLHTTPClass XmlHttps = new XMLHTTPClass();

        public enum SendMethod
        {
            POST = 0,
            GET,
        }

        public struct ST_Param
        {
            public string Url;
            public string Parameters;
            public string Uid;
            public string Pwd;
        }

        /// <summary>
        /// 发送数据
        /// </summary>
        /// <param name="method">方式（Get,Post）</param>
        /// <param name="p">参数</param>
        public virtual string SendCommand(SendMethod method, ST_Param p)
        {
            // One string return carries all outcomes: null for no URL or an unknown method, the
            // body on status 200, the status code as text otherwise, or an exception message.
            // Callers must tell these apart by content.
            if (p.Url == null || p.Url == "")  // 是否已经传地址 
                return null;

            if (method == SendMethod.POST)  // 使用的方法是否为  POST
            {
                try
                {
                    // Passing false for async makes send block until the response arrives.
                    XmlHttps.open("POST", p.Url, false, p.Uid, p.Pwd);

                    XmlHttps.setRequestHeader("Content-type", "application/x-www-form-urlencoded");

                    // Every "?" is stripped from Parameters, e.g. "?a=1&b=2" is sent as "a=1&b=2".
                    // A null Parameters throws, and the exception message is returned.
                    XmlHttps.send(p.Parameters.Replace("?", "")); // 发送  

                    if (XmlHttps.status == 200)
                    {
                        // The body bytes are decoded with the system default code page, whatever
                        // charset the server declares.
                        return System.Text.Encoding.Default.GetString(XmlHttps.responseBody as byte[]);   // Hmtl
                    }
                    else
                    {
                        return XmlHttps.status.ToString();
                    }
                }
                catch (Exception e)
                {
                    return e.Message;
                }
            }
            else if (method == SendMethod.GET)   // 使用的方法是否为 GET
            {

                try
                {
                    // Joins URL and parameters with one "?", e.g. Url "x" and Parameters "a=1"
                    // give "x?a=1".
                    XmlHttps.open("GET", p.Url + "?" + p.Parameters.Replace("?", ""), false, p.Uid, p.Pwd);
                    XmlHttps.send(null);

                    if (XmlHttps.status == 200)
                    {
                        return System.Text.Encoding.Default.GetString(XmlHttps.responseBody as byte[]);
                    }
                    else
                    {
                        return XmlHttps.status.ToString();
                    }
                }
                catch (Exception e)
                {
                    return e.Message;
                }

            }
            else return null;
        }



        #region IDisposable Members

        private bool readyDispose = false;

        protected virtual void Dispose(bool isDisposing)
        {
            // readyDispose turns repeat calls into no-ops. Once XmlHttps is null, SendCommand
            // catches the NullReferenceException and returns its message.
            if (readyDispose)
                return;

            if (isDisposing)
            {
                if (XmlHttps != null)
                {
                    this.XmlHttps = null;
                }
            }
            readyDispose = true;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
