using System;
using System.Linq;
using Halcyon.Misc;
using Halcyon.Security.Entities;
using Halcyon.Security.Licensing;

namespace Halcyon.Security.DTOs
{
    /// <summary>
    /// What a signed-on user carries in the forms ticket: the sessions, the actions and the licence
    /// code. ToString writes them as sessions&amp;&amp;actions&amp;&amp;licence, which FromString reads back.
    /// </summary>
    public abstract class UserStateBase<TAction, TActionList, TSession>
        where TAction : Entities.Action, new()
        where TActionList : ActionList<TAction>, new()
        where TSession : SessionBase, new()
    {
        private const string SessionSeparator = "|";
        private const string PartSeparator = "&&";

        private readonly System.Collections.Generic.List<TSession> sessions = new System.Collections.Generic.List<TSession>();
        private readonly TActionList actions = new TActionList();
        private readonly LicenseCode licenseCode = new LicenseCode();

        public System.Collections.Generic.List<TSession> Sessions { get { return sessions; } }

        public TActionList Actions { get { return actions; } }

        public LicenseCode LicenseCode { get { return licenseCode; } }

        /// <summary>
        /// The session the user works in now; the first one unless a state says otherwise.
        /// </summary>
        public virtual TSession GetCurrentSession()
        {
            return sessions.FirstOrDefault();
        }

        /// <summary>
        /// The name the forms ticket is issued to: the current session's user.
        /// </summary>
        public virtual string GetName()
        {
            var session = GetCurrentSession();
            return session != null ? session.UserName : string.Empty;
        }

        public string GetSessions()
        {
            return string.Join(SessionSeparator, sessions.Select(s => s.ToString()));
        }

        /// <summary>
        /// Replaces the sessions with those GetSessions wrote; throws on a damaged one.
        /// </summary>
        public void SetSessions(string value)
        {
            sessions.Clear();
            foreach (var text in value.Split(new[] { SessionSeparator }, StringSplitOptions.RemoveEmptyEntries))
            {
                var session = new TSession();
                if (!session.FromString(text))
                    throw new FormatException(text);
                sessions.Add(session);
            }
        }

        public string GetActions()
        {
            return string.Join(",", actions.Select(a => a.ActionId.ToString()));
        }

        /// <summary>
        /// Replaces the actions with those GetActions wrote.
        /// </summary>
        public void SetActions(string value)
        {
            actions.Clear();
            foreach (var id in value.Split(new[] { "," }, StringSplitOptions.RemoveEmptyEntries))
                actions.Add(new TAction() { ActionId = new ShortGuid(id) });
        }

        public virtual bool FromString(string value)
        {
            if (string.IsNullOrEmpty(value))
                return false;
            var parts = value.Split(new[] { PartSeparator }, StringSplitOptions.None);
            if (parts.Length != 3)
                return false;
            try
            {
                SetSessions(parts[0]);
                SetActions(parts[1]);
                licenseCode.Code = parts[2];
            }
            catch
            {
                return false;
            }
            return true;
        }

        public override string ToString()
        {
            return string.Join(PartSeparator, GetSessions(), GetActions(), licenseCode.Code);
        }
    }
}
