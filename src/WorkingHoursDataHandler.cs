/*
 * Moves the working-hours value between the view model, a one-row DataTable used for files, and
 * the device script. GetFeatureData writes the current Model value into that table. SetFeatureData
 * reads row 0 back into a clone of Model. ReadConfiguration queues a read through the script, and
 * HandleFeatureDataReceived then copies the reply into TempModel. WriteConfiguration sends the
 * Model value. Script must be a WorkingHoursScriptBase.
 */
using FeatureGenerics;
using FeatureGenerics.DataHandler;
using FeatureGenerics.ViewModel;
using FeatureWorkingHours;
using System.Data;
using Utility;

class WorkingHoursDataHandler:FeatureDataHandlerBase, IFileDataHandler
{
    public WorkingHoursDataHandler(WorkingHoursViewModel model):base(model,FeatureSet.WorkingHours)
    {
    }

    /// <summary>
    /// Writes take their value from Model, while device reads land in TempModel.
    /// </summary>
    private WorkingHoursViewModelData CurrentModelData { get { return (WorkingHoursViewModelData)Model; } }
    private WorkingHoursViewModelData UpdatedModelData { get { return (WorkingHoursViewModelData)TempModel; } }

    public bool IsDataValidForSaving()
    {
        return Model.IsValid;
    }

    public FeatureData GetFeatureData(bool allowSaving)
    {
        FeatureData featureData = new FeatureData(FeatureId, Model.FeatureIdExtension, Model.FeatureVersion);

        WorkingHoursViewModel currentModel = (WorkingHoursViewModel)Model;

        // An invalid model raises an error and still returns the FeatureData, with no item data,
        // rather than null.
        if (!currentModel.IsValid)
        {
            string message = string.Format(FeatureGenericStrings.DataHandler_Error_FeatureDataIsInvalid, FeatureId);
            string extraErrorInfo = null;
            InvokeErrorMessage(message, extraErrorInfo);

            return featureData;
        }

        DataTable dt = new DataTable();
        dt.Columns.Add(FeatureSet.WorkingHours.Value, typeof(int));

        FeatureItemData data = new FeatureItemData();
        data.ItemName = FeatureSet.WorkingHours.Value;
        data.FeatureData = dt;
        featureData.ItemData.Add(data.ItemName, data);

        // The row is added after the table is attached, which still works because the item holds
        // the same DataTable reference.
        dt.Rows.Add(new object[] { currentModel.WorkingHours.Value });

        return featureData;
    }

    public FeatureViewModel SetFeatureData(FeatureData data, bool allowLoadingEnabled, bool allowLoadingConfiguration)
    {
        // Without the expected item the load is refused with an error and null is returned.
        if (!data.ItemData.ContainsKey(FeatureSet.WorkingHours.Value))
        {
            string message = FeatureGenericStrings.DataHandler_Error_FeatureDataInvalid_Feature + FeatureId + FeatureGenericStrings.DataHandler_Error_FeatureDataInvalid_UnknownKey;
            string extraErrorInfo = null;
            InvokeErrorMessage(message, extraErrorInfo);

            return null;
        }

        // Loading works on a clone, so Model itself is never changed here and the caller receives
        // the new model.
        WorkingHoursViewModelData model = (WorkingHoursViewModelData)Model.Clone();

        if (allowLoadingConfiguration)
        {
            // For example, a file row holding 1200 sets the clone's value to 1200. The unboxing
            // cast matches the int column written by GetFeatureData. An empty table makes Rows[0]
            // throw. The allowLoadingEnabled argument is not used.
            model.WorkingHours.Value = (int)
                data.ItemData[FeatureSet.WorkingHours.Value].FeatureData.Rows[0][FeatureSet.WorkingHours.Value];
        }

        // Validation runs on the clone whether or not a value was loaded.
        model.Validate();

        return model;
    }

    public override void ReadConfiguration()
    {
        ExecuteReadWriteFunction(ReadWorkingHours, FeatureSet.WorkingHours.Value);
    }

    private void ReadWorkingHours()
    {
        ((WorkingHoursScriptBase)Script).RequestWorkingHours(ReadNode);
    }

    public override void WriteConfiguration()
    {
        WorkingHoursScriptBase script = (WorkingHoursScriptBase)Script;
        // The lambda reads CurrentModelData when it runs, so the value sent is the Model value at
        // execution time, not at queueing time.
        ExecuteReadWriteFunction(() => script.ApplyWorkingHours(CurrentModelData.WorkingHours.Value, WriteNode), FeatureSet.WorkingHours.Value);
    }

    public override void HandleFeatureDataReceived(string featureName)
    {
        if (featureName == FeatureSet.WorkingHours.Value)
        {
            DataTable dt = Script.GetData(featureName);

            // Only row 0 is used, and it is the first row the script appended after
            // RequestWorkingHours cleared the table.
            UpdatedModelData.WorkingHours.Value = dt.Rows[0].Field<int>(FeatureSet.WorkingHours.Value);
        }
    }
}
