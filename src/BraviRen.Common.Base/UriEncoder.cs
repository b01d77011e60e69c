using System;
using System.Text;

namespace BraviRen.Common.Base
{
    public class UriEncoder
    {
        public static string EncodeUriString(string url, string codename)
        {
            Uri Temp = new Uri(url);
            string EncoderUrl = url.Replace(Temp.LocalPath, "/");
            string[] infos = Temp.LocalPath.Split(new char[] { '/' });
            foreach (string info in infos)
            {
                if (info.Length == 0)
                {
                    continue;
                }
                EncoderUrl += System.Web.HttpUtility.UrlEncode(info, Encoding.GetEncoding(codename));
                EncoderUrl += "/";
            }
            return EncoderUrl;
        }
    }
}
