using System.Text;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using Halcyon.Misc;

namespace Halcyon.Mvc.Helpers
{
	/// <summary>
	/// This class provides extension methods for the HtmlHelper class
	/// </summary>
	public static class ValidationHelper
	{
		/// <summary>
		/// Default id for the wrapper div in the overloads that take no divId.
		/// </summary>
		private const string errorList = "errorlist";

		/// <summary>
		/// This extension writes the specified ModelState to the response.
		/// </summary>
		/// <param name="helper">Specifies the HtmlHelper class to use.</param>
		/// <param name="errorCaption">Specifies the caption string.</param>
		/// <param name="imageUrl">Specifies the image url to use.</param>
		/// <returns>Returns the validation messages.</returns>
		public static MvcHtmlString ErrorSummary(this HtmlHelper helper, string errorCaption, string imageUrl)
		{
			// Defaults used throughout: id "errorlist", chunk size 100, wrapper on, and nothing
			// rendered when there are no errors.
			return ErrorSummary(helper, helper.ViewData.ModelState, errorList, errorCaption, imageUrl, null, true, false, 100);
		}

		/// <summary>
		/// This extension writes the specified ModelState to the response.
		/// </summary>
		/// <param name="helper">Specifies the HtmlHelper class to use.</param>
		/// <param name="errorCaption">Specifies the caption string.</param>
		/// <param name="imageUrl">Specifies the image url to use.</param>
		/// <param name="htmlAttributes">Specifies the html attributes for this div.</param>
		/// <param name="includeWrapper">Specifies if the 'errorList' wrapper should be used.</param>
		/// <returns>Returns the validation messages.</returns>
		public static MvcHtmlString ErrorSummary(this HtmlHelper helper, string errorCaption, string imageUrl, object htmlAttributes, bool includeWrapper)
		{
			// htmlAttributes go on the ul, not on the wrapper div.
			return ErrorSummary(helper, helper.ViewData.ModelState, errorList, errorCaption, imageUrl, htmlAttributes, includeWrapper, false, 100);
		}

		/// <summary>
		/// This extension writes the specified ModelState to the response.
		/// </summary>
		/// <param name="helper">Specifies the HtmlHelper class to use.</param>
		/// <param name="errorCaption">Specifies the caption string.</param>
		/// <param name="imageUrl">Specifies the image url to use.</param>
		/// <param name="htmlAttributes">Specifies the html attributes for this div.</param>
		/// <param name="includeWrapper">Specifies if the 'errorList' wrapper should be used.</param>
		/// <param name="includeIfEmpty">Specifies if this div tag should be included if there are no messages.</param>
		/// <returns>Returns the validation messages.</returns>
		public static MvcHtmlString ErrorSummary(this HtmlHelper helper, string errorCaption, string imageUrl, object htmlAttributes, bool includeWrapper, bool includeIfEmpty)
		{
			return ErrorSummary(helper, helper.ViewData.ModelState, errorList, errorCaption, imageUrl, htmlAttributes, includeWrapper, includeIfEmpty, 100);
		}

		/// <summary>
		/// This extension writes the specified ModelState to the response.
		/// </summary>
		/// <param name="helper">Specifies the HtmlHelper class to use.</param>
		/// <param name="divId">Specifies the id of the div.</param>
		/// <param name="errorCaption">Specifies the caption string.</param>
		/// <param name="imageUrl">Specifies the image url to use.</param>
		/// <param name="htmlAttributes">Specifies the html attributes for this div.</param>
		/// <param name="includeWrapper">Specifies if the 'errorList' wrapper should be used.</param>
		/// <param name="includeIfEmpty">Specifies if this div tag should be included if there are no messages.</param>
		/// <returns>Returns the validation messages.</returns>
		public static MvcHtmlString ErrorSummary(this HtmlHelper helper, string divId, string errorCaption, string imageUrl, object htmlAttributes, bool includeWrapper, bool includeIfEmpty)
		{
			return ErrorSummary(helper, helper.ViewData.ModelState, divId, errorCaption, imageUrl, htmlAttributes, includeWrapper, includeIfEmpty, 100);
		}

