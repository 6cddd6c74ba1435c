using System;
using System.IO;
using System.Windows.Forms;

namespace JobSchedulerConfig
{
    public static class Program
    {
        /// <summary>
        /// Edits the job colours of the website whose folder is the first argument (the current
        /// folder when none is given).
        /// </summary>
        [STAThread]
        public static int Main(string[] args)
        {
            Application.EnableVisualStyles();
            JobColours form = new JobColours { websitePath = args.Length > 0 ? args[0] : Directory.GetCurrentDirectory() };
            if (!form.loadColours())
            {
                MessageBox.Show("The website's stylesheets hold no job colours: " + form.websitePath, "Job colours");
                return 1;
            }
            Application.Run(form);
            return 0;
        }
    }
}
