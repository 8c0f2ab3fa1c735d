namespace GooglePlayGames
{
    /// <summary>
    /// The Google Play games plugin version.
    /// </summary>
    public class PluginVersion
    {
        // -------------------
        // VERSION NUMBERING
        //
        // Format: a.b.c (example: 0.9.1)
        //
        // a: major version. Changes when backwards-incompatible changes are made that will prevent apps compiled against
        //    the older version from working with the new one (for example, if we eliminate some public API function).
        //    At a major version change, all bets are off with regard to backwards compatibility.
        //
        // b: minor version. Changes when we add functionality in a backwards-compatible way. In other words, this is
        //    typically an incremental release (most will be this kind). Prior functionality will always be maintained
        //    on minor version changes.
        //
        // c: "revision". We rarely make revision releases. This is typically reserved for bug fix releases for
        //    critical bugs that need to be deployed right away.
        //
        // Those numbers affect the version key constants VersionKey and VersionString below.


        // -----------
        // VERSION KEY - read this before changing the version!
        //
        // Every version is identified by a key of the form "00920" (for example).
        //
        // In human-readable decimal, each of "major" and "minor" occupy exactly two decimal places, and
        // revision occupies one decimal place.
        // This ensures that version keys sort in numerical order.

        /// <summary>
        /// The v0.9.11 C++ version (only used for .cs file version correspondence).
        /// </summary>
        public const string VersionKeyCPP = "00911";

        /// <summary>
        /// The v0.9.15 version key (only used for .cs file version correspondence).
        /// </summary>
        public const string VersionKeyU5 = "00915";

        /// <summary>
        /// The v0.9.20 C# version.
        /// </summary>
        public const int VersionInt = 2336;

        /// <summary>
        /// The human-readable plugin version.
        /// </summary>
        public const string VersionString = "0.9.20";

        /// <summary>
        /// The plugin version key.
        /// </summary>
        public const string VersionKey = "00920";

        /// <summary>
        /// The minimum required Google Play services version code.
        /// </summary>
        public const int MinGmsCoreVersionCode = 0;
    }
}
