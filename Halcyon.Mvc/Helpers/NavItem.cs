namespace Halcyon.Mvc.Helpers
{
    /// <summary>
    /// This class defines and implements a navigation menu item.
    /// </summary>
    public class NavItem
    {
        /// <summary>
        /// Private field to hold the item caption.
        /// </summary>
        private string caption;

        /// <summary>
        /// Private field to hold the item admin level.
        /// </summary>
        private int authority;

        /// <summary>
        /// Private field to hold the item key.
        /// </summary>
        private string key;

        /// <summary>
        /// Private field to hold the item icon css class name.
        /// </summary>
        private string iconClass;

        /// <summary>
        /// Private field to hold the item url.
        /// </summary>
        private string url;

        /// <summary>
        /// Constructor to create a new NavItem.
        /// </summary>
        /// <param name="caption">The item caption.</param>
        /// <param name="key">The item key.</param>
        /// <param name="iconClass">The item icon css class name.</param>
        /// <param name="url">The item url.</param>
        /// <param name="authority">The item admin level.</param>
        public NavItem(string caption, string key, string iconClass, string url, int authority)
        {
            // Authority 0 opens the item to everyone in NavTabs, while NavMenu makes no such
            // exception. Both menus insert Caption unencoded, so it may hold markup. Key is
            // matched against the highlight key by exact, case-sensitive comparison.
            this.Authority = authority;
            this.Caption = caption;
            this.Key = key;
            this.IconClass = iconClass;
            this.Url = url;
        }

        /// <summary>
        /// Gets or sets the caption.
        /// </summary>
        /// <value>The caption.</value>
        public string Caption
        {
            get { return this.caption; }
            set { this.caption = value; }
        }

        /// <summary>
        /// Gets or sets the authority.
        /// </summary>
        /// <value>The authority.</value>
        public int Authority
        {
            // Stored as given. Whether the item shows depends on the user's action list holding
            // this value.
            get { return this.authority; }
            set { this.authority = value; }
        }

        /// <summary>
        /// Gets or sets the key.
        /// </summary>
        /// <value>The key.</value>
        public string Key
        {
            get { return this.key; }
            set { this.key = value; }
        }

        /// <summary>
        /// Gets or sets the icon class.
        /// </summary>
        /// <value>The icon class.</value>
        public string IconClass
        {
            get { return this.iconClass; }
            set { this.iconClass = value; }
        }

        /// <summary>
        /// Gets or sets the URL.
        /// </summary>
        /// <value>The URL.</value>
        public string Url
        {
            // Written to href as given. TagBuilder encodes the attribute value, but the URL is
            // neither resolved nor altered.
            get { return this.url; }
            set { this.url = value; }
        }
    }
}
