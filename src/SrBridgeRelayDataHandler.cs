using System.Data;
using FeatureGenerics;
using FeatureGenerics.DataHandler;
using FeatureGenerics.ViewModel;
using FeatureSrBridgeRelaySwitchedOutput;
using Utility;

/// <summary>
/// Data handler class for SR Bridge Relay Switched Output feature
/// </summary>
class SrBridgeRelayDataHandler : FeatureDataHandlerBase, IFileDataHandler
{
    /// <summary>
    /// Initializes a new instance of the <see cref="SrBridgeRelayDataHandler"/> class.
    /// </summary>
    /// <param name="viewModel">View model associated with data handler</param>
    public SrBridgeRelayDataHandler(FeatureViewModel viewModel)
        : base(viewModel, Utility.FeatureSet.SrBridgeRelaySwitchedOutput.FeatureId)
    {
    }

    #region Properties
    /// <summary>
    /// Gets the model associated with data handler
    /// </summary>
    private SrBridgeRelaySwitchedOutputViewModelData DataModelInternal
    {
        get { return (SrBridgeRelaySwitchedOutputViewModelData)Model; }
    }

    /// <summary>
    /// Gets the temp data model associated with data handler
    /// </summary>
    private SrBridgeRelaySwitchedOutputViewModelData TempDataModelInternal
    {
        get { return (SrBridgeRelaySwitchedOutputViewModelData)TempModel; }
    }
    #endregion

    #region Methods
    /// <summary>
    /// Gets the FeatureData for saving to file including validation and error handling
    /// </summary>
    /// <param name="allowSaving">If true, get the data that's actually written to the file, otherwise do pre-save checks like validity check</param>
    /// <returns>FeatureData for saving, invalid data on validity check or null if other error</returns>
    public FeatureData GetFeatureData(bool allowSaving)
    {
        FeatureData result = new FeatureData(FeatureId, Model.FeatureIdExtension, Model.FeatureVersion);
        // On invalid data, the error is raised but a FeatureData with no items is still returned,
        // so callers get an empty result rather than null.
        if (!DataModelInternal.IsValid)
        {
            string error = string.Format(FeatureGenericStrings.DataHandler_Error_FeatureDataIsInvalid, FeatureId);
            string suggestion = null;
            // Don't need to suggest anything because the values are already constrained by the view model

            InvokeErrorMessage(error, suggestion);
            return result;
        }

        // When only checking before a save, validity is all that matters and no item data is
        // added.
        if (allowSaving)
        {
            // The table name, column name and item key are the same string, which is the key
            // SetFeatureData and the script look up.
            DataTable relayBehaviorTable = new DataTable(FeatureSet.SrBridgeRelaySwitchedOutput.RelayBehavior);
            relayBehaviorTable.Columns.Add(FeatureSet.SrBridgeRelaySwitchedOutput.RelayBehavior, typeof(byte));
            // One row holding a single byte; SetFeatureData reads back only row 0.
            relayBehaviorTable.Rows.Add(DataModelInternal.RelayBehavior.Value);
            FeatureItemData relayBehaviorItemData = new FeatureItemData { ItemName = FeatureSet.SrBridgeRelaySwitchedOutput.RelayBehavior, FeatureData = relayBehaviorTable };
            result.ItemData.Add(relayBehaviorItemData.ItemName, relayBehaviorItemData);
        }

        return result;
    }

    /// <summary>
    /// Sets the FeatureData to this instance of data handler including validation and error handling
    /// </summary>
    /// <param name="data">New feature data</param>
    /// <param name="allowLoadingEnabled">True if enabled should be loaded from data</param>
    /// <param name="allowLoadingConfiguration">True if configuration should be loaded from data</param>
    /// <returns>FeatureViewModel to set if set return contains valid data. Otherwise null if we can't set any of the data</returns>
    public FeatureViewModel SetFeatureData(FeatureData data, bool allowLoadingEnabled, bool allowLoadingConfiguration)
    {
        // A file without the relay behaviour item is rejected as a whole, before any clone is
        // made.
        if (!data.ItemData.ContainsKey(FeatureSet.SrBridgeRelaySwitchedOutput.RelayBehavior))
        {
            string error = string.Format(FeatureGenericStrings.DataHandler_Error_WhileLoadingFeatureValues, FeatureId);
            string suggestion = null;

            InvokeErrorMessage(error, suggestion);
            return null;
        }

        // Work on a clone so the live model is not touched until the caller applies the returned
        // view model.
        SrBridgeRelaySwitchedOutputViewModelData result = (SrBridgeRelaySwitchedOutputViewModelData)DataModelInternal.Clone();

        // When configuration loading is not allowed, the clone keeps the current value and is
        // still validated and returned.
        if (allowLoadingConfiguration)
        {
            FeatureItemData relayBehaviorItemData = data.ItemData[FeatureSet.SrBridgeRelaySwitchedOutput.RelayBehavior];
            // The cell is unboxed directly to byte, so the column must hold a byte; an empty table
            // makes Rows[0] throw.
            result.RelayBehavior.Value = (byte)relayBehaviorItemData.FeatureData.Rows[0][FeatureSet.SrBridgeRelaySwitchedOutput.RelayBehavior];
        }

        // Validate so a loaded value outside the Min and Max range shows up as invalid instead of
        // being rejected here.
        result.Validate();

        return result;
    }

    /// <summary>
    /// Pre-save checks for data validity
    /// </summary>
    /// <returns>True if data is valid for saving, false otherwise</returns>
    public bool IsDataValidForSaving()
    {
        return Model.IsValid;
    }
    #endregion

    #region FileDataHandler
    /// <summary>
    /// Reads the current configuration state from the device
    /// </summary>
    public override void ReadConfiguration()
    {
        // The cast assumes GetScript supplied a SwitchedOutputScriptBase for this feature.
        SwitchedOutputScriptBase script = (SwitchedOutputScriptBase)Script;
        ExecuteReadWriteFunction(() => script.QueueReadRelayBehavior(ReadNode), FeatureSet.SrBridgeRelaySwitchedOutput.RelayBehavior);
    }

    /// <summary>
    /// Writes the desired configuration to the device
    /// </summary>
    public override void WriteConfiguration()
    {
        var script = (SwitchedOutputScriptBase)Script;

        // The device write takes a byte array; the setting is a single byte.
        byte[] relayBehavior = new[] {DataModelInternal.RelayBehavior.Value};
        ExecuteReadWriteFunction(() => script.QueueWriteRelayBehavior(relayBehavior, WriteNode), FeatureSet.SrBridgeRelaySwitchedOutput.RelayBehavior);
    }

    public override void HandleFeatureDataReceived(string featureName)
    {
        if (featureName == FeatureSet.SrBridgeRelaySwitchedOutput.RelayBehavior)
        {
            DataTable data = Script.GetData(featureName);
            // Device data goes into the temp model, not the live one; row 0 is the byte added by
            // the read callback.
            TempDataModelInternal.RelayBehavior.Value = (byte) data.Rows[0][FeatureSet.SrBridgeRelaySwitchedOutput.RelayBehavior];
        }
    }
    #endregion
}
