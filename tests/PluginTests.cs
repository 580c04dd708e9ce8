using System.Collections.Generic;
using System.Data;
using FeatureGenerics;
using FeatureGenerics.DataHandler;
using FeatureGenerics.Scripts;
using FeatureGenerics.ViewModel;
using NetworkLayout;
using Stubs;
using Xunit;

namespace FeatureWorkingHours.Tests
{
    /// <summary>
    /// Runs the jobs of shared/JOBS.md through the plug-in as the host joins it, on the device stand-in.
    /// </summary>
    public class PluginTests
    {
        private readonly FeatureWorkingHours plugin = new FeatureWorkingHours();
        private readonly DeviceStandIn device = new DeviceStandIn();
        private readonly NetworkNode node = new NetworkNode("node");
        /// <summary>
        /// Gets each message from the handler's ErrorMessage event; the tests count these messages
        /// and never check their text.
        /// </summary>
        private readonly List<string> errors = new List<string>();
        private WorkingHoursViewModel model;
        private FeatureDataHandlerBase handler;

        /// <summary>
        /// The hours are set on the model before the handler is made. The model's FeatureVersion is
        /// 1.
        /// </summary>
        private FeatureScript Join(string scriptId, int hours)
        {
            FeatureScript script = plugin.GetScript(scriptId, device);
            model = (WorkingHoursViewModel)plugin.GetViewModel(1);
            model.WorkingHours.Value = hours;
            handler = plugin.GetDataHandler(model);
            // Setting Script before any read subscribes the handler to the script's
            // FeatureDataReceived; without it a read would never reach TempModel.
            handler.Script = script;
            handler.ReadNode = node;
            handler.WriteNode = node;
            handler.ErrorMessage += (message, extraErrorInfo) => errors.Add(message);
            return script;
        }

        private byte[] Read(ushort bank, byte address, byte length)
        {
            return device.ReadMemoryBank(node, bank, address, length).Data;
        }

        /// <summary>
        /// Each script id writes 10 hours to a different bank and address; for the WorkingHours id
        /// the value sits in the last of four bytes.
        /// </summary>
        [Theory]
        [InlineData("WorkingHours", 0x10, 0x04, new byte[] { 0, 0, 0, 10 })]
        [InlineData("AdvancedWorkingHours", 0x21, 0x31, new byte[] { 0x00, 0x02, 0x58, 0x02 })]
        [InlineData("ProgramabbleWorkingHours", 0x20, 0x30, new byte[] { 0x00, 0x02, 0x58 })]
        public void ScriptIdPicksTheVariantWhoseBytesReachTheDevice(string scriptId, ushort bank, byte address, byte[] expected)
        {
            Join(scriptId, 10);
            handler.WriteConfiguration();

            Assert.Empty(errors);
            Assert.Equal(expected, Read(bank, address, (byte)expected.Length));
            // An id the plug-in does not know gives null instead of a script.
            Assert.Null(plugin.GetScript("Unknown", device));
        }

        [Fact]
        public void ViewModelHasOneWorkingHoursParameterAndCopiesClonesAndComparesByType()
        {
            WorkingHoursViewModel viewModel = (WorkingHoursViewModel)plugin.GetViewModel(1);
            Parameter<int> hours = Assert.IsType<Parameter<int>>(Assert.Single(viewModel.Parameters).Value);
            Assert.Equal("Working hours", viewModel.ReadableName);
            // The defaults expected are value 0, range 0 to int.MaxValue and unit "h".
            Assert.Equal(("Working Hours", "h", 0, 0, int.MaxValue), (hours.ReadableName, hours.Unit, hours.Value, hours.Min, hours.Max));

            bool changed = false;
            viewModel.ViewModelChanged += (sender, updateView) => changed = true;
            // The clone is separate from the model: changing the clone leaves the model at 0 and
            // raises no change on it, while Copy does raise one.
            WorkingHoursViewModelData clone = (WorkingHoursViewModelData)viewModel.Clone();
            clone.WorkingHours.Value = 7;
            Assert.Equal(0, viewModel.WorkingHours.Value);
            Assert.False(changed);
            viewModel.Copy(clone);
            Assert.True(changed);
            Assert.True(viewModel.EqualsViewModelFromDevice(clone, false, true));
            // After Copy the model holds 7, while OtherViewModel's parameter holds its default of
            // 0.
            Assert.False(viewModel.EqualsViewModelFromDevice(new OtherViewModel(), false, true));
        }

        [Fact]
        public void SavingGivesOneRowOfHoursOrNoItemWhenInvalid()
        {
            Join("WorkingHours", 12);
            IFileDataHandler file = (IFileDataHandler)handler;
            Assert.True(file.IsDataValidForSaving());
            // The 12 hours are saved as a single item whose table has one row, with the hours in
            // column 0.
            DataTable table = Assert.Single(file.GetFeatureData(true).ItemData).Value.FeatureData;
            Assert.Equal(12, (int)((DataRow)Assert.Single(table.Rows))[0]);

            // -5 is below Min 0, so the parameter is out of limits. Saving then gives no item, and
            // one error has been reported by the time both calls have run.
            model.WorkingHours.Value = -5;
            Assert.False(file.IsDataValidForSaving());
            Assert.Empty(file.GetFeatureData(true).ItemData);
            Assert.Single(errors);
        }

