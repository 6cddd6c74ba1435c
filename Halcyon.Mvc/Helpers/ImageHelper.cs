using System.Web.Mvc;
using System.Web.Routing;

namespace Halcyon.Mvc.Helpers
{
	/// <summary>
	/// This class provides a number of methods used to create images.
	/// </summary>
	public static class ImageHelper
	{
		/// <summary>
		/// This method inserts a conditional image.
		/// </summary>
		/// <param name="helper">Specifies the HtmlHelper this extension method applies to.</param>
		/// <param name="condition">Specifies the condition to be evaluated.</param>
		/// <param name="id">Specifies the id of the image control.</param>
		/// <param name="url">Specifies the url of the image.</param>
		/// <param name="alternateText">Specifies the alternate text to display if the image is not found.</param>
		/// <param name="additionalHtml">Specifies any additional html.</param>
		/// <param name="falseString">Specifies what to output if the condition is false.</param>
		/// <returns>Returns a string containing the generated img tag.</returns>
		public static MvcHtmlString ConditionalImage(this HtmlHelper helper, bool condition, string id, string url, string alternateText, string additionalHtml, string falseString)
		{
			// The false branch outputs falseString as raw HTML, or nothing when it is null or
			// empty.
			if (condition) // if the condition is true then output the img element; otherwise the false string
				return Image(helper, id, url, alternateText, null, null, additionalHtml);
			else if (!string.IsNullOrEmpty(falseString))
				return MvcHtmlString.Create(falseString);
			return MvcHtmlString.Empty;
		}

		/// <summary>
		/// This method inserts a conditional image.
		/// </summary>
		/// <param name="helper">Specifies the HtmlHelper this extension method applies to.</param>
		/// <param name="condition">Specifies the condition to be evaluated.</param>
		/// <param name="id">Specifies the id of the image control.</param>
		/// <param name="trueUrl">Specifies the url of the image when the condition is true.</param>
		/// <param name="trueText">Specifies the alternate text to display if the condition is true.</param>
		/// <param name="falseUrl">Specifies the url of the image when the condition is false.</param>
		/// <param name="falseText">Specifies the alternate text to display if the condition is false.</param>
		/// <param name="htmlAttributes">Specifies the html attributes.</param>
		/// <returns>Returns a string containing the generated img tag.</returns>
		public static MvcHtmlString ConditionalImage(this HtmlHelper helper, bool condition, string id, string trueUrl, string trueText, string falseUrl, string falseText, object htmlAttributes)
		{
			// Both branches share the same id and htmlAttributes; only the url and alt text
			// differ.
			if (condition) // output the true image if the condition holds; otherwise the false image
				return Image(helper, id, trueUrl, trueText, null, htmlAttributes);
			else
				return Image(helper, id, falseUrl, falseText, null, htmlAttributes);
		}

		/// <summary>
		/// This method inserts an img tag into the HTML document.
		/// </summary>
		/// <param name="helper">Specifies the HtmlHelper this extension method applies to.</param>
		/// <param name="url">Specifies the url of the image.</param>
		/// <returns>Returns a string containing the generated img tag.</returns>
		public static MvcHtmlString Image(this HtmlHelper helper, string url)
		{
			// Renders only src, since every optional attribute is null.
			return Image(helper, null, url, null, null, null, null);
		}

		/// <summary>
		/// This method inserts an img tag into the HTML document.
		/// </summary>
		/// <param name="helper">Specifies the HtmlHelper this extension method applies to.</param>
		/// <param name="url">Specifies the url of the image.</param>
		/// <param name="alternateText">Specifies the alternate text to display if the image is not found.</param>
		/// <returns>Returns a string containing the generated img tag.</returns>
		public static MvcHtmlString Image(this HtmlHelper helper, string id, string url, string alternateText)
		{
			return Image(helper, id, url, alternateText, null, null, null);
		}

