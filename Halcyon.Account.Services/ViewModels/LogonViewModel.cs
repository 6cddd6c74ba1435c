/*
 * Adds a cancel URL and device selection to the shared logon view model, whose identical name
 * forces the qualified base.
 */
using System.Collections.Generic;
using Halcyon.Mvc.ViewModels;

namespace Halcyon.Account.Services.ViewModels
{
    public class LogonViewModel : Halcyon.Mvc.ViewModels.LogonViewModel
    {
        public string CancelUrl { get; set; }

        public string DeviceId { get; set; }

        public bool DeviceEnabled { get; set; }

        public List<Device> Devices { get; set; }
    }
}
