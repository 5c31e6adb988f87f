/*
 * Drives the relay switched output plug-in against a StandInDevice, joined as the host joins them.
 * It checks the view model's default and range validation, a device read into the handler's
 * TempModel, and a write that unlocks and relocks the bank. It also checks saving and loading
 * through IFileDataHandler, copying a loaded model, and an unknown script id. xUnit makes a new
 * instance for each test, so every test starts with zeroed banks, a default model and lastError
 * null.
 */
using System;
using System.Data;
using System.Linq;
using Device;
using FeatureGenerics.DataHandler;
using FeatureGenerics.Scripts;
using FeatureGenerics.ViewModel;
using FeatureSrBridgeRelaySwitchedOutput;
using NetworkLayout;
using Utility;
using Xunit;

public class FeatureSrBridgeRelaySwitchedOutputTests
{
    private const ushort FeatureMemoryBank = 0x9C00;
    private const int RelayBehaviorOffset = 4;

    private readonly FeatureSrBridgeRelaySwitchedOutput.FeatureSrBridgeRelaySwitchedOutput plugin = new FeatureSrBridgeRelaySwitchedOutput.FeatureSrBridgeRelaySwitchedOutput();
    private readonly StandInDevice device = new StandInDevice();
    private readonly SrBridgeRelaySwitchedOutputViewModel viewModel;
    private readonly FeatureDataHandlerBase dataHandler;
    private readonly IFileDataHandler fileDataHandler;
    /// <summary>
    /// Set by the handler's ErrorMessage event; null means no error was raised in this test.
    /// </summary>
    private string lastError;

    public FeatureSrBridgeRelaySwitchedOutputTests()
    {
        // Joined as the host joins them
        viewModel = (SrBridgeRelaySwitchedOutputViewModel)plugin.GetViewModel(1);
        dataHandler = plugin.GetDataHandler(viewModel);
        dataHandler.Script = plugin.GetScript(FeatureScriptIds.FEATURE_SCRIPT_ID_1, device);
        dataHandler.ReadNode = dataHandler.WriteNode = new NetworkNode();
        dataHandler.ErrorMessage += (error, suggestion) => lastError = error;
        fileDataHandler = (IFileDataHandler)dataHandler;
    }

    private SrBridgeRelaySwitchedOutputViewModelData TempModel
    {
        get { return (SrBridgeRelaySwitchedOutputViewModelData)dataHandler.TempModel; }
    }

    /// <summary>
    /// Takes the live model's save output and overwrites its relay behaviour cell, so loads can be
    /// fed values the model does not hold. The model must be valid: an invalid one gives no item,
    /// and the indexer throws KeyNotFoundException.
    /// </summary>
    private FeatureData SavedData(byte relayBehavior)
    {
        FeatureData data = fileDataHandler.GetFeatureData(true);
        data.ItemData[FeatureSet.SrBridgeRelaySwitchedOutput.RelayBehavior].FeatureData.Rows[0][0] = relayBehavior;
        return data;
    }

    /// <summary>
    /// A model of another feature, used only to check that the relay model's device comparison
    /// rejects it with ArgumentException.
    /// </summary>
    private class OtherViewModel : FeatureViewModel
    {
        public OtherViewModel() : base("Other", "Other", 1, null) { }
        public override object Clone() { return this; }
        public override void InitializeParameterDictionary() { }
        public override bool EqualsViewModelFromDevice(FeatureViewModel other, bool compareEnable, bool compareConfiguration) { return false; }
    }

    [Fact]
    public void ViewModelStartsSwitchedOffAndAnEditOutOfRangeMakesItInvalid()
    {
        Assert.Equal(1, viewModel.RelayBehavior.Value);
        Assert.Equal(SrBridgeRelaySwitchedOutputViewModelDefaults.RelayBehavior.Keys.Min(), viewModel.RelayBehavior.Min);
        Assert.Equal(SrBridgeRelaySwitchedOutputViewModelDefaults.RelayBehavior.Keys.Max(), viewModel.RelayBehavior.Max);
        Assert.True(viewModel.IsValid);

        bool changed = false;
        viewModel.ViewModelChanged += (sender, isEdit) => changed = isEdit;
        // 2 lies outside the range of the defaults' keys, so this edit makes the model invalid and
        // raises ViewModelChanged with isEdit true.
        viewModel.RelayBehavior.Value = 2;

        Assert.False(viewModel.IsValid);
        Assert.True(changed);
    }