		/// <summary>
		/// This method inserts an img tag into the HTML document.
		/// </summary>
		/// <param name="helper">Specifies the HtmlHelper this extension method applies to.</param>
		/// <param name="url">Specifies the url of the image.</param>
		/// <param name="alternateText">Specifies the alternate text to display if the image is not found.</param>
		/// <param name="toolTip">Specifies the title attribute.</param>
		/// <returns>Returns a string containing the generated img tag.</returns>
		public static MvcHtmlString Image(this HtmlHelper helper, string id, string url, string alternateText, string toolTip)
		{
			return Image(helper, id, url, alternateText, toolTip, null, null);
		}

		/// <summary>
		/// This method inserts an img tag into the HTML document.
		/// </summary>
		/// <param name="helper">Specifies the HtmlHelper this extension method applies to.</param>
		/// <param name="url">Specifies the url of the image.</param>
		/// <param name="alternateText">Specifies the alternate text to display if the image is not found.</param>
		/// <param name="toolTip">Specifies the title attribute.</param>
		/// <param name="htmlAttributes">Specifies the html attributes.</param>
		/// <returns>Returns a string containing the generated img tag.</returns>
		public static MvcHtmlString Image(this HtmlHelper helper, string id, string url, string alternateText, string toolTip, object htmlAttributes)
		{
			return Image(helper, id, url, alternateText, toolTip, htmlAttributes, null);
		}

		/// <summary>
		/// This method inserts an img tag into the HTML document.
		/// </summary>
		/// <param name="helper">Specifies the HtmlHelper this extension method applies to.</param>
		/// <param name="url">Specifies the url of the image.</param>
		/// <param name="alternateText">Specifies the alternate text to display if the image is not found.</param>
		/// <param name="toolTip">Specifies the title attribute.</param>
		/// <param name="htmlAttributes">Specifies the html attributes.</param>
		/// <param name="additonalHtml">Specifies any additional html that should be placed after the image.</param>
		/// <returns>Returns a string containing the generated img tag.</returns>
		public static MvcHtmlString Image(this HtmlHelper helper, string id, string url, string alternateText, string toolTip, object htmlAttributes, string additonalHtml)
		{
			// create the url helper object
			var urlHelper = new UrlHelper(helper.ViewContext.RequestContext);

			// create image element
			var img = new TagBuilder("img");

			// add the id
			if (!string.IsNullOrEmpty(id))
			{
				// GenerateId sanitises the id into a valid HTML id.
				img.GenerateId(id);
			}

			// add the url
			img.MergeAttribute("src", urlHelper.Content(url));

			// add alt attribute
			if (!string.IsNullOrEmpty(alternateText))
			{
				img.MergeAttribute("alt", alternateText);
			}

			// add title attribute
			if (!string.IsNullOrEmpty(toolTip))
			{
				img.MergeAttribute("title", toolTip);
			}

			// add the rest of the attributes
			img.MergeAttributes(new RouteValueDictionary(htmlAttributes));

			// add the additional html
			if (!string.IsNullOrEmpty(additonalHtml))
			{
				// additionalHtml is appended raw after the self-closing img tag, not inside it.
				return MvcHtmlString.Create(img.ToString(TagRenderMode.SelfClosing) + additonalHtml);
			}
			// create the image tag
			return MvcHtmlString.Create(img.ToString(TagRenderMode.SelfClosing));
		}

		/// <summary>
		/// This function returns a hyperlink with an image inside it.
		/// </summary>
		/// <param name="helper">The HtmlHelper extended by this function.</param>
		/// <param name="linkText">Specifies the link text.</param>
		/// <param name="actionName">Specifies the action name.</param>
		/// <param name="imageUrl">Specifies the image url to use.</param>
		/// <returns>Returns the link tag with the embedded image.</returns>
		public static MvcHtmlString ImageActionLink(this HtmlHelper helper, string linkText, string actionName, string imageUrl)
		{
			// No controller is given, so the url generator falls back to the current request's
			// controller.
			return ImageActionLink(helper, linkText, actionName, null, imageUrl);
		}

