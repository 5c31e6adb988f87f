// Example host: does the host's part on the stand-ins in stubs/ and runs the steps given as
// arguments, in order, on one view model and one device.
using System;
using System.Collections.Generic;
using System.Data;
using Device;
using FeatureGenerics.DataHandler;
using FeatureGenerics.Scripts;
using FeatureGenerics.ViewModel;
using FeatureSrBridgeRelaySwitchedOutput;
using NetworkLayout;

static class Program
{
    private const ushort FeatureMemoryBank = 0x9C00;
    private const int RelayBehaviorOffset = 4;

    /// <summary>
    /// Runs each argument as a step, in order, on one shared view model, handler and device, so
    /// later steps see what earlier ones left. Steps that take a value consume the next argument
    /// through ++i, and a missing one throws IndexOutOfRangeException. An unknown step returns 1 at
    /// once, after the steps before it have run.
    /// </summary>
    static int Main(string[] args)
    {
        var plugin = new FeatureSrBridgeRelaySwitchedOutput.FeatureSrBridgeRelaySwitchedOutput();
        var device = new StandInDevice();
        var viewModel = (SrBridgeRelaySwitchedOutputViewModel)plugin.GetViewModel(1);
        FeatureDataHandlerBase dataHandler = plugin.GetDataHandler(viewModel);
        // The script must be set before any read or write, since the handler base runs
        // Script.RunQueue after queueing. The device serves as its communication manager, so every
        // access lands in the device's banks.
        dataHandler.Script = plugin.GetScript(FeatureScriptIds.FEATURE_SCRIPT_ID_1, device);
        dataHandler.ReadNode = dataHandler.WriteNode = new NetworkNode();
        // The suggestion may be null, and then only the error is printed.
        dataHandler.ErrorMessage += (error, suggestion) => Console.WriteLine("error: " + error + (suggestion == null ? "" : " " + suggestion));
        var fileDataHandler = (IFileDataHandler)dataHandler;

        for (int i = 0; i < args.Length; i++)
        {
            switch (args[i])
            {
                case "show":
                    Console.WriteLine("feature: {0}, readable name: {1}", viewModel.FeatureId, viewModel.ReadableName);
                    Console.WriteLine("relay behaviour: {0} (min {1}, max {2})", viewModel.RelayBehavior.Value, viewModel.RelayBehavior.Min, viewModel.RelayBehavior.Max);
                    foreach (KeyValuePair<byte, string> choice in SrBridgeRelaySwitchedOutputViewModelDefaults.RelayBehavior)
                    {
                        Console.WriteLine("  choice {0}: label '{1}'", choice.Key, choice.Value);
                    }
                    Console.WriteLine("valid: {0}", viewModel.IsValid);
                    break;
                case "set":
                    // byte.Parse throws for text outside 0 to 255. A value that parses but lies
                    // outside Min and Max is kept; the parameter's change event only turns IsValid
                    // false.
                    viewModel.RelayBehavior.Value = byte.Parse(args[++i]);
                    Console.WriteLine("relay behaviour set to {0}, valid: {1}", viewModel.RelayBehavior.Value, viewModel.IsValid);
                    break;
                case "read":
                    // The read fills the handler's TempModel, a clone of the live model, and
                    // leaves viewModel alone, so the comparison shows whether the device matches
                    // the live values.
                    dataHandler.ReadConfiguration();
                    var tempModel = (SrBridgeRelaySwitchedOutputViewModelData)dataHandler.TempModel;
                    Console.WriteLine("read relay behaviour: {0}, equals the live model: {1}", tempModel.RelayBehavior.Value, tempModel.EqualsViewModelFromDevice(viewModel, false, true));
                    break;
                case "write":
                    dataHandler.WriteConfiguration();
                    Console.WriteLine("wrote; device byte at 0x{0:X4} offset {1}: {2}", FeatureMemoryBank, RelayBehaviorOffset, device.MemoryBank(FeatureMemoryBank)[RelayBehaviorOffset]);
                    break;
                case "save":
                    Save(fileDataHandler, args[++i]);
                    break;
                case "load":
                    // The file's tables are rebuilt into feature data under this feature's id and
                    // the live model's extension and version, one item per table under its name.
                    var data = new FeatureData(plugin.FeatureId, viewModel.FeatureIdExtension, viewModel.FeatureVersion);
                    var dataSet = new DataSet();
                    dataSet.ReadXml(args[++i]);
                    foreach (DataTable table in dataSet.Tables)
                    {
                        data.ItemData.Add(table.TableName, new FeatureItemData { ItemName = table.TableName, FeatureData = table });
                    }
                    // Loading yields a separate model, or null when the data lacks the feature's
                    // item. Copy then takes its parameters into the live model and raises its
                    // change events.
                    FeatureViewModel loaded = fileDataHandler.SetFeatureData(data, true, true);
                    if (loaded == null)
                    {
                        Console.WriteLine("nothing loaded");
                        break;
                    }
                    viewModel.Copy(loaded);
                    Console.WriteLine("loaded relay behaviour: {0}, valid: {1}", viewModel.RelayBehavior.Value, viewModel.IsValid);
                    break;
                default:
                    Console.WriteLine("unknown step '{0}'; steps: show, set N, read, write, save FILE, load FILE", args[i]);
                    return 1;
            }
        }
        return 0;
    }

    /// <summary>
    /// Saves the feature data as XML with its schema, after the pre-save check
    /// </summary>
    private static void Save(IFileDataHandler fileDataHandler, string file)
    {
        fileDataHandler.GetFeatureData(false);
        // An invalid model stops the save here, before any file is written.
        if (!fileDataHandler.IsDataValidForSaving())
        {
            Console.WriteLine("not saved");
            return;
        }
        FeatureData data = fileDataHandler.GetFeatureData(true);
        var dataSet = new DataSet(data.FeatureId);
        foreach (FeatureItemData item in data.ItemData.Values)
        {
            dataSet.Tables.Add(item.FeatureData);
        }
        // The schema goes with the data, so the load step's ReadXml gets back each table's columns
        // and their types.
        dataSet.WriteXml(file, XmlWriteMode.WriteSchema);
        Console.WriteLine("saved {0} item(s) to {1}", data.ItemData.Count, file);
    }
}
