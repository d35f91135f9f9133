using System;
using System.Collections.Generic;
using System.Threading;
using FTD2XX_NET;

namespace VelneLin
{
    /// <summary>
    /// Link to the MyK USB box through FTDI's D2XX driver. Every packet, both ways, is a 12-byte
    /// header and its data: [4..5] command (high byte first), [6] parameter (file handle, entry
    /// type), [7] result (0 = ok), [8..9] data length (high byte first), [12..] data. CAN frames
    /// travel as command 3 with 15 data bytes: COB-ID (high byte first), extended, length, 8 data
    /// bytes, error.
    /// </summary>
    public class MyKClass_ftdi : MyKClass_base
    {
        private const int CMD_VERSION = 1;
        private const int CMD_GATEWAY = 2;
        private const int CMD_CANFRAME = 3;
        private const int ResponseTimeout = 2000;

        private FTDI Ftdi = new FTDI();
        private Thread RxThread;
        private object RxLock = new object();
        private object TxLock = new object();
        private int MyKVersion = -1;

        /// <summary>
        /// Bytes received from the box and not yet taken: the command responses, oldest first.
        /// </summary>
        protected byte[] ReceiveBuffer = new byte[0];

        public override int Initialize(out string[] portList, out string[] serialList)
        {
            uint count = 0;
            portList = new string[0];
            serialList = new string[0];
            if (Ftdi.GetNumberOfDevices(ref count) != FTDI.FT_STATUS.FT_OK || count == 0)
            {
                return 0;
            }
            FTDI.FT_DEVICE_INFO_NODE[] list = new FTDI.FT_DEVICE_INFO_NODE[count];
            if (Ftdi.GetDeviceList(list) != FTDI.FT_STATUS.FT_OK)
            {
                return 0;
            }
            portList = new string[count];
            serialList = new string[count];
            for (int i = 0; i < count; i++)
            {
                portList[i] = list[i].Description;
                serialList[i] = list[i].SerialNumber;
            }
            return (int)count;
        }

        public override bool IsOpen()
        {
            return Ftdi.IsOpen;
        }

        public override bool IsCommunicationOpen()
        {
            return IsOpen();
        }

        public override int OpenConnection(string port)
        {
            CloseLink();
            FTDI.FT_STATUS status = Ftdi.OpenByDescription(port);
            if (status != FTDI.FT_STATUS.FT_OK)
            {
                return (int)status;
            }
            ReceiveBuffer = new byte[0];
            RxThread = new Thread(RxLoop);
            RxThread.Name = "MyKClass_ftdi_RxLoop";
            RxThread.IsBackground = true;
            RxThread.Start();

            // A box that does not tell its version is not a MyK.
            ReadMyKVersion();
            if (MyKVersion < 0)
            {
                CloseLink();
                return -1;
            }
            if (GatewayMode && MyK_WriteCommand(CMD_GATEWAY, 1, 0) && WaitResponse(CMD_GATEWAY))
            {
                RemoveFromBuffer(12);
            }
            Raise_MyKStatusChanged(true);
            return 0;
        }

        public override int CloseConnection()
        {
            // A close asked for also ends the automatic connection.
            AutoconnectMyK = false;
            CloseLink();
            return 0;
        }

        private void CloseLink()
        {
            Thread t = RxThread;
            RxThread = null;
            if (Ftdi.IsOpen)
            {
                Ftdi.Close();
            }
            if (t != null)
            {
                t.Join(1000);
            }
        }

        private void RxLoop()
        {
            byte[] buff = new byte[4096];
            while (RxThread == Thread.CurrentThread)
            {
                uint avail = 0;
                uint read = 0;
                if (Ftdi.GetRxBytesAvailable(ref avail) != FTDI.FT_STATUS.FT_OK ||
                    (avail > 0 && Ftdi.Read(buff, Math.Min(avail, (uint)buff.Length), ref read) != FTDI.FT_STATUS.FT_OK))
                {
                    if (RxThread == Thread.CurrentThread)
                    {
                        //the box was unplugged
                        RxThread = null;
                        Ftdi.Close();
                        Raise_MyKStatusChanged(false);
                    }
                    return;
                }
                if (read == 0)
                {
                    Thread.Sleep(1);
                    continue;
                }
                lock (RxLock)
                {
                    byte[] b = new byte[ReceiveBuffer.Length + read];
                    Array.Copy(ReceiveBuffer, b, ReceiveBuffer.Length);
                    Array.Copy(buff, 0, b, ReceiveBuffer.Length, read);
                    ReceiveBuffer = TakeCanFrames(b);
                }
            }
        }

