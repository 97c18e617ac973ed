namespace zViewerSample.ZipUtil
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Reflection;

    // Zip files written through the late-bound vjslib (see VJLate); the results are java.util.zip.ZipFile objects.
    public class ZipUtils
    {
        public static object CreateEmptyZipFile(string fileName)
        {
            object zos = create("java.util.zip.ZipOutputStream", create("java.io.FileOutputStream", fileName));
            zViewer.exemetod(zos, "close", null);
            return create("java.util.zip.ZipFile", fileName);
        }

        // Rewrites the zip with its entries and the files that exist (a file replaces an entry of the same name).
        // A file goes under folder (null: the zip's root) by its path less its first folder, so "TCache\\0\\a.jpg"
        // is stored as "0/a.jpg", where decompressFile puts it back. Closes zipFile and returns the zip reopened.
        public static object UpdateZipFile(object zipFile, string folder, string[] files)
        {
            string name = (string)zViewer.exemetod(zipFile, "getName", null);
            Dictionary<string, string> added = new Dictionary<string, string>();
            foreach (string file in files)
            {
                string path = file.Replace('\\', Path.DirectorySeparatorChar);
                if (!File.Exists(path))
                    continue;
                string entryName = file.Replace('\\', '/');
                entryName = entryName.Substring(entryName.IndexOf('/') + 1);
                added[folder == null ? entryName : folder.Replace('\\', '/').TrimEnd('/') + "/" + entryName] = path;
            }
            object zos = create("java.util.zip.ZipOutputStream", create("java.io.FileOutputStream", name + ".tmp"));
            MethodInfo entries = zipFile.GetType().GetMethod("entries");
            foreach (object entry in new EnumerationAdapter((EnumerationMethod)Delegate.CreateDelegate(typeof(EnumerationMethod), zipFile, entries)))
            {
                string entryName = (string)zViewer.exemetod(entry, "getName", null);
                if (!added.ContainsKey(entryName))
                    copy(zos, entryName, zViewer.exemetod(zipFile, "getInputStream", new object[] { entry }));
            }
            foreach (KeyValuePair<string, string> file in added)
            {
                copy(zos, file.Key, create("java.io.FileInputStream", file.Value));
            }
            zViewer.exemetod(zos, "close", null);
            zViewer.exemetod(zipFile, "close", null);
            File.Delete(name);
            File.Move(name + ".tmp", name);
            return create("java.util.zip.ZipFile", name);
        }

        private static void copy(object zos, string entryName, object input)
        {
            zViewer.exemetod(zos, "putNextEntry", new object[] { create("java.util.zip.ZipEntry", entryName) });
            try
            {
                zViewer.CopyStream(input, zos);
            }
            finally
            {
                zViewer.exemetod(input, "close", null);
            }
            zViewer.exemetod(zos, "closeEntry", null);
        }

        private static object create(string typeName, params object[] args)
        {
            if (VJLate.vjsInstance == null)
                VJLate.bind();
            return VJLate.vjsInstance.CreateInstance(typeName, true, BindingFlags.CreateInstance, null, args, null, null);
        }
    }
}
