using System;

namespace Backend.Tests.Support
{
    /// <summary>
    /// Runs a static piece of work in an application domain of its own with the test's
    /// configuration file: once System.Web has been used, Mono reads configuration from web.config
    /// instead of that file. The work's result must be serializable.
    /// </summary>
    public static class OwnDomain
    {
        public class Runner : MarshalByRefObject
        {
            public object Run(Func<object> work) { return work(); }
        }

        public static T Run<T>(Func<object> work)
        {
            var setup = AppDomain.CurrentDomain.SetupInformation;
            var domain = AppDomain.CreateDomain("configuration", null, new AppDomainSetup { ApplicationBase = setup.ApplicationBase, ConfigurationFile = setup.ConfigurationFile });
            try
            {
                var runner = (Runner)domain.CreateInstanceAndUnwrap(typeof(Runner).Assembly.FullName, typeof(Runner).FullName);
                return (T)runner.Run(work);
            }
            finally
            {
                AppDomain.Unload(domain);
            }
        }
    }
}
