/*
 * Action filter that redirects a request to the configured controller action unless the signed-in
 * user's forms ticket carries a licence code whose LicenseCode reports CodeOK. Actions or
 * controllers marked AllowNoLicense, and requests from users who are not signed in, are let
 * through without a check. The licence code is read from the ticket's UserData, which must hold
 * exactly three parts separated by "&&", with the code in the third part; any other shape counts
 * as invalid.
 */
using System.Web.Mvc;
using System.Web.Security;
using Halcyon.Mvc.Attributes;
using Halcyon.Security.Licensing;

namespace Halcyon.Mvc.Attributes
{
    public sealed class RequiresLicenceAttribute : ActionFilterAttribute
    {
        /// <summary>
        /// Backing fields for RedirectController and RedirectAction; the parameterless constructor
        /// leaves both null.
        /// </summary>
        string x;
        string y;
        public string RedirectController { get => x;
            set => x = value;
        }

        public string RedirectAction { get => y;
            set => y = value;
        }

        public RequiresLicenceAttribute()
        {}

        public RequiresLicenceAttribute(string redirectController, string redirectAction)
        {
            RedirectController = redirectController;
            RedirectAction = redirectAction;
        }

        public override void OnActionExecuting(ActionExecutingContext filterContext)
        {
            bool valid = false;

            // The true argument lets the attribute be found on inherited declarations as well.
            bool noLicenseReqd = filterContext.ActionDescriptor.IsDefined(typeof(AllowNoLicense), true) ||
                                 filterContext.ActionDescriptor.ControllerDescriptor.IsDefined(typeof(AllowNoLicense), true);

            // action doesn't require a licence to run
            if (noLicenseReqd)
            {
                valid = true;
            }
            else
            {
                // the user isn't logged in so we won't validate the licence
                if (!filterContext.HttpContext.User.Identity.IsAuthenticated)
                {
                    valid = true;
                }
                else
                {
                    var id = (FormsIdentity)filterContext.HttpContext.User.Identity;
                    if (id != null)
                    {
                        FormsAuthenticationTicket t = id.Ticket;
                        if (t != null)
                        {
                            if (!string.IsNullOrEmpty(t.UserData))
                            {
                                // Example: UserData "a&&b&&CODE" splits into three parts and
                                // "CODE" is checked, while "a&&CODE" has two parts and leaves
                                // valid false.
                                var vals = t.UserData.Split(new[] { @"&&" }, System.StringSplitOptions.None);
                                if (vals.Length == 3 && !string.IsNullOrEmpty(vals[2]))
                                {
                                    var lic = new LicenseCode(vals[2]);
                                    valid = lic.CodeOK;
                                }
                            }
                        }
                    }
                }
            }

            if (!valid)
            {
                var urlHelper = new UrlHelper(filterContext.RequestContext);

                // Setting Result stops the action from running, and the URL for the configured
                // action and controller comes from the route table.
                filterContext.Result = new RedirectResult(urlHelper.Action(RedirectAction, RedirectController));
            }

            base.OnActionExecuting(filterContext);
        }
    }
}
