using System;
using System.Collections.Generic;
using System.Data;
using System.IO;

namespace MotionDatabaseTools
{
    /// <summary>
    /// Imports .cmf files into the Jet motion database (.mdb), lists its import history and
    /// exports its motors. It follows the singleton pattern, as DatabaseMgrV17 does.
    /// </summary>
    internal class DatabaseMgrV18 : DatabaseMgr
    {
        static DatabaseMgrV18 _Instance;

        /// <summary>
        /// Property to access to this singleton instance.
        /// </summary>
        public static DatabaseMgrV18 Instance
        {
            get
            {
                if (_Instance == null)
                {
                    _Instance = new DatabaseMgrV18();
                }
                return _Instance;
            }
        }

        private DatabaseMgrV18() { }

        /// <summary>
        /// Opens the database; the file must exist, since opening would otherwise create it.
        /// </summary>
        public override void ReadAndValidateDbData()
        {
            if (false == File.Exists(_strDbPathName))
            {
                throw new DatabaseNotFoundException(_strDbPathName + " does not exist.");
            }
            Database.Instance.Open(_strDbPathName);
        }

        /// <summary>
        /// Adds each motor of the .cmf. A motor already in the database is replaced; with a worker
        /// (the dialog) the user is asked first, as DatabaseMgrV17.AddMotors asks, and Cancel
        /// stops the import before anything is written. Without one (quiet mode) it is replaced
        /// without asking.
        /// </summary>
        public override void AddDataToDb(short cmfSerialNum)
        {
            List<AMotor> motorsToAdd = new List<AMotor>();
            foreach (AMotor motor in _ListOfMotors)
            {
                if (null != _workerThread && !_ReplaceAll && motor.IsInTheDatabase())
                {
                    if (_NoReplaceAll)
                        continue;

                    string dialogBox = string.Format("Motor {0} already exists in the database. Do you want to replace it?", motor.CatalogNumber);
                    Buttons result = CustomMessageBox.ShowBox(dialogBox);
                    if (result == Buttons.Cancel)
                    {
                        motorsToAdd.Clear();
                        break;
                    }
                    if (result == Buttons.YesAll)
                        _ReplaceAll = true;
                    else if (result == Buttons.NoAll)
                        _NoReplaceAll = true;
                    if (result == Buttons.No || result == Buttons.NoAll)
                        continue;
                }
                motorsToAdd.Add(motor);
            }

            string history = "";
            for (int i = 0; i < motorsToAdd.Count; i++)
            {
                if (motorsToAdd[i].AddToTheDatabase())
                    history += "Replaced motor: ";
                else
                    history += "New motor: ";
                history += motorsToAdd[i].CatalogNumber + "\r\n";
                ReportProgressToUI(50 + 50 * (i + 1) / motorsToAdd.Count);
            }

            HistoryData historyData = new HistoryData();
            historyData.CmfSerialNum = cmfSerialNum;
            _History = historyData.AddToTheDatabase(history);
        }

        public override string GetImportHistory()
        {
            ReadAndValidateDbData();
            try
            {
                return new HistoryData().GetAllImportHistory();
            }
            finally
            {
                Cleanup();
            }
        }

        public override void Cleanup()
        {
            Database.Instance.Close();
        }

        /// <summary>
        /// Writes every motor of both motor tables to cmfFileName as a .cmf that imports back.
        /// Returns the message for the export log.
        /// </summary>
        public string ExportMotorFromDb(string cmfFileName)
        {
            ReadAndValidateDbData();
            try
            {
                int count = 0;
                string cmfData = "<?xml version=\"1.0\"?>\n<CMF FormatRevision=\"2\">\n";
                foreach (MotorTypeEnum motorType in new MotorTypeEnum[] { MotorTypeEnum.INDUCTION_ROTARY, MotorTypeEnum.INDUCTION_LINEAR })
                {
                    IDataReader reader = Database.Instance.ExecuteRead("SELECT * FROM " + AMotor.GetTableName(motorType));
                    try
                    {
                        while (reader.Read())
                        {
                            cmfData += new AMotor(reader, motorType).GenerateCmfData();
                            count++;
                        }
                    }
                    finally
                    {
                        reader.Close();
                    }
                }
                cmfData += "</CMF>\n";
                File.WriteAllText(cmfFileName, cmfData);
                return "Export was successful! " + count + " motors were written to " + cmfFileName + ".";
            }
            finally
            {
                Cleanup();
            }
        }
    }
}
