namespace BriviTec.Mobile.Constants
{
    /// <summary>
    /// Constants for <see cref="SqliteService"/>
    /// </summary>
    public static class SqliteServiceConstants
    {
        /// <summary>
        /// the SQLite database name
        /// </summary>
        public const string DbFileName = "cvflexdb";

        /// <summary>
        /// the first main storage directory
        /// </summary>
        /// <remarks>needed for iOS</remarks>
        public const string DirectoryLevel1 = "Library";

        /// <summary>
        /// the second main storage directory
        /// <remarks>needed for iOS</remarks>
        /// </summary>
        public const string DirectoryLevel2 = "Databases";
    }
}
