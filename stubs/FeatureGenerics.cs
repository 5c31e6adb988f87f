// Stand-in for the host's FeatureGenerics library: its error texts and the interfaces a feature
// plug-in implements for the host.
using CommLayer;
using DeviceLayerInterface;
using FeatureGenerics.DataHandler;
using FeatureGenerics.Scripts;
using FeatureGenerics.ViewModel;
using NetworkLayout;

namespace FeatureGenerics
{
    /// <summary>
    /// Texts the host shows; {0} is the feature id
    /// </summary>
    public static class FeatureGenericStrings
    {
        public const string DataHandler_Error_FeatureDataIsInvalid = "The data of feature {0} is invalid.";
        public const string DataHandler_Error_WhileLoadingFeatureValues = "An error occurred while loading the values of feature {0}.";
    }
}

namespace FeatureGenerics.Interfaces
{
    /// <summary>
    /// A feature plug-in as the host loads it
    /// </summary>
    public interface IFeaturePlugin
    {
        string FeatureId { get; }

        FeatureScript GetScript(string scriptId, ICommunicationManager commManager, object specialParametersObject = null);

        FeatureViewModel GetViewModel(int featureVersion, string featureId = null, string readableName = null, object specialParametersObject = null);

        void InitializeViewModel(IDeviceProperties properties, FeatureViewModel viewModel, NetworkNode readNode = null);

        FeatureDataHandlerBase GetDataHandler(FeatureViewModel viewModel, IFeatures featureSet = null, PrivilegesData privilegesData = null);
    }

    /// <summary>
    /// The feature set of a device
    /// </summary>
    public interface IFeatures
    {
    }
}
