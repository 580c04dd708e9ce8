// Stand-in for the host's view model types (FeatureGenerics.ViewModel): parameters with limits and the
// feature view model base that validates, copies and compares them. The real host library is not to be had.
using System;
using System.Collections.Generic;
using System.Linq;

namespace FeatureGenerics.ViewModel
{
    /// <summary>
    /// One named setting of a feature.
    /// </summary>
    public abstract class Parameter
    {
        protected Parameter(string name, string readableName)
        {
            Name = name;
            ReadableName = readableName;
        }

        public string Name { get; }
        public string ReadableName { get; }
        public string Unit { get; set; }

        /// <summary>
        /// Raised when the value is set.
        /// </summary>
        public event Action<Parameter> ValueChanged;

        public abstract bool IsWithinLimits { get; }
        public abstract bool ValueEquals(Parameter other);

        /// <summary>
        /// Takes over the value and limits of a parameter of the same type.
        /// </summary>
        public abstract void CopyFrom(Parameter other);

        protected void InvokeValueChanged()
        {
            ValueChanged?.Invoke(this);
        }
    }

    /// <summary>
    /// A setting with a value and its allowed range.
    /// </summary>
    public class Parameter<T> : Parameter where T : IComparable<T>
    {
        private T value;

        public Parameter(string name, string readableName) : base(name, readableName)
        {
        }

        public T Value
        {
            get { return value; }
            set
            {
                this.value = value;
                InvokeValueChanged();
            }
        }

        public T Min { get; set; }
        public T Max { get; set; }

        public override bool IsWithinLimits
        {
            get { return Value.CompareTo(Min) >= 0 && Value.CompareTo(Max) <= 0; }
        }

        public override bool ValueEquals(Parameter other)
        {
            return other is Parameter<T> parameter && Value.CompareTo(parameter.Value) == 0;
        }

        public override void CopyFrom(Parameter other)
        {
            Parameter<T> source = (Parameter<T>)other;
            Min = source.Min;
            Max = source.Max;
            Value = source.Value;
        }
    }

    /// <summary>
    /// The model of one feature that the host's view shows and edits.
    /// </summary>
    public abstract class FeatureViewModel
    {
        protected FeatureViewModel(string featureId, string readableName, int featureVersion, int? featureIdExtension)
        {
            FeatureId = featureId;
            ReadableName = readableName;
            FeatureVersion = featureVersion;
            FeatureIdExtension = featureIdExtension;
        }

        public string FeatureId { get; }
        public string ReadableName { get; }
        public int FeatureVersion { get; }
        public int? FeatureIdExtension { get; }
        public Dictionary<string, Parameter> Parameters { get; protected set; }
        public bool HasEnabled { get; protected set; }
        public bool IsValid { get; private set; } = true;

        /// <summary>
        /// Raised when the model changes; the flag tells whether the whole view is to be updated.
        /// </summary>
        public event Action<FeatureViewModel, bool> ViewModelChanged;

        /// <summary>
        /// The model is valid when every parameter is within its limits.
        /// </summary>
        public void Validate()
        {
            IsValid = Parameters.Values.All(parameter => parameter.IsWithinLimits);
        }

        /// <summary>
        /// Takes over the value and limits of each parameter by key, then validates.
        /// </summary>
        public virtual void Copy(FeatureViewModel model)
        {
            foreach (KeyValuePair<string, Parameter> pair in model.Parameters)
            {
                Parameters[pair.Key].CopyFrom(pair.Value);
            }

            Validate();
        }

        public abstract object Clone();
        public abstract bool EqualsViewModelFromDevice(FeatureViewModel other, bool compareEnable, bool compareConfiguration);
        public abstract void InitializeParameterDictionary();

        /// <summary>
        /// Compares the parameter values by key when the configuration is compared.
        /// </summary>
        protected bool EqualsWithParams(FeatureViewModel other, bool compareEnable, bool compareConfiguration)
        {
            return !compareConfiguration || Parameters.All(pair =>
                other.Parameters.TryGetValue(pair.Key, out Parameter parameter) && pair.Value.ValueEquals(parameter));
        }

        protected void InvokeViewModelChanged(bool updateView)
        {
            ViewModelChanged?.Invoke(this, updateView);
        }

        /// <summary>
        /// From now on a parameter's value change re-validates the model and raises a change.
        /// </summary>
        protected void SubscribeEvents()
        {
            foreach (Parameter parameter in Parameters.Values)
            {
                parameter.ValueChanged += OnParameterValueChanged;
            }
        }

        protected void UnsubscribeEvents()
        {
            foreach (Parameter parameter in Parameters.Values)
            {
                parameter.ValueChanged -= OnParameterValueChanged;
            }
        }

        private void OnParameterValueChanged(Parameter parameter)
        {
            Validate();
            InvokeViewModelChanged(false);
        }
    }
}
