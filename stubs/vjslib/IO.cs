// Stand-in for J#'s vjslib (java.io streams over System.IO; byte arrays are sbyte[] as in J#), written from zViewer's callers.
namespace java.io
{
    using System.IO;

    public class InputStream
    {
        internal Stream s;

        internal InputStream(Stream s) { this.s = s; }

        // -1 at the end of the data, as in Java.
        public virtual int read(sbyte[] b, int off, int len)
        {
            int n = s.Read((byte[])(object)b, off, len);
            return n == 0 && len > 0 ? -1 : n;
        }

        public virtual void close() { s.Dispose(); }
    }

    public class FileInputStream : InputStream
    {
        public FileInputStream(string name) : base(new FileStream(name, FileMode.Open, FileAccess.Read, FileShare.Read)) { }
    }

    public class OutputStream
    {
        internal Stream s;

        internal OutputStream(Stream s) { this.s = s; }

        public virtual void write(sbyte[] b, int off, int len) { s.Write((byte[])(object)b, off, len); }

        public virtual void flush() { s.Flush(); }

        public virtual void close() { s.Dispose(); }
    }

    public class FileOutputStream : OutputStream
    {
        public FileOutputStream(string name) : base(new FileStream(name, FileMode.Create, FileAccess.Write)) { }
    }
}
