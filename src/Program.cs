/*
 * Parses the command line into static flags, then either runs an import or export with no window,
 * or opens the import dialog. Quiet runs need a file path, work on the default database, and
 * append a timestamped result to a log file. Dialog runs need the Import flag. The exit code is 0
 * on success and -1 when any step throws.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace MotionDatabaseTools
{
    static class Program
    {
        /// <summary>
        /// These are public statics set once by Main before any form, import or export runs.
        /// </summary>
        public static bool _bInternal = false;
        public static bool _bImport = false;
        public static bool _bQuiet = false;
        public static bool _bExport = false;
        public static String _strFile = "";

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static int Main()
        {
            int nRet = 0;
            String strLogMessage = null;
            Form FormToShow = null;
            
            String[] args = Environment.GetCommandLineArgs();
            // Arguments match only by exact, case-sensitive comparison; index 0 is the program
            // path and normally matches nothing.
            for(int i = 0; i < args.Length; i++)
            {
                String itemStr = args[i];

                if (0 == itemStr.CompareTo("Import"))
                {
                    _bImport = true;
                }
                else if (0 == itemStr.CompareTo("Internal"))
                {
                    _bInternal = true;
                }
                else if (0 == itemStr.CompareTo("Quiet"))
                {
                    _bQuiet = true;
                    // Quiet takes the next argument as the file, so "Quiet C:\m.cmf Import" sets
                    // both, while "Quiet Import" takes "Import" as the path and leaves the import
                    // flag unset.
                    if (args.Length > ++i)
                    {
                        _strFile = args[i];
                    }
                }
                else if (0 == itemStr.CompareTo("Export"))
                {
                    _bExport = true;
                }
            }

            try
            {
                if (_bQuiet)
                {
                    if (0 == _strFile.Length)
                    {
                        throw new Exception("Exiting. File path and name is a required command line argument.");
                    }

                    // The database path is set before the import or export branch, so both work on
                    // the default database file.
                    DatabaseMgrV18.Instance.DatabaseNamePath = ProjectStrings.GetDefaultV18DbNamePath();
                    // Import wins when both Import and Export are given; with neither, a quiet run
                    // does no work and logs only the timestamp.
                    if (_bImport)
                    {
                        if (false == File.Exists(_strFile))
                        {
                            throw new Exception("Exiting. " + _strFile + " file does not exist.");
                        }
                        strLogMessage = DatabaseMgrV18.Instance.ImportCmf(null, _strFile);  // No callback function
                    }
                    else if (_bExport)
                    {
                        // Only the folder of the target has to exist; the file itself need not.
                        String path = Path.GetDirectoryName(Path.GetFullPath(_strFile));
                        if (false == Directory.Exists(path))
                        {
                            throw new Exception("Exiting. " + path + " does not exist.");
                        }
                        strLogMessage = DatabaseMgrV18.Instance.ExportMotorFromDb(_strFile);
                    }
                }
                else
                {
                    Application.EnableVisualStyles();
                    Application.SetCompatibleTextRenderingDefault(false);

                    // Only Import sets a form; without it there is nothing to show.
                    if (_bImport)
                        FormToShow = new ImportFormForAll();
                    else
                        throw new Exception("Import is a required command line argument.");

                    FormToShow.StartPosition = FormStartPosition.CenterScreen;
                    Application.Run(FormToShow);
                }
            }
            catch (Exception e)
            {
                // Quiet runs log the failure; in dialog mode it is shown.
                if (_bQuiet)
                {
                    // The prefix follows the same Import-before-Export priority as the work
                    // itself.
                    if (_bImport)
                    {
                        strLogMessage = "Import did not succeed. ";
                    }
                    else if (_bExport)
                    {
                        strLogMessage = "Export did not succeed. ";
                    }

                    strLogMessage += e.Message;
                }
                else
                {
                    MessageBox.Show(e.Message, "Motion Database Import");
                }
                nRet = -1;
            }
            finally
            {
                if (_bQuiet)
                {
                    String strLogPath = ProjectStrings.GetLogPath();
                    // A null message, as from a quiet run with neither flag, adds nothing after
                    // the timestamp.
                    strLogMessage = "\r\n" + System.DateTime.Now.ToString() + ":\r\n" + strLogMessage;

                    // Every run that is not an import, including a quiet run with no operation,
                    // logs to the export file.
                    if (_bImport)
                    {
                        strLogPath += "\\MotionDBImportLog.log";
                    }
                    else
                    {
                        strLogPath += "\\MotionDBExportLog.log";
                    }

                    // The StreamWriter opens in append mode and creates the file if it is absent,
                    // so each run adds one entry.
                    StreamWriter log = new StreamWriter(strLogPath, true);

                    log.WriteLine(strLogMessage);
                    log.Close();
                }
            }
            
            return nRet;
        }
    }
}
