using System;
using CommLayer;
using DeviceLayerInterface;
using FeatureGenerics.DataHandler;
using FeatureGenerics.Interfaces;
using FeatureGenerics.ViewModel;
using NetworkLayout;
using Utility;
using FeatureGenerics.Scripts;

namespace FeatureSrBridgeRelaySwitchedOutput
{
    /// <summary>
    /// Main feature class - Contains view model, data handler and scripts
    /// </summary>
    public class FeatureSrBridgeRelaySwitchedOutput : IFeaturePlugin
    {
        /// <summary>
        /// Gets the feature ID of feature
        /// </summary>
        public string FeatureId
        {
            get
            {
                // This id must match the one the data handler passes to its base, or file data and
                // device reads will not line up with this plugin.
                return Utility.FeatureSet.SrBridgeRelaySwitchedOutput.FeatureId;
            }
        }

        /// <summary>
        /// Gets feature script.
        /// </summary>
        /// <param name="scriptId">Script Id to get corresponding script</param>
        /// <param name="commManager">Communication Manager used by feature script</param>
        /// <param name="specialParametersObject">Special parameters for scripts (null if N/A)</param>
        /// <returns>Script for this feature and id</returns>
        public FeatureScript GetScript(string scriptId, ICommunicationManager commManager, object specialParametersObject = null)
        {
            //Script for ID 1 (Only script available)
            if (scriptId == FeatureScriptIds.FEATURE_SCRIPT_ID_1)
            {
                // A new script is built on each call, so callers do not share queued actions or
                // read data between scripts.
                return new SwitchedOutputScript(commManager);
            }

            // Any other script id yields null; callers must handle the absence of a script.
            return null;
        }

        /// <summary>
        /// Gets feature view model for the specified feature.
        /// </summary>
        /// <param name="featureVersion">Version of feature</param>
        /// <param name="featureId">Feature id to get view model for</param>
        /// <param name="readableName">Feature name for ease of readability</param>
        /// <param name="specialParametersObject">Special parameters for view model (null if N/A)</param>
        /// <returns>View model for given feature id</returns>
        public FeatureViewModel GetViewModel(int featureVersion, string featureId = null, string readableName = null, object specialParametersObject = null)
        {
            // The featureId and readableName arguments are ignored: the id and short name always
            // come from the feature set, and the extension is always null.
            return new SrBridgeRelaySwitchedOutputViewModel(Utility.FeatureSet.SrBridgeRelaySwitchedOutput.FeatureId,
                                                            Utility.FeatureSet.SrBridgeRelaySwitchedOutput.ShortName,
                                                            featureVersion,
                                                            null);
        }
        /// <summary>
        /// Initializes the view model
        /// </summary>
        /// <param name="properties">Device property</param>
        /// <param name="viewModel">View model to initialize</param>
        /// <param name="readNode">Node to read from when initializing the view model</param>
        public void InitializeViewModel(IDeviceProperties properties, FeatureViewModel viewModel, NetworkNode readNode = null)
        {
        }

        /// <summary>
        /// Gets the feature data handler for the feature view model instance.
        /// </summary>
        /// <param name="viewModel">View model to get data handler for</param>
        /// <param name="featureSet">Feature set used for this device. N/A for SR program features</param>
        /// <param name="privilegesData">Any user privileges for this feature. N/A for SR program features</param>
        /// <returns>DataHandler for feature view model</returns>
        public FeatureDataHandlerBase GetDataHandler(FeatureViewModel viewModel, IFeatures featureSet = null, PrivilegesData privilegesData = null)
        {
            // The "as" cast yields null when the view model is of another type, so the data
            // handler is then built with a null view model rather than failing here.
            return new SrBridgeRelayDataHandler(viewModel as SrBridgeRelaySwitchedOutputViewModel);
        }
    }
}
