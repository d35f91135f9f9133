using System;
using System.Threading;
using LandeTec;

namespace VelneLin
{
    /// <summary>
    /// Driver of the MyK box: the CANopen manager (node 127 by default) runs over it; derived classes
    /// give the link to the box.
    /// </summary>
    public abstract class MyKClass_base : TCommDriver
    {
        public TCANopenMng CANopenMng { get; private set; }

        /// <summary>
        /// True: the first box found is opened, and opened again after the link is lost.
        /// </summary>
        public bool AutoconnectMyK
        {
            get { return AutoconnectTimer.Enabled; }
            set { AutoconnectTimer.Enabled = value; }
        }

        /// <summary>
        /// True: the box forwards every frame of the CAN bus to this driver (sent when the link opens).
        /// </summary>
        public bool GatewayMode { get; set; }

        public event DllEventHandlerReadVar newValueVar;
        public event DllEventHandlerDeviceStatusChanged DeviceStatusChanged;
        public event DllEventHandlerMyKStatusChanged MyKStatusChanged;

        private System.Timers.Timer AutoconnectTimer = new System.Timers.Timer(1000);
        private object AutoconnectLock = new object();

        protected MyKClass_base()
        {
            CANopenMng = new TCANopenMng(this);
            CANopenMng.DeviceStatusChanged += CANopenMng_DeviceStatusChanged;
            CANopenMng.OnRequestCompleted += CANopenMng_OnRequestCompleted;
            AutoconnectTimer.Elapsed += AutoconnectTimer_Elapsed;
        }

        /// <summary>
        /// Lists the boxes attached
        /// </summary>
        /// <returns>Number of boxes</returns>
        public abstract int Initialize(out string[] portList, out string[] serialList);
        public abstract bool IsOpen();
        /// <returns>0 when the link is open, an error code otherwise</returns>
        public abstract int OpenConnection(string port);
        public abstract int CloseConnection();

        public bool IsAlive(byte node)
        {
            return CANopenMng.IsAlive(node);
        }

        /// <summary>
        /// Reads a Modbus register (0-based) of a node
        /// </summary>
        public bool ReadVarMB(byte node, ushort reg0, ref uint value)
        {
            int v = 0;
            if (CANopenMng.ReadMBVar(node, reg0, ref v) != 0)
            {
                return false;
            }
            value = (uint)v;
            return true;
        }

        /// <summary>
        /// Writes a Modbus register (0-based) of a node
        /// </summary>
        public bool WriteVarMB(byte node, ushort reg0, long value)
        {
            return CANopenMng.WriteMBVar(node, reg0, value) == 0;
        }

        protected void Raise_MyKStatusChanged(bool Connected)
        {
            Utils.CallDelegateThreadSafeAsync(MyKStatusChanged, Connected);
        }

        private void CANopenMng_DeviceStatusChanged()
        {
            Utils.CallDelegateThreadSafeAsync(DeviceStatusChanged);
        }

        private void CANopenMng_OnRequestCompleted(TCANopenMng.TCANrequest Req)
        {
            // Every expedited read or write that ends hands its value on; Type is true for a write.
            if (Req.Data != null && Req.Data.Length == 4)
            {
                Utils.CallDelegateThreadSafeAsync(newValueVar, (byte)Req.RemoteNode, (ushort)Req.VarIndex, (byte)Req.VarSubIndex,
                    Req.GetValueAsUInt32(), Req.IsWrite, (byte)(Req.ReturnCode == 0 ? 0 : 1));
            }
        }

        private void AutoconnectTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            if (!Monitor.TryEnter(AutoconnectLock))
            {
                return;
            }
            try
            {
                string[] portList, serialList;
                if (!IsOpen() && Initialize(out portList, out serialList) > 0)
                {
                    OpenConnection(portList[0]);
                }
            }
            finally
            {
                Monitor.Exit(AutoconnectLock);
            }
        }
    }
}
