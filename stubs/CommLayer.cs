// Stand-in for the host's communication and network libraries: the types the plug-in talks to a
// device node through. The real host libraries are not to be had; Stubs.DeviceStandIn plays the device.
using NetworkLayout;

namespace CommLayer
{
    /// <summary>
    /// A node's reply.
    /// </summary>
    public class CommunicationMessage
    {
        public byte[] Data { get; set; }
    }
}

namespace CommLayerInterface
{
    /// <summary>
    /// What a feature script talks to a node through.
    /// </summary>
    public interface ICommunicationManager
    {
        CommLayer.CommunicationMessage ReadMemoryBank(NetworkNode node, ushort bank, byte address, byte length);
        void WriteMemoryBank(NetworkNode node, ushort bank, byte address, byte[] data);
        void UnlockMemoryBank(NetworkNode node, ushort bank);
        void LockMemoryBank(NetworkNode node, ushort bank);
        void WriteCommandEntry(NetworkNode node, ushort bank, byte address, byte[] data);
    }
}

namespace NetworkLayout
{
    /// <summary>
    /// A device node that a script reads from or writes to.
    /// </summary>
    public class NetworkNode
    {
        public NetworkNode(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}

namespace DeviceLayerInterface
{
    /// <summary>
    /// The properties of a device; the plug-in only passes them on.
    /// </summary>
    public interface IDeviceProperties
    {
    }
}
