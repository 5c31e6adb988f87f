using System.Collections.Generic;
using System.Linq;
using Utility;
using FeatureGenerics.ViewModel;

namespace FeatureSrBridgeRelaySwitchedOutput
{
    /// <summary>
    /// Call only functions in actual usage of feature.
    /// For example, do not call functions that check equality
    /// </summary>
    public sealed class SrBridgeRelaySwitchedOutputViewModel : SrBridgeRelaySwitchedOutputViewModelData
    {
        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="SrBridgeRelaySwitchedOutputViewModel"/> class. 
        /// </summary>
        /// <param name="featureId">Feature Id for view model</param>
        /// <param name="readableName">Readable name for feature</param>
        /// <param name="featureVersion">Version of feature</param>
        /// <param name="featureIdExtension">Feature Id extension. Use null if not applicable or not known</param>
        public SrBridgeRelaySwitchedOutputViewModel(string featureId, string readableName, int featureVersion = 1, int? featureIdExtension = null)
            : base(featureId, readableName, featureVersion, featureIdExtension)
        {
            // Only this sealed class subscribes to events; the data class used for clones and temp
            // models does not.
            SubscribeEvents();
        }
        #endregion Constructor

        #region Methods
        /// <summary>
        /// Copies contents from another FeatureViewModel
        /// </summary>
        /// <param name="model">FeatureViewModel instance to copy values from</param>
        public override void Copy(FeatureViewModel model)
        {
            // Events are unsubscribed during the copy so that setting each parameter does not fire
            // handlers midway; one change notice follows at the end.
            UnsubscribeEvents();
            base.Copy(model);
            SubscribeEvents();
            InvokeViewModelChanged(false);
        }
        #endregion Methods
    }

    /// <summary>
    /// View model data class for SRBridgeRelaySwitchedOutput feature.
    /// If possible, do not change access level or name to allow work to be
    /// done by a designer (e.g. designing a user interface)
    /// </summary>
    public class SrBridgeRelaySwitchedOutputViewModelData : FeatureViewModel
    {
        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="SrBridgeRelaySwitchedOutputViewModelData"/> class. 
        /// </summary>
        /// <param name="featureId">Feature Id for view model</param>
        /// <param name="readableName">Readable name for feature</param>
        /// <param name="featureVersion">Version of feature</param>
        /// <param name="featureIdExtension">Feature Id extension. Use null if not applicable or not known</param>
		public SrBridgeRelaySwitchedOutputViewModelData(string featureId, string readableName, int featureVersion = 1, int? featureIdExtension = null)
            : base(featureId, readableName, featureVersion, featureIdExtension)
		{
            // The dictionary must exist before InitializeParameters indexes into it.
            InitializeParameterDictionary();
            InitializeParameters();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SrBridgeRelaySwitchedOutputViewModelData"/> class from the specified model. 
        /// </summary>
        /// <param name="model">Copies the state of this feature model</param>
        private SrBridgeRelaySwitchedOutputViewModelData(SrBridgeRelaySwitchedOutputViewModelData model)
            : base(model.FeatureId, model.ReadableName, model.FeatureVersion, model.FeatureIdExtension)
        {
            // The copying constructor skips InitializeParameters and takes every value, including
            // Min and Max, from the source model.
            InitializeParameterDictionary();
            base.Copy(model);
        }
        #endregion Constructor

        #region Properties
        /// <summary>
        /// Gets the relay behavior parameter
        /// </summary>
        public Parameter<byte> RelayBehavior
        {
            // The cast holds because InitializeParameterDictionary stores a Parameter<byte> under
            // this key.
            get { return (Parameter<byte>)Parameters[FeatureSet.SrBridgeRelaySwitchedOutput.RelayBehavior]; }
        }
        #endregion Properties

        #region Methods
        /// <summary>
        /// Overridden here in order to add class specific copy code
        /// Copies contents from another FeatureGuiViewModel
        /// </summary>
        /// <returns>new instance with exact same values as this instance</returns>
        public override object Clone()
        {
            // The clone is always the data class, never the sealed view model, so it has no event
            // subscriptions.
            return new SrBridgeRelaySwitchedOutputViewModelData(this);
        }

        /// <summary>
        /// Checks for equality from data only loaded from the device
        /// </summary>
        /// <param name="other">Other FeatureViewModel to compare</param>
        /// <param name="compareEnable">True if the enabled parameter should be compared</param>
        /// <param name="compareConfiguration">True if configuration parameters should be compared</param>
        /// <returns>True if values match from the device between input and current model</returns>
        public override bool EqualsViewModelFromDevice(FeatureViewModel other, bool compareEnable, bool compareConfiguration)
        {
            SrBridgeRelaySwitchedOutputViewModelData otherModel = other as SrBridgeRelaySwitchedOutputViewModelData;

            // Comparing with a model of another type throws instead of returning false.
            if (otherModel == null)
            {
                throw new System.ArgumentException(h.ba(9279));
            }

            return EqualsWithParams(otherModel, compareEnable, compareConfiguration);
        }

        /// <summary>
        /// Copies contents from another FeatureViewModel
        /// </summary>
        /// <param name="model">FeatureViewModel instance to copy values from</param>
        public override void Copy(FeatureViewModel model)
        {
            base.Copy(model);
            InvokeViewModelChanged(false);
        }

        /// <summary>
        /// Initializes the parameter dictionary.
        /// Populate the Parameters field from this method to avoid multiple copies of data
        /// across different FeatureViewModels
        /// Also, call from the DataHandler.Clone method of the same feature to ensure the same state
        /// </summary>
        public sealed override void InitializeParameterDictionary()
        {          
            // Replaces the whole dictionary, so any earlier parameter values are dropped; callers
            // copy or initialize values after this.
            Parameters = new Dictionary<string, FeatureGenerics.ViewModel.Parameter>
                             {
                                 { FeatureSet.SrBridgeRelaySwitchedOutput.RelayBehavior, new Parameter<byte>(FeatureSet.SrBridgeRelaySwitchedOutput.RelayBehavior, Strings.ReadableName) }
                             };
        }
        /// <summary>
        /// Initializes the feature view model parameters.
        /// Use a method to force any code required in the constructor
        /// of the class.
        /// </summary>
        private void InitializeParameters()
        {
            // This feature has no enabled flag; only the relay behaviour byte is configured.
            HasEnabled = false;

            RelayBehavior.Min = SrBridgeRelaySwitchedOutputViewModelDefaults.RelayBehavior.Keys.Min();
            RelayBehavior.Max = SrBridgeRelaySwitchedOutputViewModelDefaults.RelayBehavior.Keys.Max();
            RelayBehavior.Value = 1;
        }
        #endregion Methods
    }

    /// <summary>
    /// Class for keeping the default feature values.
    /// Use these names in the feature data handler in order to support feature data file transfer to SR product
    /// </summary>
    public static class SrBridgeRelaySwitchedOutputViewModelDefaults
    {
        /// <summary>
        /// Gets the default values for RelayBehavior parameter
        /// </summary>
        public static Dictionary<byte, string> RelayBehavior
        {
            get
            {
                // A new dictionary is built on every get; its keys set the parameter's allowed
                // range, 0 to 1, and InitializeParameters sets the starting value to 1, labelled
                // as switched off.
                return new Dictionary<byte, string>
                           {
                               { 0, Strings.EnabledLabel },
                               { 1, Strings.DisabledLabel },
                           };
            }
        }
    }
}
