namespace Halcyon.Logging
{
    using System;

    /// <summary>
    /// Thrown when a named log cannot be found.
    /// </summary>
    public class InvalidLogException : Exception
    {
        public InvalidLogException(String message)
            : base(message)
        {
        }
    }
}
