/*
 * Checks that log4net, with a memory appender attached and the root level set to Warn, keeps a
 * Critical message sent through Logger and drops a Diagnostic one.
 */
using System.Linq;
using Halcyon.Logging;
using log4net;
using log4net.Appender;
using log4net.Config;
using Xunit;

namespace Backend.Tests.Logging
{
    public class LoggerTests
    {
        [Fact]
        public void ACriticalMessagePassesAWarningThreshold()
        {
            Logger.Initialize();
            MemoryAppender memory = new MemoryAppender();
            BasicConfigurator.Configure(memory);
            ((log4net.Repository.Hierarchy.Hierarchy)LogManager.GetRepository()).Root.Level = log4net.Core.Level.Warn;

            Logger.Log(LoggingLevel.Critical, "disk full");
            Logger.Log(LoggingLevel.Diagnostic, "checked");

            // RenderedMessage gives the text passed to Logger.Log, so only the Critical text
            // should remain among the captured events.
            Assert.Equal(new[] { "disk full" }, memory.GetEvents().Select(e => e.RenderedMessage));
        }
    }
}
