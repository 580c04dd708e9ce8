// Does the host program's part: runs every job of the working-hours plug-in against the device stand-in.
// Usage: dotnet run --project example -- <script id> <hours>
using System;
using FeatureGenerics.DataHandler;
using FeatureGenerics.Scripts;
using FeatureWorkingHours;
using NetworkLayout;
using Stubs;

// Exit code 2 means wrong arguments. TryParse accepts a sign, so negative hours get through here
// and are left to the range checks.
if (args.Length != 2 || !int.TryParse(args[1], out int hours))
{
    Console.WriteLine("Usage: dotnet run --project example -- <script id> <hours>");
    return 2;
}

FeatureWorkingHours.FeatureWorkingHours plugin = new FeatureWorkingHours.FeatureWorkingHours();
Console.WriteLine("Feature: " + plugin.FeatureId);
// An unknown id gives null rather than an exception.
FeatureScript script = plugin.GetScript(args[0], new DeviceStandIn());
if (script == null)
{
    Console.WriteLine("Unknown script id: " + args[0]);
    return 1;
}

WorkingHoursViewModel model = (WorkingHoursViewModel)plugin.GetViewModel(1);
FeatureDataHandlerBase handler = plugin.GetDataHandler(model);
IFileDataHandler file = (IFileDataHandler)handler;
NetworkNode node = new NetworkNode("node 1");
// Setting Script subscribes the handler to the script's FeatureDataReceived. It must come before
// ReadConfiguration, or the read never reaches TempModel.
handler.Script = script;
handler.ReadNode = node;
handler.WriteNode = node;
handler.ErrorMessage += (message, extraErrorInfo) => Console.WriteLine("Error: " + message);

model.WorkingHours.Value = hours;
Console.WriteLine("{0}: {1} {2}", model.WorkingHours.ReadableName, model.WorkingHours.Value, model.WorkingHours.Unit);
Console.WriteLine("Valid for saving: " + file.IsDataValidForSaving());
// Saves and loads back in one step. The result is a separate model, and it is null when the saved
// data holds no item.
WorkingHoursViewModelData loaded = (WorkingHoursViewModelData)file.SetFeatureData(file.GetFeatureData(true), true, true);
Console.WriteLine(loaded == null ? "Nothing was loaded" : "Loaded: " + loaded.WorkingHours.Value + " " + loaded.WorkingHours.Unit);

Console.WriteLine("Memory banks used: " + string.Join(", ", script.UsedMemoryBanks().ConvertAll(bank => "0x" + bank.ToString("X2"))));
// The write goes first so the read that follows gets the same hours back. The read lands in
// TempModel, not in the model.
handler.WriteConfiguration();
handler.ReadConfiguration();
WorkingHoursViewModelData read = (WorkingHoursViewModelData)handler.TempModel;
Console.WriteLine("Read from the device: {0} {1}", read.WorkingHours.Value, read.WorkingHours.Unit);
Console.WriteLine("Equals the model: " + read.EqualsViewModelFromDevice(model, false, true));
// Takes the read values into the model and validates it.
model.Copy(read);
return 0;
