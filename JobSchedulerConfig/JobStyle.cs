using System;
using System.Drawing;

namespace JobSchedulerConfig
{
    /// <summary>
    /// The colours of one status as a stylesheet rule holds them. styleString writes the rule in
    /// the form JobColours.parseColours reads: the selector and a space and "{", one declaration a
    /// line with rgb() colours, "font-weight: bold;" when bold, and "}".
    /// </summary>
    public abstract class JobStyle
    {
        public String Name { get; set; }
        public Color text { get; set; }
        public Color border { get; set; }
        public Color background { get; set; }
        public Boolean bold { get; set; }

        protected JobStyle()
        {
            text = Color.Black;
            border = Color.White;
            background = Color.White;
        }

        /// <summary>
        /// The selector up to the status name, such as ".groupExpander-".
        /// </summary>
        protected abstract String prefix { get; }

        public String styleString()
        {
            return prefix + Name + " {\r\n"
                + "    color: " + rgb(text) + ";\r\n"
                + "    border-color: " + rgb(border) + ";\r\n"
                + "    background-color: " + rgb(background) + ";\r\n"
                + (bold ? "    font-weight: bold;\r\n" : "")
                + "}\r\n\r\n";
        }

        private static String rgb(Color colour)
        {
            return String.Format("rgb({0}, {1}, {2})", colour.R, colour.G, colour.B);
        }
    }

    /// <summary>
    /// A group's bar in the job list.
    /// </summary>
    public class GroupExpanderStyle : JobStyle
    {
        protected override String prefix { get { return ".groupExpander-"; } }
    }

    /// <summary>
    /// A group's count in the day summary.
    /// </summary>
    public class GroupSummaryStyle : JobStyle
    {
        protected override String prefix { get { return ".groupSummary-"; } }
    }

    /// <summary>
    /// A job's line in the job list.
    /// </summary>
    public class JobDivStyle : JobStyle
    {
        protected override String prefix { get { return "div.jobDiv-"; } }
    }
}
