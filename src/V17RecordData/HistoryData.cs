using System;
using System.IO;

namespace MotionDatabaseTools.V17RecordData
{
    /// <summary>
    /// One import's history record: the report of the import, as text. Not the
    /// MotionDatabaseTools.HistoryData of the Jet database.
    /// </summary>
    class HistoryData : BaseDbData
    {
        // HISTORY RECORD SPEC:
        // char     report[] ('\0' terminated): GenerateReport's text at the time of the import

        private const int REC_SIZE_HISTORY_WITHOUT_REPORT = (sizeof(ushort) + sizeof(ushort));

        private string _CmfSerialNum = "";
        private string _ImportTime = DateTime.Now.ToString();
        private string _MotionDbVersion = "";
        private string _NewMotors = "";
        private string _ReplacedMotors = "";
        /// <summary>
        /// The report with its terminator, once read or written; null before.
        /// </summary>
        private string _Report;

        public HistoryData()
        {
        }

        public void AddNew(string historyInfo)
        {
            _NewMotors += "  " + historyInfo + "\r\n";
        }

        public void AddReplaced(string historyInfo)
        {
            _ReplacedMotors += "  " + historyInfo + "\r\n";
        }

        public void SetMotionDbVersion(byte major, byte minor, byte custom)
        {
            _MotionDbVersion = major + "." + minor + "." + custom;
        }

        /// <summary>
        /// Empty when no motor was added or replaced. A record read from the file gives the text
        /// it was written with.
        /// </summary>
        public string GenerateReport()
        {
            if (null != _Report)
                return _Report.TrimEnd('\0');
            if (0 == _NewMotors.Length && 0 == _ReplacedMotors.Length)
                return "";

            string report = "\r\n" + _ImportTime + " Serial Number: " + _CmfSerialNum
                + "\r\nMotion Database Version: " + _MotionDbVersion + "\r\n";
            if (0 != _NewMotors.Length)
                report += "New motors:\r\n" + _NewMotors;
            if (0 != _ReplacedMotors.Length)
                report += "Replaced motors:\r\n" + _ReplacedMotors;
            return report;
        }

        public override bool Read(ref BinaryReader reader)
        {
            _RecordId = reader.ReadUInt16();
            if (RECORD_ID_HISTORY != _RecordId)
                return false;
            _RecordLen = reader.ReadUInt16();
            _Report = new string(reader.ReadChars(_RecordLen - REC_SIZE_HISTORY_WITHOUT_REPORT));
            return true;
        }

        /// <summary>
        /// The history of this import is fixed to its report when first written.
        /// </summary>
        public override bool Write(ref BinaryWriter writer)
        {
            if (null == _Report)
            {
                _Report = GenerateReport() + "\0";
                _RecordId = RECORD_ID_HISTORY;
                _RecordLen = (UInt16)(REC_SIZE_HISTORY_WITHOUT_REPORT + _Report.Length);
            }
            writer.Write(_RecordId);
            writer.Write(_RecordLen);
            writer.Write(_Report.ToCharArray());
            return true;
        }

        public string CmfSerialNum
        {
            get { return _CmfSerialNum; }
            set { _CmfSerialNum = value; }
        }
    }
}
