/*
 * A single shared connection to a MyK gateway over a CAN link, holding the list of responding
 * controllers and reading or writing their registers. The constructor configures the library,
 * subscribes to its events and starts a background loop. Each device-status event releases a
 * semaphore, and the loop then probes every node, refreshes the address-keyed controller list and
 * raises the static node-list event. ReadParameters and WriteParameters walk a ComPackage on the
 * thread pool, one record at a time. They go through ReadParam and WriteParam, which share one
 * lock and retry each register access.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VelneLin;
using System.Threading;
using System.Threading.Tasks;
using EldaNix.OEMTool.Models;
using EldaNix.OEMTool.Utilities;

namespace EldaNix.OEMTool.Com
{
    public delegate void NodeListChangedHandler(object sender, EventArgs e);

    public sealed class MykDll
    {
       /// <summary>
       /// Static, so subscribers stay attached across the whole process; OnNodeListChanged raises
       /// it from the node-list loop's thread, not from the caller's thread.
       /// </summary>
       public static event NodeListChangedHandler _nodeListChangeNotifyList;

        /// <summary>
        /// Bounds the loops in ReadParam and WriteParam: at most 3 library calls per register
        /// before giving up with false.
        /// </summary>
        private const uint MAXRETRIES = 3;  // max number of retries in case of bad communication
        private const int DELAYTIME = 50;  // delay time in ms between two commands
        /// <summary>
        /// volatile so the unlocked first check in Instance sees a fully constructed object.
        /// </summary>
        private static volatile MykDll _instance;
        private static object _syncLock = new object();  // to assure a single instance of MykDLL
        /// <summary>
        /// Shared by ReadParam and WriteParam, so a read pass and a write pass running at the same
        /// time still send one MyK request at a time.
        /// </summary>
        private static object _comCLock = new object(); // to assure lock when we send MyK com. commands
        DllEventHandlerReadVar eventReadVar = null;  // event reference for the MyK event OnReadVar.
        DllEventHandlerDeviceStatusChanged eventDeviceStatus = null;
        DllEventHandlerMyKStatusChanged eventMykStatus = null;
        private MyKClass_base _myk;  // MyK library reference
        /// <summary>
        /// Keyed by CAN node number 1.._maxCanNode; only processNodeList adds or removes entries,
        /// and the getList methods read it.
        /// </summary>
        private Dictionary<int, controllerInfoWithAddr> _controllerList;

        private System.Threading.Semaphore _semNodeChange;

        // constructor
        private MykDll()
        {

            _myk = new MyKClass_VCAN();
            _myk.CANopenMng.NodeID = 127;  // we use a hardcoded NodeID
            _myk.AutoconnectMyK = true;  // we want the library to automatically connect to MyK
            _myk.GatewayMode = true;  // operating in gateway mode

            eventMykStatus = new DllEventHandlerMyKStatusChanged(MyKStatusChanged);
            _myk.MyKStatusChanged += eventMykStatus;

            eventReadVar = new DllEventHandlerReadVar(onNewVarEvent);
            _myk.newValueVar += eventReadVar; // subscribe to the event OnReadvar
            eventDeviceStatus = new DllEventHandlerDeviceStatusChanged(DeviceStatusChanged);
            _myk.DeviceStatusChanged += eventDeviceStatus;
            _controllerList = new Dictionary<int, controllerInfoWithAddr>();
            // Starts with no permits; each DeviceStatusChanged adds one.
            _semNodeChange = new System.Threading.Semaphore(0, int.MaxValue);

            // processNodeList loops forever, so this task keeps running for the life of the
            // singleton and blocks a pool thread.
            Task processNoteListtask = Task.Factory.StartNew(() => processNodeList());

        }

        public static MykDll Instance
        {
            get
            {
                // Double-checked locking: the outer test avoids taking the lock on every call, and
                // the inner test stops two threads that both saw null from building two instances.
                if (_instance == null)
                {
                    lock (_syncLock)
                    {
                        if (_instance == null)
                            _instance = new MykDll();
                    }
                }

                return _instance;

            }
        }
        public void OnNodeListChanged(EventArgs e)
        {
            if (_nodeListChangeNotifyList != null)
                _nodeListChangeNotifyList(this, e);
        }


        /// <summary>
        /// Asks the library for its port list and opens only the first entry, and only when no
        /// connection is open and that name is not blank; with zero ports nothing happens.
        /// </summary>
        public void init()
        {
            string[] pList;
            string[] sList;
            int len = _myk.Initialize(out pList, out sList);
            if (len > 0)
            {
                if (!_myk.IsOpen())
                {
                    if (!String.IsNullOrWhiteSpace(pList[0]))
                    {
                        int retcode = _myk.OpenConnection(pList[0]);
                    }
                }
            }
        }

        public void closeConnection()
        {
            int retcode = _myk.CloseConnection();
        }

        public bool IsOpened()
        {
            return true;
        }
        /// <summary>
        /// Returns a copy of the current node numbers, so later changes by the background loop do
        /// not alter the returned list.
        /// </summary>
        public List<int> getList()
        {
            List<int> list = new List<int>(_controllerList.Keys);
            return list;
        }
        /// <summary>
        /// Collects the address of each stored entry that compares == to ctrl; Convert.ToByte
        /// throws OverflowException if an addr exceeds 255.
        /// </summary>
        public List<int> getList(controllerInfo ctrl)
        {
            List<int> list = new List<int>();

            foreach (var kvp in _controllerList)
            {
                if (ctrl == kvp.Value)
                {
                    list.Add(Convert.ToByte(kvp.Value.addr));
                }
            }
            return list;
        }

        public void onNewVarEvent(System.Byte NodeID, System.UInt16 Index, System.Byte SubIndex, System.UInt32 VarValue, bool Type, System.Byte Error)
        {
            try
            {
            }
            catch (Exception err)
            {
                Console.WriteLine(err);
            }
        }

        /// <summary>
        /// Each call adds one permit, so several quick status changes queue the same number of
        /// passes of the node-list loop.
        /// </summary>
        public void DeviceStatusChanged()
        {
            _semNodeChange.Release(1);
            
        }

        /// <summary>
        /// Runs for both connect and disconnect; init only reopens when the library reports the
        /// connection closed.
        /// </summary>
        private void MyKStatusChanged(bool Connected)
        {
            init();
        }

        /// <summary>
        /// The outcome is carried in iDataToWrite._result and turned into an ERROR_CODE at the end,
        /// whichever way the pass stopped.
        /// </summary>
        public async Task<ERROR_CODE> WriteParameters(CancellationToken ct, IProgress<int> progress, ComPackage iDataToWrite)
        {
            int NoOfParam = iDataToWrite._data.Count;
            
            try
            {
                ComPackage outPackage = await Task.Run<ComPackage>(() => {
                    // Reset first so that a result left from an earlier use of the same package
                    // does not survive a successful pass.
                    iDataToWrite._result = RESPONSE_RESULT.OK;
                    int i = 0;
                    foreach (comDataRec r in iDataToWrite._data)
                    {
                        // Cancellation is checked before each record; registers already written
                        // stay written.
                        if (ct.IsCancellationRequested)
                        {
                            iDataToWrite._result = RESPONSE_RESULT.CANCEL_REQ;
                            break;
                        }
                        // Record addresses are 1-based Modbus numbers and the library takes
                        // 0-based ones: _addr 1 goes out as 0, and _addr 40001 as 40000.
                        bool ret = WriteParam(Convert.ToByte(iDataToWrite._controllerInfo.addr), (UInt16)(r._addr - 1), (long)r._value);
                        if (!ret)
                        {
                            iDataToWrite._result = RESPONSE_RESULT.TIMEOUT;
                            iDataToWrite._lastError = "\nCan not read modbus address: " + r._addr.ToString();
                            break;
                        }

                        i++;
                        if (progress != null)
                        {
                            // Reports the count of records done so far (3 after the third), not a
                            // percentage.
                            progress.Report(i);
                        }
                        Task.Delay(DELAYTIME);
                    }
                    return iDataToWrite;
                }, ct);
            }
            catch (Exception err)
            {
                // Reached, for example, when ct is already cancelled as Task.Run starts, which
                // makes the await throw; the result then becomes ERROR.
                iDataToWrite._result = RESPONSE_RESULT.ERROR;
                Console.WriteLine(err);
            }
            return ComPackage.convertResponseRes2ErrorCod(iDataToWrite._result);
        }

        /// <summary>
        /// Holds _comCLock for all attempts, so retries to one register are not interleaved with
        /// other traffic; after 3 failures it returns false.
        /// </summary>
        public bool ReadParam(byte ServerID, UInt16 Address, ref UInt32 ValueRead)
        {
            uint retries = MAXRETRIES;
            bool ret = false;
            lock (_comCLock)
            {
                while ((!ret) && (retries != 0))
                {
                    // in ReadVar the value range in MODBUS addressing is between 1 and 65535 (in line with the MyK MC2 behaviour)
                    //      while the internal value range is from 0.. 65534
                    ret = _myk.ReadVarMB(ServerID, Address, ref ValueRead);
                    retries--;
                }
                return ret;
            }
        }

        /// <summary>
        /// Same lock and retry scheme as ReadParam; returns true as soon as one WriteVarMB call
        /// succeeds.
        /// </summary>
        public bool WriteParam(byte ServerID, UInt16 Address, long Value)
        {
            uint retries = MAXRETRIES;
            bool ret = false;
            lock (_comCLock)
            {
                while ((!ret) && (retries != 0))
                {
                    // in ReadVar the value range in MODBUS addressing is between 1 and 65535 (in line with the MyK MC2 behaviour)
                    //      while the internal value range is from 0.. 65534
                    ret = _myk.WriteVarMB(ServerID, Address, Value);
                    retries--;
                }
                return ret;
            }
        }

        /// <summary>
        /// Fills each record's _value in place and returns the same package; a thrown exception
        /// becomes TIMEOUT here, unlike ERROR in WriteParameters.
        /// </summary>
        public async Task<ComPackage> ReadParameters(CancellationToken ct, IProgress<int> progress, ComPackage iDataToRead)
        {
            int NoOfParam = iDataToRead._data.Count;
            try
            {
                ComPackage outPackage = await Task.Run( ()=> {
                    int i = 0;
                    iDataToRead._result = RESPONSE_RESULT.OK;
                    // ToList copies the list but not the records, so the assignments to r._value
                    // land in the package's own records.
                    foreach (comDataRec r in iDataToRead._data.ToList())
                    {
                        if (ct.IsCancellationRequested)
                        {
                            iDataToRead._result = RESPONSE_RESULT.CANCEL_REQ;
                            break;
                        }
                        uint value = 0;
                        // Same 1-based to 0-based address shift as in WriteParameters.
                        bool ret = ReadParam(Convert.ToByte(iDataToRead._controllerInfo.addr), (UInt16)(r._addr - 1), ref value);
                        if (!ret)
                        {
                            iDataToRead._result = RESPONSE_RESULT.TIMEOUT;
                            iDataToRead._lastError = "\nCan not read modbus address: " + r._addr.ToString();
                            break;
                        }
                        if (ret)
                        {
                            // The raw 32-bit register is interpreted according to the record's
                            // _type before being stored as a double.
                            r._value = UtilityParam.convertUIntToDouble(r._type, value);
                        }
                        else
                        {
                            iDataToRead._result = RESPONSE_RESULT.TIMEOUT;
                            break;
                        }

                        i++;
                        if (progress != null)
                        {
                            progress.Report(i);
                        }
                        Task.Delay(DELAYTIME);
                    }
                    return iDataToRead;
                }, ct);
            }
            catch (Exception err)
            {
                iDataToRead._result = RESPONSE_RESULT.TIMEOUT;
                Console.WriteLine(err);
                return iDataToRead;
            }
            return iDataToRead;
        }

        /// <summary>
        /// Waits on the semaphore for a status change, then probes every node address once and
        /// raises the node-list event after each full pass.
        /// </summary>
        private void processNodeList()
        {
            // Set when a device-info read fails, so the next pass starts after 1 s without waiting
            // for another status change, retrying the failed node.
            bool last_op = false;
            while (true)
            {
                if (last_op)
                {
                    last_op = false;
                    System.Threading.Thread.Sleep(1000);
                }
                else
                    _semNodeChange.WaitOne();

                for (byte i = 1; i <= OEMToolComm._maxCanNode; i++)
                {
                    if (_myk.IsAlive(i))
                    {
                        controllerInfoWithAddr cInfo;
                        // An existing entry is reused, so readDeviceInfo refreshes the stored
                        // object instead of creating a new one.
                        if (!_controllerList.ContainsKey(i))
                        {
                            cInfo = new controllerInfoWithAddr();
                        }
                        else
                        {
                            cInfo = _controllerList[i];
                        }
                        cInfo.addr = i;
                        // On failure a new node is not added to the list, and last_op schedules a
                        // retry pass.
                        ERROR_CODE ret = CommUtilites.readDeviceInfo(ref cInfo);
                        if (ret == ERROR_CODE.SUCCEED)
                        {
                            _controllerList[i] = cInfo;
                        }
                        else
                            last_op = true;
                    }
                    else
                    {
                        // Nodes that do not answer are dropped; Remove on a node that is not in
                        // the list does nothing.
                        _controllerList.Remove(i);
                    }
                }
                // Raised after every pass, whether or not any entry changed.
                OnNodeListChanged(EventArgs.Empty);
            }
        }

    }

}
