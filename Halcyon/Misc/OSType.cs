namespace Halcyon.Misc
{
    using System;

    /// <summary>
    /// The operating systems a licence entry covers.
    /// </summary>
    [Flags]
    public enum OSType
    {
        None = 0,
        Windows = 1,
        Linux = 2,
        AIX = 4
    }
}
