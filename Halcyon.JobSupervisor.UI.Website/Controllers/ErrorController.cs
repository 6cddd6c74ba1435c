using System.Web.Mvc;
using Halcyon.Mvc.Controllers;
using Halcyon.Mvc.ViewModels;

namespace Halcyon.JobSupervisor.UI.Website.Controllers
{
    /// <summary>
    /// Shows what went wrong; SiteController sends an action that throws here.
    /// </summary>
    public class ErrorController : SiteController
    {
        public override string GetCategory()
        {
            return "Error";
        }

        public ActionResult Error(string message)
        {
            return View(new ErrorViewModel { Title = "Error", Message = message });
        }
    }
}
