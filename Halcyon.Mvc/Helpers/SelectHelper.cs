using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Web.Mvc.Html;
using System.Web.Routing;
using Halcyon.Misc;

namespace Halcyon.Mvc.Helpers
{
	/// <summary>
	/// This class provides helper extension methods for the SelectList property.
	/// </summary>
	public static class SelectHelper
	{
		/// <summary>
		/// This method supports a drop down whose changes are submitted to the given action.
		/// </summary>
		/// <typeparam name="TModel">The type of the model.</typeparam>
		/// <typeparam name="TProperty">The property.</typeparam>
		/// <param name="htmlHelper">The html helper.</param>
		/// <param name="urlHelper">The url helper.</param>
		/// <param name="actionName">The name of the action.</param>
		/// <param name="controllerName">Name of the controller.</param>
		/// <param name="expression">The expression.</param>
		/// <param name="selectList">The select list.</param>
		/// <returns>Returns the drop down with the embedded form.</returns>
		public static MvcHtmlString DropDownListFormFor<TModel, TProperty>(this HtmlHelper<TModel> htmlHelper, UrlHelper urlHelper, string actionName, string controllerName, System.Linq.Expressions.Expression<Func<TModel, TProperty>> expression, IEnumerable<SelectListItem> selectList)
		{
			// The overloads default label and htmlAttributes to null.
			return DropDownListFormFor(htmlHelper, urlHelper, actionName, controllerName, expression, selectList, null);
		}

		/// <summary>
		/// This method supports a drop down whose changes are submitted to the given action.
		/// </summary>
		/// <typeparam name="TModel">The type of the model.</typeparam>
		/// <typeparam name="TProperty">The property.</typeparam>
		/// <param name="htmlHelper">The html helper.</param>
		/// <param name="urlHelper">The url helper.</param>
		/// <param name="actionName">The name of the action.</param>
		/// <param name="controllerName">Name of the controller.</param>
		/// <param name="expression">The expression.</param>
		/// <param name="selectList">The select list.</param>
		/// <param name="label">The label.</param>
		/// <returns>Returns the drop down with the embedded form.</returns>
		public static MvcHtmlString DropDownListFormFor<TModel, TProperty>(this HtmlHelper<TModel> htmlHelper, UrlHelper urlHelper, string actionName, string controllerName, System.Linq.Expressions.Expression<Func<TModel, TProperty>> expression, IEnumerable<SelectListItem> selectList, string label)
		{
			return DropDownListFormFor(htmlHelper, urlHelper, actionName, controllerName, expression, selectList, label, null);
		}

		/// <summary>
		/// This method supports a drop down whose changes are submitted to the given action.
		/// </summary>
		/// <typeparam name="TModel">The type of the model.</typeparam>
		/// <typeparam name="TProperty">The property.</typeparam>
		/// <param name="htmlHelper">The html helper.</param>
		/// <param name="urlHelper">The url helper.</param>
		/// <param name="actionName">The name of the action.</param>
		/// <param name="controllerName">Name of the controller.</param>
		/// <param name="expression">The expression.</param>
		/// <param name="selectList">The select list.</param>
		/// <param name="label">The label.</param>
		/// <param name="htmlAttributes">The html attributes.</param>
		/// <returns>Returns the drop down with the embedded form.</returns>
		public static MvcHtmlString DropDownListFormFor<TModel, TProperty>(this HtmlHelper<TModel> htmlHelper, UrlHelper urlHelper, string actionName, string controllerName, System.Linq.Expressions.Expression<Func<TModel, TProperty>> expression, IEnumerable<SelectListItem> selectList, string label, object htmlAttributes)
		{
			// get the form tag
			var form = new TagBuilder("form");
			form.Attributes.Add("action", urlHelper.Action(actionName, controllerName));
			// MergeAttributes does not replace the action set above, so an "action" key in
			// htmlAttributes is ignored.
			form.MergeAttributes(new RouteValueDictionary(htmlAttributes));

			// get drop down list, after the encoded label when there is one
			form.InnerHtml = (label == null ? "" : HttpUtility.HtmlEncode(label)) +
				" " + htmlHelper.DropDownListFor(expression, selectList, new { onchange = "this.form.submit()" }).ToString();

			// return result
			return new MvcHtmlString(form.ToString());
		}

