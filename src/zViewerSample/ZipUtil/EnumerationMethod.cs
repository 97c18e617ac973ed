namespace zViewerSample.ZipUtil
{
    // Bound by Delegate.CreateDelegate to the entries() method of a late-bound java object.
    public delegate object EnumerationMethod();
}
