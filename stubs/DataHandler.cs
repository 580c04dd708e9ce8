// Stand-in for the host's data handler base (FeatureGenerics.DataHandler): joins a feature's view
// model, script and nodes, and reports errors to the host. The real host library is not to be had.
using System;
using FeatureGenerics.Scripts;
using FeatureGenerics.ViewModel;
using NetworkLayout;
using Utility.Types;

namespace FeatureGenerics.DataHandler
{
    /// <summary>
    /// A handler whose model can be saved to and loaded from a file.
    /// </summary>
    public interface IFileDataHandler
    {
        bool IsDataValidForSaving();
        FeatureData GetFeatureData(bool allowSaving);
        FeatureViewModel SetFeatureData(FeatureData data, bool allowLoadingEnabled, bool allowLoadingConfiguration);
    }

    /// <summary>
    /// Moves one feature's model to and from the device through its script.
    /// </summary>
    public abstract class FeatureDataHandlerBase
    {
        private FeatureScript script;

        protected FeatureDataHandlerBase(FeatureViewModel model, FeatureDescriptor feature)
        {
            Model = model;
            TempModel = (FeatureViewModel)model?.Clone();
            FeatureId = feature.FeatureId;
        }

        public FeatureViewModel Model { get; }

        /// <summary>
        /// A clone of the model that a read from the device lands in.
        /// </summary>
        public FeatureViewModel TempModel { get; }

        public string FeatureId { get; }
        public NetworkNode ReadNode { get; set; }
        public NetworkNode WriteNode { get; set; }

        /// <summary>
        /// Raised with a message and extra information for the host to show.
        /// </summary>
        public event Action<string, string> ErrorMessage;

        /// <summary>
        /// The script whose finished reads this handler takes in.
        /// </summary>
        public FeatureScript Script
        {
            get { return script; }
            set
            {
                if (script != null)
                {
                    script.FeatureDataReceived -= HandleFeatureDataReceived;
                }

                script = value;
                script.FeatureDataReceived += HandleFeatureDataReceived;
            }
        }

        public abstract void ReadConfiguration();
        public abstract void WriteConfiguration();
        public abstract void HandleFeatureDataReceived(string featureName);

        protected void InvokeErrorMessage(string message, string extraErrorInfo)
        {
            ErrorMessage?.Invoke(message, extraErrorInfo);
        }

        /// <summary>
        /// Runs a read or write, turning an exception into an error message.
        /// </summary>
        protected void ExecuteReadWriteFunction(Action function, string featureName)
        {
            try
            {
                function();
            }
            catch (Exception exception)
            {
                InvokeErrorMessage(exception.Message, featureName);
            }
        }
    }
}
