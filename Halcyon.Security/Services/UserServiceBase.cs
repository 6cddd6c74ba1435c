using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using Halcyon.Data;
using Halcyon.Misc;
using Halcyon.Security.Cryptography;
using Halcyon.Security.DTOs;
using Halcyon.Security.Entities;
using Halcyon.Security.Interfaces;
using Halcyon.Security.Repository;
using System.Net.Mail;
using System.Linq;
using System.Xml;
using System.Data;

namespace Halcyon.Security.Services {
	public abstract class UserServiceBase<TAction, TActionList, TSession, TState> : SecurityServiceBase<User, UserRepository>, IUserService<TAction, TActionList, TSession, TState>
		where TAction : Entities.Action, IAction, new()
		where TActionList : ActionList<TAction>, new()
		where TSession : SessionBase, new()
		where TState : UserStateBase<TAction, TActionList, TSession>, new()
	{
		#region Fields

		protected Guid applicationId;

		#endregion Fields

		#region Constructors

		public UserServiceBase(Guid applicationId)
			: this(applicationId, new UserRepository()) { }

		public UserServiceBase(Guid applicationId, Halcyon.Data.Interfaces.IValidationDictionary validationDictionary)
			: this(applicationId, validationDictionary, new UserRepository()) { }

		public UserServiceBase(Guid applicationId, UserRepository repository)
			: this(applicationId, null, repository) { }

		public UserServiceBase(Guid applicationId, Halcyon.Data.Interfaces.IValidationDictionary validationDictionary, UserRepository repository)
			: base(validationDictionary, repository) {
			this.applicationId = applicationId;
		}

		#endregion Constructors

		#region Methods

		#region Users

		public string GetUsersInRolesAsXML() {
			XmlDocument xmlDoc = new XmlDocument();
			XmlDeclaration decl = xmlDoc.CreateXmlDeclaration("1.0", null, null);
			xmlDoc.AppendChild(decl);

			ShortGuid rootId = ShortGuid.NewGuid();
			XmlElement rootElement = xmlDoc.CreateElement("_" + rootId.ToString());
			rootElement.SetAttribute("ID", rootId.ToString());
			rootElement.SetAttribute("ParentID", "-1");
			rootElement.SetAttribute("Name", "Users");
			xmlDoc.AppendChild(rootElement);

			foreach (var user in repository.SelectAll(applicationId).OrderBy(u => u.UserName)) {
				XmlElement userElement = xmlDoc.CreateElement("_" + user.UserId.ToString());
				userElement.SetAttribute("ID", user.UserId.ToString());
				userElement.SetAttribute("ParentID", rootId.ToString());
				userElement.SetAttribute("Name", user.UserName);
				rootElement.AppendChild(userElement);
			}

			return xmlDoc.OuterXml;
		}

		public ShortGuid InsertFull(User entity, string roles) {
			return repository.InsertFull(entity, roles);
		}

		/// <summary>
		/// adds a new user to the database
		/// </summary>
		/// <param name="email">e-mail address of the new user</param>
		/// <param name="userName">name of the new user</param>
		/// <param name="password">password of the new user</param>
		/// <exception cref="System.Data.DataException">
		/// when another user with the same name exists or the registration fails a 
		/// <see cref="System.Data.DataException">DataException</see> is thrown that includes the according message text
		/// </exception>
		public virtual void RegisterUser(string userName, string password, string firstName, string lastName, Gender gender, string email) {
			try {
				User user = repository.SelectByName(this.applicationId, userName);

				if (user != null) {
					throw new DataException(string.Format(Strings.Security.User.UserAlreadyRegistered, userName));
				} else {
					SaltedHash hash = new SaltedHash(new SHA256Managed(), 0);

					string pwHash;
					string pwSalt;

					hash.GetHashAndSaltString(password, out pwHash, out pwSalt);

					User newUser = new User() {
						UserId = ShortGuid.NewGuid(),
						ApplicationId = applicationId,
						CreateDate = DateTime.UtcNow,
						FirstName = firstName,
						LastName = lastName,
						IsApproved = false,
						Password = pwHash,
						UserName = userName,
						Email = email,
						Gender = gender
					};

					repository.Insert(newUser);
				}
			} catch (Exception ex) {
				throw new DataException(string.Format(Strings.Security.User.ErrorRegisteringUser, userName, ex.Message), ex);
			}
		}

        /// <summary>
        /// resets the password of a user if the password reset request is valid.
        /// </summary>
        /// <param name="userId">ID of the user whose password is to be changed</param>
        /// <param name="requestId">ID of the password reset request</param>
        /// <param name="password">the new password</param>
        /// <exception cref="System.Data.DataException">
        /// the user is not found, or the password reset request is not valid or is no longer active
        /// </exception>
		public virtual bool ResetUserPassword(
			ShortGuid userId,
			ShortGuid requestId,
			string password) {

			User user = repository.Select(userId);

			if (user == null || user.ApplicationId != this.applicationId) {
				throw new DataException(string.Format(Strings.Security.User.UserNotFoundException, userId));
			} else { 
				using(IPasswordResetRequestRepository requestRepository = new PasswordResetRequestRepository()) {
					PasswordResetRequest request = requestRepository.Select(requestId);

					if (request == null || request.ApplicationId != this.applicationId || request.UserId != userId || request.CreateDate.AddMinutes(10).CompareTo(DateTime.UtcNow) < 0) {
						throw new DataException(Strings.Security.Application.InvalidRequest);
					} else {
						SaltedHash hash = new SaltedHash(new SHA256Managed(), 0);
						string pwSalt;
						string pwHash;

						hash.GetHashAndSaltString(password, out pwHash, out pwSalt);

						int userUpdated = repository.UpdatePassword(this.applicationId, userId, pwHash);

						if (userUpdated > 0) {
							return requestRepository.Delete(new PasswordResetRequest() { RequestId = requestId }) == 1;
						} else {
							return false;
						}
					}
				}
			}
		}

		public int UpdateFull(User entity, string roles) {
			return repository.UpdateFull(entity, roles);
		}

		/// <summary>
		/// updates the password of a user
		/// </summary>
		/// <param name="userId">ID of the user to be updated</param>
		/// <param name="password">new password of the user</param>
		/// <returns>the number of updated records</returns>
		public int UpdatePassword(Guid applicationId, ShortGuid userId, string password) {
			return repository.UpdatePassword(applicationId, userId, password);
		}

		/// <summary>
		/// updates the settings of a user
		/// </summary>
		/// <param name="userId">ID of the user to be updated</param>
		/// <param name="preferences">new preferences of the user</param>
		/// <returns>the number of updated records</returns>
		public int UpdatePreferences(Guid applicationId, ShortGuid userId, string preferences) {
			return repository.UpdatePreferences(applicationId, userId, preferences);
		}


		/// <summary>
		/// validates a user by checking the given password and in case of success returns the state 
		/// containing the session and the actions of the user
		/// </summary>
		/// <param name="userName">name of the user to be validated</param>
		/// <param name="password">password of the user to be validated</param>
		/// <returns>the state of the validated user</returns>
		/// <exception cref="System.Data.DataException">
		/// when the validation was unsuccessful or the validated user is not approved yet a 
		/// <see cref="System.Data.DataException">DataException</see> is thrown
		/// </exception>
		public virtual TState ValidateUser(string userName, string password, string licenseCode) {
			try {
				TSession session = new TSession() {
					UserName = userName
				};

                DateTime now = DateTime.UtcNow;

				User user = repository.SelectByName(applicationId, userName);

				if (user != null && user.IsApproved) {
					SaltedHash hash = new SaltedHash(new SHA256Managed(), 0);

					if (hash.VerifyHashString(password, user.Password, string.Empty)) {
						repository.SetLastLogin(user.UserId, now);
					} else {
						throw new DataException(Strings.Security.User.IncorrectPassword);
					}
				} else if (user != null && !user.IsApproved) {
					throw new DataException(string.Format(Strings.Security.User.UserNotAuthorised, userName));
				} else {
					throw new DataException(string.Format(Strings.Security.User.UserNotFoundException, userName));
				}

				session.FirstName = user.FirstName;
				session.Gender = user.Gender;
				session.UserId = user.UserId;

				TState state = new TState();

				state.LicenseCode.Code = licenseCode;
				state.Sessions.Add(session);

				using (ActionRepository<TAction> actionRepository = new ActionRepository<TAction>()) {
					state.Actions.AddRange(actionRepository.SelectByUserId(applicationId, session.UserId).ToList());
				}

                return state;
			} catch (Exception ex) {
				throw new DataException(ex.Message, ex);
			}
		}

		#endregion Users

		#region Clean Up

		protected override void Dispose(bool disposing) {
			base.Dispose(disposing);
		}

		#endregion Clean Up

		#endregion Methods
	}
}
