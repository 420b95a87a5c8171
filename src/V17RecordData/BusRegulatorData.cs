/*
 * Reads and writes one bus regulator record of a binary database file. Both methods choose the
 * layout from the static DatabaseMgr._nDbMajorRev, so it must hold the current file's revision
 * before either runs. From revision 5, three more module IDs follow the second one. Write puts the
 * fields back in the order Read took them, so a record that is read and then written keeps its
 * layout.
 */
using System;
using System.IO;

namespace MotionDatabaseTools.V17RecordData
{
    class BusRegulatorData : BaseDbData
    {
        // BUS REGULATOR RECORD SPEC:
        // uint16   busRegulatorID
        // uint32   validDriveSystemModuleID1
        // uint32   validDriveSystemModuleID2
        // uint32   validDriveSystemModuleID3
        // uint32   validDriveSystemModuleID4
        // uint32   validDriveSystemModuleID5
        // float    busRegulatorPrated
        // uint32   reserved1
        // float    reserved2
        // char     busRegulatorCatalogNumber[]

        private const int MAX_RECORD_SIZE_BUSREG            = (REC_SIZE_BUSREG_WITHOUT_CATNUM + 64);
        /// <summary>
        /// Each cap allows at most 64 catalog characters beyond the fixed part: 26 + 64 = 90 bytes,
        /// or 38 + 64 = 102 from revision 5.
        /// </summary>
        private const int MAX_RECORD_SIZE_BUSREG_REV5 = (REC_SIZE_BUSREG_WITHOUT_CATNUM_REV5 + 64);

        /// <summary>
        /// This counts the record ID and length words, the regulator ID, two module IDs, the rating
        /// and both reserved fields: 2+2+2+4+4+4+4+4 = 26 bytes.
        /// </summary>
        private const int REC_SIZE_BUSREG_WITHOUT_CATNUM = (sizeof(ushort) + sizeof(ushort) + sizeof(ushort) + sizeof(uint) + sizeof(uint) + sizeof(float) + sizeof(uint) + sizeof(float));
        /// <summary>
        /// This adds the three module IDs of revision 5: 26 + 12 = 38 bytes.
        /// </summary>
        private const int REC_SIZE_BUSREG_WITHOUT_CATNUM_REV5 = (REC_SIZE_BUSREG_WITHOUT_CATNUM + sizeof(uint) + sizeof(uint) + sizeof(uint));
        

        private ushort _BusRegulatorID;
        private uint _ValidDriveSystemModuleID1;
        private uint _ValidDriveSystemModuleID2;
        private float _BusRegulatorPrated;
        private uint _ValidDriveSystemModuleID3;
        private uint _ValidDriveSystemModuleID4;
        private uint _ValidDriveSystemModuleID5;
        private uint _Reserved1;
        private float _Reserved2;
        private char[] _BusRegulatorCatalogNumber = new char[0];

        public BusRegulatorData()
        {

        }

        public override bool Read(ref BinaryReader reader)
        {
            Int32 maxSize = MAX_RECORD_SIZE_BUSREG;
            Int32 recSize = REC_SIZE_BUSREG_WITHOUT_CATNUM;

            if ((UInt32)V17.RsMotion.DB_Version_MajorRevision.REVISION_V5 <= DatabaseMgr._nDbMajorRev) // v20 bus reg changes
            {
                maxSize = MAX_RECORD_SIZE_BUSREG_REV5;
                recSize = REC_SIZE_BUSREG_WITHOUT_CATNUM_REV5;
            }

            _RecordId = reader.ReadUInt16();
            // A record of another type returns false with the reader already two bytes further on;
            // the stream is not rewound here.
            if (RECORD_ID_BUSREG != _RecordId)
                return false;
            _RecordLen = reader.ReadUInt16();
            // Only the upper bound is checked; a length below the fixed part makes the character
            // count negative, and ReadChars then throws.
            if (_RecordLen > maxSize)
                throw new Exception("Bus Regulator record is too long.");
            _BusRegulatorID = reader.ReadUInt16();
            _ValidDriveSystemModuleID1= reader.ReadUInt32();
            _ValidDriveSystemModuleID2 = reader.ReadUInt32();
            if ((UInt32)V17.RsMotion.DB_Version_MajorRevision.REVISION_V5 <= DatabaseMgr._nDbMajorRev) // v20 bus reg changes
            {
                _ValidDriveSystemModuleID3 = reader.ReadUInt32();
                _ValidDriveSystemModuleID4 = reader.ReadUInt32();
                _ValidDriveSystemModuleID5 = reader.ReadUInt32();
            }
            _BusRegulatorPrated = reader.ReadSingle();
            _Reserved1 = reader.ReadUInt32();
            _Reserved2 = reader.ReadSingle();
            // The catalog number is whatever remains of the record: a length of 40 before revision
            // 5 gives 40 - 26 = 14 characters.
            _BusRegulatorCatalogNumber = reader.ReadChars(_RecordLen - recSize);
           
            return true;
        }
        public override bool Write(ref BinaryWriter writer)
        {
            writer.Write(_RecordId);
            writer.Write(_RecordLen);
            writer.Write(_BusRegulatorID);
            writer.Write(_ValidDriveSystemModuleID1);
            writer.Write(_ValidDriveSystemModuleID2);
            if ((UInt32)V17.RsMotion.DB_Version_MajorRevision.REVISION_V5 <= DatabaseMgr._nDbMajorRev) // v20 bus reg changes
            {
                writer.Write(_ValidDriveSystemModuleID3);
                writer.Write(_ValidDriveSystemModuleID4);
                writer.Write(_ValidDriveSystemModuleID5);
            }
            writer.Write(_BusRegulatorPrated);
            writer.Write(_Reserved1);
            writer.Write(_Reserved2);
            // The catalog characters are written exactly as they were read, so any terminator they
            // hold goes back out with them.
            writer.Write(_BusRegulatorCatalogNumber);
            return true;
        }
     }
}
