using System;
using System.Net;

namespace Halcyon.JobSupervisor.UI.Website
{
	public class MessageString
	{
		private string _message;
		public MessageString() { _message = ""; }
		public MessageString(string message) { _message = message; }

		public string HTML { get { return ToHTML(); } }

		public string ToHTML()
		{
			string ret = "";
			int divcounter = 0;

			int s = 0;
			int i = 0;

			if (String.IsNullOrEmpty(_message)) return ret;

			while (s < _message.Length && i > -1)
			{
				i = _message.IndexOf('&',s);

				if (i > -1)
				{
					// The letter after the '&'; a trailing '&' has none.
					string code = i + 1 < _message.Length ? _message.Substring(i + 1, 1) : "";

					// Each new &B, &N or &P first writes the text before it and closes the open div,
					// so blocks never nest and at most one is open.
					if (code != "" && "BNP".Contains(code))
					{
						ret += WebUtility.HtmlEncode(_message.Substring(s, i - s)) + ((divcounter > 0) ? "</div>" : "");
						if (divcounter > 0) divcounter--;
					}

					switch (code)
					{
						case "B" :
							divcounter++;
							ret += "<div style=\"text-indent:-2em; margin-left:5em;\">";
							// Skips the code letter.
							i++;
							break;

						case "N" :
							divcounter++;
							ret += "<div style=\"text-indent:-2em; margin-left:3em;\">";
							i++;
							break;

						case "P" :
							divcounter++;
							ret += "<div style=\"text-indent:2em;margin-left:3em;\">";
							i++;
							break;

						default :
							// An unknown code keeps the text before it and its '&' as text.
							ret += WebUtility.HtmlEncode(_message.Substring(s, i + 1 - s));
							break;
					}

					s = i + 1;
				}
			}

			// The remaining text is encoded and the single open div is closed.
			ret += WebUtility.HtmlEncode(_message.Substring(s, _message.Length - s)) + ((divcounter > 0) ? "</div>" : "");
			return ret;
		}

		public override string ToString()
		{
			return _message;
		}
	}
}
