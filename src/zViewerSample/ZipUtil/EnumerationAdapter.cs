/*
 * Turns a Java-style enumeration into something foreach can walk, calling hasMoreElements and
 * nextElement by reflection on its runtime type. The delegate is called again for each
 * GetEnumerator, and only once iteration begins, since the body is an iterator.
 */
namespace zViewerSample.ZipUtil
{
    using System;
    using System.Collections;
    using System.Reflection;

    // Walks the java.util.Enumeration the method returns (hasMoreElements / nextElement, late bound).
    public class EnumerationAdapter : IEnumerable
    {
        private EnumerationMethod method;

        public EnumerationAdapter(EnumerationMethod method)
        {
            this.method = method;
        }

        public IEnumerator GetEnumerator()
        {
            object enumeration = method();
            System.Type type = enumeration.GetType();
            BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.InvokeMethod;
            while ((bool)type.InvokeMember("hasMoreElements", flags, null, enumeration, null))
            {
                yield return type.InvokeMember("nextElement", flags, null, enumeration, null);
            }
        }
    }
}
