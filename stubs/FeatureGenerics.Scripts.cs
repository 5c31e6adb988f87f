// Stand-in for the host's FeatureGenerics.Scripts library: the script base that queues a feature's
// device actions and reaches the device through the communication manager.
using System;
using System.Collections.Generic;
using System.Data;
using CommLayer;
using CommLayerInterface;
using NetworkLayout;

namespace FeatureGenerics.Scripts
{
    public static class FeatureScriptIds
    {
        public const string FEATURE_SCRIPT_ID_1 = "1";
    }

    /// <summary>
    /// Base of a feature's device script
    /// </summary>
    public abstract class FeatureScript
    {
        private readonly ICommunicationManager commManager;
        private readonly Queue<(Action Action, ReadWriteStatus Status)> queue = new Queue<(Action Action, ReadWriteStatus Status)>();

        protected FeatureScript(ICommunicationManager commManager, object specialParameters)
        {
            this.commManager = commManager;
        }

        /// <summary>
        /// Gets the data tables by name
        /// </summary>
        protected Dictionary<string, DataTable> FeatureData { get; } = new Dictionary<string, DataTable>();

        public DataTable GetData(string name)
        {
            return FeatureData[name];
        }

        public abstract List<ushort> UsedMemoryBanks();

        /// <summary>
        /// Runs the queued actions in order, returning the status of each after it ran
        /// </summary>
        public IEnumerable<ReadWriteStatus> RunQueue()
        {
            while (queue.Count > 0)
            {
                (Action action, ReadWriteStatus status) = queue.Dequeue();
                action();
                yield return status;
            }
        }

        /// <summary>
        /// Queues an action to run later
        /// </summary>
        protected void QueueAction(Action action, string featureName, ReadWriteStatus status, NetworkNode node)
        {
            queue.Enqueue((action, status));
        }

        /// <summary>
        /// Reads from a memory bank and calls back with the bytes read
        /// </summary>
        protected void ReadMemoryBank(ushort memoryBank, byte offset, int length, Action<CommMessage> callback, NetworkNode node)
        {
            callback(new CommMessage(commManager.ReadMemoryBank(node, memoryBank, offset, length)));
        }

        protected void WriteMemoryBank(ushort memoryBank, byte offset, byte[] data, NetworkNode node)
        {
            commManager.WriteMemoryBank(node, memoryBank, offset, data);
        }

        protected void UnlockMemoryBank(ushort memoryBank, NetworkNode node)
        {
            commManager.UnlockMemoryBank(node, memoryBank);
        }

        protected void LockMemoryBank(ushort memoryBank, NetworkNode node)
        {
            commManager.LockMemoryBank(node, memoryBank);
        }
    }
}
