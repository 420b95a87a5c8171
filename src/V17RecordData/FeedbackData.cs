namespace MotionDatabaseTools.V17RecordData
{
    /// <summary>
    /// One feedback record, kept as read.
    /// </summary>
    class FeedbackData : RawRecordData
    {
        public FeedbackData()
            : base(RECORD_ID_FEEDBACK)
        {
        }
    }
}
