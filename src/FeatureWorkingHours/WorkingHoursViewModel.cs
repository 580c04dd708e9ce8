/*
 * The concrete working-hours view model that the plugin hands out. It attaches its event handlers
 * when it is built. Copy detaches them while the inherited copy runs, raises the change
 * notification, and then attaches them again.
 */
using FeatureGenerics.ViewModel;
using FeatureGenerics;

namespace FeatureWorkingHours
{
    public sealed class WorkingHoursViewModel : WorkingHoursViewModelData
    {
        public WorkingHoursViewModel(
            string featureId,
            string readableName,
            int featureVersion =1,
                        int? featureIdExtension =null
            )
            : base(featureId, readableName, featureVersion, featureIdExtension)
        {
            SubscribeEvents();
        }

        public override void Copy(FeatureViewModel model)
        {
            // Handlers are detached first so they are off while the base copy rewrites the
            // parameters, and reattached only after the UI notification.
            UnsubscribeEvents();
            base.Copy(model);

            InvokeViewModelChanged(true); // Update the UI
            SubscribeEvents();
        }
    }
}
