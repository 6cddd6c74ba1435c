/*
 * Round-trips SpoolUserState through ToString and FromString. A well-formed text must restore
 * every session and the current one, while damaged or unrelated text must make FromString return
 * false.
 */
using Halcyon.JobSupervisor.Services.Providers.DTOs;
using Halcyon.Misc;
using Xunit;

namespace Backend.Tests.Services
{
    public class UserStateTests
    {
        private static SpoolSession Session(ShortGuid device, int id, string host)
        {
            return new SpoolSession { ConnectionString = "Target=127.0.0.1;Port=18900", DefaultTemplate = "*DFT", DeviceId = device, MandatoryTemplate = true, SessionId = id, UserName = "OPERATOR", DeviceName = host };
        }

        [Fact]
        public void AStateWithSeveralSessionsSurvivesTheTicketText()
        {
            var first = ShortGuid.NewGuid();
            var second = ShortGuid.NewGuid();
            // DeviceId names the second session's device, so the session read back as current is
            // expected to be number 12, not the first one added.
            var state = new SpoolUserState { DeviceId = second };
            state.Sessions.Add(Session(first, 11, "Production"));
            state.Sessions.Add(Session(second, 12, "Test"));

            var read = new SpoolUserState();
            Assert.True(read.FromString(state.ToString()));

            // Sessions are compared in order through their own ToString text.
            Assert.Equal(state.Sessions.ConvertAll(s => s.ToString()), read.Sessions.ConvertAll(s => s.ToString()));
            Assert.Equal(12, read.GetCurrentSession().SessionId);
            Assert.Equal("Test", read.GetCurrentSession().DeviceName);
            Assert.Equal("OPERATOR", read.GetName());
        }

        [Fact]
        public void ADamagedStateIsRefused()
        {
            var state = new SpoolUserState { DeviceId = ShortGuid.NewGuid() };
            state.Sessions.Add(Session(state.DeviceId, 11, "Production"));
            var text = state.ToString();

            // Swapping the session id 11 for a word breaks a number field inside otherwise valid
            // text.
            Assert.False(new SpoolUserState().FromString(text.Replace(",11,", ",eleven,")));
            Assert.False(new SpoolUserState().FromString("not a ticket"));
            Assert.False(new SpoolUserState().FromString(""));
        }
    }
}
