/*
 * Base for the three setter scripts. It owns a one-column int table registered in FeatureData
 * under the feature's name. RequestWorkingHours empties that table and queues the subclass's read.
 * The subclass then calls AppendWorkingHoursRow as replies arrive, which produces the row the data
 * handler reads. Writes go through the subclass's ApplyWorkingHours.
 */
using CommLayer;
using CommLayerInterface;
using FeatureGenerics.Scripts;
using NetworkLayout;
using System.Data;
using Utility.Types;
using Utility;

abstract class WorkingHoursScriptBase : FeatureScript
{
    public abstract void ApplyWorkingHours(int workingHours, NetworkNode node);
    protected abstract void ReadWorkingHoursCore(NetworkNode node);
    protected abstract void WriteWorkingHoursCore(int workingHours, NetworkNode node);
    protected abstract void OnMessageReceived(CommunicationMessage message);

    protected WorkingHoursScriptBase(ICommunicationManager commManager)
        : base(commManager, null)
    {
        DataTable data = new DataTable(FeatureSet.WorkingHours.Value);
        data.Columns.Add(FeatureSet.WorkingHours.Value, typeof(int));
        FeatureData.Add(FeatureSet.WorkingHours.Value, data);
    }

    /// <summary>
    /// Reads the WorkingHours
    /// </summary>
    /// <param name="node"></param>
    public void RequestWorkingHours(NetworkNode node)
    {
        // The table is cleared before queueing so that row 0 after the read comes from this reply
        // and not from an earlier one.
        FeatureData[FeatureSet.WorkingHours.Value].Clear();
        QueueAction(() => ReadWorkingHoursCore(node), FeatureSet.WorkingHours.Value, ReadWriteStatus.Read, node);
    }

    protected void AppendWorkingHoursRow(int workingHours)
    {
        // Each call appends one more row, so only the first value after a clear becomes row 0.
        FeatureData[FeatureSet.WorkingHours.Value].Rows.Add(new object[] { workingHours });
    }
}
