/*
 * Reads a short text value from the read-only memory of a HASP hardware key. GetVendorCode logs in
 * to feature 1 with the embedded vendor code string, reads 32 bytes and decodes them as UTF-8. Any
 * failed status or exception yields null, and the session is logged out on every exit path.
 */
using System;
using System.Text;
using Aladdin.HASP;

namespace BraviRen.Common.Base.Dg
{
    public class DgHelper
    {

        static class BrametixCode
        {
            public const string vendorCodeString = "VENDOR_CODE_PLACEHOLDER";
        }

        /// <summary>
        /// 获取 VendorCode
        /// </summary>
        public static string GetVendorCode()
        {
            HaspFeature hf = new HaspFeature(1);
            Hasp h = new Hasp(hf);
            HaspStatus hpstatus;
            int fileLen = 32;
            byte[] buffer = new byte[fileLen];
            try
            {
                hpstatus = h.Login(BrametixCode.vendorCodeString);
                if (hpstatus == HaspStatus.StatusOk)
                {
                    HaspFile file = h.GetFile(HaspFileId.ReadOnly);
                    hpstatus = file.Read(buffer, 0, fileLen);
                    if (hpstatus == HaspStatus.StatusOk)
                    {
                        string result = Encoding.UTF8.GetString(buffer);
                        // Zero padding becomes spaces so Trim can remove it, e.g. 5 text bytes
                        // plus 27 zero bytes return just those 5 characters.
                        return result.Replace('\0', ' ').Trim();
                    }
                    else
                    {
                        return null;
                    }
                }
            }
            catch (Exception)
            {
                return null;
            }
            finally
            {
                h.Logout();
            }
            return null;
        }
    }

}
