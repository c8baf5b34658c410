namespace Pelnelin
{
    // A bool that may not have been set yet.
    public enum DalTrilean
    {
        NotChanged,
        True,
        False
    }
}
