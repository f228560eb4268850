/*
 * Holds compile-time plugin version constants; VersionKey is bound to VersionKeyU5, so changing
 * which key applies means editing that line.
 */
namespace GooglePlayGames
{
    public class PluginVersion
    {
        public const string VersionKeyCPP = "00911"; // CPP
        public const string VersionKeyU5 = "00915";  // Unity 5

        public const int VersionInt = 2325;
        public const string VersionString = "0.9.15";
        public const string VersionKey = VersionKeyU5;

        public const int MinGmsCoreVersionCode = 0;
    }
}
