using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Xml;

namespace MotionDatabaseTools
{
    /// <summary>
    /// Reads a .cmf file: the CMF root with its header, then one AMotor for each Motor element.
    /// </summary>
    public class CmfParser
    {
        #region Field names
        private const string ROOT = "CMF";
        private const string FORMAT_REVISION = "FormatRevision";
        private const string SERIAL_NUM = "SerialNum";
        private const string MOTOR = "Motor";
        #endregion

        private string _CmfFileName = "";

        public void Init(string cmfFileName, DatabaseMgr dbMgr)
        {
            _CmfFileName = cmfFileName;
        }

        /// <summary>
        /// Throws unless the root is CMF with a FormatRevision; fills CmfFileData from it.
        /// </summary>
        public void ValidateFile()
        {
            XmlTextReader xmlReader = new XmlTextReader(File.OpenRead(_CmfFileName));
            try
            {
                xmlReader.MoveToContent();
                if (ROOT != xmlReader.Name)
                    throw new XmlException(_CmfFileName + " is not a .cmf file: its root is not " + ROOT + ".");

                string formatRevision = xmlReader.GetAttribute(FORMAT_REVISION);
                if (null == formatRevision)
                    throw new XmlException(FORMAT_REVISION + " is a required attribute for " + ROOT + " section");
                CmfFileData._FormatRevision = Convert.ToInt32(formatRevision);

                string serialNum = xmlReader.GetAttribute(SERIAL_NUM);
                CmfFileData._SerialNum = (null == serialNum) ? (short)0 : Convert.ToInt16(serialNum);
            }
            finally
            {
                xmlReader.Close();
            }
        }

        /// <summary>
        /// Progress goes up to 50 as the file is read; the rest is left to the writing.
        /// </summary>
        public void Parse(BackgroundWorker workerThread, out List<AMotor> motors)
        {
            motors = new List<AMotor>();
            FileStream cmfStream = File.OpenRead(_CmfFileName);
            XmlTextReader xmlReader = new XmlTextReader(cmfStream);
            try
            {
                while (xmlReader.ReadToFollowing(MOTOR))
                {
                    motors.Add(new AMotor(xmlReader));
                    if (null != workerThread)
                        workerThread.ReportProgress((int)(50 * cmfStream.Position / cmfStream.Length));
                }
            }
            finally
            {
                xmlReader.Close();
            }
        }

        public short CmfSerialNum
        {
            get { return CmfFileData._SerialNum; }
        }
    }
}
