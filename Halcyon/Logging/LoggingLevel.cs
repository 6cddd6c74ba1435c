namespace Halcyon.Logging
{
    /// <summary>
    /// The levels a message can be logged at; Logger maps each onto its log4net level.
    /// </summary>
    public enum LoggingLevel
    {
        Log,
        Complete,
        Diagnostic,
        Information,
        Connected,
        Disconnected,
        Heartbeat,
        Send,
        Receive,
        Check,
        Warning,
        Secure,
        Locked,
        Error,
        Prohibited,
        Critical
    }
}
