using System.Linq;

namespace Halcyon.Mvc.Helpers
{
	/// <summary>
	/// This class provides extension methods for IQueryable collections
	/// </summary>
	public static class Pagination
	{
		/// <summary>
		/// Converts any IQueryable to IPagedList by slicing it according to the supplied parameters
		/// </summary>
		/// <typeparam name="T">The type of IQueryable.</typeparam>
		/// <param name="source">The source list.</param>
		/// <param name="index">The current page.</param>
		/// <param name="pageSize">The size of the page.</param>
		/// <returns>A sliced IPagedList.</returns>
		public static PagedList<T> ToPagedList<T>(this IQueryable<T> source, int index, int pageSize)
		{
			// index is a zero-based page number, not an item offset.
			return new PagedList<T>(source, index, pageSize);
		}

		/// <summary>
		/// This method returns a paged list using the default page size.
		/// </summary>
		/// <typeparam name="T">The type of IQueryable.</typeparam>
		/// <param name="source">The source list.</param>
		/// <param name="index">The current page.</param>
		/// <returns>A sliced IPagedList.</returns>
		public static PagedList<T> ToPagedList<T>(this IQueryable<T> source, int index)
		{
			// Uses a default page size of 10.
			return new PagedList<T>(source, index, GridHelper.DefaultPageSize);
		}
	}
}
