using System;

namespace MotionDatabaseTools
{
    /// <summary>
    /// Checks on the text read from a .cmf file.
    /// </summary>
    public class InputValidator
    {
        /// <summary>
        /// Throws when the text is null or empty.
        /// </summary>
        public static void ValidateText(String text)
        {
            if (String.IsNullOrEmpty(text))
                throw new ArgumentException(ProjectStrings.INPUT_NULL_OR_EMPTY);
        }
    }
}
