/*
 * Starts and ends job-supervisor sessions for a web user. A device id is resolved to a device
 * record, and its connection string and connect timeout open a ScheduledJobService that starts a
 * server session. The result is stored as a SpoolSession and appended to the caller's
 * SpoolUserState, which is created if none exists. Logging out stops the server session, then ends
 * the forms-authentication and ASP.NET sessions.
 */
using System;
using Halcyon.Data.Interfaces;
using Halcyon.Security.Repository;
using Halcyon.Web.Services;
using Halcyon.JobSupervisor.Services.Providers.DTOs;
using Halcyon.Misc;

namespace Halcyon.JobSupervisor.Services.Login
{
	public class LoginService : WebUserServiceBase<DummyAction, Halcyon.Security.DTOs.ActionList<DummyAction>, SpoolSession, SpoolUserState>
	{
		public LoginService(System.Guid applicationId)
			: base(applicationId, new UserRepository())
		{
		}

		public LoginService(System.Guid applicationId, UserRepository repository)
			: base(applicationId, null, repository)
		{
		}

		public LoginService(System.Guid applicationId, IValidationDictionary validationDictionary, UserRepository repository)
			: base(applicationId, validationDictionary, repository)
		{
		}

		/// <summary>
		/// Returns ShortGuid.Empty when GetUserState yields null, so callers get a value rather
		/// than an exception.
		/// </summary>
		public static ShortGuid GetDeviceId()
		{
			SpoolUserState state = GetUserState();

			if (state != null)
			{
				return state.DeviceId;
			}

			return ShortGuid.Empty;
		}

		/// <summary>
		/// An unknown device id raises a DataException with the message "Device Not Found" before
		/// any server call is made; otherwise the work passes to the overload that takes the device
		/// record.
		/// </summary>
		public SpoolUserState ValidateUser(String systemName, String sessionKey, String userName, String password, ShortGuid deviceId)
		{
			try
			{
				Account.Services.Device device = null;

				using (Account.Services.Devices.IDeviceRepository deviceService = new Account.Services.Devices.DeviceService())
				{
					device = deviceService.Select(deviceId);

					if (device == null)
						throw new System.Data.DataException("Device Not Found");
				}

				return ValidateUser(systemName, sessionKey, userName, password, device);
			}
			catch { throw; }
		}

		/// <summary>
		/// Any failure, including a StartSession error, surfaces as a DataException that names the
		/// user in upper case and carries the innermost exception as its cause.
		/// </summary>
		public SpoolUserState ValidateUser(String systemName, String sessionKey, String userName, String password, Account.Services.Device device)
		{
			try
			{
				SpoolSession session = new SpoolSession
				{
					ConnectionString = device.ConnectionString,
					DeviceId = device.DeviceId,
					UserName = userName
				};

				using (ScheduledJobService service = new ScheduledJobService(new Providers.SpoolConnectionString(device.ConnectionString), device.TimeoutConnect))
				{
					Providers.DTOs.SessionInfo info = service.StartSession(systemName, sessionKey, userName, password);

					session.DefaultTemplate = info.DefaultTemplate;
					session.MandatoryTemplate = info.MandatoryTemplate;
					session.SessionId = info.SessionId;
					session.DeviceName = device.Name;
				}

				if (session.SessionId != 0)
				{
					session.UserId = default(Halcyon.Misc.ShortGuid);
				}

				// Sessions accumulate: a later login on the same state adds another entry rather
				// than replacing one, while DeviceId is overwritten with the latest device.
				SpoolUserState userState = GetUserState() ?? new SpoolUserState();

				userState.Sessions.Add(session);
				userState.DeviceId = device.DeviceId;

				return userState;
			}
			catch (System.Exception e)
			{
				throw new System.Data.DataException(
					String.Format("Error Starting User Session For '{0}'",
					userName.ToUpperInvariant()),
					e.GetInnerMostException());
			}
		}

		/// <summary>
		/// The server session is stopped first; if StopSession throws, the sign-out and session
		/// clearing below do not run.
		/// </summary>
		public void LogOut(Int32 sessionID)
		{
			using (ScheduledJobService service = new ScheduledJobService(GetUserSession().ConnectionString))
			{
				service.StopSession(sessionID);
				System.Web.Security.FormsAuthentication.SignOut();
				System.Web.HttpContext.Current.Session.Clear();
				System.Web.HttpContext.Current.Session.Abandon();
			}
		}
	}
}
