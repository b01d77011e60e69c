/*
 * Percent-encodes each path segment of a URL in a named character encoding, keeping scheme, host,
 * query and fragment.
 */
using System;
using System.Text;

namespace BraviRen.Common.Base
{
    public class UriEncoder
    {
        public static string EncodeUriString(string url, string codename)
        {
            Uri Temp = new Uri(url);
            string EncoderUrl = Temp.GetLeftPart(UriPartial.Authority) + "/";
            // LocalPath is already unescaped, so segments are encoded from plain text; UrlEncode
            // writes a space as +, turned into %20 here, while a literal + was already encoded as
            // %2b. Each kept segment gets a trailing slash, so the path /a b/c.txt becomes
            // /a%20b/c.txt/.
            string[] infos = Temp.LocalPath.Split(new char[] { '/' });
            foreach (string info in infos)
            {
                if (info.Length == 0)
                {
                    continue;
                }
                EncoderUrl += System.Web.HttpUtility.UrlEncode(info, Encoding.GetEncoding(codename)).Replace("+", "%20");
                EncoderUrl += "/";
            }
            // Appends the original query and fragment, everything from the first ? or #, as given.
            return EncoderUrl + url.Substring(url.Split('?', '#')[0].Length);
        }
    }
}
