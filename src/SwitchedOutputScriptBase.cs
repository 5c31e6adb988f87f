using System;
using System.Collections.Generic;
using System.Data;
using CommLayer;
using CommLayerInterface;
using FeatureGenerics.Scripts;
using NetworkLayout;
using Utility;

/// <summary>
/// General SRBridgeRelaySwitchedOutputScript. Shared among different versions
/// </summary>
internal abstract class SwitchedOutputScriptBase : FeatureScript
{
    /// <summary>
    /// The base receives null for its second argument.
    /// </summary>
    protected SwitchedOutputScriptBase(ICommunicationManager commManager)
        : base(commManager, null)
    {
        // Default values
        DataTable relayBehaviorTable = new DataTable(FeatureSet.SrBridgeRelaySwitchedOutput.RelayBehavior);
        // The table is created up front so that reads can add rows and GetData can return it
        // before any read has run.
        relayBehaviorTable.Columns.Add(FeatureSet.SrBridgeRelaySwitchedOutput.RelayBehavior, typeof(byte));
        FeatureData.Add(FeatureSet.SrBridgeRelaySwitchedOutput.RelayBehavior, relayBehaviorTable);
    }

    /// <summary>
    /// Clears the read data and schedules the read configuration action.
    /// </summary>
    /// <param name="node">Network node to read from</param>
    internal void QueueReadRelayBehavior(NetworkNode node)
    {
        // Clearing first keeps a stale row from an earlier read from being taken as row 0 for this
        // read.
        FeatureData[FeatureSet.SrBridgeRelaySwitchedOutput.RelayBehavior].Clear();
        // The read runs later when the queue processes it; the node is captured at queue time.
        QueueAction(() => ReadRelayBehavior(node), FeatureSet.SrBridgeRelaySwitchedOutput.RelayBehavior, ReadWriteStatus.Read, node);
    }

    /// <summary>
    /// Implementation of read from script.
    /// </summary>
    /// <param name="node">Node to read from</param>
    protected abstract void ReadRelayBehavior(NetworkNode node);

    /// <summary>
    /// Schedules the write configuration action.
    /// </summary>
    /// <param name="relayBehavior">Data to write to device</param>
    /// <param name="node">Network node to write to</param>
    internal void QueueWriteRelayBehavior(byte[] relayBehavior, NetworkNode node)
    {
        // The byte array is captured by the lambda, so it must not be changed before the queued
        // write runs.
        QueueAction(() => WriteRelayBehavior(relayBehavior, node), FeatureSet.SrBridgeRelaySwitchedOutput.RelayBehavior, ReadWriteStatus.Write, node);
    }

    /// <summary>
    /// Implementation of write to script.
    /// </summary>
    /// <param name="relayBehavior">Data to write to device</param>
    /// <param name="node">Node to write to</param>
    protected abstract void WriteRelayBehavior(byte[] relayBehavior, NetworkNode node);
}

/// <summary>
/// Version 1 of SR Bridge Relay Switched Output script.
/// </summary>
class SwitchedOutputScript : SwitchedOutputScriptBase
{
    /// <summary>
    /// Memory bank holding this setting; it is also the only bank reported by UsedMemoryBanks.
    /// </summary>
    private const ushort FEATURE_MB = 0x9C00;
    /// <summary>
    /// Offset inside the bank of the relay behaviour byte.
    /// </summary>
    private const byte RELAY_BEHAVIOR_ADDR = 0x04;

    public SwitchedOutputScript(ICommunicationManager commManager)
        : base(commManager)
    {
    }

    public override List<ushort> UsedMemoryBanks()
    {
        return new List<ushort>(){FEATURE_MB};
    }

    /// <summary>
    /// Reads the relay behavior value from device.
    /// </summary>
    /// <param name="node">Node to read from</param>
    protected override void ReadRelayBehavior(NetworkNode node)
    {
        // Reads exactly one byte and appends it as a new row; the queued read clears the table
        // first so there is only one row.
        ReadMemoryBank(FEATURE_MB, RELAY_BEHAVIOR_ADDR, 1, message => FeatureData[FeatureSet.SrBridgeRelaySwitchedOutput.RelayBehavior].Rows.Add(message.Data[0]), node);
    }

    /// <summary>
    /// Writes the relay behavior value to device
    /// </summary>
    /// <param name="relayBehavior">Data to write to device</param>
    /// <param name="node">Node to write to</param>
    protected override void WriteRelayBehavior(byte[] relayBehavior, NetworkNode node)
    {
        // The bank is unlocked only for this write and locked again right after, so the order of
        // these three calls must be kept.
        UnlockMemoryBank(FEATURE_MB, node);
        WriteMemoryBank(FEATURE_MB, RELAY_BEHAVIOR_ADDR, relayBehavior, node);
        LockMemoryBank(FEATURE_MB, node);
    }
}
