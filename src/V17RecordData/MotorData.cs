using System;
using System.IO;

namespace MotionDatabaseTools.V17RecordData
{
    /// <summary>
    /// One motor record: the motor's family, its type and its catalog number.
    /// </summary>
    class MotorData : BaseDbData
    {
        // MOTOR RECORD SPEC:
        // uint16   motorFamilyID
        // uint16   motorType (MotorTypeEnum)
        // char     motorCatalogNumber[] ('\0' terminated)

        /// <summary>
        /// 2+2+2+2 = 8 bytes before the catalog number.
        /// </summary>
        private const int REC_SIZE_MOTOR_WITHOUT_CATNUM = (sizeof(ushort) + sizeof(ushort) + sizeof(ushort) + sizeof(ushort));

        private ushort _MotorFamily;
        private ushort _MotorType;
        private string _CatalogNum = "";

        public MotorData()
        {
        }

        /// <summary>
        /// Makes the record of a motor read from the .cmf; its family is set apart.
        /// </summary>
        public void Init(AMotor motor)
        {
            _RecordId = RECORD_ID_MOTOR;
            _MotorType = (ushort)motor.MotorType;
            _CatalogNum = motor.CatalogNumber + "\0";
            _RecordLen = (UInt16)(REC_SIZE_MOTOR_WITHOUT_CATNUM + _CatalogNum.Length);
        }

        public override bool Read(ref BinaryReader reader)
        {
            _RecordId = reader.ReadUInt16();
            if (RECORD_ID_MOTOR != _RecordId)
                return false;
            _RecordLen = reader.ReadUInt16();
            _MotorFamily = reader.ReadUInt16();
            _MotorType = reader.ReadUInt16();
            _CatalogNum = new string(reader.ReadChars(_RecordLen - REC_SIZE_MOTOR_WITHOUT_CATNUM));
            return true;
        }

        public override bool Write(ref BinaryWriter writer)
        {
            writer.Write(_RecordId);
            writer.Write(_RecordLen);
            writer.Write(_MotorFamily);
            writer.Write(_MotorType);
            writer.Write(_CatalogNum.ToCharArray());
            return true;
        }

        /// <summary>
        /// The motor's line in the import history.
        /// </summary>
        public string GetHistoryInfo()
        {
            return _CatalogNum.TrimEnd('\0');
        }

        /// <summary>
        /// With its '\0' terminator.
        /// </summary>
        public string CatalogNum
        {
            get { return _CatalogNum; }
        }

        /// <summary>
        /// The ID of the motor's MotorFamilyData.
        /// </summary>
        public ushort MotorFamily
        {
            get { return _MotorFamily; }
            set { _MotorFamily = value; }
        }
    }
}
