/*
 * Stores a serialised user state in the UserData of the forms authentication ticket and reads it
 * back on later requests. SetUserState asks FormsAuthentication for an auth cookie for the user's
 * name, decrypts its ticket, and re-encrypts a copy carrying userState.ToString() before adding it
 * to the response. GetUserState rebuilds a TState from the current identity's ticket with
 * FromString. GetUserSession and GetUserGender build on GetUserState, while ClearUserState writes
 * back a ticket whose UserData is null. Validate adds a user-name uniqueness check to the base
 * validation.
 */
using System;
using System.Security;
using System.Web;
using System.Web.Security;
using Halcyon.Data;
using Halcyon.Security;
using Halcyon.Security.DTOs;
using Halcyon.Security.Entities;
using Halcyon.Security.Interfaces;
using Halcyon.Security.Repository;
using Halcyon.Security.Services;

namespace Halcyon.Web.Services {
    /// <summary>
    /// Because TState is a UserStateBase over the same action, list and session types,
    /// GetUserSession can return the state's session as TSession.
    /// </summary>
    public abstract class WebUserServiceBase<TAction, TActionList, TSession, TState> : UserServiceBase<TAction, TActionList, TSession, TState> where TAction : Halcyon.Security.Entities.Action, IAction, new()
                                                                                                                                             where TActionList : ActionList<TAction>, new()
                                                                                                                                             where TSession : SessionBase, new()
                                                                                                                                             where TState : UserStateBase<TAction, TActionList, TSession>, new() {
        /// <summary>
        /// Overloads without a repository argument create a new UserRepository.
        /// </summary>
        public WebUserServiceBase(Guid applicationId) : base(applicationId, new UserRepository()) { }
        public WebUserServiceBase(Guid applicationId, Halcyon.Data.Interfaces.IValidationDictionary validationDictionary) : base(applicationId, validationDictionary, new UserRepository()) { }
        /// <summary>
        /// Passes a null validation dictionary, so Validate on this instance returns true without
        /// checking names.
        /// </summary>
        public WebUserServiceBase(Guid applicationId, UserRepository repository) : base(applicationId, null, repository) { }
        public WebUserServiceBase(Guid applicationId, Halcyon.Data.Interfaces.IValidationDictionary validationDictionary, UserRepository repository) : base(applicationId, validationDictionary, repository) { }
        /// <summary>
        /// Gets a new non-persistent auth cookie for the user's name. It then replaces the response
        /// cookie with one whose ticket keeps the name, issue date and expiration but has
        /// isPersistent true and null UserData. On the next read, GetUserState sees empty UserData
        /// and returns a new default TState.
        /// </summary>
        public static void ClearUserState(TState userState) {
            try {
                FormsAuthenticationTicket newTicket;
                var authorizationCookie = FormsAuthentication.GetAuthCookie(userState.GetName(), false);
                if (authorizationCookie != null) {
                    try {
                        var authenticationTicket = FormsAuthentication.Decrypt(authorizationCookie.Value);
                        if (authenticationTicket != null) {
                            try {
                                newTicket = new FormsAuthenticationTicket(authenticationTicket.Version, authenticationTicket.Name, authenticationTicket.IssueDate, authenticationTicket.Expiration, true, null);
                                authorizationCookie.Value = FormsAuthentication.Encrypt(newTicket);
                                // Set replaces a response cookie with the same name, whereas the
                                // Add in SetUserState appends another one.
                                HttpContext.Current.Response.Cookies.Set(authorizationCookie);
                            }
                            catch (Exception e) {
                                throw new SecurityException(Strings.Web.Authentication.ErrorSettingAuthorizationCookie, e);
                            }
                        }
                    }
                    catch (Exception e) {
                        throw new SecurityException(Strings.Web.Authentication.ErrorGettingAuthenticationTicket, e);
                    }
                }
            }
            catch (Exception e) {
                // Exceptions thrown from the inner catch blocks are caught again by each enclosing
                // try. Every failure therefore leaves this method as this outermost
                // SecurityException, with the more specific ones nested as InnerException.
                throw new SecurityException(Strings.Web.Authentication.ErrorGettingAuthorizationCookie, e);
            }
        }
        public static TSession GetUserSession() {
            var userState = GetUserState();
            if (userState != null)
                return userState.GetCurrentSession();
            return default(TSession);
        }
        public static Gender GetUserGender() {
            var session = GetUserSession();
            if (session != null)
                return session.Gender;
            return Gender.Unknown;
        }
        /// <summary>
        /// An unauthenticated request and an authenticated ticket with empty UserData both yield a
        /// new default TState, so the result alone does not show which case occurred.
        /// </summary>
        public static TState GetUserState() {
            if (HttpContext.Current.User.Identity.IsAuthenticated) {
                // This is a direct cast, so an authenticated identity of another type throws
                // InvalidCastException instead of reaching the null checks.
                var identity = (FormsIdentity)HttpContext.Current.User.Identity;
                if (identity != null) {
                    var ticket = identity.Ticket;
                    if (ticket != null) {
                        if (!string.IsNullOrEmpty(ticket.UserData)) {
                            var state = new TState();
                            // FromString parses the text that SetUserState stored with
                            // userState.ToString().
                            state.FromString(ticket.UserData);
                            return state;
                        }
                        else
                            return new TState();
                    }
                    else
                        throw new SecurityException(Strings.Web.Authentication.NullAuthenticationTicketFound);
                }
                else
                    throw new SecurityException(Strings.Web.Authentication.NullIdentityFound);
            }
            else
                return new TState();
        }
        /// <summary>
        /// rememberMe sets the persistence of the cookie from GetAuthCookie. The new ticket copies
        /// that flag and the original version, name, issue date and expiration, changing only
        /// UserData.
        /// </summary>
        public void SetUserState(TState userState, bool rememberMe) {
            try {
                var authorizationCookie = FormsAuthentication.GetAuthCookie(userState.GetName(), rememberMe);
                if (authorizationCookie != null) {
                    try {
                        var authenticationTicket = FormsAuthentication.Decrypt(authorizationCookie.Value);
                        if (authenticationTicket != null) {
                            try {
                                var newTicket = new FormsAuthenticationTicket(authenticationTicket.Version, authenticationTicket.Name, authenticationTicket.IssueDate, authenticationTicket.Expiration, authenticationTicket.IsPersistent, userState.ToString());
                                authorizationCookie.Value = FormsAuthentication.Encrypt(newTicket);
                                HttpContext.Current.Response.Cookies.Add(authorizationCookie);
                            }
                            catch (Exception e) {
                                throw new SecurityException(Strings.Web.Authentication.ErrorSettingAuthorizationCookie, e);
                            }
                        }
                    }
                    catch (Exception e) {
                        throw new SecurityException(Strings.Web.Authentication.ErrorGettingAuthenticationTicket, e);
                    }
                }
            }
            catch (Exception e) {
                // As in ClearUserState, failures from the inner levels are wrapped again here, so
                // callers receive this SecurityException.
                throw new SecurityException(Strings.Web.Authentication.ErrorGettingAuthorizationCookie, e);
            }
        }
        /// <summary>
        /// With no validation dictionary, nothing is checked and every entity passes. On Modify, if
        /// the stored user cannot be found, original stays null and the name check is skipped.
        /// </summary>
        public override bool Validate(User entity, ValidationMode mode) {
            if (validationDictionary != null) {
                User original = null;
                if (mode == ValidationMode.Modify)
                    original = repository.Select(entity.UserId);
                // The name uniqueness check runs on create, or on modify only when the stored user
                // differs from the entity as judged by Equals. The user's own id is left out of the
                // lookup, so a user is never a duplicate of itself.
                if ((mode == ValidationMode.Create || (original != null && !original.Equals(entity))) && repository.SelectByName(applicationId, entity.UserName, entity.UserId) != null)
                    validationDictionary.AddError("UserName", Strings.Security.User.UserNameExists);
                return validationDictionary.IsValid;
            }
            else
                return true;
        }
    }
}
