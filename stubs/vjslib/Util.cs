// Stand-in for J#'s vjslib (java.util.Enumeration), written from zViewer's callers.
namespace java.util
{
    public interface Enumeration
    {
        bool hasMoreElements();
        object nextElement();
    }
}
