// Stand-in for the host's script base (FeatureGenerics.Scripts): runs a feature's device actions
// through the communication manager. The real host library is not to be had.
using System;
using System.Collections.Generic;
using System.Data;
using CommLayer;
using CommLayerInterface;
using NetworkLayout;
using Utility;

namespace FeatureGenerics.Scripts
{
    /// <summary>
    /// Talks to device nodes for one feature and keeps the data read from them as tables by name.
    /// </summary>
    public abstract class FeatureScript
    {
        private readonly ICommunicationManager commManager;

        protected FeatureScript(ICommunicationManager commManager, object specialParametersObject)
        {
            this.commManager = commManager;
        }

        /// <summary>
        /// Raised with the feature's name when a queued read has finished.
        /// </summary>
        public event Action<string> FeatureDataReceived;

        protected Dictionary<string, DataTable> FeatureData { get; } = new Dictionary<string, DataTable>();

        public DataTable GetData(string name)
        {
            return FeatureData[name];
        }

        /// <summary>
        /// The memory banks this script reads or writes.
        /// </summary>
        public abstract List<ushort> UsedMemoryBanks();

        /// <summary>
        /// Runs the action; after a read, tells that data for the feature has arrived.
        /// </summary>
        protected void QueueAction(Action action, string featureName, ReadWriteStatus status, NetworkNode node)
        {
            action();

            if (status == ReadWriteStatus.Read)
            {
                FeatureDataReceived?.Invoke(featureName);
            }
        }

        /// <summary>
        /// Reads from a bank and hands the node's reply to the callback.
        /// </summary>
        protected void ReadMemoryBank(ushort bank, byte address, byte length, Action<CommunicationMessage> callback, NetworkNode node)
        {
            callback(commManager.ReadMemoryBank(node, bank, address, length));
        }

        protected void WriteMemoryBank(ushort bank, byte address, byte[] data, NetworkNode node)
        {
            commManager.WriteMemoryBank(node, bank, address, data);
        }

        protected void UnlockMemoryBank(ushort bank, NetworkNode node)
        {
            commManager.UnlockMemoryBank(node, bank);
        }

        protected void LockMemoryBank(ushort bank, NetworkNode node)
        {
            commManager.LockMemoryBank(node, bank);
        }

        /// <summary>
        /// Writes an entry that the node's PLC runs; each entry is waited for, whatever waitForCompletion says.
        /// </summary>
        protected void WriteCommandEntry(ushort bank, byte address, byte[] data, NetworkNode node, bool waitForCompletion)
        {
            commManager.WriteCommandEntry(node, bank, address, data);
        }
    }
}
