/*
 * Builds a GET request URL for a named remote PHP function and returns the text body of the reply
 * after checking it for marker tags. GetOnLineFunction assembles the query string from up to four
 * escaped name/value pairs, or asks for parameter info instead, then hands the URL to
 * GetOnlineReponse. WebException failures come back as status strings, as does an empty URL: ""
 * for an empty URL, then "NO_CONNECT" or "INVALID".
 */
using System;
using System.IO;
using System.Linq;
using System.Net;

namespace PrideVik
{
    public class OnLineFunctions
    {
        /// <summary>
        /// Separator appended after each line read from the reply. ReadLine drops line endings, so
        /// with this empty value the lines are joined with nothing between them.
        /// </summary>
        string cr = "";
        /// <summary>
        /// Fetches the URL and returns its body with the marker tags stripped, but only if both
        /// tags are present; otherwise it returns a status string.
        /// </summary>
        private string GetOnlineReponse(string url)
        {
            if (url == "")
            {
                return "";
            }
            if (!((url[0] == 'h') || (url[2] == 't') || (url[3] == 't') || (url[4] == 'p') || (url[5] == ':') || (url[6] == '/') || (url[7] == '/')))
            {
                return "BAD_URL_FORMAT";
            }
            //==================================================
            //Create an HTTP WebRequest object...
            //==================================================
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = "GET";
            request.UserAgent = "LordeFen OnLineFunctions";
            try
            {
                request.GetResponse();
            }
            catch (WebException)
            {
                return "NO_CONNECT";
            }
            //==================================================
            //Use WebResponse to obtain stream
            //==================================================
            string strOut = "";
            try
            {
                WebResponse myresponse = request.GetResponse();
                StreamReader sreader = new StreamReader(myresponse.GetResponseStream());
                // Reads the whole body line by line and appends cr after every line, including the
                // last.
                while (!sreader.EndOfStream)
                {
                    strOut += sreader.ReadLine();
                    strOut += cr;
                }
                sreader.Close();
            }
            catch (WebException)
            {
                return "INVALID";
            }
            // Both markers must appear somewhere in the joined body. A reply missing either one is
            // treated as INVALID even though the request succeeded.
            if (!(strOut.Contains("<151653546575316943647346464>")))
            {
                return "INVALID";
            }
            if (!(strOut.Contains("<6983982516163215353394000>")))
            {
                return "INVALID";
            }
            // Replace removes every occurrence of each marker, so the result is the body with all
            // marker text cut out.
            strOut = strOut.Replace("<151653546575316943647346464>", "");
            strOut = strOut.Replace("<6983982516163215353394000>", "");
            return strOut;
        }
        /// <summary>
        /// Null and empty both map to "", so an empty value yields "name=" in the query.
        /// </summary>
        private static string EncodeComponent(string text)
        {
            return string.IsNullOrEmpty(text) ? "" : Uri.EscapeDataString(text);
        }
        /// <summary>
        /// A name/value pair is added only when its name is non-empty. Names must not be null,
        /// because their Length is read directly and a null name throws NullReferenceException.
        /// </summary>
        public string GetOnLineFunction(string nm_function,
                                        string nm_param1,string value_param1,
                                        string nm_param2,string value_param2,
                                        string nm_param3,string value_param3,
                                        string nm_param4,string value_param4)
        {
            bool isParamInfo = false;
            // Example: "GetInfoParam_Sum" becomes "Sum", giving
            // ".../Sum.php?pass=...&getinfoparam=1"; all parameter pairs are then ignored.
            if (nm_function.Contains("GetInfoParam_"))
            {
                isParamInfo = true;
                nm_function = nm_function.Replace("GetInfoParam_", "");
            }
            string URL = "http://www.vendor-service.example/onlinefunctions/";
            URL += EncodeComponent(nm_function);
            URL+=".php?pass=YOUR_PASSWORD";
            if(isParamInfo)
            {
                URL+="&getinfoparam=1";
            }
            else
            {
            // Pairs keep their argument order. An empty name, such as nm_param2 = "", skips only
            // that pair.
            if (nm_param1.Length > 0)
            {
                URL += "&";
                URL += EncodeComponent(nm_param1);
                URL += "=";
                URL += EncodeComponent(value_param1);
            }
            if (nm_param2.Length > 0)
            {
                URL+="&";
                URL+=EncodeComponent(nm_param2);
                URL+="=";
                URL+=EncodeComponent(value_param2);
            }
            if (nm_param3.Length > 0)
            {
                URL+="&";
                URL+=EncodeComponent(nm_param3);
                URL+="=";
                URL+=EncodeComponent(value_param3);
            }
            if (nm_param4.Length > 0)
            {
                URL+="&";
                URL+=EncodeComponent(nm_param4);
                URL+="=";
                URL+=EncodeComponent(value_param4);
            }
            }
            // Callers get either the stripped body or one of the status strings, unchanged.
            return GetOnlineReponse(URL);
        }
    }
}
