using System;
using System.Collections.Generic;
using System.Linq;
using Halcyon.Mvc.Interfaces;

namespace Halcyon.Mvc.Helpers
{
	/// <summary>
	/// Represents a subset of the collection
	/// </summary>
	/// <typeparam name="T">The type of object in the collection</typeparam>
	public class PagedList<T> : List<T>, IPagedList
	{
		/// <summary>
		/// The index of the view.
		/// </summary>
		public int PageIndex { get; private set; }
		/// <summary>
		/// The size of the page.
		/// </summary>
		public int PageSize { get; private set; }
		/// <summary>
		/// The total number of items in the list.
		/// </summary>
		public int TotalCount { get; private set; }
		/// <summary>
		/// The total number of pages that comprise the paged list.
		/// </summary>
		public int TotalPages { get; private set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="PagedList&lt;T&gt;" /> class.
		/// </summary>
		/// <param name="source">The source list.</param>
		/// <param name="index">The index of the view.</param>
		/// <param name="pageSize">Size of the page.</param>
		public PagedList(IQueryable<T> source, int index, int pageSize)
		{
			PageSize = pageSize;
			PageIndex = index;
			TotalCount = source.Count();
			// For example, 23 items with a page size of 10 give Ceiling(2.3) = 3 pages. An empty
			// source gives 0 pages.
			TotalPages = (int)Math.Ceiling(TotalCount / (double)PageSize);

			// Page 2 of 23 items skips 20 and takes the remaining 3. An index past the end yields
			// an empty page.
			AddRange(source.Skip(index * pageSize).Take(pageSize).ToList());
		}

		/// <summary>
		/// Gets a value indicating whether there is another page available.
		/// </summary>
		/// <value><c>true</c> if another page is available; otherwise, <c>false</c>.</value>
		public bool HasNextPage { get { return (PageIndex + 1) < TotalPages; } }

		/// <summary>
		/// Gets a value indicating whether the is a previous page available.
		/// </summary>
		/// <value><c>true</c> if a previous page is available; otherwise, <c>false</c>.</value>
		public bool HasPreviousPage { get { return (PageIndex > 0); } }

		/// <summary>
		/// Gets a value indicating whether this instance is first page.
		/// </summary>
		/// <value><c>true</c> if this instance is first page; otherwise, <c>false</c>.</value>
		public bool IsFirstPage { get { return PageIndex == 0; } }

		/// <summary>
		/// Gets a value indicating whether this instance is last page.
		/// </summary>
		/// <value><c>true</c> if this instance is last page; otherwise, <c>false</c>.</value>
		public bool IsLastPage { get { return (PageIndex + 1) >= TotalPages; } }
	}
}
