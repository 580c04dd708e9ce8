/*
 * Plugs the working-hours feature into the host. GetScript turns one of three script ids into a
 * setter built on the given communication manager. GetViewModel builds a view model, and
 * GetDataHandler wraps that view model in the handler that moves its value between files and the
 * device. GetDataHandler converts its argument with `as`, so it expects the WorkingHoursViewModel
 * that GetViewModel produced.
 */
using CommLayer;
using DeviceLayerInterface;
using FeatureGenerics;
using NetworkLayout;
using Utility;

using FeatureGenerics.Interfaces;
using FeatureGenerics.Scripts;
using FeatureGenerics.ViewModel;
using FeatureGenerics.Scripts.Common;
using FeatureGenerics.DataHandler;
using CommLayerInterface;

namespace FeatureWorkingHours
{
    public class FeatureWorkingHours : IFeaturePlugin
	{
        // Plugin interface members...
        public string FeatureId { get { return FeatureSet.WorkingHours.FeatureId; } }

		public FeatureScript GetScript(string scriptId, ICommunicationManager commManager, object specialParametersObject = null)
		{ 
			// Only the three listed ids create a script; any other id, including one for another
			// feature, yields null.
			switch (scriptId)
			{
                case FeatureScriptIds.WorkingHoursId: return new WorkingHoursSetter(commManager);
				case FeatureScriptIds.AdvancedWorkingHoursId: return new WorkingMinutesSetter( commManager );
				case FeatureScriptIds.ProgramabbleWorkingHoursId: return new ExtendedMinutesSetter(commManager);
				default: return null;
			}
        }

        public FeatureViewModel GetViewModel(int featureVersion, string featureId = null, string readableName = null, object specialParametersObject = null)
        {
            // The featureId and readableName arguments are ignored: the model always gets the
            // fixed feature id and short name, and only the version is taken from the caller.
            return new WorkingHoursViewModel(FeatureSet.WorkingHours.FeatureId,
                FeatureSet.WorkingHours.ShortName, featureVersion);
        }

        public void InitializeViewModel(IDeviceProperties properties, FeatureViewModel viewModel, NetworkNode readNode = null)
        {
            
        }

        public FeatureDataHandlerBase GetDataHandler(FeatureViewModel viewModel, IFeatures featureSet = null, PrivilegesData privilegesData = null)
        {
            return new WorkingHoursDataHandler(viewModel as WorkingHoursViewModel);
        }
    }
}
