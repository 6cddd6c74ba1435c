/*
 * Checks how MessageString turns the &N, &P and &B help codes into indented div blocks, and which
 * replies JobInquiryMessage offers based on its text.
 */
using Halcyon.JobSupervisor.UI.Website;
using Xunit;
using Inquiry = Halcyon.JobSupervisor.UI.Website.Entities.JobInquiryMessage;

namespace Backend.Tests.Website
{
    public class EntitiesTests
    {
        [Fact]
        public void HelpTextCodesBecomeIndentedBlocks()
        {
            var html = new MessageString("&N Cause . . : The tape is full. &P Load a new tape. &B C -- Cancel. &B R -- Retry.").ToHTML();

            // &N opens a hanging block at 3em, &P a first-line indent at 3em, and &B a hanging
            // block at 5em. Each block ends where the next code starts.
            Assert.Equal("<div style=\"text-indent:-2em; margin-left:3em;\"> Cause . . : The tape is full. </div>"
                + "<div style=\"text-indent:2em;margin-left:3em;\"> Load a new tape. </div>"
                + "<div style=\"text-indent:-2em; margin-left:5em;\"> C -- Cancel. </div>"
                + "<div style=\"text-indent:-2em; margin-left:5em;\"> R -- Retry.</div>", html);
            Assert.Equal("<div style=\"text-indent:-2em; margin-left:3em;\"> a &lt; b</div>", new MessageString("&N a < b").ToHTML());
            Assert.Equal("", new MessageString(null).ToHTML());
            // Text before the first code stays outside any block, and an & without a code letter
            // is encoded as &amp;.
            Assert.Equal("Tape full. <div style=\"text-indent:-2em; margin-left:3em;\"> R &amp; D &amp;</div>", new MessageString("Tape full. &N R & D &").ToHTML());
        }

        private static Inquiry Asking(string text)
        {
            return new Inquiry(new Halcyon.JobSupervisor.Services.JobInquiryMessage { messageText = text, messageHelp = "" });
        }

        [Fact]
        public void TheRepliesOfferedAreTheLettersInTheLastBrackets()
        {
            // (PRT01) is ignored because only the last brackets count, which gives cancel and
            // retry.
            var cancelOrRetry = Asking("Device (PRT01) not ready. (C R)");
            var allThree = Asking("Align forms. (C I R).");
            // Text after the brackets means they are not last, so no reply is offered. A trailing
            // period, as in allThree, still allows the replies.
            var none = Asking("Job ended (C I R) normally");

            Assert.True(cancelOrRetry.canCancel && !cancelOrRetry.canIgnore && cancelOrRetry.canRetry);
            Assert.True(allThree.canCancel && allThree.canIgnore && allThree.canRetry);
            Assert.False(none.canCancel || none.canIgnore || none.canRetry);
        }
    }
}
