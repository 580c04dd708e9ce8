// Stand-in for the host's FeatureGenerics library: its strings, saved feature data, the plug-in
// interface and the script ids. The real host library is not to be had.
using System.Collections.Generic;
using System.Data;
using CommLayerInterface;
using DeviceLayerInterface;
using FeatureGenerics.DataHandler;
using FeatureGenerics.Interfaces;
using FeatureGenerics.Scripts;
using FeatureGenerics.ViewModel;
using NetworkLayout;

namespace FeatureGenerics
{
    /// <summary>
    /// Texts the host shares with its plug-ins.
    /// </summary>
    public static class FeatureGenericStrings
    {
        public const string ViewModel_Hours = "h";
        public const string DataHandler_Error_FeatureDataIsInvalid = "The data of feature {0} is invalid and is not saved.";
        public const string DataHandler_Error_FeatureDataInvalid_Feature = "The saved data of feature ";
        public const string DataHandler_Error_FeatureDataInvalid_UnknownKey = " has no item that it knows.";
        public const string Script_FeatureValueNotWithinRange = "The value of {0} is not within the range {1}.";
    }

    /// <summary>
    /// The saved data of one feature: its items by name.
    /// </summary>
    public class FeatureData
    {
        public FeatureData(string featureId, int? featureIdExtension, int featureVersion)
        {
            FeatureId = featureId;
            FeatureIdExtension = featureIdExtension;
            FeatureVersion = featureVersion;
        }

        public string FeatureId { get; }
        public int? FeatureIdExtension { get; }
        public int FeatureVersion { get; }
        public Dictionary<string, FeatureItemData> ItemData { get; } = new Dictionary<string, FeatureItemData>();
    }

    /// <summary>
    /// One saved item: a named table.
    /// </summary>
    public class FeatureItemData
    {
        public string ItemName { get; set; }
        public DataTable FeatureData { get; set; }
    }

    /// <summary>
    /// The user's privileges; the plug-in only passes them on.
    /// </summary>
    public class PrivilegesData
    {
    }
}

namespace FeatureGenerics.Interfaces
{
    /// <summary>
    /// What the host calls on a feature plug-in.
    /// </summary>
    public interface IFeaturePlugin
    {
        string FeatureId { get; }
        FeatureScript GetScript(string scriptId, ICommunicationManager commManager, object specialParametersObject = null);
        FeatureViewModel GetViewModel(int featureVersion, string featureId = null, string readableName = null, object specialParametersObject = null);
        void InitializeViewModel(IDeviceProperties properties, FeatureViewModel viewModel, NetworkNode readNode = null);
        FeatureDataHandlerBase GetDataHandler(FeatureViewModel viewModel, IFeatures featureSet = null, PrivilegesData privilegesData = null);
    }

    /// <summary>
    /// The features of a device; the plug-in only passes them on.
    /// </summary>
    public interface IFeatures
    {
    }
}

namespace FeatureGenerics.Scripts.Common
{
    /// <summary>
    /// The script ids the host asks plug-ins for.
    /// </summary>
    public static class FeatureScriptIds
    {
        public const string WorkingHoursId = "WorkingHours";
        public const string AdvancedWorkingHoursId = "AdvancedWorkingHours";
        public const string ProgramabbleWorkingHoursId = "ProgramabbleWorkingHours";
    }
}
