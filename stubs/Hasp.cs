// Stand-in for Aladdin.HASP, the Sentinel HASP dongle API (a device and a licence check, not served here).
// Only the members DgHelper calls; it always answers that no key is attached.
namespace Aladdin.HASP
{
    public enum HaspStatus { StatusOk = 0, HaspNotFound = 7 }

    public enum HaspFileId { ReadOnly }

    public class HaspFeature
    {
        public HaspFeature(int feature) { }
    }

    public class HaspFile
    {
        public HaspStatus Read(byte[] buffer, int offset, int length)
        {
            return HaspStatus.HaspNotFound;
        }
    }

    public class Hasp
    {
        public Hasp(HaspFeature feature) { }

        /// <summary>
        /// Always HaspNotFound, whereas the real Login succeeds with a key attached.
        /// </summary>
        public HaspStatus Login(string vendorCode)
        {
            return HaspStatus.HaspNotFound;
        }

        public HaspFile GetFile(HaspFileId fileId)
        {
            return new HaspFile();
        }

        public HaspStatus Logout()
        {
            return HaspStatus.HaspNotFound;
        }
    }
}
