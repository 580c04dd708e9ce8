/*
 * Holds the working-hours value as a single integer parameter in the base Parameters dictionary.
 * The dictionary is always rebuilt by InitializeParameterDictionary and read back through the one
 * key in ParameterNames. The public constructor builds the dictionary and sets the starting value
 * and range. Clone goes through a private constructor that builds a fresh dictionary and then
 * fills it from the source model.
 */
using FeatureGenerics.ViewModel;
using System.Collections.Generic;
using FeatureGenerics;

namespace FeatureWorkingHours
{
    public class WorkingHoursViewModelData : FeatureViewModel
    {
        public WorkingHoursViewModelData(
            string featureId,
            string readableName,
            int featureVersion = 1,
                        int? featureIdExtension = null
            )
            : base(featureId, readableName, featureVersion, featureIdExtension)
        {
            InitializeParameterDictionary();

            // The cast holds because the dictionary built just above stores a Parameter<int> under
            // this key.
            Parameter<int> workingHours = (Parameter<int>)Parameters[ParameterNames.WorkingHoursKey];
            workingHours.Value = 0;
            // The range allows any non-negative int, from 0 up to int.MaxValue.
            workingHours.Min = 0;
            workingHours.Max = int.MaxValue;

            HasEnabled = false;
        }

        /// <summary>
        /// Min, Max and HasEnabled are not set here, so the clone has only what base.Copy
        /// transfers.
        /// </summary>
        private WorkingHoursViewModelData(WorkingHoursViewModelData model) :
            base(model.FeatureId, model.ReadableName, model.FeatureVersion, model.FeatureIdExtension)
        {
            InitializeParameterDictionary();

            // This calls FeatureViewModel.Copy, not the override below, so cloning raises no
            // change notification.
            base.Copy(model);
        }

        public override object Clone()
        {
            return new WorkingHoursViewModelData(this);
        }

        public Parameter<int> WorkingHours
        {
            get
            {
                return (Parameter<int>)Parameters[ParameterNames.WorkingHoursKey];
            }
        }

        public override bool EqualsViewModelFromDevice(FeatureViewModel other, bool compareEnable, bool compareConfiguration)
        {
            // A model of any other type never compares equal; a matching type is compared
            // parameter by parameter under the two flags.
            WorkingHoursViewModelData otherViewModel = other as WorkingHoursViewModelData;

            if (otherViewModel == null)
            {
                return false;
            }

            return EqualsWithParams(other, compareEnable, compareConfiguration);
        }

        /// <summary>
        /// Copies a model
        /// </summary>
        /// <param name="model"></param>
        public override void Copy(FeatureViewModel model)
        {
            base.Copy(model);

            InvokeViewModelChanged(true);
        }

        public override sealed void InitializeParameterDictionary()
        {
            Dictionary<string, Parameter> dict = new Dictionary<string, Parameter>();
            dict.Add(ParameterNames.WorkingHoursKey, new Parameter<int>(ParameterNames.WorkingHoursKey, Strings.WorkingHoursParameterName) { Unit = FeatureGenericStrings.ViewModel_Hours});
            Parameters = dict;
        }

        /// <summary>
        /// Holds the one key that the constructor, the WorkingHours property and the dictionary
        /// initializer must share.
        /// </summary>
        private static class ParameterNames
        {
            public static string WorkingHoursKey
            {
                get { return ""; }
            }
        }
    }
}
