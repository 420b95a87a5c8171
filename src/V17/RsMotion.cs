namespace MotionDatabaseTools.V17
{
    /// <summary>
    /// Revisions of the binary motion database file (Motion.db).
    /// </summary>
    static class RsMotion
    {
        public enum DB_Version_MajorRevision
        {
            /// <summary>
            /// The highest major revision that DatabaseMgrV17 accepts; from it on, bus regulator
            /// records carry three more module IDs.
            /// </summary>
            REVISION_V5 = 5
        }
    }
}
