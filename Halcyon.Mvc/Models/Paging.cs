namespace Halcyon.Mvc.Models
{
	/// <summary>
	/// The page a grid asks for: its zero-based index and its size.
	/// </summary>
	public class Paging
	{
		public int PageIndex { get; set; }

		public int PageSize { get; set; }
	}
}
