// Stand-in for the host's Utility library: the names of this feature in the host's feature set.
namespace Utility
{
    /// <summary>
    /// Ids and names of the features the host knows
    /// </summary>
    public static class FeatureSet
    {
        /// <summary>
        /// Names of the SR Bridge Relay Switched Output feature
        /// </summary>
        public static class SrBridgeRelaySwitchedOutput
        {
            public const string FeatureId = "SrBridgeRelaySwitchedOutput";
            public const string ShortName = "SR Bridge Relay Switched Output";
            /// <summary>
            /// Name of the relay behaviour item, table and column
            /// </summary>
            public const string RelayBehavior = "RelayBehavior";
        }
    }
}
