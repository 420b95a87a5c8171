using System;

namespace MotionDatabaseTools
{
    /// <summary>
    /// Exception class that's thrown when a database object creation failed
    /// </summary>
    public class ObjectCreationFailedException : ApplicationException
    {
        /// <summary>
        /// Default constructor for the ObjectCreationFailedException
        /// </summary>
        /// <param name="message"></param>
        public ObjectCreationFailedException(string message)
            : base(message)
        {
            // Fixed HRESULT, one above DatabaseNotFoundException, for callers that test the code
            // rather than the type.
            this.HResult = unchecked((int)0x80042FA6);
        }
        /// <summary>
        /// Constructor for the ObjectCreationFailedException
        /// </summary>
        /// <param name="message"></param>
        /// <param name="innerException"></param>
        public ObjectCreationFailedException(string message, Exception innerException)
            : base(message, innerException)
        {
            this.HResult = unchecked((int)0x80042FA6);
        }
    }
}
