/*
 * Signs a user on to a spool device and records the result in the web user state. ValidateUser
 * looks up the device, starts a session through the device's socket connection, records the login
 * in the user table when a session id comes back, and adds the session to the current or a new
 * SpoolUserState. GetDeviceId reads back the device chosen last.
 */
using System;
using System.Collections.Generic;
using Halcyon.Account.Services.DTOs;
using Halcyon.Account.Services.Devices;
using Halcyon.Misc;
using Halcyon.Security.Interfaces;
using Halcyon.Security.Repository;
using Halcyon.Web.Services;
using Halcyon.Security.Entities;
using Halcyon.Security;
using Halcyon.Security.DTOs;
using System.Data;
using Halcyon.Data.Interfaces;
using Halcyon.Sockets.Provider;

namespace Halcyon.Account.Services
{
    public class SpoolUserService : WebUserServiceBase<TaskAction, ActionList<TaskAction>, SpoolSession, SpoolUserState>
    {

        #region Constructor

        public SpoolUserService(Guid applicationId) : base(applicationId, new UserRepository()) {}

        public SpoolUserService(Guid applicationId, UserRepository repository) : base(applicationId, null, repository) {}

        public SpoolUserService(Guid applicationId, IValidationDictionary validationDictionary, UserRepository repository)
            : base(applicationId, validationDictionary, repository) {}

        #endregion

        /// <summary>
        /// Returns ShortGuid.Empty when no user state is available.
        /// </summary>
        public static ShortGuid GetDeviceId()
        {
            SpoolUserState userState = GetUserState();
            return userState != null ? userState.DeviceId : ShortGuid.Empty; 
        }

        #region Public Methods


        public SpoolUserState ValidateUser(
            string systemName,
            string sessionKey,
            string userName,
            string password, 
            ShortGuid deviceId)
        {
            try
            {
                Device device = null;
                // The device repository is disposed before the socket call; only the loaded device
                // is kept.
                using (IDeviceRepository deviceRepository = new DeviceService())
                {
                    device = deviceRepository.Select(deviceId);
                    // This exception, like any other below, is rewrapped by the catch at the end.
                    if (device == null)
                        throw new DataException("Device Not Found");
                }

                // The session starts with device data and user name; SessionId and UserId are
                // filled in after the scheduler and the user table answer.
                SpoolSession session = new SpoolSession()
                { 
                    ConnectionString = device.ConnectionString,
                    DeviceId = device.DeviceId,
                    UserName = userName
                };

                // The device's scheduler checks the credentials (STRSSN): a refused sign-on throws
                // with the server's message, an accepted one gives the session id.
                using (SocketConnection connection = new SocketConnection(device.ConnectionString))
                {
                    SocketParameterCollection parameters = new SocketParameterCollection();
                    parameters.Add(new SocketParameter { ParameterName = "SYSTEM", Value = systemName });
                    parameters.Add(new SocketParameter { ParameterName = "KEY", Value = sessionKey });
                    parameters.Add(new SocketParameter { ParameterName = "USER", Value = userName });
                    parameters.Add(new SocketParameter { ParameterName = "PWD", Value = password });
                    List<string[]> records = new List<string[]>();
                    connection.Execute("STRSSN", parameters, records);
                    // The id comes from the first field of the first returned record; an empty
                    // result throws and ends up in the catch.
                    session.SessionId = Convert.ToInt32(records[0][0]);
                }

                // A zero session id skips the user-table update and leaves UserId unset, though
                // the session is still added below.
                if (session.SessionId != 0)
                {

                    using (IUserRepository userRepository = new UserRepository())
                    {
                        DateTime currentDate = DateTime.UtcNow;

                        // Users are looked up and created under Constants.ApplicationId; an
                        // existing user only has LastLoginDate moved to now, while a new one is
                        // inserted with both dates equal.
                        User user = userRepository.SelectByName(Constants.ApplicationId, userName);
                        if (user != null)
                        {
                            userRepository.SetLastLogin(user.UserId, currentDate);
                        }
                        else
                        {
                            user = new User()
                            {
                                ApplicationId = Constants.ApplicationId,
                                UserName = userName,
                                CreateDate = currentDate,
                                LastLoginDate = currentDate
                            };

                            userRepository.Insert(user);
                        }

                        session.UserId = user.UserId;
                    }
                }

                // Add session to existing user state or create new user state
                SpoolUserState userState = GetUserState() ?? new SpoolUserState();
                userState.Sessions.Add(session);
                // Setting DeviceId makes GetCurrentSession return a session for this device.
                userState.DeviceId = device.DeviceId;

                return userState;
 
            }
            catch (Exception e)
            {
                // The message names the user in upper case, so "clerk" gives 'CLERK', and carries
                // the innermost exception as its cause.
                throw new DataException(string.Format("Error Starting User Session For '{0}'",
                    userName.ToUpperInvariant()), e.GetInnerMostException());
            }
        }


        #endregion
    }
}
