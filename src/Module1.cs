using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace ProjCp2112Form
{
    /// <summary>
    /// Start of the program, the declarations of the CP2112 interface library (SLABHIDtoSMBus)
    /// that the forms call, and the two transfer helpers every panel uses.
    /// </summary>
    public static unsafe class Module1
    {
        public const ushort VID = 0x10C4;

        public const ushort PID = 0xEA90;

        public const byte HID_SMBUS_S0_BUSY = 1;

        public const byte HID_SMBUS_S0_ERROR = 3;

        /// <summary>
        /// Returned by the helpers when the transfer itself ended in error: the library's S1 is
        /// added, so 0x100 means the slave did not acknowledge its address.
        /// </summary>
        public const int TRANSFER_ERROR = 0x100;

        [STAThread]
        public static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Form1());
        }

        [DllImport("SLABHIDtoSMBus.dll")]
        public static extern int HidSmbus_GetNumDevices(uint* numDevices, ushort vid, ushort pid);

        [DllImport("SLABHIDtoSMBus.dll")]
        public static extern int HidSmbus_Open(void** device, uint deviceNum, ushort vid, ushort pid);

        [DllImport("SLABHIDtoSMBus.dll")]
        public static extern int HidSmbus_Close(void* device);

        [DllImport("SLABHIDtoSMBus.dll")]
        public static extern int HidSmbus_GetPartNumber(void* device, byte* partNumber, byte* version);

        [DllImport("SLABHIDtoSMBus.dll")]
        public static extern int HidSmbus_SetSmbusConfig(void* device, uint bitRate, byte address, int autoReadRespond, ushort writeTimeout, ushort readTimeout, int sclLowTimeout, ushort transferRetries);

        [DllImport("SLABHIDtoSMBus.dll")]
        public static extern int HidSmbus_SetGpioConfig(void* device, byte direction, byte mode, byte function, byte clkDiv);

        [DllImport("SLABHIDtoSMBus.dll")]
        public static extern int HidSmbus_ReadLatch(void* device, byte* latchValue);

        [DllImport("SLABHIDtoSMBus.dll")]
        public static extern int HidSmbus_WriteLatch(void* device, byte latchValue, byte latchMask);

        [DllImport("SLABHIDtoSMBus.dll")]
        public static extern int HidSmbus_WriteRequest(void* device, byte slaveAddress, byte* buffer, byte numBytesToWrite);

        [DllImport("SLABHIDtoSMBus.dll")]
        public static extern int HidSmbus_ReadRequest(void* device, byte slaveAddress, ushort numBytesToRead);

        [DllImport("SLABHIDtoSMBus.dll")]
        public static extern int HidSmbus_AddressReadRequest(void* device, byte slaveAddress, ushort numBytesToRead, byte targetAddressSize, byte* targetAddress);

        [DllImport("SLABHIDtoSMBus.dll")]
        public static extern int HidSmbus_TransferStatusRequest(void* device);

        [DllImport("SLABHIDtoSMBus.dll")]
        public static extern int HidSmbus_GetTransferStatusResponse(void* device, byte* status0, byte* status1, ushort* numRetries, ushort* bytesRead);

        [DllImport("SLABHIDtoSMBus.dll")]
        public static extern int HidSmbus_ForceReadResponse(void* device, ushort numBytesToRead);

        [DllImport("SLABHIDtoSMBus.dll")]
        public static extern int HidSmbus_GetReadResponse(void* device, byte* status0, byte* buffer, byte bufferSize, byte* numBytesRead);

        /// <summary>
        /// Writes numBytes of buffer (61 at most) to the slave at slaveAddress (bit 0 = 0) and
        /// waits for the transfer to end. Returns 0, a library status, or TRANSFER_ERROR + S1.
        /// </summary>
        public static int SMBus_Write(byte slaveAddress, byte[] buffer, int numBytes)
        {
            fixed (byte* data = buffer)
            {
                int status = HidSmbus_WriteRequest(Form1.m_hidSmbus, slaveAddress, data, (byte)numBytes);
                return status != 0 ? status : WaitTransfer();
            }
        }

        /// <summary>
        /// Reads numBytes into buffer from the slave at slaveAddress, after writing targetAddress
        /// (1 to 16 bytes) first unless it is null. Returns like SMBus_Write.
        /// </summary>
        public static int SMBus_Read(byte slaveAddress, byte[] targetAddress, byte[] buffer, int numBytes)
        {
            int status;
            if (targetAddress == null)
            {
                status = HidSmbus_ReadRequest(Form1.m_hidSmbus, slaveAddress, (ushort)numBytes);
            }
            else
            {
                byte[] target = new byte[16];
                Array.Copy(targetAddress, target, targetAddress.Length);
                fixed (byte* data = target)
                {
                    status = HidSmbus_AddressReadRequest(Form1.m_hidSmbus, slaveAddress, (ushort)numBytes, (byte)targetAddress.Length, data);
                }
            }
            if (status == 0)
            {
                status = WaitTransfer();
            }
            if (status == 0)
            {
                status = HidSmbus_ForceReadResponse(Form1.m_hidSmbus, (ushort)numBytes);
            }
            byte[] response = new byte[61];
            for (int count = 0; status == 0 && count < numBytes;)
            {
                byte status0, numBytesRead;
                fixed (byte* data = response)
                {
                    status = HidSmbus_GetReadResponse(Form1.m_hidSmbus, &status0, data, 61, &numBytesRead);
                }
                Array.Copy(response, 0, buffer, count, Math.Min(numBytesRead, numBytes - count));
                count += numBytesRead;
            }
            return status;
        }

        /// <summary>
        /// Asks for the transfer status until the transfer is no longer busy.
        /// </summary>
        private static int WaitTransfer()
        {
            byte status0 = HID_SMBUS_S0_BUSY, status1 = 0;
            ushort numRetries, bytesRead;
            int status = 0;
            while (status == 0 && status0 == HID_SMBUS_S0_BUSY)
            {
                status = HidSmbus_TransferStatusRequest(Form1.m_hidSmbus);
                if (status == 0)
                {
                    status = HidSmbus_GetTransferStatusResponse(Form1.m_hidSmbus, &status0, &status1, &numRetries, &bytesRead);
                }
            }
            return status == 0 && status0 == HID_SMBUS_S0_ERROR ? TRANSFER_ERROR + status1 : status;
        }
    }
}