        [Fact]
        public void LoadingGivesAValidatedCloneOrNullWithoutTheItem()
        {
            Join("WorkingHours", 12);
            IFileDataHandler file = (IFileDataHandler)handler;
            FeatureData saved = file.GetFeatureData(true);
            model.WorkingHours.Value = 3;

            // Loading returns a new model: the saved 12 goes into it, and the handler's model
            // keeps 3.
            WorkingHoursViewModelData loaded = (WorkingHoursViewModelData)file.SetFeatureData(saved, true, true);
            Assert.Equal((12, 3), (loaded.WorkingHours.Value, model.WorkingHours.Value));
            // When allowLoadingConfiguration is false, the saved hours are not taken and the
            // current 3 stays.
            Assert.Equal(3, ((WorkingHoursViewModelData)file.SetFeatureData(saved, true, false)).WorkingHours.Value);

            // Changing the saved table to -5 makes the loaded model invalid, and no error is
            // reported for it.
            Assert.Single(saved.ItemData).Value.FeatureData.Rows[0][0] = -5;
            Assert.False(file.SetFeatureData(saved, true, true).IsValid);

            Assert.Empty(errors);
            // Saved data with no item gives null and reports one error.
            Assert.Null(file.SetFeatureData(new FeatureData(plugin.FeatureId, null, 1), true, true));
            Assert.Single(errors);
        }

        [Fact]
        public void HoursAreWrittenBetweenUnlockAndLock()
        {
            Join("WorkingHours", 200);
            handler.WriteConfiguration();

            Assert.Empty(errors);
            // 200 is 0xC8, so it lands in the last of the four bytes.
            Assert.Equal(new byte[] { 0, 0, 0, 0xC8 }, Read(0x10, 0x04, 4));
            Assert.ThrowsAny<System.Exception>(() => device.WriteMemoryBank(node, 0x10, 0x04, new byte[1]));
        }

        [Theory]
        [InlineData("WorkingHours", 256, 0x10, 0x04)]
        [InlineData("AdvancedWorkingHours", -1, 0x21, 0x31)]
        [InlineData("ProgramabbleWorkingHours", 256, 0x20, 0x30)]
        public void OutOfRangeHoursReportAnErrorAndWriteNothing(string scriptId, int hours, ushort bank, byte address)
        {
            Join(scriptId, hours);
            handler.WriteConfiguration();

            Assert.Single(errors);
            Assert.Equal(new byte[4], Read(bank, address, 4));
        }

        [Theory]
        [InlineData("WorkingHours", 0x10, 0x04, new byte[] { 0, 0, 0, 200 }, 200)]
        [InlineData("AdvancedWorkingHours", 0x20, 0x30, new byte[] { 0x00, 0x02, 0x93 }, 10)]
        public void ReadHoursLandInTheTempModel(string scriptId, ushort bank, byte address, byte[] stored, int expected)
        {
            Join(scriptId, 0);
            device.UnlockMemoryBank(node, bank);
            device.WriteMemoryBank(node, bank, address, stored);
            handler.ReadConfiguration();

            Assert.Empty(errors);
            Assert.Equal(expected, ((WorkingHoursViewModelData)handler.TempModel).WorkingHours.Value);
            Assert.Equal(0, model.WorkingHours.Value);
        }

        [Fact]
        public void EachVariantNamesTheBanksItUses()
        {
            Assert.Equal(new ushort[] { 0x10 }, plugin.GetScript("WorkingHours", device).UsedMemoryBanks());
            Assert.Equal(new ushort[] { 0x20 }, plugin.GetScript("AdvancedWorkingHours", device).UsedMemoryBanks());
            Assert.Equal(new ushort[] { 0x20 }, plugin.GetScript("ProgramabbleWorkingHours", device).UsedMemoryBanks());
        }

        /// <summary>
        /// A model of another feature whose single parameter has the same key and value.
        /// </summary>
        private class OtherViewModel : FeatureViewModel
        {
            /// <summary>
            /// Builds its parameters in the constructor: a single Parameter&lt;int&gt; under key ""
            /// whose value, Min and Max keep the int default 0.
            /// </summary>
            public OtherViewModel() : base("Other", "Other", 1, null)
            {
                InitializeParameterDictionary();
            }

            public override object Clone()
            {
                // Returns a fresh instance, which also holds 0.
                return new OtherViewModel();
            }

            public override bool EqualsViewModelFromDevice(FeatureViewModel other, bool compareEnable, bool compareConfiguration)
            {
                return EqualsWithParams(other, compareEnable, compareConfiguration);
            }

            public override void InitializeParameterDictionary()
            {
                Parameters = new Dictionary<string, Parameter> { { "", new Parameter<int>("", "Other") } };
            }
        }
    }
}
