/*
 * Copies files between local disk and an FTP server over a System.Net.FtpClient connection, and
 * finds a file name not yet used in a remote directory. Uploads stream through a 1 MiB buffer and
 * downloads through a BufferSize-byte buffer.
 */
using System.IO;

namespace BraviRen.Common.Base
{
    public class FtpClientHelper
    {
        /// <summary>
        /// Buffer length in bytes for both download overloads.
        /// </summary>
        static int BufferSize = 16;

        /// <summary>
        /// Probes the name, then base1.ext, base2.ext and so on, always built from the original
        /// name: report.txt, report1.txt, report2.txt. The working directory is switched to
        /// directory for the FileExists checks and restored afterwards; only the name is returned.
        /// </summary>
        public static string GetNextValidFileName(System.Net.FtpClient.FtpClient conn, string directory, string filename)
        {
            int count = 1;
            string temp = filename;
            string curDir = conn.GetWorkingDirectory();
            conn.SetWorkingDirectory(directory);
            while (conn.FileExists(filename))
            {
                string BaseName = Path.GetFileNameWithoutExtension(temp);
                string Extens = Path.GetExtension(temp);
                filename = BaseName + count.ToString() + Extens;
                count++;
            }
            conn.SetWorkingDirectory(curDir);
            return filename;
        }

        public static void UploadFile(System.Net.FtpClient.FtpClient conn, string ftpPath, string localFile)
        {
            using (Stream ftpStream = conn.OpenWrite(ftpPath))
            {
                using (FileStream localStream = File.OpenRead(localFile))
                {
                    byte[] buffer = new byte[1048576];
                    int readLen = 0;
                    // The loop runs while each read fills the whole buffer; the shorter read that
                    // ends it is written after the loop.
                    while ((readLen = localStream.Read(buffer, 0, buffer.Length)) == buffer.Length)
                    {
                        ftpStream.Write(buffer, 0, readLen);
                    }
                    if (readLen > 0)
                    {
                        ftpStream.Write(buffer, 0, readLen);
                    }
                }
            }
        }

        public static void DownloadFile(System.Net.FtpClient.FtpClient conn, string ftpPath, string localFile)
        {
            using (Stream ftpStream = conn.OpenRead(ftpPath))
            {
                // FileMode.Create replaces any existing local file.
                using (FileStream localStream = File.Open(localFile, FileMode.Create, FileAccess.Write))
                {
                    byte[] buffer = new byte[BufferSize];
                    int readLen = 0;

                    while ((readLen = ftpStream.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        localStream.Write(buffer, 0, readLen);
                    }
                    if (readLen > 0)
                    {
                        localStream.Write(buffer, 0, readLen);
                    }
                }
            }
        }

        /// <summary>
        /// Writes at the stream's current position; st_localFile stays open and owned by the
        /// caller, while the remote stream is disposed here.
        /// </summary>
        public static void DownloadFile(System.Net.FtpClient.FtpClient conn, string ftpPath, FileStream st_localFile)
        {
            using (Stream ftpStream = conn.OpenRead(ftpPath))
            {
                byte[] buffer = new byte[BufferSize];
                int readLen = 0;
                while ((readLen = ftpStream.Read(buffer, 0, buffer.Length)) > 0)
                {
                    st_localFile.Write(buffer, 0, readLen);
                }
                if (readLen > 0)
                {
                    st_localFile.Write(buffer, 0, readLen);
                }
            }
        }
    }
}
