// Stand-in for J#'s vjslib (java.util.zip over System.IO.Compression), written from zViewer's callers.
namespace java.util.zip
{
    using System.IO;
    using System.IO.Compression;
    using java.io;

    public class ZipEntry
    {
        private string name;
        internal ZipArchiveEntry entry;

        public ZipEntry(string name) { this.name = name; }

        internal ZipEntry(ZipArchiveEntry entry) : this(entry.FullName) { this.entry = entry; }

        public string getName() { return name; }

        public bool isDirectory() { return name.EndsWith("/"); }
    }

    public class ZipFile
    {
        private string name;
        private ZipArchive zip;

        public ZipFile(string name)
        {
            this.name = name;
            zip = new ZipArchive(new FileStream(name, FileMode.Open, FileAccess.Read, FileShare.Read), ZipArchiveMode.Read);
        }

        public string getName() { return name; }

        public Enumeration entries() { return new Entries(zip); }

        /// <summary>
        /// An entry made with the public constructor carries no archive entry, so this throws here,
        /// whereas java.util.zip.ZipFile.getInputStream finds the entry by its name.
        /// </summary>
        public InputStream getInputStream(ZipEntry entry) { return new InputStream(entry.entry.Open()); }

        public void close() { zip.Dispose(); }

        private class Entries : Enumeration
        {
            private ZipArchive zip;
            private int next;

            public Entries(ZipArchive zip) { this.zip = zip; }

            public bool hasMoreElements() { return next < zip.Entries.Count; }

            public object nextElement() { return new ZipEntry(zip.Entries[next++]); }
        }
    }

    // write / flush go to the entry opened by putNextEntry.
    public class ZipOutputStream : OutputStream
    {
        private ZipArchive zip;

        public ZipOutputStream(OutputStream output) : base(null) { zip = new ZipArchive(output.s, ZipArchiveMode.Create); }

        public void putNextEntry(ZipEntry entry)
        {
            closeEntry();
            s = zip.CreateEntry(entry.getName()).Open();
        }

        public void closeEntry()
        {
            if (s != null)
                s.Dispose();
            s = null;
        }

        public override void close()
        {
            closeEntry();
            zip.Dispose();
        }
    }
}
