/*
 * Holds the details of an error for display, and picks which of two texts to show: Error when it
 * has content, otherwise Message.
 */
using System;

namespace Halcyon.Mvc.ViewModels
{
    public class ErrorViewModel
    {
        private string _Error;
        private string _Message;
        private string _Source;
        private string _Title;
        private string _Type;

        public string Error { get { return _Error; } set { _Error = value; } }
        public string Message { get { return _Message; } set { _Message = value; } }
        public string Source { get { return _Source; } set { _Source = value; } }
        public string Title { get { return _Title; } set { _Title = value; } }
        public string Type { get { return _Type; } set { _Type = value; } }

        /// <summary>
        /// Returns Error when it is neither null nor empty, otherwise Message, which may itself be
        /// null. For example, Error "" and Message "Timeout" give "Timeout".
        /// </summary>
        public string ErrorMessage { get { return !String.IsNullOrEmpty(Error) ? Error : Message; } }
    }
}