		/// <summary>
		/// This extension writes the specified ModelState to the response.
		/// </summary>
		/// <param name="helper">Specifies the HtmlHelper class to use.</param>
		/// <param name="modelState">Specifies the ModelState to use.</param>
		/// <param name="errorCaption">Specifies the caption string.</param>
		/// <param name="imageUrl">Specifies the image url to use.</param>
		/// <param name="includeWrapper">Specifies if the 'errorList' wrapper should be used.</param>
		/// <param name="includeIfEmpty">Specifies if this div tag should be included if there are no messages.</param>
		/// <returns>Returns the validation messages.</returns>
		public static MvcHtmlString ErrorSummary(this HtmlHelper helper, ModelStateDictionary modelState, string errorCaption, string imageUrl, bool includeWrapper, bool includeIfEmpty)
		{
			// Renders the given ModelStateDictionary instead of the one in the view data.
			return ErrorSummary(helper, modelState, errorList, errorCaption, imageUrl, null, includeWrapper, includeIfEmpty, 100);
		}

		/// <summary>
		/// This extension writes the specified ModelState to the response.
		/// </summary>
		/// <param name="helper">Specifies the HtmlHelper class to use.</param>
		/// <param name="modelState">Specifies the ModelState to use.</param>
		/// <param name="divId">Specifies the id of the div.</param>
		/// <param name="errorCaption">Specifies the caption string.</param>
		/// <param name="imageUrl">Specifies the image url to use.</param>
		/// <param name="includeWrapper">Specifies if the 'errorList' wrapper should be used.</param>
		/// <param name="includeIfEmpty">Specifies if this div tag should be included if there are no messages.</param>
		/// <returns>Returns the validation messages.</returns>
		public static MvcHtmlString ErrorSummary(this HtmlHelper helper, ModelStateDictionary modelState, string divId, string errorCaption, string imageUrl, bool includeWrapper, bool includeIfEmpty)
		{
			return ErrorSummary(helper, modelState, divId, errorCaption, imageUrl, null, includeWrapper, includeIfEmpty, 100);
		}

		/// <summary>
		/// This extension writes the specified ModelState to the response.
		/// </summary>
		/// <param name="helper">Specifies the HtmlHelper class to use.</param>
		/// <param name="errorCaption">Specifies the caption string.</param>
		/// <param name="imageUrl">Specifies the image url to use.</param>
		/// <param name="htmlAttributes">Specifies the html attributes for this div.</param>
		/// <param name="includeWrapper">Specifies if the 'errorList' wrapper should be used.</param>
		/// <param name="includeIfEmpty">Specifies if this div tag should be included if there are no messages.</param>
		/// <param name="chunkSize">The maximum number of any unspaced string characters before a space is forced.</param>
		/// <returns>Returns the validation messages.</returns>
		public static MvcHtmlString ErrorSummary(this HtmlHelper helper, string errorCaption, string imageUrl, object htmlAttributes, bool includeWrapper, bool includeIfEmpty, int chunkSize)
		{
			return ErrorSummary(helper, helper.ViewData.ModelState, errorList, errorCaption, imageUrl, htmlAttributes, includeWrapper, includeIfEmpty, chunkSize);
		}

		/// <summary>
		/// This extension writes the specified ModelState to the response.
		/// </summary>
		/// <param name="helper">Specifies the HtmlHelper class to use.</param>
		/// <param name="divId">Specifies the id of the div.</param>
		/// <param name="errorCaption">Specifies the caption string.</param>
		/// <param name="imageUrl">Specifies the image url to use.</param>
		/// <param name="htmlAttributes">Specifies the html attributes for this div.</param>
		/// <param name="includeWrapper">Specifies if the 'errorList' wrapper should be used.</param>
		/// <param name="includeIfEmpty">Specifies if this div tag should be included if there are no messages.</param>
		/// <param name="chunkSize">The maximum number of any unspaced string characters before a space is forced.</param>
		/// <returns>Returns the validation messages.</returns>
		public static MvcHtmlString ErrorSummary(this HtmlHelper helper, string divId, string errorCaption, string imageUrl, object htmlAttributes, bool includeWrapper, bool includeIfEmpty, int chunkSize)
		{
			return ErrorSummary(helper, helper.ViewData.ModelState, divId, errorCaption, imageUrl, htmlAttributes, includeWrapper, includeIfEmpty, chunkSize);
		}

