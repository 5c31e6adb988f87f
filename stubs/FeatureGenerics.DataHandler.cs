// Stand-in for the host's FeatureGenerics.DataHandler library: the feature data that goes to and
// from files, and the data handler base that runs a feature's device reads and writes.
using System;
using System.Collections.Generic;
using System.Data;
using CommLayerInterface;
using FeatureGenerics.Scripts;
using FeatureGenerics.ViewModel;
using NetworkLayout;

namespace FeatureGenerics.DataHandler
{
    /// <summary>
    /// Data of one feature as it is saved to and loaded from a file
    /// </summary>
    public class FeatureData
    {
        public FeatureData(string featureId, int? featureIdExtension, int featureVersion)
        {
            FeatureId = featureId;
            FeatureIdExtension = featureIdExtension;
            FeatureVersion = featureVersion;
        }

        public string FeatureId { get; }

        public int? FeatureIdExtension { get; }

        public int FeatureVersion { get; }

        /// <summary>
        /// Gets the items by name
        /// </summary>
        public Dictionary<string, FeatureItemData> ItemData { get; } = new Dictionary<string, FeatureItemData>();
    }

    public class FeatureItemData
    {
        public string ItemName { get; set; }

        public DataTable FeatureData { get; set; }
    }

    /// <summary>
    /// Saving to and loading from a file
    /// </summary>
    public interface IFileDataHandler
    {
        FeatureData GetFeatureData(bool allowSaving);

        FeatureViewModel SetFeatureData(FeatureData data, bool allowLoadingEnabled, bool allowLoadingConfiguration);

        bool IsDataValidForSaving();
    }

    /// <summary>
    /// Privileges of the user for a feature
    /// </summary>
    public class PrivilegesData
    {
    }

    /// <summary>
    /// Base of a feature's data handler
    /// </summary>
    public abstract class FeatureDataHandlerBase
    {
        private FeatureViewModel tempModel;

        protected FeatureDataHandlerBase(FeatureViewModel viewModel, string featureId)
        {
            Model = viewModel;
            FeatureId = featureId;
        }

        /// <summary>
        /// Raised with an error and a suggestion (may be null) for the host to show
        /// </summary>
        public event Action<string, string> ErrorMessage;

        public string FeatureId { get; }

        public FeatureViewModel Model { get; }

        /// <summary>
        /// Gets the clone of Model that device reads fill
        /// </summary>
        public FeatureViewModel TempModel
        {
            get { return tempModel ?? (tempModel = (FeatureViewModel)Model.Clone()); }
        }

        public FeatureScript Script { get; set; }

        public NetworkNode ReadNode { get; set; }

        public NetworkNode WriteNode { get; set; }

        public abstract void ReadConfiguration();

        public abstract void WriteConfiguration();

        public abstract void HandleFeatureDataReceived(string featureName);

        protected void InvokeErrorMessage(string error, string suggestion)
        {
            ErrorMessage?.Invoke(error, suggestion);
        }

        /// <summary>
        /// Runs the queueing function, then the script's queue; each read that ran is handed on
        /// to HandleFeatureDataReceived
        /// </summary>
        protected void ExecuteReadWriteFunction(Action function, string featureName)
        {
            function();
            foreach (ReadWriteStatus status in Script.RunQueue())
            {
                if (status == ReadWriteStatus.Read)
                {
                    HandleFeatureDataReceived(featureName);
                }
            }
        }
    }
}
