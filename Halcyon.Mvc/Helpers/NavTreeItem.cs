/*
 * Builds a navigation tree by nesting constructor calls: each item keeps an id, a checked flag and
 * its child items on top of what NavItem holds. Every shorter constructor chains into the
 * eight-argument one, filling in a null key or id, false for checked, "#" for the url and 0 for
 * authority.
 */
namespace Halcyon.Mvc.Helpers
{
	public class NavTreeItem : NavItem
	{
		public NavTreeItem(string caption, params NavTreeItem[] items) : 
				this(caption, null, false, null, "#", null, 0, items)
		{ }

		public NavTreeItem(string caption, string key, string iconClass, params NavTreeItem[] items) : 
				this(caption, key, false, iconClass, "#", null, 0, items)
		{ }

		public NavTreeItem(string caption, string key, string iconClass, string url, int authority, params NavTreeItem[] items) :
				this(caption, key, false, iconClass, url, null, authority, items)
		{ }

		public NavTreeItem(string caption, string key, bool isChecked, string iconClass, params NavTreeItem[] items) : 
				this(caption, key, isChecked, iconClass, "#", null, 0, items)
		{ }

		public NavTreeItem(string caption, string key, bool isChecked, string iconClass, string url, int authority, params NavTreeItem[] items) :
				this(caption, key, isChecked, iconClass, url, null, authority, items)
		{ }

		/// <summary>
		/// Only this constructor takes an id; the others pass null.
		/// </summary>
		public NavTreeItem(string caption, string key, bool isChecked, string iconClass, string url, string id, int authority, params NavTreeItem[] items) :
				base(caption, key, iconClass, url, authority)
		{
			this.Id = id;
			this.IsChecked = isChecked;
			// The params array is kept as given, so a call that passes no children stores an empty
			// array rather than null.
			this.Items = items;
		}

		public string Id { get; set; }

		public bool IsChecked { get; set; }

		public NavTreeItem[] Items { get; set; }
	}
}
