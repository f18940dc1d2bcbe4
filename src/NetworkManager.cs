/*
 * Holds three static helpers, each making a no-cache HTTP GET awaited through
 * Task.Factory.FromAsync over BeginGetResponse/EndGetResponse. GetTimeAsync reads the Date
 * response header and falls back to a second time source. GetIP returns the response body.
 * GetLocationCode reads one field from an XML lookup keyed by an IP. A non-OK status gives
 * DateTime.MinValue or an empty string. EndGetResponse throws WebException for error status codes,
 * so those errors reach the caller and do not return a default.
 */
using LitJson;
using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Cache;
using System.Threading.Tasks;
using System.Xml;
using UnityEngine;
using UnityEngine.Networking;

public class NetworkManager
{
    public static async Task<DateTime> GetTimeAsync()
    {
        DateTime now = DateTime.MinValue;

        HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create("http://www.microsoft.com");
        webRequest.Method = "GET";
        webRequest.Accept = "text/html, application/xhtml+xml, */*";
        webRequest.UserAgent = "Mozilla/5.0 (compatible; MSIE 10.0; Windows NT 6.1; Trident/6.0)";
        webRequest.ContentType = "application/x-www-form-urlencoded";
        webRequest.CachePolicy = new RequestCachePolicy(RequestCacheLevel.NoCacheNoStore);

        HttpWebResponse webResponse = (HttpWebResponse)await Task.Factory.FromAsync<WebResponse>(webRequest.BeginGetResponse, webRequest.EndGetResponse, null);
        // With AssumeUniversal and without AdjustToUniversal, the parsed GMT time comes back
        // converted to local time.
        if (webResponse.StatusCode == HttpStatusCode.OK)
            now = DateTime.ParseExact(webResponse.Headers["date"], "ddd, dd MMM yyyy HH:mm:ss 'GMT'", CultureInfo.InvariantCulture.DateTimeFormat, DateTimeStyles.AssumeUniversal);
        else
        {
            try
            {
                // Made on the calling (main) thread, and read only once the download is done.
                WWW www = new WWW("http://www.hko.gov.hk/cgi-bin/gts/time5a.pr?a=1");
                while (!www.isDone)
                {
                    await Task.Yield();
                }
                // Drops the first two characters and reads the rest as a millisecond count. For
                // example, a remainder of 1000 gives one second past the epoch.
                string s = www.text.Substring(2);
                www.Dispose();

                // ToLocalTime treats this unspecified-kind epoch as UTC, so the result is local
                // time, the same as the header branch.
                DateTime DateTimeInit = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
                now = DateTimeInit.AddMilliseconds(Convert.ToDouble(s));
            }
            catch (Exception)
            {
                // Any exception here, including a failed Substring or number parse, gives
                // MinValue.
                now = DateTime.MinValue;
            }
        }
        webResponse.Close();

        return now;
    }

    public static async Task<string> GetIP()
    {
        string ipAddress = string.Empty;

        // The body is returned untrimmed, so any trailing newline stays in the result.
        HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create("http://icanhazip.com/");
        webRequest.Method = "GET";
        webRequest.CachePolicy = new RequestCachePolicy(RequestCacheLevel.NoCacheNoStore);

        HttpWebResponse webResponse = (HttpWebResponse)await Task.Factory.FromAsync<WebResponse>(webRequest.BeginGetResponse, webRequest.EndGetResponse, null);
        if (webResponse.StatusCode == HttpStatusCode.OK)
        {
            Stream stream = webResponse.GetResponseStream();

            StreamReader streamReader = new StreamReader(stream);
            string content = streamReader.ReadToEnd();
            streamReader.Close();

            ipAddress = content;
        }

        return ipAddress;
    }

    public static async Task<string> GetLocationCode(string ip)
    {
        string locationCode = string.Empty;

        HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create("http://ip-api.com/xml/" + ip);
        webRequest.Method = "GET";
        webRequest.CachePolicy = new RequestCachePolicy(RequestCacheLevel.NoCacheNoStore);

        HttpWebResponse webResponse = (HttpWebResponse)await Task.Factory.FromAsync<WebResponse>(webRequest.BeginGetResponse, webRequest.EndGetResponse, null);
        if (webResponse.StatusCode == HttpStatusCode.OK)
        {
            Stream stream = webResponse.GetResponseStream();

            StreamReader streamReader = new StreamReader(stream);
            string content = streamReader.ReadToEnd();
            streamReader.Close();

            XmlDocument xmlDoc = new XmlDocument();
            // A null resolver stops the document from loading external entities or DTDs.
            xmlDoc.XmlResolver = null;
            xmlDoc.LoadXml(content);
            XmlNodeList xnList = xmlDoc.GetElementsByTagName("query");
            XmlNode xn = xnList.Item(0);

            // Takes the third child node of the first query element by position. If there is no
            // query element, xn is null and this line throws.
            locationCode = xn.ChildNodes[2].InnerText;
        }

        return locationCode;
    }
}
