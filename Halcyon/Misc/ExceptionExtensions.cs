namespace Halcyon.Misc
{
    using System;
    using System.Text;

    /// <summary>
    /// Extension methods on exceptions.
    /// </summary>
    public static class ExceptionExtensions
    {
        /// <summary>
        /// The messages of the exception and each inner exception, one a line, outermost first.
        /// </summary>
        public static String GetInnerExceptions(this Exception exception)
        {
            StringBuilder messages = new StringBuilder();

            for (Exception current = exception; current != null; current = current.InnerException)
            {
                if (messages.Length > 0)
                {
                    messages.Append("\r\n");
                }

                messages.Append(current.Message);
            }

            return messages.ToString();
        }

        /// <summary>
        /// The innermost exception of the chain: the first cause.
        /// </summary>
        public static Exception GetInnerMostException(this Exception exception)
        {
            while (exception.InnerException != null)
            {
                exception = exception.InnerException;
            }

            return exception;
        }
    }
}
