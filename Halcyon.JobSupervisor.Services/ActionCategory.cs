namespace Halcyon.JobSupervisor.Services {
    /// <summary>
    /// Values are explicit so stored categories keep their meaning if members are reordered.
    /// </summary>
    public enum ActionCategory {
        /// <summary>
        /// The user can login.
        /// </summary>
        Login  = 0,  
        
        Jobs   = 1,
    }
}