        /// <summary>
        /// Hands the CAN frames in the buffer on to DecodeRecordCan
        /// </summary>
        /// <returns>The buffer without them</returns>
        private byte[] TakeCanFrames(byte[] b)
        {
            List<byte> kept = new List<byte>();
            int pos = 0;
            while (b.Length - pos >= 12 && b.Length - pos >= 12 + ((b[pos + 8] << 8) | b[pos + 9]))
            {
                int len = (b[pos + 8] << 8) | b[pos + 9];
                if (((b[pos + 4] << 8) | b[pos + 5]) == CMD_CANFRAME && len == 15)
                {
                    byte[] data = new byte[8];
                    Array.Copy(b, pos + 18, data, 0, 8);
                    DecodeRecordCan(BitConverterBE.ToUInt32(b, pos + 12), b[pos + 16] != 0, b[pos + 17], data, b[pos + 26]);
                }
                else
                {
                    kept.AddRange(new ArraySegment<byte>(b, pos, 12 + len));
                }
                pos += 12 + len;
            }
            kept.AddRange(new ArraySegment<byte>(b, pos, b.Length - pos));
            return kept.ToArray();
        }

        /// <summary>
        /// A CAN frame received from the box
        /// </summary>
        protected virtual void DecodeRecordCan(uint valCOBID, bool Extended, byte Len, byte[] data, byte Error)
        {
            Raise_OnReceivedCANframeEvent(valCOBID, Extended, Len, data, Error);
        }

        public override bool CanWrite(uint CobID, bool Extended, int Len, byte[] Data)
        {
            byte[] record = new byte[15];
            Array.Copy(BitConverterBE.GetBytes(CobID), record, 4);
            record[4] = (byte)(Extended ? 1 : 0);
            record[5] = (byte)Len;
            Array.Copy(Data, 0, record, 6, Len);
            if (!MyK_WriteCommand(CMD_CANFRAME, 0, record.Length, record))
            {
                return false;
            }
            Raise_OnSentCANframeEvent(CobID, Extended, (byte)Len, Data);
            return true;
        }

        /// <summary>
        /// Sends a command packet to the box
        /// </summary>
        /// <param name="len">Bytes of data taken from data; without data, the count the header
        /// asks for (a read)</param>
        protected bool MyK_WriteCommand(int cmd, int param, int len, byte[] data = null)
        {
            if (!IsOpen())
            {
                return false;
            }
            int size = (data == null) ? 0 : len;
            byte[] packet = new byte[12 + size];
            packet[4] = (byte)(cmd >> 8);
            packet[5] = (byte)cmd;
            packet[6] = (byte)param;
            packet[8] = (byte)(len >> 8);
            packet[9] = (byte)len;
            if (size > 0)
            {
                Array.Copy(data, 0, packet, 12, size);
            }
            uint written = 0;
            lock (TxLock)
            {
                return Ftdi.Write(packet, packet.Length, ref written) == FTDI.FT_STATUS.FT_OK && written == packet.Length;
            }
        }

        /// <summary>
        /// Waits until the response to cmd is whole at the head of ReceiveBuffer; older responses are
        /// dropped
        /// </summary>
        protected bool WaitResponse(int cmd)
        {
            DateTime start = DateTime.Now;
            while ((DateTime.Now - start).TotalMilliseconds < ResponseTimeout)
            {
                byte[] b = ReceiveBuffer;
                if (b.Length >= 12 && b.Length >= 12 + ((b[8] << 8) | b[9]))
                {
                    if (((b[4] << 8) | b[5]) == cmd)
                    {
                        return true;
                    }
                    RemoveFromBuffer(12 + ((b[8] << 8) | b[9]));
                    continue;
                }
                Thread.Sleep(1);
            }
            return false;
        }

        protected void RemoveFromBuffer(int count)
        {
            lock (RxLock)
            {
                count = Math.Min(count, ReceiveBuffer.Length);
                byte[] b = new byte[ReceiveBuffer.Length - count];
                Array.Copy(ReceiveBuffer, count, b, 0, b.Length);
                ReceiveBuffer = b;
            }
        }

        /// <summary>
        /// Reads the firmware version of the box (two data bytes, high byte first); -1 when it does
        /// not answer
        /// </summary>
        protected void ReadMyKVersion()
        {
            MyKVersion = -1;
            if (MyK_WriteCommand(CMD_VERSION, 0, 0) && WaitResponse(CMD_VERSION))
            {
                int len = (ReceiveBuffer[8] << 8) | ReceiveBuffer[9];
                if (ReceiveBuffer[7] == 0 && len >= 2)
                {
                    MyKVersion = (ReceiveBuffer[12] << 8) | ReceiveBuffer[13];
                }
                RemoveFromBuffer(12 + len);
            }
        }
    }
}
