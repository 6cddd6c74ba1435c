/*
 * Exercises sign-on, sign-off and error handling of the website through Browser. The website
 * collection keeps these tests from running in parallel with the other website tests.
 */
using Xunit;

namespace Backend.Tests.Website
{
    [Collection("website")]
    public class AccountTests
    {
        [Fact]
        public void SigningOnLandsOnTheDaysJobs()
        {
            var browser = new Browser();

            var page = browser.SignOn();

            Assert.Equal("/", page.Path);
            Assert.Equal("operator", Browser.Text(page.Body, "userName"));
            Assert.Equal("Production", Browser.Text(page.Body, "hostName"));
        }

        [Fact]
        public void AWrongPasswordOrAnEmptyUserNameShowsTheSignOnPageAgain()
        {
            var wrong = new Browser().SignOn("wrong");
            // This is posted directly so that UserName can be sent empty alongside a device and a
            // password.
            var empty = new Browser().Post("/Account/LogOn", "DeviceId", Site.Production, "UserName", "", "Password", "operator1");

            Assert.Equal("/Account/LogOn", wrong.Path);
            Assert.Equal("User OPERATOR is not known or the password is not correct.", Browser.Text(wrong.Body, "error"));
            Assert.Equal("User Name Is Required", Browser.Text(empty.Body, "error"));
            // After a refused sign-on, no userName element is on the page.
            Assert.Null(Browser.Text(empty.Body, "userName"));
        }

        [Fact]
        public void SigningOffEndsTheSession()
        {
            var browser = new Browser();
            browser.SignOn();

            var page = browser.Get("/Account/LogOff");
            var jobs = browser.Get("/Jobs/Index");

            Assert.StartsWith("/Account/LogOn", page.Path);
            // The session is gone, so the jobs page redirects to sign-on with a returnUrl.
            Assert.StartsWith("/Account/LogOn?returnUrl=", jobs.Path);
        }

        [Fact]
        public void AnActionThatThrowsLandsOnTheErrorPage()
        {
            var browser = new Browser();
            browser.SignOn();

            // The job number part "first" is not numeric, so the action fails and its
            // FormatException text appears on the error page.
            var page = browser.Post("/Jobs/_HoldJob", "jobID", "NIGHTLY-20261214020000-first");

            Assert.StartsWith("/Error/Error?message=", page.Path);
            Assert.Equal("Input string was not in a correct format.", Browser.Text(page.Body, "error"));
        }
    }
}
