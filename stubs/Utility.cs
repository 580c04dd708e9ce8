// Stand-in for the host's Utility library: the feature descriptor and the device memory map that the
// plug-in's scripts read. The real host library is not to be had.
using Utility.Types;

namespace Utility
{
    /// <summary>
    /// The features the host knows; the plug-in reads only the working hours.
    /// </summary>
    public static class FeatureSet
    {
        public static readonly FeatureDescriptor WorkingHours = new FeatureDescriptor("WorkingHours", "Working hours", "Hours");
    }

    /// <summary>
    /// Whether a queued action reads from or writes to the device.
    /// </summary>
    public enum ReadWriteStatus
    {
        Read,
        Write
    }

    /// <summary>
    /// The device's memory banks.
    /// </summary>
    public enum CSTMemoryBank
    {
        WorkingHours = 0x10,
        LaPrlFuncsMemType = 0x20,
        PlcCommandMemType = 0x21
    }

    /// <summary>
    /// Addresses within the working-hours bank.
    /// </summary>
    public enum CSTAddresses
    {
        WorkingHours = 0x04
    }

    /// <summary>
    /// Addresses within the PLC banks.
    /// </summary>
    public enum CSTPlcAddresses
    {
        WorkingHoursLocationHighPart = 0x30,
        WorkingHoursLocationLowPart = 0x31
    }
}

namespace Utility.Types
{
    /// <summary>
    /// Names one feature: its id, its short readable name, and the key its value is stored under.
    /// </summary>
    public class FeatureDescriptor
    {
        public FeatureDescriptor(string featureId, string shortName, string value)
        {
            FeatureId = featureId;
            ShortName = shortName;
            Value = value;
        }

        public string FeatureId { get; }
        public string ShortName { get; }
        public string Value { get; }
    }
}