		/// <summary>
		/// This function returns a hyperlink with an image inside it.
		/// </summary>
		/// <param name="helper">The HtmlHelper extended by this function.</param>
		/// <param name="linkText">Specifies the link text.</param>
		/// <param name="actionName">Specifies the action name.</param>
		/// <param name="routeValues">Specifies the route values.</param>
		/// <param name="imageUrl">Specifies the image url to use.</param>
		/// <returns>Returns the link tag with the embedded image.</returns>
		public static MvcHtmlString ImageActionLink(this HtmlHelper helper, string linkText, string actionName, object routeValues, string imageUrl)
		{
			// These overloads pass null route values or null htmlAttributes.
			return ImageActionLink(helper, linkText, actionName, null, routeValues, imageUrl, null);
		}

		/// <summary>
		/// This function returns a hyperlink with an image inside it.
		/// </summary>
		/// <param name="helper">The HtmlHelper extended by this function.</param>
		/// <param name="linkText">Specifies the link text.</param>
		/// <param name="actionName">Specifies the action name.</param>
		/// <param name="controllerName">Specifies the controller name.</param>
		/// <param name="routeValues">Specifies the route values.</param>
		/// <param name="imageUrl">Specifies the image url to use.</param>
		/// <returns>Returns the link tag with the embedded image.</returns>
		public static MvcHtmlString ImageActionLink(this HtmlHelper helper, string linkText, string actionName, string controllerName, object routeValues, string imageUrl)
		{
			return ImageActionLink(helper, linkText, actionName, controllerName, routeValues, imageUrl, null);
		}

		/// <summary>
		/// This function returns a hyperlink with an image inside it.
		/// </summary>
		/// <param name="helper">The HtmlHelper extended by this function.</param>
		/// <param name="linkText">Specifies the link text.</param>
		/// <param name="actionName">Specifies the action name.</param>
		/// <param name="routeValues">Specifies the route values.</param>
		/// <param name="imageUrl">Specifies the image url to use.</param>
		/// <param name="htmlAttributes">Specifies the html attributes.</param>
		/// <returns>Returns the link tag with the embedded image.</returns>
		public static MvcHtmlString ImageActionLink(this HtmlHelper helper, string linkText, string actionName, object routeValues, string imageUrl, object htmlAttributes)
		{
			return ImageActionLink(helper, linkText, actionName, null, routeValues, imageUrl, htmlAttributes);
		}

		/// <summary>
		/// This function returns a hyperlink with an image inside it.
		/// </summary>
		/// <param name="helper">The HtmlHelper extended by this function.</param>
		/// <param name="linkText">Specifies the link text.</param>
		/// <param name="actionName">Specifies the action name.</param>
		/// <param name="controllerName">Specifies the controller name.</param>
		/// <param name="routeValues">Specifies the route values.</param>
		/// <param name="imageUrl">Specifies the image url to use.</param>
		/// <param name="htmlAttributes">Specifies the html attributes.</param>
		/// <returns>Returns the link tag with the embedded image.</returns>
		public static MvcHtmlString ImageActionLink(this HtmlHelper helper, string linkText, string actionName, string controllerName, object routeValues, string imageUrl, object htmlAttributes)
		{
			// create the url helper object
			var urlHelper = new UrlHelper(helper.ViewContext.RequestContext);

			// use the given route values to generate the href attr
			string href;
			// A string route value identical to the link text is treated as no route values. Any
			// other non-null value, including a different string, is passed to Action.
			if (routeValues != null && (!(routeValues is string) || (string)routeValues != linkText))
				href = urlHelper.Action(actionName, controllerName, routeValues);
			else
				href = urlHelper.Action(actionName, controllerName);

			// generate the image
			var image = Image(helper, null, imageUrl, linkText, null, htmlAttributes).ToString();

			// create the link
			var link = new TagBuilder("a") { InnerHtml = image };
			// Action may return null when no route matches. TagBuilder then renders the href
			// attribute with an empty value.
			link.MergeAttribute("href", href);

			return MvcHtmlString.Create(link.ToString());
		}
	}
}
