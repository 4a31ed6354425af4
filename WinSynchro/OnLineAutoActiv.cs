/*
 * Sends an HTTP GET to a given address and pulls out the server answer written between '#'
 * characters in the response body. When the address, the connection or the body doesn't fit, it
 * returns a fixed status string instead.
 */
using System;
using System.Net;
using System.IO;

namespace WinSynchro
{
    class OnLineAutoActiv
    {

        public OnLineAutoActiv()
        {
        }

        public string GetOnlineReponse(string url)
        {
            if ((url.Length < 8) || (url[0] != 'h') || (url[2] != 't') || (url[3] != 't') || (url[4] != 'p') || (url[5] != ':') || (url[6] != '/') || (url[7] != '/'))
            {
                return "BAD_URL_FORMAT";
            }

            HttpWebRequest req = (HttpWebRequest)WebRequest.Create(url);
            req.Method = "GET";
            req.UserAgent = "Mozilla/5.0 (Windows; U; Windows NT 5.1; fr; rv:1.8.1) Gecko/20061010 Firefox/2.0";
            try
            {
                req.GetResponse();
            }
            catch (WebException)
            {
                // Any WebException, including an HTTP error status, ends the call with this value.
                return "NO_CONNECT";
            }
            WebResponse res = req.GetResponse();
            StreamReader sr = new StreamReader(res.GetResponseStream());
            string reponse = "";
            string text = "";

            while (!sr.EndOfStream)
            {
                // Lines are joined with no separator, so the body is scanned as one string.
                text += sr.ReadLine();
            }
            sr.Close();
            if (text.Length < 2)
            {
                return "INVALID";
            }
            if (!text.Contains("#"))    // -- Pas de tag de reponse du serveur
            {
                return "INVALID";
            }

            int i = 0;
            while (text[i] != '#')
            {
                i++;
            }
            i++;

            // Collects the characters after the first '#' up to the next one. For "ok#VALID#x", i
            // is 3 and "VALID" is returned; a body with no closing '#' yields everything after the
            // first one.
            for (int j = i; j < text.Length; j++)
            {
                if (text[j] != '#')
                {
                    reponse = reponse + text[j];
                }
                else
                {
                    return reponse;
                }
            }
            return reponse;
        }
    }
}
