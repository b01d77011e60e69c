/*
 * Runs the FTP helper against a local pyftpdlib server started as a child process on a free port,
 * sending a file up, naming a free file and bringing it back, and checks that with no dongle there
 * is no vendor code.
 */
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using BraviRen.Common.Base.Dg;
using Xunit;

namespace BraviRen.Common.Base.Tests
{
    public class FtpAndDongleTests
    {
        [Fact]
        public void FilesGoUpAndComeBackOverFtp()
        {
            string root = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(Path.Combine(root, "up"));
            // Binding to port 0 lets the system pick a free port, which is then released for the
            // server.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Process server = Process.Start(new ProcessStartInfo("/usr/bin/python3",
                "-m pyftpdlib -i 127.0.0.1 -p " + port + " -w -d " + root) { UseShellExecute = false });
            try
            {
                using (System.Net.FtpClient.FtpClient conn = new System.Net.FtpClient.FtpClient("127.0.0.1", port, "anonymous", "a@b"))
                {
                    // The server takes time to start, so connecting is retried every 200 ms, and
                    // the error from the 51st try is rethrown.
                    for (int i = 0; !conn.IsConnected; i++)
                    {
                        try { conn.Connect(); }
                        catch (System.Exception) { if (i == 50) throw; Thread.Sleep(200); }
                    }
                    string local = Path.Combine(root, "local.bin");
                    byte[] data = new byte[70000];
                    new System.Random(1).NextBytes(data);
                    File.WriteAllBytes(local, data);

                    FtpClientHelper.UploadFile(conn, "/up/data.bin", local);
                    FtpClientHelper.UploadFile(conn, "/up/data.bin", local);
                    // Sending twice to the same path leaves one file holding the data.
                    Assert.Equal(data, File.ReadAllBytes(Path.Combine(root, "up", "data.bin")));
                    // An existing name gets the number 1 before its extension; a free name comes
                    // back unchanged.
                    Assert.Equal("data1.bin", FtpClientHelper.GetNextValidFileName(conn, "/up", "data.bin"));
                    Assert.Equal("other.bin", FtpClientHelper.GetNextValidFileName(conn, "/up", "other.bin"));

                    string back = Path.Combine(root, "back.bin");
                    // The target starts longer than the data; after the download it holds the data
                    // alone.
                    File.WriteAllBytes(back, new byte[80000]);
                    FtpClientHelper.DownloadFile(conn, "/up/data.bin", back);
                    Assert.Equal(data, File.ReadAllBytes(back));
                    using (FileStream st = File.Create(Path.Combine(root, "back2.bin")))
                    {
                        FtpClientHelper.DownloadFile(conn, "/up/data.bin", st);
                    }
                    Assert.Equal(data, File.ReadAllBytes(Path.Combine(root, "back2.bin")));
                }
            }
            finally
            {
                server.Kill();
                server.WaitForExit();
                Directory.Delete(root, true);
            }
        }

        [Fact]
        public void VendorCodeIsNullWithNoKeyAttached()
        {
            // Hasp Login here answers that no key is found, and the vendor code comes back null.
            Assert.Null(DgHelper.GetVendorCode());
        }
    }
}
