namespace Halcyon.Threading
{
    /// <summary>
    /// The kind of lock a guard, list or repository takes.
    /// </summary>
    public enum LockType
    {
        Read,
        UpgradeableRead,
        Write
    }
}
