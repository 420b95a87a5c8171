namespace MotionDatabaseTools
{
    /// <summary>
    /// The header of the .cmf file validated last: &lt;CMF FormatRevision="2" SerialNum="12"&gt;.
    /// </summary>
    public class CmfFileData
    {
        public static int _FormatRevision;

        /// <summary>
        /// 0 when the file gives no serial number.
        /// </summary>
        public static short _SerialNum;
    }
}
