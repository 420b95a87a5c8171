/*
 * Sets the shape of a binary database record: record-type constants, a 16-bit ID, length and
 * revision, and abstract Read and Write methods that subclasses implement over a BinaryReader or
 * BinaryWriter.
 */
using System;

namespace MotionDatabaseTools.V17RecordData
{
    public abstract class BaseDbData
    {
        #region constants

        /// <summary>
        /// Record-type identifiers, numbered one to nine.
        /// </summary>
        public const int RECORD_ID_DATABASE    = 1;
        public const int RECORD_ID_DRIVE       = 2;
        public const int RECORD_ID_AMP         = 3;
        public const int RECORD_ID_BUSREG      = 4;
        public const int RECORD_ID_MOTOR       = 5;
        public const int RECORD_ID_FEEDBACK    = 6;
        public const int RECORD_ID_MOTORFAMILY = 7;
        public const int RECORD_ID_DRIVEID     = 8;
        public const int RECORD_ID_HISTORY     = 9;

        #endregion constants

        #region fields

        protected UInt16 _RecordId;
        protected UInt16 _RecordLen;
        protected UInt16 _Revision;

        #endregion fields

        public abstract bool Read(ref System.IO.BinaryReader reader);
        
        public abstract bool Write(ref System.IO.BinaryWriter writer);
    }
}
