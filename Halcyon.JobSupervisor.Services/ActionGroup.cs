using System.ComponentModel;

namespace Halcyon.JobSupervisor.Services {
    /// <summary>
    /// The Description text is the display name shown for each group; the members take implicit
    /// values 0, 1 and 2, so adding one in the middle renumbers those after it.
    /// </summary>
    public enum ActionGroup {
        /// <summary>
        /// Administration tasks.
        /// </summary>
        [Description("Administration")]
        Administration,

        /// <summary>
        /// Spooled File Actions.
        /// </summary>
        [Description("Spooled Files" )]
        SpooledFiles,

        /// <summary>
        /// Overlay Designer Actions.
        /// </summary>
        [Description("Overlay Designer" )]
        Designer,
    }
}
