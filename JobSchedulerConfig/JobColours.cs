/*
 * Loads colour rules from JobList.css and JobSummary.css under websitePath's content folder, shows
 * them on this form, and writes the edited rules back. parseColours cuts each CSS text on '}' and
 * collects rules that start with a selector prefix into dictionaries keyed by the state suffix.
 * The form's labels, swatches and checkboxes read those dictionaries, and edits write back into
 * the same objects. Each editor control's Tag holds the state key of the label last clicked.
 * websitePath must be set and loadColours called before the form is shown, because
 * JobColours_Shown reads the dictionaries. btnSave_Click rebuilds both files with saveColours.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Text.RegularExpressions;

namespace JobSchedulerConfig
{
    public partial class JobColours : Form
    {
        /// <summary>
        /// Root folder holding the content folder with both CSS files. Path.Combine throws
        /// ArgumentNullException if this is still null when loadColours or btnSave_Click runs.
        /// </summary>
        public String websitePath { get; set; }
        /// <summary>
        /// Raw CSS text kept from loadColours until save. saveColours rebuilds the output from this
        /// text rather than reading the file again.
        /// </summary>
        String joblistCSS { get; set; }
        String jobSummaryCSS { get; set; }

        /// <summary>
        /// Each of these three dictionaries is keyed by the selector text after its prefix, for
        /// example "RUN" from ".groupExpander-RUN". The style objects are shared with the edit
        /// handlers, which change them in place.
        /// </summary>
        private Dictionary<string, GroupExpanderStyle> jobGroupColours { get; set; }
        private Dictionary<string, GroupSummaryStyle> jobGroupSummaryColours { get; set; }
        private Dictionary<string, JobDivStyle> jobEntryColours { get; set; }
        /// <summary>
        /// Maps each state Tag to its display label so handlers can recolour the label that matches
        /// a dictionary key. Job keys are Tags such as "CNDW", not the label text "RUNNING".
        /// </summary>
        private Dictionary<string, Label> groupLabels {get; set; }
        private Dictionary<string, Label> jobLabels { get; set; }

        /// <summary>
        /// Registers the six group labels and six job labels by their designer Tag. Dictionary.Add
        /// throws on a repeated Tag, so each Tag must be unique within its set.
        /// </summary>
        public JobColours()
        {
            InitializeComponent();
            groupLabels = new Dictionary<string, Label>(6);
            groupLabels.Add((String)lblGroupRUN.Tag, lblGroupRUN);
            groupLabels.Add((String)lblGroupHELD.Tag, lblGroupHELD);
            groupLabels.Add((String)lblGroupFAIL.Tag, lblGroupFAIL);
            groupLabels.Add((String)lblGroupCOMP.Tag, lblGroupCOMP);
            groupLabels.Add((String)lblGroupNONE.Tag, lblGroupNONE);
            groupLabels.Add((String)lblGroupINQW.Tag, lblGroupINQW);
            jobLabels = new Dictionary<string, Label>(6);
            jobLabels.Add((String)lblJobCNDC.Tag, lblJobCNDC);
            jobLabels.Add((String)lblJobNONE.Tag, lblJobNONE);
            jobLabels.Add((String)lblJobHELD.Tag, lblJobHELD);
            jobLabels.Add((String)lblJobERRC.Tag, lblJobERRC);
            jobLabels.Add((String)lblJobCNDW.Tag, lblJobCNDW);
            jobLabels.Add((String)lblJobINQW.Tag, lblJobINQW);
        }

        /// <summary>
        /// Reads both files and parses three style sets. Summary styles come only from
        /// JobSummary.css; expander and job styles both come from JobList.css. It returns true only
        /// if the expander and job sets are non-empty, and the summary count is not checked. A
        /// missing file throws from ReadCSSFile.
        /// </summary>
        public Boolean loadColours()
        {
            joblistCSS = ReadCSSFile(Path.Combine(websitePath, "content", "JobList.css"));
            jobSummaryCSS = ReadCSSFile(Path.Combine(websitePath, "content", "JobSummary.css"));
            jobGroupSummaryColours = parseColours<GroupSummaryStyle>(jobSummaryCSS, ".groupSummary-");
            jobGroupColours = parseColours<GroupExpanderStyle>(joblistCSS, ".groupExpander-");
            jobEntryColours = parseColours<JobDivStyle>(joblistCSS, "div.jobDiv-");
            return jobGroupColours.Count > 0 && jobEntryColours.Count > 0;
        }

        /// <summary>
        /// Throws FileNotFoundException when the path does not exist, so loadColours stops before
        /// any parsing starts.
        /// </summary>
        private String ReadCSSFile(String CSSFilePath)
        {
            if (!File.Exists(CSSFilePath))
            {
                throw new FileNotFoundException(CSSFilePath + " not found");
            }
            String CSSFileText;
            StreamReader sr = new StreamReader(CSSFilePath);
            CSSFileText = sr.ReadToEnd();
            sr.Close();
            return CSSFileText;
        }

        /// <summary>
        /// A StreamWriter made this way replaces any existing file content rather than appending to
        /// it.
        /// </summary>
        private void WriteCSSFile(String CSSFilePath, String cssFile)
        {
            StreamWriter sw = new StreamWriter(CSSFilePath);
            sw.Write(cssFile);
            sw.Close();
        }

        /// <summary>
        /// Parses the CSS styles from a given style prefix and matches it to a container type.
        /// To save time we're using Generics here to make one parse routine that work with two different file structures:
        /// The JobList.css that has several permutations of defining different states
        /// such as: 
        /// .groupExpander-NONE, .groupExpander-NONE:hover, .groupExpander-NONE:active
        /// and the JobSummary.css that defines simpler colours:
        /// .groupSummary-NONE
        /// </summary>
        /// <typeparam name="StyleType">An object that's of type JobStyle so that it can work on the GroupExpanderStyle or JobDivStyle</typeparam>
        private Dictionary<string, StyleType> parseColours<StyleType>(string cssFile, String elementPrefix) where StyleType : JobStyle, new()
        {
            Dictionary<string, StyleType> entryColours = new Dictionary<string, StyleType>();
            StyleType styleSheetElement;
            //Split it on } so that we can just deal with the actual file test rather than having to deal with code tags and some tags are oddly split.
            String[] cssElements = cssFile.Split('}');
            foreach (String cssElement in cssElements)
            {
                String cssElementTrimmed = cssElement.Replace("\r\n", "\n").Trim();
                if (cssElementTrimmed.StartsWith(elementPrefix))
                {

                    // The key runs from the end of the prefix to the first space. For
                    // ".groupExpander-RUN {" that gives "RUN", and for ".groupExpander-RUN:hover
                    // {" it gives "RUN:hover". A rule with no space after its selector makes
                    // IndexOf return -1, and Substring then throws outside the try block.
                    if (entryColours.ContainsKey(cssElementTrimmed.Substring(elementPrefix.Length, cssElementTrimmed.IndexOf(' ') - elementPrefix.Length).Trim()))
                    {
                        // A repeated selector reuses the existing object, so declarations in later
                        // rules overwrite the earlier values.
                        styleSheetElement = entryColours[cssElementTrimmed.Substring(elementPrefix.Length, cssElementTrimmed.IndexOf(' ') - elementPrefix.Length).Trim()];
                    }
                    else
                    {
                        styleSheetElement = new StyleType();
                        styleSheetElement.Name = cssElementTrimmed.Substring(elementPrefix.Length, cssElementTrimmed.IndexOf(' ') - elementPrefix.Length).Trim();
                        entryColours.Add(styleSheetElement.Name, styleSheetElement);
                    }
                    foreach (String cssStyle in cssElementTrimmed.Split('\n'))
                    {
                        // The line is uppercased, so the switch labels and parseColor's "RGB(" and
                        // "RGBA(" tests match CSS written in any case.
                        String cssStyleTrim = cssStyle.Trim().ToUpper();
                        try
                        {
                            // A line with no ':' makes IndexOf return -1, so Substring(0, -1)
                            // throws ArgumentOutOfRangeException, which the first catch skips. A
                            // selector line with ":hover" reaches the switch but matches no case.
                            switch (cssStyleTrim.Substring(0, cssStyleTrim.IndexOf(':')).Trim())
                            {
                                case "COLOR":
                                    styleSheetElement.text = parseColor(cssStyleTrim.Substring(cssStyleTrim.IndexOf(':') + 1).Trim());
                                    break;
                                case "BORDER-COLOR":
                                    styleSheetElement.border = parseColor(cssStyleTrim.Substring(cssStyleTrim.IndexOf(':') + 1).Trim());
                                    break;
                                case "BACKGROUND-COLOR":
                                    styleSheetElement.background = parseColor(cssStyleTrim.Substring(cssStyleTrim.IndexOf(':') + 1).Trim());
                                    break;
                                case "FONT-WEIGHT":
                                    // Bold is true only for the exact text "FONT-WEIGHT: BOLD;".
                                    // "font-weight:bold;" becomes "FONT-WEIGHT:BOLD;" with no
                                    // space and sets false.
                                    styleSheetElement.bold = cssStyleTrim == "FONT-WEIGHT: BOLD;";
                                    break;

                            }
                        }
                        catch (ArgumentOutOfRangeException)
                        {
                            //If IndexOf(':') err
                            //ignore....
                        }
                        catch (Exception ex)
                        {
                            throw ex;
                        }
                    }
                }
            }
            return entryColours;
        }

        /// <summary>
        /// Indexes the dictionaries with every label Tag, so each of the twelve states must have
        /// been parsed. Otherwise KeyNotFoundException is thrown here.
        /// </summary>
        private void JobColours_Shown(object sender, EventArgs e)
        {
            foreach (String name in groupLabels.Keys)
            {
                groupLabels[name].BackColor = jobGroupColours[name].background;
                groupLabels[name].ForeColor = jobGroupColours[name].text;
            }
            foreach (String name in jobLabels.Keys)
            {
                jobLabels[name].BackColor = jobEntryColours[name].background;
                jobLabels[name].ForeColor = jobEntryColours[name].text;
            }
        }

        private void groupLabel_Click(object sender, EventArgs e)
        {
            String sLabelName = (String)((Label)sender).Tag;
            lblGroupBackground.BackColor = jobGroupColours[sLabelName].background;
            lblGroupBackground.Tag = sLabelName;
            lblGroupText.BackColor = jobGroupColours[sLabelName].text;
            lblGroupText.Tag = sLabelName;

            // Each Tag is set before Checked, so the CheckedChanged handlers write to this group.
            chkBoldSummary.Tag = sLabelName;
            chkBoldSummary.Checked = jobGroupSummaryColours[sLabelName].bold;
            chkReverseSummary.Tag = sLabelName;
            // If the checkbox changes value, chkReverseSummary_CheckedChanged runs. For example,
            // going from unchecked to a group whose summary background is not White sets the
            // summary background to that group's expander background.
            chkReverseSummary.Checked = jobGroupSummaryColours[sLabelName].background != Color.White;
        }

        private void jobLabel_Click(object sender, EventArgs e)
        {
            String sLabelName = (String)((Label)sender).Tag;
            lblJobBorder.BackColor = jobEntryColours[sLabelName].border;
            lblJobBorder.Tag = sLabelName;
            lblJobText.BackColor = jobEntryColours[sLabelName].text;
            lblJobText.Tag = sLabelName;
            chkJobBoldText.Tag = sLabelName;
            chkJobBoldText.Checked = jobEntryColours[sLabelName].bold;
        }

        /// <summary>
        /// Returns the original colour when the dialog is cancelled, so callers can store the
        /// result either way without losing the old value.
        /// </summary>
        private Color showColourPicker(Color originalColor)
        {
            colorDialog1.Color = originalColor;
            colorDialog1.FullOpen = true;
            if (colorDialog1.ShowDialog() == DialogResult.OK)
            {
                return colorDialog1.Color;
            }
            else
            {
                return originalColor;
            }
        }

        /// <summary>
        /// Returns White when an rgb or rgba value does not match the pattern. Hex values such as
        /// #C80000 go to ColorTranslator.FromHtml, everything else to Color.FromName.
        /// </summary>
        private Color parseColor(String colourString)
        {
            // A failed rgb or rgba match falls through and returns this White.
            Color fromStyle = Color.White;
            Regex rgbTest = new Regex("\\((\\d{1,3}),\\s*(\\d{1,3}),\\s*(\\d{1,3}).*\\)");
            //This is a really really dirty way of doing this and is stupidly expensive.
            colourString = colourString.TrimEnd(';');
            if ((colourString.StartsWith("RGBA(") || colourString.StartsWith("RGB(")))
            {
                Match rgbMatch = rgbTest.Match(colourString);
                if (rgbMatch.Success)
                {
                    // Alpha and anything after the third number are ignored. For example,
                    // "RGBA(200, 0, 0, 0.5)" yields an opaque colour with red 200, green 0 and
                    // blue 0.
                    fromStyle = Color.FromArgb(Convert.ToInt16(rgbMatch.Groups[1].Value), Convert.ToInt16(rgbMatch.Groups[2].Value), Convert.ToInt16(rgbMatch.Groups[3].Value));
                }
            }
            else if (colourString.StartsWith("#"))
            {
                fromStyle = ColorTranslator.FromHtml(colourString);
            }
            else
            {
                fromStyle = Color.FromName(colourString);
            }
            return fromStyle;
        }

        /// <summary>
        /// The swatch Tags start as "" in the designer and are set only by jobLabel_Click, so the
        /// guard blocks editing until a job state is chosen.
        /// </summary>
        private void jobColour_Click(object sender, EventArgs e)
        {
            Label ourLabel = (Label)sender;
            //If this is clicked on when no Job Label has been selected then refuse.
            if (!String.IsNullOrEmpty((String)ourLabel.Tag))
            {
                ourLabel.BackColor = showColourPicker(ourLabel.BackColor);
                if (ourLabel.Name == "lblJobBorder")
                {
                    // The job labels show background and text colours only, so a border change
                    // updates the stored style but no visible label.
                    jobEntryColours[(String)ourLabel.Tag].border = ourLabel.BackColor;
                }
                else if (ourLabel.Name == "lblJobText")
                {
                    jobLabels[(String)ourLabel.Tag].ForeColor = ourLabel.BackColor;
                    jobEntryColours[(String)ourLabel.Tag].text = ourLabel.BackColor;
                }
            }
        }

        private void groupColour_Click(object sender, EventArgs e)
        {
            Label ourLabel = (Label)sender;
            if (!String.IsNullOrEmpty((string)ourLabel.Tag))
            {
                ourLabel.BackColor = showColourPicker(ourLabel.BackColor);
                if (ourLabel.Name == "lblGroupBackground")
                {
                    groupLabels[(String)ourLabel.Tag].BackColor = ourLabel.BackColor;
                    // One picked colour sets both background and border of the expander style. The
                    // group summary style is not touched, even when the reverse box is checked.
                    jobGroupColours[(String)ourLabel.Tag].background = ourLabel.BackColor;
                    jobGroupColours[(String)ourLabel.Tag].border = ourLabel.BackColor;
                }
                else if (ourLabel.Name == "lblGroupText")
                {
                    groupLabels[(String)ourLabel.Tag].ForeColor = ourLabel.BackColor;
                    jobGroupColours[(String)ourLabel.Tag].text = ourLabel.BackColor;
                }
            }
        }

        private void chkBoldSummary_CheckedChanged(object sender, EventArgs e)
        {
            if (!String.IsNullOrEmpty((String)chkBoldSummary.Tag))
            {
                jobGroupSummaryColours[(String)chkBoldSummary.Tag].bold = chkBoldSummary.Checked;
            }
        }

        /// <summary>
        /// Checked copies the expander background at this moment into the summary style, and later
        /// background edits are not copied. Unchecked stores Color.White, which groupLabel_Click
        /// treats as not reversed.
        /// </summary>
        private void chkReverseSummary_CheckedChanged(object sender, EventArgs e)
        {
            if (!String.IsNullOrEmpty((String)chkReverseSummary.Tag))
            {
                if (chkReverseSummary.Checked)
                {
                    jobGroupSummaryColours[(String)chkReverseSummary.Tag].background = jobGroupColours[(String)chkReverseSummary.Tag].background;
                }
                else
                {
                    jobGroupSummaryColours[(String)chkReverseSummary.Tag].background = Color.White;
                }
            }
        }

        private void chkJobBoldText_CheckedChanged(object sender, EventArgs e)
        {
            if (!String.IsNullOrEmpty((String)chkJobBoldText.Tag))
            {
                jobEntryColours[(String)chkJobBoldText.Tag].bold = chkJobBoldText.Checked;
            }
        }

        /// <summary>
        /// The summary file is rebuilt once and the job list twice, with the second pass working on
        /// the first pass's output. Each pass drops only rules with its own prefix. Because btnSave
        /// has DialogResult.OK, a modal form closes after this handler returns.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            jobSummaryCSS = saveColours<GroupSummaryStyle>(jobSummaryCSS, ".groupSummary-", jobGroupSummaryColours);
            joblistCSS = saveColours<GroupExpanderStyle>(joblistCSS, ".groupExpander-", jobGroupColours);
            joblistCSS = saveColours<JobDivStyle>(joblistCSS, "div.jobDiv-", jobEntryColours);
            WriteCSSFile(Path.Combine(websitePath, "content", "JobList.css"), joblistCSS);
            WriteCSSFile(Path.Combine(websitePath, "content", "JobSummary.css"), jobSummaryCSS);
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Works on the raw text. Split removes the '}' characters, so each kept piece gets one
        /// appended back.
        /// </summary>
        private string saveColours<StyleType>(string cssFile, String stylePrefix, Dictionary<string, StyleType> styles) where StyleType: JobStyle
        {
            string cssReturn = "";
            //Split it on } so that we can just deal with the actual file test rather than having to deal with code tags and some tags are oddly split.
            String[] cssElements = cssFile.Split('}');
            foreach (String cssElement in cssElements)
            {
                //That's any except the styles that we want to replace and we're just replacing the text not the entire thing.
                if (!cssElement.TrimStart().StartsWith(stylePrefix) && cssElement.TrimStart().Length > 0)
                {
                    //Write it out as before from, $ALL except the tags that we're going to replace.
                    cssReturn += cssElement + "}";
                }
            }
            // The regenerated rules go at the end of the file after a blank line, in dictionary
            // key order, so their original positions are not preserved.
            cssReturn += "\r\n\r\n";
            foreach (String name in styles.Keys)
            {
                cssReturn += styles[name].styleString();
            }
            return cssReturn;
        }
    }
}