    [Fact]
    public void ReadTakesTheDeviceByteIntoTheTempModelEachTime()
    {
        device.MemoryBank(FeatureMemoryBank)[RelayBehaviorOffset] = 0;
        dataHandler.ReadConfiguration();

        // The device's 0 reaches only TempModel; the live model keeps its default 1, so the two
        // differ.
        Assert.Equal(0, TempModel.RelayBehavior.Value);
        Assert.Equal(1, viewModel.RelayBehavior.Value);
        Assert.False(TempModel.EqualsViewModelFromDevice(viewModel, false, true));

        // A second read must not take the row of the first
        device.MemoryBank(FeatureMemoryBank)[RelayBehaviorOffset] = 1;
        dataHandler.ReadConfiguration();

        Assert.Equal(1, TempModel.RelayBehavior.Value);
        Assert.True(TempModel.EqualsViewModelFromDevice(viewModel, false, true));
        Assert.Throws<ArgumentException>(() => viewModel.EqualsViewModelFromDevice(new OtherViewModel(), false, true));
    }

    [Fact]
    public void WriteUnlocksTheBankWritesTheByteAndLocksItAgain()
    {
        dataHandler.WriteConfiguration();

        Assert.Equal(1, device.MemoryBank(FeatureMemoryBank)[RelayBehaviorOffset]);
        Assert.True(device.IsLocked(FeatureMemoryBank));
    }

    [Fact]
    public void SaveGivesTheByteOnlyWhenSavingAndNothingForAnInvalidModel()
    {
        // With saving allowed, the valid model gives one item whose table holds the value as a
        // byte; without it, no items; neither raises an error.
        FeatureData saved = fileDataHandler.GetFeatureData(true);
        DataTable table = Assert.Single(saved.ItemData).Value.FeatureData;
        Assert.Equal((byte)1, table.Rows[0][FeatureSet.SrBridgeRelaySwitchedOutput.RelayBehavior]);
        Assert.Empty(fileDataHandler.GetFeatureData(false).ItemData);
        Assert.Null(lastError);

        viewModel.RelayBehavior.Value = 2;

        // Once the model is invalid, saving gives no items, reports an error naming the feature
        // and fails the pre-save check.
        Assert.Empty(fileDataHandler.GetFeatureData(true).ItemData);
        Assert.Contains(FeatureSet.SrBridgeRelaySwitchedOutput.FeatureId, lastError);
        Assert.False(fileDataHandler.IsDataValidForSaving());
    }

    [Fact]
    public void LoadGivesAValidatedModelAndRejectsDataWithoutTheItem()
    {
        // Loading 0 gives a new valid model holding 0, while the live model stays at 1.
        var loaded = (SrBridgeRelaySwitchedOutputViewModelData)fileDataHandler.SetFeatureData(SavedData(0), true, true);
        Assert.Equal(0, loaded.RelayBehavior.Value);
        Assert.True(loaded.IsValid);
        Assert.Equal(1, viewModel.RelayBehavior.Value);

        // An out-of-range 5 still gives a model, flagged invalid rather than null.
        Assert.False(fileDataHandler.SetFeatureData(SavedData(5), true, true).IsValid);

        // Without loading the configuration, the returned model keeps 1 instead of the file's 0.
        var kept = (SrBridgeRelaySwitchedOutputViewModelData)fileDataHandler.SetFeatureData(SavedData(0), true, false);
        Assert.Equal(1, kept.RelayBehavior.Value);
        Assert.Null(lastError);

        // Data with no items gives null and an error naming the feature.
        Assert.Null(fileDataHandler.SetFeatureData(new FeatureData(plugin.FeatureId, null, 1), true, true));
        Assert.Contains(FeatureSet.SrBridgeRelaySwitchedOutput.FeatureId, lastError);
    }

    [Fact]
    public void CopyOfALoadedModelTakesItsValue()
    {
        FeatureViewModel loaded = fileDataHandler.SetFeatureData(SavedData(0), true, true);
        bool changed = false;
        viewModel.ViewModelChanged += (sender, isEdit) => changed = true;

        // Copy goes through each parameter's Value setter, so the live model raises
        // ViewModelChanged.
        viewModel.Copy(loaded);

        Assert.Equal(0, viewModel.RelayBehavior.Value);
        Assert.True(changed);
    }

    [Fact]
    public void UnknownScriptIdGivesNoScript()
    {
        Assert.Null(plugin.GetScript("unknown", device));
    }
}
