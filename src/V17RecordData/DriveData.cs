namespace MotionDatabaseTools.V17RecordData
{
    /// <summary>
    /// One drive record, kept as read.
    /// </summary>
    class DriveData : RawRecordData
    {
        public DriveData()
            : base(RECORD_ID_DRIVE)
        {
        }
    }
}
