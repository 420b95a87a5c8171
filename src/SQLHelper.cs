using System;

namespace MotionDatabaseTools
{
    /// <summary>
    /// Helpers for building SQL text.
    /// </summary>
    public class SQLHelper
    {
        /// <summary>
        /// Joins the names with commas, e.g. for the column list of an INSERT.
        /// </summary>
        public static String CommaList(String[] names)
        {
            return String.Join(",", names);
        }
    }
}
