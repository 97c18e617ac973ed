/*
 * Loads vjslib.dll by reflection and caches the util and io types, plus util's nested zip and
 * Enumeration types, in static fields for other code to use.
 */
namespace zViewerSample.ZipUtil
{
    using System;
    using System.Reflection;

    public class VJLate
    {
        public static System.Type javaenumeration;
        public static System.Type javazip;
        public static System.Type javautil;
        public static System.Type javaio;
        public static Assembly vjsInstance;

        public static bool bind()
        {
            try
            {
                vjsInstance = Assembly.LoadFrom("vjslib.dll");
                foreach (System.Type type in vjsInstance.GetTypes())
                {
                    // Matching is by short name only, so if several types share a name, the last
                    // one enumerated wins.
                    if (type.Name.Equals("util"))
                    {
                        javazip = type.GetNestedType("zip");
                        javaenumeration = type.GetNestedType("Enumeration");
                        javautil = type;
                    }
                    if (type.Name.Equals("io"))
                    {
                        javaio = type;
                    }
                }
                // True means only that nothing threw, so any field may still be null if its type
                // was absent.
                return true;
            }
            catch (Exception exception)
            {
                // Any failure, such as a missing file, is printed and turned into false.
                Console.WriteLine(exception.Message);
                return false;
            }
        }
    }
}
