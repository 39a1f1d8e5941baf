/*
 * The whole gateway exchange happens synchronously inside the constructor. It joins the parameters
 * into a query, sends it in the URL or as a form body, and stores the trimmed reply, so creating
 * the object makes the call.
 */
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Net;
using System.Text;
using System.Web;

namespace SolroMex.Common.SMS
{
    /// <summary>
    /// Sends the parameters URL-encoded to the gateway URL of the API type (appSettings SMSApiUrl + the type's name) and keeps the reply as Result.
    /// </summary>
    public class SMSApiBase
    {
        public SMSApiBase(SMSApiType apiType, Dictionary<string, string> parameters, RequestMethodType method)
        {
            List<string> pairs = new List<string>();
            foreach (KeyValuePair<string, string> pair in parameters)
            {
                // Only values are URL-encoded, as UTF-8, and keys go in unchanged. For example,
                // the value "a b&c" becomes "a+b%26c".
                pairs.Add(pair.Key + "=" + HttpUtility.UrlEncode(pair.Value, Encoding.UTF8));
            }
            string query = string.Join("&", pairs);
            string url = ConfigurationManager.AppSettings["SMSApiUrl"].TrimEnd('/') + "/" + apiType;
            HttpWebRequest request;
            if (method == RequestMethodType.GET)
            {
                request = (HttpWebRequest)WebRequest.Create(url + "?" + query);
            }
            else
            {
                request = (HttpWebRequest)WebRequest.Create(url);
                request.Method = "POST";
                request.ContentType = "application/x-www-form-urlencoded";
                byte[] data = Encoding.UTF8.GetBytes(query);
                request.ContentLength = data.Length;
                using (Stream stream = request.GetRequestStream())
                {
                    stream.Write(data, 0, data.Length);
                }
            }
            // GetResponse throws WebException on a failed connection or an error status, so the
            // constructor throws and Result is never set.
            using (WebResponse response = request.GetResponse())
            using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
            {
                Result = reader.ReadToEnd().Trim();
            }
        }

        /// <summary>
        /// 网关返回的原始文本
        /// </summary>
        public string Result { get; private set; }
    }
}
