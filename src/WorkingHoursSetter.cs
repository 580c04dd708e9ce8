using System.Collections.Generic;
using CommLayer;
using CommLayerInterface;
using FeatureGenerics;
using NetworkLayout;
using Utility;

/// <summary>
///     A class that provides all action functions for the working hours feature.
/// </summary>
class WorkingHoursSetter : WorkingHoursScriptBase
{
    /// <summary>
    ///     <see cref="WorkingHoursSetter" />
    /// </summary>
    public WorkingHoursSetter(ICommunicationManager commManager) : base(commManager)
    {
    }

    /// <summary>
    ///     <see cref="WorkingHoursScriptBase.ApplyWorkingHours" />
    /// </summary>
    public override void ApplyWorkingHours(int workingHours, NetworkNode node)
    {
        // Only 0 to 255 hours is accepted; anything outside throws before any data is cleared or
        // any action is queued.
        if (workingHours < 0 || workingHours > 255)
        {
            throw new System.ArgumentException(string.Format(
                FeatureGenericStrings.Script_FeatureValueNotWithinRange, "workingHours", "(0-255)"));
        }

        // Earlier rows are dropped so the table afterwards holds only the reply to this write.
        FeatureData[FeatureSet.WorkingHours.Value].Clear();

        QueueAction(() => WriteWorkingHoursCore(workingHours, node), FeatureSet.WorkingHours.Value,
            ReadWriteStatus.Write, node);
    }

    /// <summary>
    ///     See <see cref="IAction.UsedMemoryBanks" />
    /// </summary>
    public override List<ushort> UsedMemoryBanks()
    {
        return new List<ushort>{(ushort)CSTMemoryBank.WorkingHours};
    }

    /// <summary>
    ///     See <see cref="WorkingHoursScriptBase.ReadWorkingHoursCore" />
    /// </summary>
    protected override void ReadWorkingHoursCore(NetworkNode node)
    {
        ReadMemoryBank((ushort)CSTMemoryBank.WorkingHours, (byte)CSTAddresses.WorkingHours,
            4, OnMessageReceived, node);
    }

    /// <summary>
    ///     Sets working hours on a single node
    /// </summary>
    protected override void WriteWorkingHoursCore(int workingHours, NetworkNode node)
    {
        // GetBytes follows machine order (little-endian on x86), so reversing yields big-endian:
        // 200 hours becomes 00 00 00 C8.
        var data = System.BitConverter.GetBytes(System.Convert.ToUInt32(workingHours));
        System.Array.Reverse(data);

        // The write sits between unlock and lock of the same bank; keep this order so the bank is
        // locked again after writing.
        UnlockMemoryBank((ushort)CSTMemoryBank.WorkingHours, node);
        WriteMemoryBank((ushort)CSTMemoryBank.WorkingHours, (byte)CSTAddresses.WorkingHours,
            data, node);
        LockMemoryBank((ushort)CSTMemoryBank.WorkingHours, node);
    }

    /// <summary>
    ///     Processes the reply from the node when the action is completed.
    /// </summary>
    /// <param name="message">The reply from the node.</param>
    protected override void OnMessageReceived(CommunicationMessage message)
    {
        var data = message.Data;

        // Reverses the reply in place, which also changes message.Data, turning the big-endian
        // reply back into machine order for ToInt32.
        System.Array.Reverse(data);

        AppendWorkingHoursRow(System.BitConverter.ToInt32(data, 0));
    }
}
