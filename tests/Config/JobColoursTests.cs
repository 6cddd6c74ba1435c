/*
 * Drives the JobColours form against a private copy of the website's stylesheets: CopyOfSite
 * copies JobList.css and JobSummary.css into a new temporary folder, and Open points the form at
 * it, requires loadColours to succeed and shows it. The tests then pick job or group labels, set
 * check boxes and press Save. One test reads the saved JobList.css and reopens the form to see the
 * choices come back, one checks that summary settings follow the group picked, and one feeds a
 * stylesheet that lacks the rules.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Backend.Tests.Support;
using JobSchedulerConfig;
using Xunit;

namespace Backend.Tests.Config
{
    /// <summary>
    /// The colour editor on a copy of the website's stylesheets; needs a display (xvfb-run).
    /// </summary>
    public class JobColoursTests
    {
        private static string CopyOfSite()
        {
            // Each call makes a new GUID-named folder, so saves land in that copy and never in the
            // repository's stylesheets or in another test's copy.
            var site = Path.Combine(Path.GetTempPath(), "site-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(site, "content"));
            foreach (var css in new[] { "JobList.css", "JobSummary.css" })
                File.Copy(Path.Combine(StandIn.Root, "Halcyon.JobSupervisor.UI.Website", "content", css), Path.Combine(site, "content", css));
            return site;
        }

        private static JobColours Open(string site)
        {
            var form = new JobColours { websitePath = site };
            Assert.True(form.loadColours());
            form.Show();
            // Lets the window messages queued by Show be handled before the test touches the
            // controls.
            Application.DoEvents();
            return form;
        }

        private static T Find<T>(Form form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true)[0];
        }

        private static void Click(Control control)
        {
            // Label has no PerformClick, so the protected OnClick is invoked through reflection to
            // raise its Click event the way a mouse click would.
            typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { EventArgs.Empty });
        }

        [Fact]
        public void BoldTextForAJobIsSavedAndReadBack()
        {
            var site = CopyOfSite();
            using (var form = Open(site))
            {
                Click(Find<Label>(form, "lblJobERRC"));
                Find<CheckBox>(form, "chkJobBoldText").Checked = true;
                Find<Button>(form, "btnSave").PerformClick();
            }

            var css = File.ReadAllText(Path.Combine(site, "content", "JobList.css"));
            // Cutting the text from the ERRC rule to its first closing brace means the check
            // passes only if bold was written inside that rule; if the rule is missing, IndexOf
            // gives -1 and Substring throws.
            var errc = css.Substring(css.IndexOf("div.jobDiv-ERRC {"));
            Assert.Contains("font-weight: bold;", errc.Substring(0, errc.IndexOf('}')));
            // Rules for other states must survive the rewrite of the file.
            Assert.Contains(".groupExpander-RUN:hover {", css);
            Assert.Contains("div.jobDiv-MSGW {", css);

            using (var form = Open(site))
            {
                Click(Find<Label>(form, "lblJobERRC"));
                Assert.True(Find<CheckBox>(form, "chkJobBoldText").Checked);
                Click(Find<Label>(form, "lblJobCNDC"));
                Assert.False(Find<CheckBox>(form, "chkJobBoldText").Checked);
                Click(Find<Label>(form, "lblJobERRC"));
                Assert.True(Find<CheckBox>(form, "chkJobBoldText").Checked);
                // Colours are compared as ARGB values because Color equality also compares whether
                // a colour is named, so Color.White would not equal an unnamed white.
                Assert.Equal(Color.FromArgb(200, 0, 0).ToArgb(), Find<Label>(form, "lblJobERRC").ForeColor.ToArgb());
                Assert.Equal(Color.White.ToArgb(), Find<Label>(form, "lblJobERRC").BackColor.ToArgb());
                Assert.Equal(Color.FromArgb(0, 128, 0).ToArgb(), Find<Label>(form, "lblGroupRUN").BackColor.ToArgb());
                Assert.Equal(Color.White.ToArgb(), Find<Label>(form, "lblGroupRUN").ForeColor.ToArgb());
            }
        }

        [Fact]
        public void AGroupsSummarySettingsStayWithItWhenAnotherGroupIsPicked()
        {
            using (var form = Open(CopyOfSite()))
            {
                Click(Find<Label>(form, "lblGroupFAIL"));
                Find<CheckBox>(form, "chkBoldSummary").Checked = true;
                Find<CheckBox>(form, "chkReverseSummary").Checked = true;
                Click(Find<Label>(form, "lblGroupRUN"));
                Click(Find<Label>(form, "lblGroupFAIL"));

                Assert.True(Find<CheckBox>(form, "chkBoldSummary").Checked);
                Assert.True(Find<CheckBox>(form, "chkReverseSummary").Checked);
            }
        }

        [Fact]
        public void StylesheetsWithoutTheRulesAreRefused()
        {
            var site = CopyOfSite();
            File.WriteAllText(Path.Combine(site, "content", "JobList.css"), "body {\n    color: black;\n}\n");

            using (var form = new JobColours { websitePath = site })
                Assert.False(form.loadColours());
        }
    }
}