		/// <summary>
		/// This method allows the generation of a select tag for an array element which, when propagated back
		/// to the server, would ensure that array elments remain in their original positions. 
		/// </summary>
		/// <param name="helper">The HTML helper.</param>
		/// <param name="id">The ID of the select tag.</param>
		/// <param name="index">The index in the Array.</param>
		/// <returns>A MvcHtmlString containing the select tag.</returns>
		public static MvcHtmlString IndexedSelect(
						this HtmlHelper helper,
						string id,
						int index)
		{
			// The default spacer is "_". For example, id "item" and index 3 give "item_3".
			return IndexedSelect(helper, id, "_", index, null);
		}

		/// <summary>
		/// This method allows the generation of a select tag for an array element which, when propagated back
		/// to the server, would ensure that array elments remain in their original positions. 
		/// </summary>
		/// <param name="helper">The HTML helper.</param>
		/// <param name="id">The ID of the select tag.</param>
		/// <param name="spacer">The spacer is the string between the id and index.</param>
		/// <param name="index">The index in the Array.</param>
		/// <returns>A MvcHtmlString containing the select tag.</returns>
		public static MvcHtmlString IndexedSelect(
						this HtmlHelper helper,
						string id,
						string spacer,
						int index)
		{
			// A null spacer formats as empty text, which gives "item3".
			return IndexedSelect(helper, id, spacer, index, null);
		}

		/// <summary>
		/// This method allows the generation of a select tag for an array element which, when propagated back
		/// to the server, would ensure that array elments remain in their original positions. 
		/// </summary>
		/// <param name="helper">The HTML helper.</param>
		/// <param name="id">The ID of the select tag.</param>
		/// <param name="index">The index in the Array.</param>
		/// <param name="htmlAttributes">The HTML attributes.</param>
		/// <returns>A MvcHtmlString containing the select tag.</returns>
		public static MvcHtmlString IndexedSelect(
						this HtmlHelper helper,
						string id,
						int index,
						object htmlAttributes)
		{
			return IndexedSelect(helper, id, "_", index, htmlAttributes);
		}

		/// <summary>
		/// This method allows the generation of a select tag for an array element which, when propagated back
		/// to the server, would ensure that array elments remain in their original positions. 
		/// </summary>
		/// <param name="helper">The HTML helper.</param>
		/// <param name="id">The ID of the select tag.</param>
		/// <param name="spacer">The spacer is the string between the id and index.</param>
		/// <param name="index">The index in the Array.</param>
		/// <param name="htmlAttributes">The HTML attributes.</param>
		/// <returns>A MvcHtmlString containing the select tag.</returns>
		public static MvcHtmlString IndexedSelect(
						this HtmlHelper helper,
						string id,
						string spacer,
						int index,
						object htmlAttributes)
		{
			// select tag
			var select = new TagBuilder("select");

			// Add id.
			select.GenerateId(string.Format("{0}{1}{2}", id, spacer, index));

			// Apply htmlAttributes, if any.
			select.MergeAttributes(new RouteValueDictionary(htmlAttributes));

			// Return the string.
			return new MvcHtmlString(select.ToString());
		}

		/// <summary>
		/// This extension converts an enumerated type to a SelectList IEnumerable class.
		/// </summary>
		/// <param name="enumType">The enumerated type</param>
		/// <returns>An IEnumerable class</returns>
		public static IEnumerable<SelectListItem> ToSelectList(this Enum enumType)
		{
			// The enum value itself is the selected item, and no empty row is added.
			return ToSelectList(enumType, enumType, false);
		}

		/// <summary>
		/// This extension converts an enumerated type to the SelectList IEnumerable class.
		/// </summary>
		/// <param name="enumType">The enumerated type</param>
		/// <param name="selected">The enumeration that is selected</param>
		/// <returns>An IEnumerable class</returns>
		public static IEnumerable<SelectListItem> ToSelectList(this Enum enumType, Enum selected)
		{
			return ToSelectList(enumType, selected, false);
		}

