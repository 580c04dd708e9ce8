// Stand-in for the device: a communication manager that keeps each node's memory in this process,
// one 256-byte array per bank, and prints every operation it takes. No real device is to be had.
using System;
using System.Collections.Generic;
using CommLayer;
using CommLayerInterface;
using NetworkLayout;

namespace Stubs
{
    /// <summary>
    /// Banks start zeroed and locked; a write to a locked bank is refused. Command entries are stored
    /// as sent, not run.
    /// </summary>
    public class DeviceStandIn : ICommunicationManager
    {
        private readonly Dictionary<(NetworkNode, ushort), byte[]> memory = new Dictionary<(NetworkNode, ushort), byte[]>();
        private readonly HashSet<(NetworkNode, ushort)> unlocked = new HashSet<(NetworkNode, ushort)>();

        /// <summary>
        /// The bytes a node holds in a bank.
        /// </summary>
        private byte[] Bank(NetworkNode node, ushort bank)
        {
            if (!memory.TryGetValue((node, bank), out byte[] bytes))
            {
                bytes = new byte[256];
                memory.Add((node, bank), bytes);
            }

            return bytes;
        }

        public CommunicationMessage ReadMemoryBank(NetworkNode node, ushort bank, byte address, byte length)
        {
            byte[] data = new byte[length];
            Array.Copy(Bank(node, bank), address, data, 0, length);
            Print(node, "read", bank, address, data);
            return new CommunicationMessage { Data = data };
        }

        public void WriteMemoryBank(NetworkNode node, ushort bank, byte address, byte[] data)
        {
            if (!unlocked.Contains((node, bank)))
            {
                throw new InvalidOperationException(string.Format("Bank 0x{0:X2} of {1} is locked.", bank, node.Name));
            }

            Store(node, "write", bank, address, data);
        }

        public void UnlockMemoryBank(NetworkNode node, ushort bank)
        {
            unlocked.Add((node, bank));
            Console.WriteLine("{0}: unlock bank 0x{1:X2}", node.Name, bank);
        }

        public void LockMemoryBank(NetworkNode node, ushort bank)
        {
            unlocked.Remove((node, bank));
            Console.WriteLine("{0}: lock bank 0x{1:X2}", node.Name, bank);
        }

        public void WriteCommandEntry(NetworkNode node, ushort bank, byte address, byte[] data)
        {
            Store(node, "command entry", bank, address, data);
        }

        private void Store(NetworkNode node, string operation, ushort bank, byte address, byte[] data)
        {
            data.CopyTo(Bank(node, bank), address);
            Print(node, operation, bank, address, data);
        }

        private static void Print(NetworkNode node, string operation, ushort bank, byte address, byte[] data)
        {
            Console.WriteLine("{0}: {1} bank 0x{2:X2} address 0x{3:X2}: {4}", node.Name, operation, bank, address,
                BitConverter.ToString(data).Replace('-', ' '));
        }
    }
}
