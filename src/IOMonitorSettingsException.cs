using System;
using System.Runtime.Serialization;   // SerializationInfo, StreamingContext


namespace Agilent.TMFramework.InstrumentIO.Tracing
{
    /// <summary>
    /// Marked serializable so the exception can cross serialization boundaries; the protected
    /// constructor below restores it.
    /// </summary>
    [Serializable]
    public class IOMonitorSettingsException : Exception
    {
        #region constructors
        /// <summary>
        /// Default constructor
        /// </summary>
        public IOMonitorSettingsException()
            : base(IOMonitorStrings.IOMonitorSettingsExceptionMessageDefault)
        {
            // Message reads this "message" entry rather than the base text, so every constructor
            // stores exactly one.
            base.Data.Add("message", IOMonitorStrings.IOMonitorSettingsExceptionMessageDefault);
        }

        /// <summary>
        /// Constructor with an insert "message"
        /// </summary>
        /// <param name="message">parameter that adds to detailed message</param>
        public IOMonitorSettingsException(string message)
            : base(message)
        {   
            // if message is null or empty take default message
            message = (String.IsNullOrEmpty(message)) ? IOMonitorStrings.IOMonitorSettingsExceptionMessageDefault : message;

            // The base keeps the text as passed, even null or empty, while Message reports the
            // substituted default.
            base.Data.Add("message", message);            
        }

        /// <summary>
        /// Constructor with an "inner" exception
        /// </summary>
        /// <param name="innerException">Inner Exception</param>
        public IOMonitorSettingsException(Exception innerException)
            : base(String.Empty, innerException)
        {
            // The base text is empty here, but Message still returns the default stored in Data.
            base.Data.Add("message", IOMonitorStrings.IOMonitorSettingsExceptionMessageDefault);
        }

        /// <summary>
        /// Constructor with a detailed "message" and an "inner" exception
        /// </summary>
        /// <param name="message">Detailed message</param>
        /// <param name="innerException">Inner Exception</param>
        public IOMonitorSettingsException(string message, Exception innerException) 
            : base(message, innerException)
        {
            // if message is null or empty take default message
            message = (String.IsNullOrEmpty(message)) ? IOMonitorStrings.IOMonitorSettingsExceptionMessageDefault : message;

            base.Data.Add("message", message);
        }

        /// <summary>
        /// Protected constructor used when de-serializing this exception object.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected IOMonitorSettingsException(SerializationInfo info, StreamingContext context)
            : base(info, context) 
        {
        }
        #endregion

        #region properties
        /// <summary>
        /// message
        /// </summary>
        public override string Message
        {
            // The base constructor restores Data during deserialization, so this entry is
            // available then too.
            get
            {
                return (string)base.Data["message"] ?? String.Empty;
            }
        }
        #endregion
    };
}
