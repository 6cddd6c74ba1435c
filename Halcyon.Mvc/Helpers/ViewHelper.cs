using System;
using System.Text;
using System.Web.Mvc;
using System.Web.Routing;

namespace Halcyon.Mvc.Helpers
{
	/// <summary>
	/// This class provides a number of helper extension methods used in a View.
	/// </summary>
	public static class ViewHelper
	{
		/// <summary>
		/// This function insert the specified HTML markup for an Index view.
		/// </summary>
		/// <param name="helper">The HTML helper extended by this method.</param>
		/// <param name="heading">The heading text.</param>
		/// <returns>The div containing the heading.</returns>
		public static MvcHtmlString IndexHeader(this HtmlHelper helper, string heading)
		{
			return IndexHeader(helper, heading, null);
		}

		/// <summary>
		/// This function insert the specified HTML markup for an Index view.
		/// </summary>
		/// <param name="helper">The HTML helper extended by this method.</param>
		/// <param name="heading">The heading text.</param>
		/// <param name="htmlAttributes">The html attributes of the div.</param>
		/// <returns>The div containing the heading.</returns>
		public static MvcHtmlString IndexHeader(this HtmlHelper helper, string heading, object htmlAttributes)
		{
			// The attributes go on the outer div; the h3 has none.
			var div = new TagBuilder("div");
			div.MergeAttributes(new RouteValueDictionary(htmlAttributes));

			// The heading is inserted as markup, so it may contain HTML tags. A null heading
			// yields an empty h3.
			div.InnerHtml = string.Format("<h3>{0}</h3>", heading);

			return MvcHtmlString.Create(div.ToString());
		}

		/// <summary>
		/// This method returns the result as a conditional expression.
		/// </summary>
		/// <param name="helper">The HTML helper.</param>
		/// <param name="condition">The condition to be evaluated.</param>
		/// <param name="trueString">The string to be returned if the condition is true.</param>
		/// <param name="falseString">The string to be returned if the condition is false.</param>
		/// <returns>The specified string.</returns>
		public static MvcHtmlString IfElse(this HtmlHelper helper, bool condition, string trueString, string falseString)
		{
			return IfElse(helper, condition, trueString, falseString, null);
		}

		/// <summary>
		/// This method returns the result as a conditional expression.
		/// </summary>
		/// <param name="helper">The HTML helper.</param>
		/// <param name="condition">The condition to be evaluated.</param>
		/// <param name="trueString">The string to be returned if the condition is true.</param>
		/// <param name="falseString">The string to be returned if the condition is false.</param>
		/// <param name="additional">The string to be appended on both conditions.</param>
		/// <returns>The specified string.</returns>
		public static MvcHtmlString IfElse(this HtmlHelper helper, bool condition, string trueString, string falseString, string additional)
		{
			// additional is appended in both cases. Neither string is encoded, and a null chosen
			// string becomes empty text.
			return MvcHtmlString.Create((condition ? trueString : falseString) + (!string.IsNullOrEmpty(additional) ? additional : string.Empty));
		}

		/// <summary>
		/// This method accepts any arbitrary string and an array of strings and wraps each one
		/// with the specified 'before' and 'after' strings.
		/// </summary>
		/// <param name="helper">The HTML helper extended by this method.</param>
		/// <param name="arrayString">The array of strings to wrapped.</param>
		/// <param name="separator">The separator character used to delimit the elements in the string.</param>
		/// <param name="beforeString">The string to include before each element.</param>
		/// <param name="afterString">The string to include after each element.</param>
		/// <returns>A MvcHtmlString class containing the wrapped strings.</returns>
		public static MvcHtmlString WrapArrayString(this HtmlHelper helper, string arrayString, char separator, string beforeString, string afterString)
		{
			// Split keeps empty entries, so "a,,b" wraps three items, the middle one empty. A null
			// arrayString throws.
			return WrapArray(helper, arrayString.Split(separator), beforeString, afterString);
		}

		/// <summary>
		/// This method accepts an array of strings and wraps each one with the specified 'before' and 'after' strings.
		/// </summary>
		/// <param name="helper">The HTML helper extended by this method.</param>
		/// <param name="array">The array of strings to wrapped.</param>
		/// <param name="beforeString">The string to include before each element.</param>
		/// <param name="afterString">The string to include after each element.</param>
		/// <returns>A MvcHtmlString class containing the wrapped strings.</returns>
		public static MvcHtmlString WrapArray(this HtmlHelper helper, string[] array, string beforeString, string afterString)
		{
			var stringBuilder = new StringBuilder();
			// Items are inserted as raw markup. For example, {"a","b"} with "<li>" and "</li>"
			// gives "<li>a</li><li>b</li>". An empty array gives an empty string.
			foreach (var item in array)
			{
				stringBuilder.Append(String.Format("{0}{1}{2}", beforeString, item, afterString));
			}
			return (MvcHtmlString.Create(stringBuilder.ToString()));
		}
	}
}
