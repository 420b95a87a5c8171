using System;

namespace MotionDatabaseTools
{
    /// <summary>
    /// Exception which is thrown when the Motion database is not found on disk
    /// </summary>
    public class DatabaseNotFoundException : ApplicationException
    {
        /// <summary>
        /// Default constructor for DatabaseNotFoundException
        /// </summary>
        /// <param name="message"></param>
        public DatabaseNotFoundException(string message)
            : base(message)
        {
            // Fixed HRESULT so callers outside .NET can tell this failure from others.
            this.HResult = unchecked((int)0x80042FA5);
        }
        /// <summary>
        /// Constructor for DatabaseNotFoundException
        /// </summary>
        /// <param name="message"></param>
        /// <param name="innerException"></param>
        public DatabaseNotFoundException(string message, Exception innerException)
            : base(message, innerException)
        {
            this.HResult = unchecked((int)0x80042FA5);
        }
    }
}
