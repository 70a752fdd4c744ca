namespace Intel.Widi.MediaShare.Client.Model
{
    using System;

    /// <summary>
    /// WiDi exception class.
    /// </summary>
    public class WiDiException : Exception
    {
        /// <summary>
        /// .ctor.
        /// </summary>
        /// <param name="message">Error message.</param>
        /// <param name="innerException">Inner exception.</param>
        public WiDiException(string message, Exception innerException = null)
            : base(message, innerException)
        {
        }
    }

    /// <summary>
    /// WiDi exception class.
    /// </summary>
    public class WiDiFatalException : Exception
    {
        /// <summary>
        /// .ctor.
        /// </summary>
        /// <param name="message">Error message.</param>
        /// <param name="userMessage">Error message.</param>
        /// <param name="innerException">Inner exception.</param>
        public WiDiFatalException(string message, string userMessage, Exception innerException = null)
            : base(message, innerException)
        {
            // userMessage holds the text meant for the user, separate from Message. The two
            // subclasses below pass the same text as both.
            this.userMessage = userMessage;
        }

        public string userMessage;
    }

    /// <summary>
    /// Exception which is thrown if WiDi application is not installed.
    /// </summary>
    public class WiDiNoWelException : WiDiFatalException
    {
        /// <summary>
        /// .ctor.
        /// </summary>
        /// <param name="message">Error message.</param>
        /// <param name="innerException">Inner exception.</param>
        public WiDiNoWelException(string message, Exception innerException = null)
            : base(message, message, innerException)
        {
        }
    }

    /// <summary>
    /// Exception which is thrown if device not support WiDi application.
    /// </summary>
    public class WiDiNoAppException : WiDiFatalException
    {
        /// <summary>
        /// .ctor.
        /// </summary>
        /// <param name="message">Error message.</param>
        /// <param name="innerException">Inner exception.</param>
        public WiDiNoAppException(string message, Exception innerException = null)
            : base(message, message, innerException)
        {
        }
    }
}
