/*
 * Handles the sign-on form and sign-off for the job supervisor site. Both LogOn actions fill the
 * model's device list first so that the view can render it. The posted form is checked through
 * LoginService against the chosen device, and the resulting state is stored before redirecting.
 * Sign-off ends the scheduler session through LoginService when there is one, and otherwise signs
 * out of forms authentication.
 */
using System;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Web.Mvc;
using System.Web.Security;
using Halcyon.Account.Services.Devices;
using Halcyon.Account.Services.ViewModels;
using Halcyon.JobSupervisor.Services;
using Halcyon.JobSupervisor.Services.Login;
using Halcyon.JobSupervisor.Services.Providers.DTOs;
using Halcyon.Misc;
using Halcyon.Mvc;
using Halcyon.Mvc.Controllers;

namespace Halcyon.JobSupervisor.UI.Website.Controllers
{
    /// <summary>
    /// Signs an operator on to the job scheduler through a chosen device, and off again.
    /// </summary>
    public class AccountController : SiteController
    {
        private static Guid ApplicationId
        {
            // Read on every access; a missing or malformed setting makes the Guid constructor
            // throw.
            get { return new Guid(ConfigurationManager.AppSettings["ApplicationId"]); }
        }

        public override string GetCategory()
        {
            return "Account";
        }

        [NoCache]
        public ActionResult LogOn(string returnUrl)
        {
            return View(WithDevices(new LogonViewModel { ReturnUrl = returnUrl }));
        }

        [HttpPost]
        public ActionResult LogOn(LogonViewModel model)
        {
            // Devices are loaded before validation because a failed post returns the same view.
            WithDevices(model);
            if (!ModelState.IsValid)
            {
                // Only the first error message is shown.
                model.Error = ModelState.Values.SelectMany(v => v.Errors).First().ErrorMessage;
                return View(model);
            }

            try
            {
                LoginService service = new LoginService(ApplicationId);
                SpoolUserState state = service.ValidateUser(Server.MachineName, Session.SessionID, model.UserName, model.Password, new ShortGuid(model.DeviceId));
                service.SetUserState(state, model.RememberMe);
            }
            catch (DataException e)
            {
                // The message of a wrapped exception is preferred; exceptions other than
                // DataException are not caught here.
                model.Error = e.InnerException != null ? e.InnerException.Message : e.Message;
                return View(model);
            }

            // A null, empty or off-site ReturnUrl is not local, so it falls back to Jobs/Index.
            if (Url.IsLocalUrl(model.ReturnUrl))
                return Redirect(model.ReturnUrl);
            return RedirectToAction("Index", "Jobs");
        }

        public ActionResult LogOff()
        {
            // Null before sign-on, so LogOut runs only when a scheduler session exists.
            SpoolSession session = ScheduledJobService.GetUserSession();
            if (session != null)
                new LoginService(ApplicationId).LogOut(session.SessionId);
            else
                FormsAuthentication.SignOut();
            return RedirectToAction("LogOn");
        }

        private static LogonViewModel WithDevices(LogonViewModel model)
        {
            using (DeviceService devices = new DeviceService())
                model.Devices = devices.SelectAll().ToList();
            // The picker is enabled only when there is a choice; a single device is preselected
            // below.
            model.DeviceEnabled = model.Devices.Count > 1;
            // With no devices, DeviceId stays empty.
            if (string.IsNullOrEmpty(model.DeviceId) && model.Devices.Count > 0)
                model.DeviceId = model.Devices[0].DeviceId.ToString();
            return model;
        }
    }
}