		/// <summary>
		/// This extension converts an enumerated type to the SelectList IEnumerable class.
		/// </summary>
		/// <param name="enumType">The enumerated type</param>
		/// <param name="selected">The enumeration that is selected</param>
		/// <param name="includeEmpty">Indicates if an empty row should be included in the list</param>
		/// <returns>An IEnumerable class</returns>
		public static IEnumerable<SelectListItem> ToSelectList(this Enum enumType, Enum selected, bool includeEmpty)
		{
			// The optional empty row comes first, with empty text and value, so an unselected post
			// sends "".
			var items = new List<SelectListItem>();
			if (includeEmpty) items.Add(new SelectListItem { Text = String.Empty, Value = String.Empty });
			// Lists every value of the value's enum type in Enum.GetValues order, not declaration
			// order.
			foreach (Enum item in Enum.GetValues(enumType.GetType()))
			{
				items.Add(new SelectListItem
				{
					Selected = item.Equals(selected),
					Text = Halcyon.Misc.EnumHelper.GetEnumDescription(item),
					Value = item.ToString(),
				});
			}
			return items;
		}

		/// <summary>
		/// This extension converts an enumerated type to the SelectList IEnumerable class.
		/// </summary>
		/// <param name="enumType">The enumerated type</param>
		/// <param name="selected">The enumeration that is selected</param>
		/// <param name="ignore">The enumeration that should be ignore</param>
		/// <returns>An IEnumerable class</returns>
		public static IEnumerable<SelectListItem> ToSelectList(this Enum enumType, Enum selected, Enum ignore)
		{
			var items = new List<SelectListItem>();
			foreach (Enum item in Enum.GetValues(enumType.GetType()))
			{
				// Equals also compares the enum type, so an ignore value of another enum type
				// skips nothing. A null ignore skips nothing either.
				if (!item.Equals(ignore))
				{
					items.Add(new SelectListItem
					{
						Selected = item.Equals(selected),
						Text = Halcyon.Misc.EnumHelper.GetEnumDescription(item),
						Value = item.ToString(),
					});
				}
			}
			return items;
		}

		/// <summary>
		/// This extension converts an enumerated type to the SelectList IEnumerable class.
		/// </summary>
		/// <param name="enumType">The enumerated type.</param>
		/// <param name="list">A list of enumerations to show.</param>
		/// <param name="selected">The enumeration that is selected.</param>
		/// <param name="includeEmpty">Indicates if an empty row should be included in the list.</param>
		/// <returns>An IEnumerable class</returns>
		public static IEnumerable<SelectListItem> ToSelectList(this Enum enumType, Enum[] list, Enum selected, bool includeEmpty)
		{
			// the selected items
			var items = new List<SelectListItem>();
			if (includeEmpty) items.Add(new SelectListItem { Text = String.Empty, Value = String.Empty });
			// Only the values in list are shown, in the order given. A null list throws.
			foreach (var item in list)
			{
				items.Add(new SelectListItem
				{
					Selected = item.Equals(selected),
					Text = Halcyon.Misc.EnumHelper.GetEnumDescription(item),
					Value = item.ToString(),
				});
			}
			return items;
		}

		/// <summary>
		/// This function converts a string array to a list of SelectListItems and marks the selected item.
		/// </summary>
		/// <param name="array">The string array.</param>
		/// <param name="selected">The selected item.</param>
		/// <returns>The enumerable list of SelectListItems.</returns>
		public static IEnumerable<SelectListItem> ToSelectList(this string[] array, int selected)
		{
			// The query is lazy and is re-evaluated each time it is enumerated.
			return from index in Enumerable.Range(0, array.Length)
			       select new SelectListItem
			       {
				       // For example, {"a","b"} with selected 1 gives values "0" and "1", with "b"
				       // selected; a repeated entry keeps its own position. An out-of-range
				       // selected marks nothing.
				       Selected = index == selected,
				       Text = array[index].ToString(),
				       Value = index.ToString()
			       };
		}
	}
}
