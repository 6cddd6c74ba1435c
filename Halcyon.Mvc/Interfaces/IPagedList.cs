namespace Halcyon.Mvc.Interfaces
{
	/// <summary>
	/// One page of a longer list, and where it stands in that list.
	/// </summary>
	public interface IPagedList
	{
		int PageIndex { get; }
		int PageSize { get; }
		int TotalCount { get; }
		int TotalPages { get; }
		bool HasNextPage { get; }
		bool HasPreviousPage { get; }
		bool IsFirstPage { get; }
		bool IsLastPage { get; }
	}
}
