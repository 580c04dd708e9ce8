using System.Collections.Generic;
using CommLayer;
using CommLayerInterface;
using FeatureGenerics;
using NetworkLayout;
using Utility;

/// <summary>
///     A class that provides all action functions for the working hours feature with PLC.
/// </summary>
class WorkingMinutesSetter : WorkingHoursScriptBase
{
    /// <summary>
    ///     <see cref="WorkingMinutesSetter" />
    /// </summary>
    public WorkingMinutesSetter(ICommunicationManager commManager) : base(commManager)
    {
    }

    /// <summary>
    ///     <see cref="WorkingHoursScriptBase.ApplyWorkingHours" />
    /// </summary>
    public override void ApplyWorkingHours(int workingHours, NetworkNode node)
    {
        // The value is checked after conversion, so the limit is 255 h = 15300 min; 10 h becomes
        // 600.
        var workingHoursInMinutes = workingHours * 60;

        if (workingHoursInMinutes < 0 || workingHoursInMinutes > 255 * 60)
        {
            throw new System.ArgumentException(string.Format(
                FeatureGenericStrings.Script_FeatureValueNotWithinRange, "workingHours", "(0h-255h)"));
        }

        FeatureData[FeatureSet.WorkingHours.Value].Clear();

        QueueAction(() => WriteWorkingHoursCore(workingHoursInMinutes, node), FeatureSet.WorkingHours.Value,
            ReadWriteStatus.Write, node);
    }

    /// <summary>
    ///     See <see cref="IAction.UsedMemoryBanks" />
    /// </summary>
    public override List<ushort> UsedMemoryBanks()
    {
        return new List<ushort>{(ushort)CSTMemoryBank.LaPrlFuncsMemType};
    }

    /// <summary>
    ///     See <see cref="WorkingHoursScriptBase.ReadWorkingHoursCore" />
    /// </summary>
    protected override void ReadWorkingHoursCore(NetworkNode node)
    {
        ReadMemoryBank((ushort)CSTMemoryBank.LaPrlFuncsMemType,
            (byte)CSTPlcAddresses.WorkingHoursLocationHighPart, 3, OnMessageReceived, node);
    }

    /// <summary>
    ///     Sets working hours on a single node
    /// </summary>
    protected override void WriteWorkingHoursCore(int workingHoursInMinutes, NetworkNode node)
    {
        var data = System.BitConverter.GetBytes(System.Convert.ToUInt32(workingHoursInMinutes));
        System.Array.Reverse(data);
        // Big-endian 600 min is 00 00 02 58; after the shift the packet is 00 02 58 02.
        var packetToSend = ShiftBytesLeft(data);

        // Unlike the direct write, this goes through a command entry in another bank, with no
        // unlock/lock here.
        WriteCommandEntry((ushort)CSTMemoryBank.PlcCommandMemType,
            (byte)CSTPlcAddresses.WorkingHoursLocationLowPart, packetToSend, node, true);
    }

    /// <summary>
    ///     Processes the reply from the node when the action is completed.
    /// </summary>
    /// <param name="message">The reply from the node.</param>
    protected override void OnMessageReceived(CommunicationMessage message)
    {
        // The reply holds three big-endian bytes of minutes: 00 02 58 gives 600, which becomes 10
        // hours.
        var workingMinutes = (message.Data[0] << 16) + (message.Data[1] << 8) + message.Data[2];
        // Integer division drops leftover minutes, so 659 minutes reads back as 10 hours.
        var workingHours = workingMinutes / 60;

        AppendWorkingHoursRow(workingHours);
    }

    /// <summary>
    ///     Shifts the array one byte to the left and adds a trailing byte to the end
    /// </summary>
    protected byte[] ShiftBytesLeft(byte[] data)
    {
        var newPacket = new byte[data.Length];

        // The first byte is dropped and the others move one place left; with four input bytes it
        // keeps the low three.
        for (var i = 1; i < data.Length; ++i)
        {
            newPacket[i - 1] = data[i];
        }

        // Add the trailing byte at the end of the array
        newPacket[newPacket.Length - 1] = 2;

        return newPacket;
    }
}
