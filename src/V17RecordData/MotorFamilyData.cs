using System;
using System.IO;

namespace MotionDatabaseTools.V17RecordData
{
    /// <summary>
    /// One motor family record: its ID, which the motor records refer to, and its name.
    /// </summary>
    class MotorFamilyData : BaseDbData
    {
        // MOTOR FAMILY RECORD SPEC:
        // uint16   motorFamilyID
        // char     motorFamilyName[] ('\0' terminated)

        /// <summary>
        /// 2+2+2 = 6 bytes before the name.
        /// </summary>
        private const int REC_SIZE_FAMILY_WITHOUT_NAME = (sizeof(ushort) + sizeof(ushort) + sizeof(ushort));

        /// <summary>
        /// The highest family ID read or given so far. Shared by every instance, so a new family
        /// never takes an ID that a family of the file already has.
        /// </summary>
        private static ushort _LastMotorFamilyID;

        private ushort _MotorFamilyID;
        private string _FamilyName = "";

        public MotorFamilyData()
        {
        }

        /// <summary>
        /// Makes the record of a new family named by FamilyName, which gets its terminator here,
        /// with the next free family ID.
        /// </summary>
        public void Init(AMotor motor)
        {
            _RecordId = RECORD_ID_MOTORFAMILY;
            _MotorFamilyID = ++_LastMotorFamilyID;
            _FamilyName += "\0";
            _RecordLen = (UInt16)(REC_SIZE_FAMILY_WITHOUT_NAME + _FamilyName.Length);
        }

        public override bool Read(ref BinaryReader reader)
        {
            _RecordId = reader.ReadUInt16();
            if (RECORD_ID_MOTORFAMILY != _RecordId)
                return false;
            _RecordLen = reader.ReadUInt16();
            _MotorFamilyID = reader.ReadUInt16();
            _FamilyName = new string(reader.ReadChars(_RecordLen - REC_SIZE_FAMILY_WITHOUT_NAME));
            if (_MotorFamilyID > _LastMotorFamilyID)
                _LastMotorFamilyID = _MotorFamilyID;
            return true;
        }

        public override bool Write(ref BinaryWriter writer)
        {
            writer.Write(_RecordId);
            writer.Write(_RecordLen);
            writer.Write(_MotorFamilyID);
            writer.Write(_FamilyName.ToCharArray());
            return true;
        }

        /// <summary>
        /// As read, with its '\0' terminator.
        /// </summary>
        public string FamilyName
        {
            get { return _FamilyName; }
            set { _FamilyName = value; }
        }

        public ushort MotorFamilyID
        {
            get { return _MotorFamilyID; }
        }
    }
}
