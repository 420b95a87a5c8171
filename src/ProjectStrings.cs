/*
 * Holds the fixed strings the tools share: database connection strings, table and column names,
 * SQL boolean literals and exception message templates. The Get methods ask the Windows shell for
 * a machine-wide special folder and join it with a fixed suffix. That puts the database, its
 * template copy and the log folder in common folders rather than in the user's profile.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace MotionDatabaseTools
{
    /// <summary>
    /// Various constant strings
    /// </summary>
    public class ProjectStrings
    {
        #region SHGetSpecialFolderPath methods and ENUMS

        /// <summary>
        /// No CharSet is given, so the ANSI entry point is called and it writes its text into the
        /// StringBuilder passed in.
        /// </summary>
        [DllImport("shell32.dll")]
        static extern bool SHGetSpecialFolderPath(
                        IntPtr hwndOwner, 
                        [Out] StringBuilder lpszPath, 
                        int nFolder, 
                        bool fCreate);

        /// <summary>
        /// The values are shell folder identifiers, passed as the nFolder argument.
        /// </summary>
        enum SpecialFolder
        {
            CSIDL_COMMON_APPDATA            = 35,    // All Users\Application Data
            CSIDL_PROGRAM_FILES_COMMON      = 43     // All users standard location for Program Files components. A typical path is C:\Program Files\Common Files.
        }

        #endregion

        #region Connection strings and database table related variables. SQL queries and return string values
        /// <summary>
        /// Connection string to the database
        /// </summary>
        public static String CONNECTION_STRING = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + 
            "\"{0}" +
            "\\Fenlevio Automation\\" +
            "RSLogix 5000\\" +
            "MotionDatabase.mdb\";";

        /// <summary>
        /// This has the same layout as the main connection string but names the template database
        /// in the same folder; the {0} slot takes the common application data path, and the quotes
        /// around the Data Source keep spaces in that path from splitting it.
        /// </summary>
        public static String CONNECTION_STRING_COPY = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" +
            "\"{0}" +
            "\\Fenlevio Automation\\" +
            "RSLogix 5000\\" +
            "MotionTemplate.mdb\";";
        
        /// <summary>
        /// The caller supplies the whole database path for {0}, so any file can be opened, not only
        /// the fixed ones.
        /// </summary>
        public static String CONNECTION_STRING_TEMPL = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=\"{0}\";";

        /// <summary>
        /// The shell writes the path, up to MAX_PATH (260) characters, into the StringBuilder;
        /// fCreate false means the folder is not created if absent.
        /// </summary>
        public static String GetConnectionString()
        {
            StringBuilder sb = new StringBuilder(260);
            SHGetSpecialFolderPath(IntPtr.Zero, sb, (int)SpecialFolder.CSIDL_COMMON_APPDATA, false);
            return String.Format(CONNECTION_STRING, sb.ToString());

        }

        public static String GetCopyConnectionString()
        {
            StringBuilder sb = new StringBuilder(260);
            // This differs from GetConnectionString only in the template string it fills.
            SHGetSpecialFolderPath(IntPtr.Zero, sb, (int)SpecialFolder.CSIDL_COMMON_APPDATA, false);
            return String.Format(CONNECTION_STRING_COPY, sb.ToString());

        }

        /// <summary>
        /// The folder is returned with a trailing backslash, so callers can append a file name
        /// directly.
        /// </summary>
        public static String GetDefaultDatabasePath()
        {
            StringBuilder sb = new StringBuilder(260);
            SHGetSpecialFolderPath(IntPtr.Zero, sb, (int)SpecialFolder.CSIDL_COMMON_APPDATA, false);
            return sb.ToString() + "\\Fenlevio Automation\\RSLogix 5000\\";
        }

        /// <summary>
        /// This points at the same file that GetConnectionString opens; Program sets it as the
        /// database path for quiet runs.
        /// </summary>
        public static String GetDefaultV18DbNamePath()
        {
            StringBuilder sb = new StringBuilder(260);
            SHGetSpecialFolderPath(IntPtr.Zero, sb, (int)SpecialFolder.CSIDL_COMMON_APPDATA, false);
            return sb.ToString() + "\\Fenlevio Automation\\RSLogix 5000\\MotionDatabase.mdb";
        }

        /// <summary>
        /// This uses the Common Files folder rather than common application data and returns no
        /// trailing backslash; Program appends the log file name with its own separator.
        /// </summary>
        public static String GetLogPath()
        {
            StringBuilder sb = new StringBuilder(260);
            SHGetSpecialFolderPath(IntPtr.Zero, sb, (int)SpecialFolder.CSIDL_PROGRAM_FILES_COMMON, false);
            return sb.ToString() + "\\Fenlevio\\Install Logs";
        }
        
       /// <summary>
       /// Boolean literals for query text, with true as -1 and false as 0, matching Jet Yes/No
       /// values.
       /// </summary>
       public const String SQL_TRUE = "-1";
        public const String SQL_FALSE = "0";

        /// <summary>
        /// Names of the feedback tables, and of the ID columns used with the Cip and Sercos tables.
        /// </summary>
        public const string MAIN_PORT_TABLE = "FeedbackToDriveType";
        public const string AUX_PORT_TABLE = "FeedbackToDriveTypeAux";
        public const string CIP_FEEDBACK_TABLE = "CipFeedbackTypes";
        public const string CIP_FEEDBACK_ID = "CipID";
        public const string SERCOS_FEEDBACK_TABLE = "SercosFeedbackTypes";
        public const string SERCOS_FEEDBACK_ID = "SercosID";

        /// <summary>
        /// There is one table for each MotorTypeEnum value other than UNDEFINED.
        /// </summary>
        public const string INDUCTION_ROTARY_TABLE = "InductionRotaryMotor";
        public const string PM_ROTARY_TABLE = "PMRotaryMotor";
        public const string INDUCTION_LINEAR_TABLE = "InductionLinearMotor";
        public const string PM_LINEAR_TABLE = "PMLinearMotor";
        public const string RATED_FORCE = "RatedForce";
        public const string FORCE_CONSTANT = "ForceConstant";
        public const string RATED_TORQUE = "RatedTorque";
        public const string TORQUE_CONSTANT = "TorqueConstant";
        #endregion

        #region Define Strings
        /// <summary>
        /// Invariant name of the OLE DB data provider.
        /// </summary>
        public const string DATABASE_TYPE = "System.Data.OleDb";
        #endregion

        #region Exceptions
        /// <summary>
        /// Templates with {0} must go through String.Format; the other messages are used as they
        /// stand.
        /// </summary>
        public const string CTOR_INVALID = "{0} constructor query results were different from what was expected";
        public const string CTOR_EMPTY = "{0} constructor got empty results from database";

        public const string DB_CONN_NOT_OPEN = "Database connection not open.";
        public const string QUERY_EMPTY = "Got empty query results when executing {0}";
        public const string QUERY_INVALID = "Query results were different from what was expected when executing {0}";

        public const string INPUT_NULL_OR_EMPTY = "One of the string fields in the .cmf file is empty.";
        public const string INPUT_NULL = "An Input argument was null.";
        public const string INPUT_INVALID = "An Input argument was not valid.";
        public const string MOTOR_TYPE_INVALID = "The Motor Type doesn't match the Motor or Attributes class being created.";

        public const string QUERY_NULL = "Query results had at least one null value.";
        public const string QUERY_INDEX_INVALID = "The number of columns returned from the query was different from expected.";
        public const string QUERY_CAST_INVALID = "The data queried wasn't of the expected type.";
        public const string QUERY_VALUE_NULL = "The data queried had a null value.";
        public const string GEAR_RATIO_NAN = "Motor Gear Ratio was NaN";
        #endregion
    }
}
