/*
 * Reads and writes the header record that names a database file and gives its revision, and can
 * add a "+n" suffix to the name. Read chooses the layout from the major revision it finds in the
 * record. UpdateName renames and resizes the record in memory, and Write then emits it with the
 * checksum set to zero.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace MotionDatabaseTools.V17RecordData
{
    class MotionDbData : BaseDbData
    {
        // DATABASE RECORD SPEC: (These are for db format version 2. Later versions have catnum, otherwise same)
        // uint32 checksum
        // uint8  major
        // uint8  minor
        // char   filename[]
        private const int MAX_RECORD_SIZE_DATABASE                  = 47;
        /// <summary>
        /// ID, length, checksum, major and minor take 2+2+4+1+1 = 10 bytes, so the 47-byte cap
        /// leaves 37 name characters.
        /// </summary>
        private const int REC_SIZE_DATABASE_WITHOUT_CATNUM_PRE_V3   = ( sizeof(ushort) + sizeof(ushort) + sizeof(uint) + sizeof(byte) + sizeof(byte) );
        /// <summary>
        /// Adding the custom minor byte and the reserved word gives 15 bytes, which leaves 32 name
        /// characters under the cap.
        /// </summary>
        private const int REC_SIZE_DATABASE_WITHOUT_CATNUM          = ( REC_SIZE_DATABASE_WITHOUT_CATNUM_PRE_V3 + sizeof(byte) + sizeof(uint) );

        private uint _Checksum;
        private byte _MajorRev;
        private byte _MinorRev;
        private byte _CustMinorRev;
        private uint _Reserved;
        private string _FileName = "";

        public MotionDbData()
        {
        }

        public override bool Read(ref BinaryReader reader)
        {
            char[] name = new char[0];
            _RecordId = reader.ReadUInt16();
            _RecordLen = reader.ReadUInt16();
            if (_RecordLen > MAX_RECORD_SIZE_DATABASE)
                throw new Exception("Size of the database data record is larger than expected.");
            _Checksum = reader.ReadUInt32();
            _MajorRev = reader.ReadByte();
            _MinorRev = reader.ReadByte();
            // Revisions 0 to 2 have no custom minor or reserved field; any higher revision takes
            // the second branch.
            if (2 >= _MajorRev) // Pre version 3
            {
                _CustMinorRev = 0;
                _Reserved = 0;
                name = reader.ReadChars(_RecordLen - REC_SIZE_DATABASE_WITHOUT_CATNUM_PRE_V3);
            }
            else if (3 <= _MajorRev) // Version 3.
            {
                _CustMinorRev = reader.ReadByte();
                _Reserved = reader.ReadUInt32();
                name = reader.ReadChars(_RecordLen - REC_SIZE_DATABASE_WITHOUT_CATNUM);
            }
            _FileName = new string(name);
            // When the name holds a NUL, only its last character is dropped, which removes one
            // trailing terminator: "Motors\0" becomes "Motors".
            if (_FileName.Contains("\0"))
                _FileName = _FileName.Remove(_FileName.Length - 1);
            return true;
        }
        public override bool Write(ref BinaryWriter writer)
        {
            writer.Write(_RecordId);
            writer.Write(_RecordLen);
            writer.Write((UInt32)0); // Checksum not implemented so use 0.
            writer.Write(_MajorRev);
            writer.Write(_MinorRev);
            if (2 < _MajorRev) // Version 3.
            {
                writer.Write(_CustMinorRev);
                writer.Write(_Reserved);
            }
            // The length counts the terminator that Read strips, so the name is padded back to it.
            int nNameLen = _RecordLen - ((2 < _MajorRev) ? REC_SIZE_DATABASE_WITHOUT_CATNUM : REC_SIZE_DATABASE_WITHOUT_CATNUM_PRE_V3);
            writer.Write(_FileName.PadRight(nNameLen, '\0').ToCharArray());
            return true;
        }
        /// <summary>
        /// Appends "+1" or raises an existing suffix, so "Motors" becomes "Motors+1" and "Motors+3"
        /// becomes "Motors+4"; a fractional suffix is truncated before the increment, and text
        /// after the plus that is not a number makes Convert.ToDecimal throw.
        /// </summary>
        public void UpdateName()
        {
            int index = _FileName.IndexOf('+');
            if (-1 == index)
            {
                _FileName += "+1";
            }
            else
            {
                string version = _FileName.Substring(index + 1);
                int val = (int)Convert.ToDecimal(version);
                _FileName = _FileName.Substring(0, index) + "+" + (val + 1);
            }
            if (2 < _MajorRev) // Version 3
            {
                _CustMinorRev = 255;
                // The length counts the terminator appended below: "Motors+1" at revision 3 gives
                // 15 + 8 + 1 = 24.
                _RecordLen = (UInt16)(REC_SIZE_DATABASE_WITHOUT_CATNUM + _FileName.Length + 1);
            }
            else
            {
                _RecordLen = (UInt16)(REC_SIZE_DATABASE_WITHOUT_CATNUM_PRE_V3 + _FileName.Length + 1);
            }
            // Because the terminator is now part of the name, Write's padding adds nothing after a
            // rename.
            _FileName += "\0";
        }
        public byte MajorRev
        {
            get
            {
                return (_MajorRev);
            }
        }
        public byte MinorRev
        {
            get
            {
                return (_MinorRev);
            }
        }
        /// <summary>
        /// This is 0 for records read at revision 2 or lower, which have no such field.
        /// </summary>
        public byte CustomRev
        {
            get
            {
                return (_CustMinorRev);
            }
        }
    }
}
