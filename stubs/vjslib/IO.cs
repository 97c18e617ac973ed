// Stand-in for J#'s vjslib (java.io streams over System.IO; byte arrays are sbyte[] as in J#), written from zViewer's callers.
namespace java.io
{
    using System.IO;

    public class InputStream
    {
        internal Stream s;

        internal InputStream(Stream s) { this.s = s; }

        /// <summary>
        /// At the end of the stream this gives Stream.Read's 0, unlike java.io.InputStream.read,
        /// which returns -1.
        /// </summary>
        public int read(sbyte[] b, int off, int len) { return s.Read((byte[])(object)b, off, len); }

        public void close() { s.Dispose(); }
    }

    public class FileInputStream : InputStream
    {
        public FileInputStream(string name) : base(new FileStream(name, FileMode.Open, FileAccess.Read, FileShare.Read)) { }
    }

    public class OutputStream
    {
        internal Stream s;

        internal OutputStream(Stream s) { this.s = s; }

        public void write(sbyte[] b, int off, int len) { s.Write((byte[])(object)b, off, len); }

        public void flush() { s.Flush(); }

        public virtual void close() { s.Dispose(); }
    }

    public class FileOutputStream : OutputStream
    {
        public FileOutputStream(string name) : base(new FileStream(name, FileMode.Create, FileAccess.Write)) { }
    }
}
