namespace Halcyon.Logging
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Reflection;

    using log4net;
    using log4net.Config;
    using log4net.Core;
    using log4net.Repository;

    using Strings.Logging;

    /// <summary>
    /// Static entry point for all logging. Initialize should be called before logging so the custom
    /// levels exist in the repository. Messages go either to the logger named after this class or
    /// to a named log.
    /// </summary>
    public static class Logger
    {
        private static readonly List<ILog> loggers;

        private static Boolean isInitialized;

        private static Type logType;

        private static readonly Level completeLevel;
        private static readonly Level diagnosticLevel;
        private static readonly Level infoLevel;
        private static readonly Level connectedLevel;
        private static readonly Level disconnectedLevel;
        private static readonly Level heartbeatLevel;
        private static readonly Level sendLevel;
        private static readonly Level receiveLevel;
        private static readonly Level checkLevel;
        private static readonly Level warningLevel;
        private static readonly Level secureLevel;
        private static readonly Level lockedLevel;
        private static readonly Level errorLevel;
        private static readonly Level prohibitedLevel;
        private static readonly Level criticalLevel;
        private static readonly Level logLevel;

        static Logger()
        {
            Logger.loggers = new List<ILog>();
            Logger.logType = typeof(Logger);

            // A message passes when its value is at or above the logger's threshold. With a
            // threshold of 20000, Connected, Disconnected and Heartbeat are written, while Send,
            // Receive and Check at 10000 are dropped. Levels sharing a value are always filtered
            // together.
            Logger.completeLevel = new Level(50000, "Complete");
            Logger.diagnosticLevel = new Level(30000, "Diagnostic");
            Logger.infoLevel = new Level(40000, "Info");
            Logger.connectedLevel = new Level(20000, "Connected");
            Logger.disconnectedLevel = new Level(20000, "Disconnected");
            Logger.heartbeatLevel = new Level(20000, "Heartbeat");
            Logger.sendLevel = new Level(10000, "Send");
            Logger.receiveLevel = new Level(10000, "Receive");
            Logger.checkLevel = new Level(10000, "Check");
            Logger.warningLevel = new Level(60000, "Warning");
            Logger.secureLevel = new Level(55000, "Secure");
            Logger.lockedLevel = new Level(55000, "Locked");
            Logger.errorLevel = new Level(70000, "Error");
            Logger.prohibitedLevel = new Level(80000, "Prohibited");
            Logger.criticalLevel = new Level(90000, "Critical");
            Logger.logLevel = new Level(40000, "Log");

            // Stays false until Initialize has configured log4net and registered the levels.
            Logger.isInitialized = false;
        }

        /// <summary>
        /// Initializes the loggers.
        /// </summary>
        public static void Initialize()
        {
            Logger.Initialize(null);
        }

        /// <summary>
        /// Initializes the loggers.
        /// </summary>
        /// <param name="configFile">
        /// The path to the .config file to load the loggers from.
        /// </param>
        public static void Initialize(String configFile)
        {
            // Initialization runs once per process. A later call is ignored, even with a different
            // file, until the flag is reset.
            if (Logger.isInitialized == false)
            {
                if (String.IsNullOrEmpty(configFile) == false)
                {
                    // Configure the log
                    XmlConfigurator.ConfigureAndWatch(new FileInfo(configFile));
                }
                else
                {
                    // With no file given, log4net reads its section from the application's own
                    // .config file.
                    XmlConfigurator.Configure();
                }

                // The custom levels are registered in the default repository so that they can be
                // looked up by name and compared by value against logger thresholds.
                ILoggerRepository repository = LogManager.GetRepository();

                repository.LevelMap.Add(Logger.completeLevel);
                repository.LevelMap.Add(Logger.diagnosticLevel);
                repository.LevelMap.Add(Logger.infoLevel);
                repository.LevelMap.Add(Logger.connectedLevel);
                repository.LevelMap.Add(Logger.disconnectedLevel);
                repository.LevelMap.Add(Logger.heartbeatLevel);
                repository.LevelMap.Add(Logger.sendLevel);
                repository.LevelMap.Add(Logger.receiveLevel);
                repository.LevelMap.Add(Logger.checkLevel);
                repository.LevelMap.Add(Logger.warningLevel);
                repository.LevelMap.Add(Logger.secureLevel);
                repository.LevelMap.Add(Logger.lockedLevel);
                repository.LevelMap.Add(Logger.errorLevel);
                repository.LevelMap.Add(Logger.prohibitedLevel);
                repository.LevelMap.Add(Logger.criticalLevel);
                repository.LevelMap.Add(Logger.logLevel);

                Logger.isInitialized = true;
            }
        }

        /// <summary>
        /// Logs the specified message.
        /// </summary>
        /// <param name="loggingLevel">The logging level.</param>
        /// <param name="message">The message.</param>
        public static void Log(LoggingLevel loggingLevel, String message)
        {
            Logger.Log(Logger.GetLevel(loggingLevel), message);
        }


        /// <summary>
        /// Logs the specified message.
        /// </summary>
        /// <param name="loggingLevel">The logging level.</param>
        /// <param name="message">The message.</param>
        public static void Log(Level loggingLevel, String message)
        {
            Logger.Log(loggingLevel, message, null, null);
        }

        /// <summary>
        /// Logs the specified logging properties.
        /// </summary>
        /// <param name="loggingLevel">The logging level.</param>
        /// <param name="message">The message.</param>
        /// <param name="loggingProperties">The logging properties.</param>
        public static void Log(LoggingLevel loggingLevel, String message, Object loggingProperties)
        {
            Logger.Log(Logger.GetLevel(loggingLevel), message, loggingProperties);
        }

        /// <summary>
        /// Logs the specified logging properties.
        /// </summary>
        /// <param name="loggingLevel">The logging level.</param>
        /// <param name="message">The message.</param>
        /// <param name="loggingProperties">The logging properties.</param>
        public static void Log(Level loggingLevel, String message, Object loggingProperties)
        {
            Logger.Log(loggingLevel, message, loggingProperties, null);
        }

        /// <summary>
        /// Logs the specified exception.
        /// </summary>
        /// <param name="loggingLevel">The logging level.</param>
        /// <param name="message">The message.</param>
        /// <param name="loggingProperties">The logging properties.</param>
        /// <param name="exception">The exception.</param>
        public static void Log(LoggingLevel loggingLevel, String message, Object loggingProperties, Exception exception)
        {
            Logger.Log(Logger.GetLevel(loggingLevel), message, loggingProperties, exception);
        }

        /// <summary>
        /// Logs the specified exception.
        /// </summary>
        /// <param name="loggingLevel">The logging level.</param>
        /// <param name="message">The message.</param>
        /// <param name="loggingProperties">The logging properties.</param>
        /// <param name="exception">The exception.</param>
        public static void Log(Level loggingLevel, String message, Object loggingProperties, Exception exception)
        {
            // DeclaringType here is always Logger, so every call without a log name writes to the
            // log4net logger named after this class's full name. Level thresholds and appenders
            // for that name come from the configuration.
            ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

            // Send to the log writter registered for this type
            Logger.LogBase(log, loggingLevel, message, loggingProperties, exception);
        }

        /// <summary>
        /// Logs the specified message.
        /// </summary>
        /// <param name="logName">Name of the log.</param>
        /// <param name="loggingLevel">The logging level.</param>
        /// <param name="message">The message.</param>
        public static void Log(String logName, LoggingLevel loggingLevel, String message)
        {
            Logger.Log(logName, Logger.GetLevel(loggingLevel), message);
        }

        /// <summary>
        /// Logs the specified message.
        /// </summary>
        /// <param name="logName">Name of the log.</param>
        /// <param name="loggingLevel">The logging level.</param>
        /// <param name="message">The message.</param>
        public static void Log(String logName, Level loggingLevel, String message)
        {
            Logger.Log(logName, loggingLevel, message, null, null);
        }

        /// <summary>
        /// Logs the specified logging properties.
        /// </summary>
        /// <param name="logName">Name of the log.</param>
        /// <param name="loggingLevel">The logging level.</param>
        /// <param name="message">The message.</param>
        /// <param name="loggingProperties">The logging properties.</param>
        public static void Log(String logName, LoggingLevel loggingLevel, String message, Object loggingProperties)
        {
            Logger.Log(logName, Logger.GetLevel(loggingLevel), message, loggingProperties);
        }

        /// <summary>
        /// Logs the specified logging properties.
        /// </summary>
        /// <param name="logName">Name of the log.</param>
        /// <param name="loggingLevel">The logging level.</param>
        /// <param name="message">The message.</param>
        /// <param name="loggingProperties">The logging properties.</param>
        public static void Log(String logName, Level loggingLevel, String message, Object loggingProperties)
        {
            Logger.Log(logName, loggingLevel, message, loggingProperties, null);
        }

        /// <summary>
        /// Logs the specified exception.
        /// </summary>
        /// <param name="logName">Name of the log.</param>
        /// <param name="loggingLevel">The logging level.</param>
        /// <param name="message">The message.</param>
        /// <param name="loggingProperties">The logging properties.</param>
        /// <param name="exception">The exception.</param>
        public static void Log(String logName, LoggingLevel loggingLevel, String message, Object loggingProperties, Exception exception)
        {
            Logger.Log(logName, Logger.GetLevel(loggingLevel), message, loggingProperties, exception);
        }

        /// <summary>
        /// Logs the specified exception.
        /// </summary>
        /// <param name="logName">Name of the log.</param>
        /// <param name="loggingLevel">The logging level.</param>
        /// <param name="message">The message.</param>
        /// <param name="loggingProperties">The logging properties.</param>
        /// <param name="exception">The exception.</param>
        public static void Log(String logName, Level loggingLevel, String message, Object loggingProperties, Exception exception)
        {
            if (String.IsNullOrEmpty(logName))
            {
                throw new ArgumentNullException("logName");
            }

            // Unlike the default-log path, which only rejects null in LogBase, a named log also
            // rejects an empty message. An empty log name is reported as ArgumentNullException as
            // well.
            if (String.IsNullOrEmpty(message))
            {
                throw new ArgumentNullException("message");
            }

            // LogManager creates the logger if the name is unknown, so it inherits the root
            // logger's settings.
            ILog log = LogManager.GetLogger(logName);

            if (log != null)
            {
                // Send to the log writter registered for this type
                Logger.LogBase(log, loggingLevel, message, loggingProperties, exception);
            }
            else
            {
                throw new InvalidLogException(String.Format(Errors.LogNotFound, logName));
            }
        }

        /// <summary>
        /// Shuts down the logging system.
        /// </summary>
        public static void Shutdown()
        {
            // Flushes and closes all appenders. Messages logged afterwards are not written until
            // logging is configured again.
            LogManager.Shutdown();
        }

        /// <summary>
        /// Maps the public LoggingLevel values onto the Level instances built in the static
        /// constructor. The same objects are registered with the repository, so thresholds compare
        /// against them.
        /// </summary>
        private static Level GetLevel(LoggingLevel loggingLevel)
        {
            switch (loggingLevel)
            {
                case LoggingLevel.Check:
                {
                    return Logger.checkLevel;
                }

                case LoggingLevel.Complete:
                {
                    return Logger.completeLevel;
                }

                case LoggingLevel.Connected:
                {
                    return Logger.connectedLevel;
                }

                case LoggingLevel.Critical:
                {
                    return Logger.criticalLevel;
                }

                case LoggingLevel.Diagnostic:
                {
                    return Logger.diagnosticLevel;
                }

                case LoggingLevel.Disconnected:
                {
                    return Logger.disconnectedLevel;
                }

                case LoggingLevel.Error:
                {
                    return Logger.errorLevel;
                }

                case LoggingLevel.Heartbeat:
                {
                    return Logger.heartbeatLevel;
                }

                case LoggingLevel.Information:
                {
                    return Logger.infoLevel;
                }

                case LoggingLevel.Locked:
                {
                    return Logger.lockedLevel;
                }

                case LoggingLevel.Prohibited:
                {
                    return Logger.prohibitedLevel;
                }

                case LoggingLevel.Receive:
                {
                    return Logger.receiveLevel;
                }

                case LoggingLevel.Secure:
                {
                    return Logger.secureLevel;
                }

                case LoggingLevel.Send:
                {
                    return Logger.sendLevel;
                }

                case LoggingLevel.Warning:
                {
                    return Logger.warningLevel;
                }

                // Any value not listed, including a cast out-of-range number, falls back to the
                // Log level at 40000.
                case LoggingLevel.Log:
                default:
                {
                    return Logger.logLevel;
                }
            }
        }

        /// <summary>
        /// Common path for all overloads. Properties are pushed only after the level check passes,
        /// so disabled messages never pay for the reflection.
        /// </summary>
        private static void LogBase(ILog log, Level loggingLevel, String message, Object properties, Exception exception)
        {
            if (log == null)
            {
                throw new ArgumentNullException("log");
            }

            if (message == null)
            {
                throw new ArgumentNullException("message");
            }

            // Check if we should log
            if (Logger.ShouldLog(log, loggingLevel) == true)
            {
                // Add logging properties
                Logger.PushLoggingProperties(properties);

                // The pop runs in finally so that an exception from an appender cannot leave
                // pushed values on this thread's context stacks. Left there, they would show up on
                // every later message from the thread.
                try
                {
                    // Write the message
                    log.Logger.Log(Logger.logType, loggingLevel, message, exception);
                }
                finally
                {
                    // Remove logging properties
                    Logger.PopLoggingProperties(properties);
                }
            }
        }

        /// <summary>
        /// Pushes one string per non-null public property onto the thread context stack of the same
        /// name. Layouts can then print them with the property pattern for that name.
        /// </summary>
        private static void PushLoggingProperties(Object loggingProperties)
        {
            if (loggingProperties != null)
            {
                // Get the type info
                Type type = loggingProperties.GetType();
                // Only public instance properties are read, so an anonymous object such as new {
                // Session = 5 } works. It pushes "5" onto the Session stack.
                PropertyInfo[] properties = type.GetProperties(BindingFlags.Instance | BindingFlags.Public);

                // Loop through the properties and add them
                for (Int32 i = 0; i < properties.Length; i++)
                {
                    Object value = properties[i].GetValue(loggingProperties, null);

                    if (value != null)
                    {
                        // ThreadContext stacks are per thread and keyed by property name. Each
                        // stack only affects messages written on the current thread while the
                        // value stays pushed. Two nested calls that both use a property named Id
                        // stack their values, and the inner one is on top.
                        ThreadContext.Stacks[properties[i].Name].Push(value.ToString());
                    }
                }
            }
        }

        private static void PopLoggingProperties(Object loggingProperties)
        {
            if (loggingProperties != null)
            {
                // Get the type info
                Type type = loggingProperties.GetType();
                PropertyInfo[] properties = type.GetProperties(BindingFlags.Instance | BindingFlags.Public);

                // Loop through the properties and remove them
                for (Int32 i = properties.Length - 1; i >= 0; i--)
                {
                    Object value = properties[i].GetValue(loggingProperties, null);

                    if (value != null)
                    {
                        ThreadContext.Stacks[properties[i].Name].Pop();
                    }
                }
            }
        }

        /// <summary>
        /// Asks log4net whether the logger's effective threshold admits this level, including any
        /// threshold inherited from parent loggers.
        /// </summary>
        private static Boolean ShouldLog(ILog log, Level loggingLevel)
        {
            if (log == null)
            {
                throw new ArgumentNullException("log");
            }

            // Check the log level
            return log.Logger.IsEnabledFor(loggingLevel);
        }
    }
}
