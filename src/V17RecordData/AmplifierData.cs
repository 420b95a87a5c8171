namespace MotionDatabaseTools.V17RecordData
{
    /// <summary>
    /// One amplifier record, kept as read.
    /// </summary>
    class AmplifierData : RawRecordData
    {
        public AmplifierData()
            : base(RECORD_ID_AMP)
        {
        }
    }
}
