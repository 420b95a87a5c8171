namespace MotionDatabaseTools.V17RecordData
{
    /// <summary>
    /// One drive ID record, kept as read.
    /// </summary>
    class DriveIdData : RawRecordData
    {
        public DriveIdData()
            : base(RECORD_ID_DRIVEID)
        {
        }
    }
}
