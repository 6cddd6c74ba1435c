/*
 * Tests DeviceService and SpoolUserService against a database and server that the SqlServerStandIn
 * fixture starts once for the class and stops after it. The work methods are static and return
 * strings or string arrays, so they can run through OwnDomain.Run and hand their result back
 * across the domain boundary. The sign-on test also starts the JobScheduler program, for its own
 * duration only.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Halcyon.Account.Services;
using Halcyon.Account.Services.Devices;
using Halcyon.Misc;
using Backend.Tests.Support;
using Xunit;

namespace Backend.Tests.Services
{
    /// <summary>
    /// Starts PostgreSQL with the settings database as start.sh does (stubs/SqlServer/postgres.sh),
    /// then the SQL Server stand-in on the port the test configuration names.
    /// </summary>
    public sealed class SqlServerStandIn : IDisposable
    {
        private readonly StandIn standIn;

        public SqlServerStandIn()
        {
            // The script runs from the repository root, so its relative path and the server path
            // below both resolve there.
            using (Process load = Process.Start(new ProcessStartInfo("bash", Path.Combine("stubs", "SqlServer", "postgres.sh")) { UseShellExecute = false, WorkingDirectory = StandIn.Root }))
            {
                load.WaitForExit();
                // A failed load stops the fixture here, before the server is started.
                Assert.Equal(0, load.ExitCode);
            }
            // The StandIn constructor returns only once port 14331 accepts a connection, so the
            // tests start against a listening server.
            standIn = new StandIn("mono", Path.Combine("stubs", "SqlServer", "bin", "Debug", "net48", "SqlServer.exe") + " --port 14331", 14331);
        }

        public void Dispose() { standIn.Dispose(); }
    }

    public class DeviceServiceTests : IClassFixture<SqlServerStandIn>
    {
        private static readonly string Production = "6f1c2b4e-8d3a-4c5b-9e7f-0a1b2c3d4e5f";

        /// <summary>
        /// Each device becomes one pipe-joined line, with a null TimeZoneId written as "null" so
        /// the fields still line up.
        /// </summary>
        private static object AllDevices()
        {
            using (var devices = new DeviceService())
                return devices.SelectAll().Select(d => string.Join("|", d.DeviceId.Guid, d.Name, d.Address, d.Port, d.TimeoutConnect, d.TimeoutRead, d.TimeZoneId ?? "null", d.UsePool, d.MaxPoolSize, d.MinPoolSize)).ToArray();
        }

        private static object OneDevice()
        {
            using (var devices = new DeviceService())
            {
                var device = devices.Select(new ShortGuid(new Guid(Production)));
                // A fresh random id matches no seeded device, so Select is expected to give null
                // for it.
                var unknown = devices.Select(ShortGuid.NewGuid());
                return new[] { device.Name, device.ConnectionString, (unknown == null).ToString() };
            }
        }

        private static object SignOnWithAWrongPassword()
        {
            try
            {
                new SpoolUserService(Guid.Empty).ValidateUser("SYSTEM", "key", "operator", "wrong", new ShortGuid(new Guid(Production)));
                return "signed on";
            }
            catch (DataException e)
            {
                // ValidateUser's refusal is expected as a DataException that carries the server's
                // text in its InnerException.
                return e.InnerException.Message;
            }
        }

        [Fact]
        public void SigningOnThroughTheChosenDeviceIsRefusedForAWrongPassword()
        {
            using (new StandIn("mono", Path.Combine("stubs", "JobScheduler", "bin", "Debug", "net48", "JobScheduler.exe") + " --port 18900 --data " + Path.Combine("stubs", "JobScheduler", "schedule.json"), 18900))
                Assert.Equal("User OPERATOR is not known or the password is not correct.", OwnDomain.Run<string>(SignOnWithAWrongPassword));
        }

        [Fact]
        public void TheSignOnPageListsTheSeededDevices()
        {
            var devices = OwnDomain.Run<string[]>(AllDevices);

            Assert.Equal(2, devices.Length);
            Assert.StartsWith(Production + "|Production|127.0.0.1|", devices[0]);
            // The port between the address and the timeouts is left unchecked. The tail is the
            // connect timeout, read timeout, time zone, UsePool, MaxPoolSize and MinPoolSize.
            Assert.EndsWith("|20000|15000|UTC|False|10|2", devices[0]);
            Assert.Equal("0d9e8f7a-6b5c-4d3e-8f2a-1b0c9d8e7f6a|Test|127.0.0.1|1|5000|5000|null|False|10|2", devices[1]);
        }

        [Fact]
        public void TheChosenDeviceIsFoundByItsIdAndAnUnknownIdFindsNone()
        {
            var found = OwnDomain.Run<string[]>(OneDevice);

            Assert.Equal("Production", found[0]);
            Assert.Contains("Target=127.0.0.1", found[1]);
            Assert.Equal("True", found[2]);
        }
    }
}
