namespace Halcyon.Mvc.Models
{
	/// <summary>
	/// The column a grid asks its rows sorted by, and the direction ("ascending" or "descending").
	/// </summary>
	public class Sorting
	{
		public string DataKey { get; set; }

		public string SortDirection { get; set; }
	}
}
