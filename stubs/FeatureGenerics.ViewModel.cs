// Stand-in for the host's FeatureGenerics.ViewModel library: the parameters and the view model base
// that a feature's view model builds on.
using System;
using System.Collections.Generic;
using System.Linq;

namespace FeatureGenerics.ViewModel
{
    /// <summary>
    /// A setting of a feature; setting its value raises ValueChanged
    /// </summary>
    public abstract class Parameter
    {
        protected Parameter(string name, string readableName)
        {
            Name = name;
            ReadableName = readableName;
        }

        public event EventHandler ValueChanged;

        public string Name { get; }

        public string ReadableName { get; }

        /// <summary>
        /// Gets whether the value lies within Min and Max
        /// </summary>
        public abstract bool IsWithinRange { get; }

        /// <summary>
        /// Takes Value, Min and Max from a parameter of the same type
        /// </summary>
        public abstract void CopyFrom(Parameter other);

        public abstract bool ValueEquals(Parameter other);

        protected void OnValueChanged()
        {
            ValueChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    public class Parameter<T> : Parameter where T : IComparable<T>
    {
        private T value;

        public Parameter(string name, string readableName)
            : base(name, readableName)
        {
        }

        public T Min { get; set; }

        public T Max { get; set; }

        public T Value
        {
            get { return value; }
            set
            {
                this.value = value;
                OnValueChanged();
            }
        }

        public override bool IsWithinRange
        {
            get { return Value.CompareTo(Min) >= 0 && Value.CompareTo(Max) <= 0; }
        }

        public override void CopyFrom(Parameter other)
        {
            Parameter<T> source = (Parameter<T>)other;
            Min = source.Min;
            Max = source.Max;
            Value = source.Value;
        }

        public override bool ValueEquals(Parameter other)
        {
            return other is Parameter<T> otherParameter && EqualityComparer<T>.Default.Equals(Value, otherParameter.Value);
        }
    }

    /// <summary>
    /// View model of a feature: its parameters and whether they are valid
    /// </summary>
    public abstract class FeatureViewModel : ICloneable
    {
        protected FeatureViewModel(string featureId, string readableName, int featureVersion, int? featureIdExtension)
        {
            FeatureId = featureId;
            ReadableName = readableName;
            FeatureVersion = featureVersion;
            FeatureIdExtension = featureIdExtension;
        }

        /// <summary>
        /// Raised when the model changes; the argument is true for an edit of a parameter
        /// </summary>
        public event EventHandler<bool> ViewModelChanged;

        public string FeatureId { get; }

        public string ReadableName { get; }

        public int FeatureVersion { get; }

        public int? FeatureIdExtension { get; }

        public bool HasEnabled { get; set; }

        public Dictionary<string, Parameter> Parameters { get; protected set; }

        public bool IsValid { get; private set; } = true;

        public abstract object Clone();

        public abstract void InitializeParameterDictionary();

        public abstract bool EqualsViewModelFromDevice(FeatureViewModel other, bool compareEnable, bool compareConfiguration);

        /// <summary>
        /// Sets IsValid from whether each parameter lies within its Min and Max
        /// </summary>
        public void Validate()
        {
            IsValid = Parameters.Values.All(parameter => parameter.IsWithinRange);
        }

        /// <summary>
        /// Copies every parameter's Value, Min and Max and the validity from another model
        /// </summary>
        public virtual void Copy(FeatureViewModel model)
        {
            foreach (KeyValuePair<string, Parameter> parameter in model.Parameters)
            {
                Parameters[parameter.Key].CopyFrom(parameter.Value);
            }
            IsValid = model.IsValid;
        }

        /// <summary>
        /// Compares the parameter values when compareConfiguration is true
        /// </summary>
        public bool EqualsWithParams(FeatureViewModel other, bool compareEnable, bool compareConfiguration)
        {
            return !compareConfiguration
                || Parameters.All(parameter => other.Parameters.TryGetValue(parameter.Key, out Parameter otherParameter) && parameter.Value.ValueEquals(otherParameter));
        }

        protected void InvokeViewModelChanged(bool isEdit)
        {
            ViewModelChanged?.Invoke(this, isEdit);
        }

        /// <summary>
        /// Validates the model and raises ViewModelChanged on each edit of a parameter
        /// </summary>
        protected void SubscribeEvents()
        {
            foreach (Parameter parameter in Parameters.Values)
            {
                parameter.ValueChanged += OnParameterChanged;
            }
        }

        protected void UnsubscribeEvents()
        {
            foreach (Parameter parameter in Parameters.Values)
            {
                parameter.ValueChanged -= OnParameterChanged;
            }
        }

        private void OnParameterChanged(object sender, EventArgs e)
        {
            Validate();
            InvokeViewModelChanged(true);
        }
    }
}
