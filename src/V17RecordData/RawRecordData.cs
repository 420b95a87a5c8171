using System;
using System.IO;

namespace MotionDatabaseTools.V17RecordData
{
    /// <summary>
    /// A record that the import does not change: the bytes after its header are kept as read and
    /// written back as they are.
    /// </summary>
    abstract class RawRecordData : BaseDbData
    {
        private UInt16 _ExpectedRecordId;
        private byte[] _Data = new byte[0];

        protected RawRecordData(UInt16 recordId)
        {
            _ExpectedRecordId = recordId;
        }

        public override bool Read(ref BinaryReader reader)
        {
            _RecordId = reader.ReadUInt16();
            // A different id means this is not a record of this type; the id bytes have already
            // been consumed.
            if (_ExpectedRecordId != _RecordId)
                return false;
            _RecordLen = reader.ReadUInt16();
            // The length counts the whole record, its 4 header bytes included.
            _Data = reader.ReadBytes(_RecordLen - sizeof(UInt16) - sizeof(UInt16));
            return true;
        }

        public override bool Write(ref BinaryWriter writer)
        {
            writer.Write(_RecordId);
            writer.Write(_RecordLen);
            writer.Write(_Data);
            return true;
        }
    }
}