		/// <summary>
		/// This extension writes the specified ModelState to the response.
		/// </summary>
		/// <param name="helper">Specifies the HtmlHelper class to use.</param>
		/// <param name="modelState">Specifies the ModelState to use.</param>
		/// <param name="divId">Specifies the id of the div.</param>
		/// <param name="errorCaption">Specifies the caption string.</param>
		/// <param name="imageUrl">Specifies the image url to use.</param>
		/// <param name="htmlAttributes">Specifies the html attributes for this div.</param>
		/// <param name="includeWrapper">Specifies if the 'errorList' wrapper should be used.</param>
		/// <param name="chunkSize">The maximum number of any unspaced string characters before a space is forced.</param>
		/// <param name="includeIfEmpty">Specifies if this div tag should be included if there are no messages.</param>
		/// <returns>Returns the validation messages.</returns>
		public static MvcHtmlString ErrorSummary(this HtmlHelper helper, ModelStateDictionary modelState, string divId, string errorCaption, string imageUrl, object htmlAttributes, bool includeWrapper, bool includeIfEmpty, int chunkSize)
		{
			// create the error list
			var stringBuilder = new StringBuilder();
			// The ul is always built; it stays empty while the model state is valid.
			var unordered = new TagBuilder("ul");

			// build the list if there is an invalid state
			if (!modelState.IsValid)
			{
				// Keys with no errors are skipped, so one li is never produced without messages.
				foreach (var key in modelState.Keys)
				{
					var entry = modelState[key];
					if (entry.Errors.Count > 0)
					{
						var imageBuilder = new StringBuilder();
						// The image is optional. The caption is always emitted, even when null or
						// empty.
						if (!string.IsNullOrEmpty(imageUrl))
						{
							imageBuilder.Append(ImageHelper.Image(helper, imageUrl));
						}
						var strong = new TagBuilder("strong");
						// The caption is placed as markup, so it may contain HTML tags.
						strong.InnerHtml = errorCaption;
						var title = new TagBuilder("span");
						title.InnerHtml = strong.ToString();
						imageBuilder.Append(title.ToString());

						var heading = new TagBuilder("div");
						heading.InnerHtml = imageBuilder.ToString();

						var messages = new StringBuilder();
						foreach (var error in entry.Errors)
						{
							// An exception takes precedence over ErrorMessage for the same error.
							// When an exception is present, its message text is not used.
							if (error.Exception != null)
							{
								// Messages within one key are separated by a single space, with no
								// leading space before the first.
								if (messages.Length > 0)
								{
									messages.Append(" ");
								}
								// Exception text is rendered by GetInnerExceptionsAsHtml with the
								// same chunk size as plain messages.
								messages.Append(error.Exception.GetInnerExceptionsAsHtml(chunkSize));
							}
							else
							{
								// An error with neither an exception nor a message adds nothing.
								// If all of a key's errors are like this, the li still appears
								// with an empty message div.
								if (!string.IsNullOrEmpty(error.ErrorMessage))
								{
									if (messages.Length > 0)
									{
										messages.Append(" ");
									}
									// The message is split by SplitIntoChunks using chunkSize, the
									// pieces are joined with CRLF, and the result is encoded
									// before it is placed in the markup.
									messages.Append(HttpUtility.HtmlAttributeEncode(
														string.Join("\r\n", error.ErrorMessage.SplitIntoChunks(chunkSize, false))));
								}
							}
						}
						var msgDiv = new TagBuilder("div");
						msgDiv.InnerHtml = messages.ToString();

						var outerDiv = new TagBuilder("div");
						// The heading TagBuilder is concatenated with a string, so its ToString
						// output is used here.
						outerDiv.InnerHtml = heading + msgDiv.ToString();

						var list = new TagBuilder("li");
						list.InnerHtml = outerDiv.ToString();
						stringBuilder.Append(list.ToString());
					}
				}

				// add list items
				unordered.InnerHtml = stringBuilder.ToString();
			}

			// return the result
			if (includeIfEmpty || !string.IsNullOrEmpty(unordered.InnerHtml))
			{
				// include the wrapper
				if (includeWrapper)
				{
					var mainDiv = new TagBuilder("div");
					// The wrapper div always gets this inline padding, even when it has no
					// content.
					mainDiv.Attributes.Add("style", "padding-top: 10px");
					if (!string.IsNullOrEmpty(divId))
					{
						// TagBuilder.GenerateId sanitises the value into a valid HTML id.
						mainDiv.GenerateId(divId);
					}

					// With includeIfEmpty true and no errors, the wrapper div is emitted empty,
					// without a ul.
					if (!string.IsNullOrEmpty(unordered.InnerHtml))
					{
						unordered.MergeAttributes(new RouteValueDictionary(htmlAttributes));
						mainDiv.InnerHtml = unordered.ToString();
					}
					return MvcHtmlString.Create(mainDiv.ToString());
				}
				else
				{
					// Without the wrapper, divId is not used and the htmlAttributes go on the bare
					// ul that is returned. That ul may be empty.
					unordered.MergeAttributes(new RouteValueDictionary(htmlAttributes));
					return MvcHtmlString.Create(unordered.ToString());
				}
			}
			else
			{
				return null;
			}
		}
	}
}
