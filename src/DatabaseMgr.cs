/*
 * Imports a CMF file into a database and leaves the reading, writing, history and cleanup of a
 * particular database to subclasses. ImportCmf resets the motor list and both replace flags, gives
 * the file and this manager to a CmfParser, and has the file checked. The subclass then reads and
 * validates its database, and the parser fills the motor list while reporting progress on the
 * worker. Finally the subclass stores the data under the file's serial number, and the method
 * returns _History.
 */
using System.Collections.Generic;
using System.ComponentModel;


namespace MotionDatabaseTools
{
    public abstract class DatabaseMgr
    {
        #region fields
        protected string _History = "";

        private CmfParser _cmfParser;

        protected bool _ReplaceAll;
        protected bool _NoReplaceAll;

        protected List<AMotor> _ListOfMotors;
        protected System.ComponentModel.BackgroundWorker _workerThread;

        protected string _strDbPathName = "";

        public static int _nDbMajorRev;
        #endregion fields

        protected DatabaseMgr()
        {
            _ListOfMotors = new List<AMotor>();
            _cmfParser = new CmfParser();
        }

        public abstract void AddDataToDb(short cmfSerialNum);

        #region Import CMF

        public string ImportCmf(System.ComponentModel.BackgroundWorker workerThread, string cmfFileName)
        {
            // These are reset on every import, so motors and Replace/NoReplace answers from an
            // earlier run do not carry over.
            _ListOfMotors.Clear();
            _ReplaceAll = false;
            _NoReplaceAll = false;

            _workerThread = workerThread;
            
            
            _cmfParser.Init(cmfFileName, this);
            _cmfParser.ValidateFile();
            ReadAndValidateDbData();
            // Parse hands back its own list through the out parameter, which replaces the list
            // cleared above.
            _cmfParser.Parse(workerThread, out _ListOfMotors);
            AddDataToDb(_cmfParser.CmfSerialNum);
            return _History;
        }

        public abstract void ReadAndValidateDbData();


        #endregion

        public abstract string GetImportHistory();

        #region Properties

        public bool ReplaceAll
        {
            get { return _ReplaceAll; }
            set { _ReplaceAll = value; }
        }

        public bool NoReplaceAll
        {
            get { return _NoReplaceAll; }
            set { _NoReplaceAll = value; }
        }

        public string DatabaseNamePath
        {
            set { _strDbPathName = value; }
            get { return _strDbPathName; }
        }

        public abstract void Cleanup();

        protected void ReportProgressToUI(int percent)
        {
            // If ImportCmf was given a null worker, progress is simply not reported.
            if (null != _workerThread)
            {
                _workerThread.ReportProgress(percent);
            }
        }

        #endregion Properties
    };

}
