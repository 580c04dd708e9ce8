using CommLayer;
using CommLayerInterface;
using FeatureGenerics;
using NetworkLayout;
using Utility;

/// <summary>
///     A class that provides all action functions for the working hours flow feature with PLC.
/// </summary>
class ExtendedMinutesSetter : WorkingMinutesSetter
{
    /// <summary>
    ///     <see cref="WorkingMinutesSetter" />
    /// </summary>
    public ExtendedMinutesSetter(ICommunicationManager commManager) : base(commManager)
    {
    }

    /// <summary>
    ///     <see cref="WorkingMinutesSetter.WriteWorkingHoursCore" />
    /// </summary>
    protected override void WriteWorkingHoursCore(int workingHoursInMinutes, NetworkNode node)
    {
        // Minutes go straight to memory as three big-endian bytes, without the command entry or
        // the extra trailing byte.
        var data = Convert(workingHoursInMinutes);

        // Unlock and lock surround the write to the bank that the read path reads from, so the
        // readback sees this value.
        UnlockMemoryBank((ushort)CSTMemoryBank.LaPrlFuncsMemType, node);
        WriteMemoryBank((ushort)CSTMemoryBank.LaPrlFuncsMemType,
            (byte)CSTPlcAddresses.WorkingHoursLocationHighPart, data, node);
        LockMemoryBank((ushort)CSTMemoryBank.LaPrlFuncsMemType, node);
    }

    /// <summary>
    ///     Converts value to array in format specifically suited for the flow
    /// </summary>
    private byte[] Convert(int value)
    {
        var data = new byte[3];

        // Only the lower 24 bits are kept; the largest value, 15300 min, is 00 3B C4.
        data[0] = (byte)(value >> 16);
        data[1] = (byte)(value >> 8);
        data[2] = (byte)value;

        return data;
    }
}
