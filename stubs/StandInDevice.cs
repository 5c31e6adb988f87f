// Stand-in for the device: memory banks of bytes, zero at start, each locked until it is unlocked.
// It answers every node, as one device would.
using System;
using System.Collections.Generic;
using CommLayer;
using NetworkLayout;

namespace Device
{
    public class StandInDevice : ICommunicationManager
    {
        private const int BankSize = 256;
        private readonly Dictionary<ushort, byte[]> banks = new Dictionary<ushort, byte[]>();
        private readonly HashSet<ushort> unlockedBanks = new HashSet<ushort>();

        /// <summary>
        /// Gets the bytes of a memory bank
        /// </summary>
        public byte[] MemoryBank(ushort memoryBank)
        {
            if (!banks.TryGetValue(memoryBank, out byte[] bytes))
            {
                bytes = new byte[BankSize];
                banks.Add(memoryBank, bytes);
            }
            return bytes;
        }

        public bool IsLocked(ushort memoryBank)
        {
            return !unlockedBanks.Contains(memoryBank);
        }

        public byte[] ReadMemoryBank(NetworkNode node, ushort memoryBank, byte offset, int length)
        {
            byte[] data = new byte[length];
            Array.Copy(MemoryBank(memoryBank), offset, data, 0, length);
            return data;
        }

        public void WriteMemoryBank(NetworkNode node, ushort memoryBank, byte offset, byte[] data)
        {
            if (IsLocked(memoryBank))
            {
                throw new InvalidOperationException(string.Format("Memory bank 0x{0:X4} is locked.", memoryBank));
            }
            data.CopyTo(MemoryBank(memoryBank), offset);
        }

        public void UnlockMemoryBank(NetworkNode node, ushort memoryBank)
        {
            unlockedBanks.Add(memoryBank);
        }

        public void LockMemoryBank(NetworkNode node, ushort memoryBank)
        {
            unlockedBanks.Remove(memoryBank);
        }
    }
}
