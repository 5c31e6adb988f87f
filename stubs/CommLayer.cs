// Stand-in for the host's communication libraries (CommLayer, CommLayerInterface) and the network
// and device layers (NetworkLayout, DeviceLayerInterface): what a feature script needs to reach
// the memory banks of a device.
using NetworkLayout;

namespace CommLayer
{
    /// <summary>
    /// Reaches the memory banks of the nodes on the network
    /// </summary>
    public interface ICommunicationManager
    {
        byte[] ReadMemoryBank(NetworkNode node, ushort memoryBank, byte offset, int length);

        /// <summary>
        /// Writes data into an unlocked memory bank
        /// </summary>
        void WriteMemoryBank(NetworkNode node, ushort memoryBank, byte offset, byte[] data);

        void UnlockMemoryBank(NetworkNode node, ushort memoryBank);

        void LockMemoryBank(NetworkNode node, ushort memoryBank);
    }
}

namespace CommLayerInterface
{
    public enum ReadWriteStatus
    {
        Read,
        Write
    }

    /// <summary>
    /// Answer of a device to a read
    /// </summary>
    public class CommMessage
    {
        public CommMessage(byte[] data)
        {
            Data = data;
        }

        public byte[] Data { get; }
    }
}

namespace NetworkLayout
{
    /// <summary>
    /// A device on the network
    /// </summary>
    public class NetworkNode
    {
    }
}

namespace DeviceLayerInterface
{
    /// <summary>
    /// Properties of a device
    /// </summary>
    public interface IDeviceProperties
    {
    }
}
