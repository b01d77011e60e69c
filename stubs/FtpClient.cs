// Replacement for System.Net.FtpClient (not served here): hands on to FluentFTP's FtpClient, which
// does the same work (Connect, GetWorkingDirectory, SetWorkingDirectory, FileExists, OpenWrite, OpenRead).
// As in System.Net.FtpClient, closing a stream it opened waits for the server's end-of-transfer reply.
using System.IO;

namespace System.Net.FtpClient
{
    public class FtpClient : FluentFTP.FtpClient
    {
        public FtpClient(string host, int port, string user, string pass)
            : base(host, user, pass, port)
        {
        }

        public Stream OpenWrite(string path)
        {
            return new TransferStream(this, base.OpenWrite(path));
        }

        public Stream OpenRead(string path)
        {
            return new TransferStream(this, base.OpenRead(path));
        }

        class TransferStream : Stream
        {
            private readonly FtpClient _Client;
            private readonly Stream _Data;

            public TransferStream(FtpClient client, Stream data)
            {
                _Client = client;
                _Data = data;
            }

            public override bool CanRead { get { return _Data.CanRead; } }
            public override bool CanSeek { get { return false; } }
            public override bool CanWrite { get { return _Data.CanWrite; } }
            public override long Length { get { return _Data.Length; } }
            public override long Position { get { return _Data.Position; } set { throw new NotSupportedException(); } }
            public override void Flush() { _Data.Flush(); }
            public override int Read(byte[] buffer, int offset, int count) { return _Data.Read(buffer, offset, count); }
            public override void Write(byte[] buffer, int offset, int count) { _Data.Write(buffer, offset, count); }
            public override long Seek(long offset, SeekOrigin origin) { throw new NotSupportedException(); }
            public override void SetLength(long value) { throw new NotSupportedException(); }

            protected override void Dispose(bool disposing)
            {
                if (disposing)
                {
                    _Data.Dispose();
                    _Client.GetReply();
                }
                base.Dispose(disposing);
            }
        }
    }
}
