/*
 * Runs a CANopen-style SDO client and server over a TCommDriver, and also sends heartbeats and
 * tracks which nodes are alive. Callers queue TCANrequest objects in a shared list, guarded by
 * locking the list itself. A background thread started by the constructor looks at one request per
 * pass: it sends the next step, times out stalled requests, restarts repeated reads and drops
 * finished ones. Frames arrive through the driver's receive event, mark their sender alive, and
 * either advance requests in progress or become incoming requests that ProcessRemoteRequest
 * answers. Status 0 means not started, 1 to 100 in progress and above 100 finished: 124 error or
 * cancel, 125 timeout, 126 out of memory, 127 success.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO.Ports;
using System.Threading;
using LandeTec;

namespace VelneLin
{
    public class TCANopenMng
    {
        /// <summary>
        /// Milliseconds to sleep each time HandlePendingRequests finds its cursor past the end of
        /// the list, which is once per full round of the queue.
        /// </summary>
        public int DelayBetweenMultipleReq = 0;
        /// <summary>
        /// Milliseconds to sleep after HandlePendingRequest has sent a frame for a request. The
        /// pause slows every step of every transfer, not only the first.
        /// </summary>
        public int DelayBetweenReq = 0;
        /// <summary>
        /// When true, the request loop sends SendHeartbeat every HeartbeatRate milliseconds. Alive
        /// tracking of other nodes works whether or not this is set.
        /// </summary>
        public bool EnableHeartbeat = false;
        /// <summary>
        /// When true, MPDO frames whose first byte is 0x80 (destination node 0) are accepted as
        /// well as those whose first byte is 0x80 | NodeID.
        /// </summary>
        public bool AcceptBroadcastDestinationModeMPDO = false;

        /// <summary>
        /// Signature shared by the three request events. The argument is the same object that sits
        /// in the request list, not a copy.
        /// </summary>
        public delegate void EventHandlerRequestCompleted(TCANrequest Req);
        public delegate void DeviceStatusChangedEventHandler();
        public delegate void DeviceRebootedEventHandler(int iNodeID);

        /// <summary>
        /// Read back from the Mode bits by TCANrequest.RequestType. Setting RequestType writes
        /// Mode, which also clears any repeat or domain bit.
        /// </summary>
        public enum RequestTypes
        {
            Invalid = 0,
            IncomingRead = 1,
            IncomingWrite = 2,
            OutgoingRead = 3,
            OutgoingWrite = 4,
        }
        /// <summary>
        /// Values are SDO abort codes exactly as carried in bytes 4 to 7 of an abort frame.
        /// GeneralError and InvalidValue share 0x08000000, so the two cannot be told apart once
        /// stored in ReturnCode.
        /// </summary>
        public enum ReturnCodes
        {
            Ok = 0x00000000,
            ToggleBitNotAlternated = 0x05030000,
            Timeout = 0x05040000,
            InvalidSDOCommandSpecifier = 0x05040001,
            //Invalid block size
            //Invalid sequence number
            //CRC error
            OutOfMemory = 0x05040005,
            //Unsuported access
            //Attempt to write a read-only object
            ObjectIsReadOnly = 0x06010002,
            //Attempt to read a write-only object
            //Object index unknown
            ObjectDoesNotExist = 0x06020000,
            SubIndexDoesNotExist = 0x06090011,
            //Value range of parameter exceeded (write access only)
            //Value of parameter written too high
            //Value of parameter written too low
            //Resource not available: SDO connection
            GeneralError = 0x08000000,
            InvalidValue = 0x08000000
        };

        /// <summary>
        /// Raised from the request loop, outside DriverLock, when a completed alive window shows at
        /// least one node whose alive flag differs from the previous window.
        /// </summary>
        public event DeviceStatusChangedEventHandler DeviceStatusChanged;

        /// <summary>
        /// This node's own ID. It is ORed into the low 7 bits of every COB-ID sent and is used to
        /// recognise frames addressed here. The constructor sets it to 127.
        /// </summary>
        public int NodeID { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="drv">The communication driver implementation</param>
        public TCANopenMng(TCommDriver drv) : this(drv, "TCANopenMng_Thread")
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        protected TCANopenMng(TCommDriver drv, string ThreadName)
        {
            // Field initialisers have already run at this point, so DriverLock and both alive
            // arrays exist before SetDriver uses them. NodeID is set before the thread starts, so
            // the loop never sees a default of 0.
            NodeID = 127;
            SetDriver(drv);
            // A background thread does not keep the process running. The loop exits when
            // ReaderLoop becomes false or when any exception escapes it.
            TReader = new Thread(RequestLoop);
            TReader.Name = ThreadName;
            TReader.IsBackground = true;
            TReader.Start();
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~TCANopenMng()
        {
            // Only clears the loop flag, so the thread leaves at its next check of ReaderLoop.
            ReaderLoop = false;
        }

        /// <summary>
        /// Terminates the freset thread and stops the heartbeat management
        /// </summary>
        public virtual void Quit()
        {
            // Clearing the flag first lets the loop end by itself within the Join time of 1.5
            // seconds. RequestLoop catches ThreadAbortException, so its final ClearRequestList
            // still runs after an abort.
            ReaderLoop = false;
            if (TReader != null)
            {
                TReader.Join(1500);
                TReader.Abort();
            }
        }

        /// <summary>
        /// Sets the communication driver in use
        /// </summary>
        /// <param name="drv">Driver implementation to use</param>
        public virtual void SetDriver(TCommDriver drv)
        {
            // A null driver is replaced by a new default TCommDriver, so the Driver field is never
            // left null after this call.
            if (drv == null)
            {
                drv = new TCommDriver();
            }
            // Held during the swap so the request loop, which does a whole pass under DriverLock,
            // never runs with the old driver and new state mixed.
            lock (DriverLock)
            {
                if (Driver != null)
                {
                    // Unsubscribing from the outgoing driver stops it from feeding frames into
                    // this object after the switch.
                    Driver.OnReceivedCANframe -= new TCommDriver.ReceivedCANframeEventHandler(ReceivedCANframe);
                }
                Driver = drv;
                if (drv != null)
                {
                    // Removing before adding keeps a single subscription when the same driver is
                    // set twice. Without it, every frame would be handled twice.
                    Driver.OnReceivedCANframe -= new TCommDriver.ReceivedCANframeEventHandler(ReceivedCANframe);
                    Driver.OnReceivedCANframe += new TCommDriver.ReceivedCANframeEventHandler(ReceivedCANframe);
                }
                // Alive flags gathered through the old driver say nothing about the new bus, so
                // every node starts as not alive and a new window begins.
                ResetHeartbeat();
            }
        }

        /// <summary>
        /// Upper limit in bytes (100 × 1024 × 1024 = 104,857,600) for domain sizes announced by
        /// peers, both in upload responses and in download initiations. Larger sizes are refused
        /// with OutOfMemory and Status 126.
        /// </summary>
        public int MaxReceiveDomainLen = 100 * 1024 * 1024;
        /// <summary>
        /// When true, frames in the COB-ID blocks 0x4000 to 0x7FFF, 0x8000 to 0xBFFF and 0x10000 to
        /// 0x1007F also mark their sender as alive, in addition to heartbeat frames.
        /// </summary>
        public bool SmartAlive = true;
        /// <summary>
        /// Heartbeat send interval in milliseconds, measured against LastHBSent in UTC.
        /// </summary>
        public int HeartbeatRate = 2047;
        /// <summary>
        /// Length in milliseconds of each alive window. A node counts as alive when any qualifying
        /// frame from it arrived during the last completed window.
        /// </summary>
        public int HeartbeatTimeout = 2303;
        /// <summary>
        /// When true, the loop removes every request with Status above 100 after each pass, except
        /// repeated reads (ReadAlways).
        /// </summary>
        public bool AutoremoveExpiredRequests = true;
        /// <summary>
        /// Milliseconds allowed since a request's LastReqTime before the loop aborts it with Status
        /// 125. LastReqTime is refreshed at every frame sent, so only the gap between exchanges
        /// counts, not the whole transfer.
        /// </summary>
        protected int RequestTimeout = 1000;

        protected TCommDriver Driver = null;
        protected object DriverLock = new object();

        private Thread TReader;
        /// <summary>
        /// Cleared by Quit and by the finaliser; RequestLoop tests it once per pass.
        /// </summary>
        protected bool ReaderLoop = true;

        /// <summary>
        /// One flag per node ID 0 to 127. Work collects frames seen in the current window. Image
        /// holds the result of the previous window and is what IsAlive reads. Both are guarded by
        /// locking the Image array.
        /// </summary>
        protected bool[] m_isAliveDeviceWork = new bool[128];
        protected bool[] m_isAliveDeviceImage = new bool[128];

        private DateTime m_CurrentTimeAlive;
        private DateTime m_StartTimeAlive;
        /// <summary>
        /// Starts at DateTime.MinValue, so with EnableHeartbeat set the first heartbeat goes out on
        /// the first pass.
        /// </summary>
        private DateTime LastHBSent;

        /// <summary>
        /// .Net thread for the communication management
        /// </summary>
        protected virtual void RequestLoop()
        {
            // Any exception ends the loop silently. Control then reaches ClearRequestList, which
            // marks every queued request as finished so that waiting callers return.
            try
            {
                while (ReaderLoop)
                {
                    // Starts true and is cleared when an alive window rolled over or a request
                    // step was sent. It is then reused to mean that the communication channel is
                    // closed.
                    bool bSleepDetected = true;
                    bool bDeviceAliveChanged = false;
                    bool bNothingToDo;
                    lock (DriverLock)
                    {
                        //hartbeat management
                        m_CurrentTimeAlive = DateTime.Now;
                        // Math.Abs makes a clock set backwards also end the window instead of
                        // stalling it. With HeartbeatTimeout 2303, a window started at t=0 closes
                        // on the first pass at or after t=2303 ms.
                        if (Math.Abs(m_CurrentTimeAlive.Subtract(m_StartTimeAlive).TotalMilliseconds) >= HeartbeatTimeout)
                        {
                            // The receive thread writes the Work array under this same lock, so
                            // the copy-and-clear below cannot lose a frame marked halfway through.
                            lock (m_isAliveDeviceImage)
                            {
                                //detect if there a difference in the alive status
                                for (int n = 0; n < 128; n++)
                                {
                                    if (m_isAliveDeviceImage[n] != m_isAliveDeviceWork[n])
                                    {
                                        bDeviceAliveChanged = true;
                                    }
                                    // Publishes this window's result and clears the working flag.
                                    // Example: node 5 sends a heartbeat at t=1000 ms, so at t=2303
                                    // Image[5] becomes true. If node 5 is then silent, Image[5]
                                    // turns false at about t=4606 and DeviceStatusChanged fires.
                                    m_isAliveDeviceImage[n] = m_isAliveDeviceWork[n];
                                    m_isAliveDeviceWork[n] = false;
                                }
                            }
                            m_StartTimeAlive = DateTime.Now;
                            bSleepDetected = false;
                        }

                        //heartbeat send
                        if (EnableHeartbeat)
                        {
                            // UtcNow is used here while the alive windows use local Now; both are
                            // only compared against their own earlier readings.
                            if (((DateTime.UtcNow - LastHBSent).TotalMilliseconds >= HeartbeatRate))
                            {
                                LastHBSent = DateTime.UtcNow;
                                SendHeartbeat();
                            }
                        }

                        //Handle requests
                        if (HandlePendingRequests())
                        {
                            bSleepDetected = false;
                        }
                        // True only when no window rolled over and no request step was sent. The 1
                        // ms sleep below then keeps an idle loop from spinning.
                        bNothingToDo = bSleepDetected;
                        // Read under DriverLock because SetDriver may be replacing Driver. A
                        // closed channel leads to the one-second back-off below.
                        bSleepDetected = !Driver.IsCommunicationOpen();
                    }
                    if (bNothingToDo)
                    {
                        Thread.Sleep(1);
                    }
                    if (bDeviceAliveChanged)
                    {
                        // Raised outside DriverLock, so handlers that call back into this object
                        // do not wait on the loop's lock.
                        Utils.CallDelegateThreadSafeAsync(DeviceStatusChanged);
                    }
                    //Remove the reads automatically
                    if (AutoremoveExpiredRequests)
                    {
                        // RemoveRequest takes the same lock again, which Monitor allows on the
                        // same thread. It also moves the round-robin cursor, so removals here do
                        // not make HandlePendingRequests skip an entry.
                        lock (CANRequest)
                        {
                            for (int i = 0; i < CANRequest.Count; i++)
                            {
                                if ((CANRequest[i].Status > 100) && (!CANRequest[i].ReadAlways))
                                {
                                    // The decrement keeps the scan on the element that shifted
                                    // into index i. WriteVar and ReadVar may later remove the same
                                    // request again; RemoveRequest ignores requests that are no
                                    // longer in the list.
                                    RemoveRequest(CANRequest[i]);
                                    i--;
                                }
                            }
                        }
                    }
                    if (bSleepDetected)
                    {
                        Thread.Sleep(1000);
                    }
                }
            }
            catch (ThreadAbortException)
            {
            }
            catch (ThreadInterruptedException)
            {
            }
            catch (Exception)
            {
            }

            //close the requests
            ClearRequestList();
        }

        /// <summary>
        /// resets all devices to the not-alive status
        /// </summary>
        private void ResetHeartbeat()
        {
            for (int i = 0; i < 128; i++)
            {
                m_isAliveDeviceImage[i] = false;
                m_isAliveDeviceWork[i] = false;
            }
            // Restarts the alive window, so the first change report can come no sooner than
            // HeartbeatTimeout after this call.
            m_StartTimeAlive = DateTime.Now;
        }

        /// <summary>
        /// Determines if a node is alive
        /// </summary>
        /// <param name="nodeID">Node to check</param>
        /// <returns>True if alive, false otherwise</returns>
        public bool IsAlive(int nodeID)
        {
            // A closed channel reports every node as not alive, whatever the flags hold.
            if (Driver.IsCommunicationOpen() == false)
            {
                return false;
            }
            // IDs outside 0 to 127 give false instead of throwing.
            if (nodeID < 0 || nodeID >= m_isAliveDeviceImage.Length)
            {
                return false;
            }
            lock (m_isAliveDeviceImage)
            {
                // Returns the previous window's result. A node first heard now counts as alive
                // only once the current window closes, up to HeartbeatTimeout milliseconds later.
                return m_isAliveDeviceImage[nodeID];
            }
        }


        /// <summary>
        /// Runs on whatever thread the driver raises OnReceivedCANframe from. Frames with a nonzero
        /// error byte or with no data are dropped before any state changes.
        /// </summary>
        public void ReceivedCANframe(uint valCOBID, bool Extended, byte Len, byte[] data, byte Error)
        {
            if (Error != 0)
            {
                return;
            }
            if (data == null || data.Length == 0)
            {
                return;
            }
            if (Len > data.Length)
            {
                // Clamps Len so that later code indexing up to Len stays inside the array.
                // Example: Len 8 with a 5-byte array becomes 5.
                Len = (byte)data.Length;
            }
            byte CmdSpecifier = data[0];

            if (SmartAlive)
            {
                // The first two masks match COB-IDs 0x4000 to 0x7FFF and 0x8000 to 0xBFFF, which
                // this code uses for SDO requests and responses (prefix | destination << 7 |
                // source). The third matches the MPDO range 0x10000 to 0x1007F.
                if ((valCOBID & 0xFFFFC000) == 0x8000 || (valCOBID & 0xFFFFC000) == 0x4000 || (valCOBID & 0xFFFFFF80) == 0x10000)
                {
                    //sorgente: heartbeat, emergency, o MPDO
                    int nodeA = (int)(valCOBID & 0x7F);
                    // The node is taken from the low 7 bits, which is the sender in this code's
                    // COB-ID layout and always falls within 0 to 127, so the array index is in
                    // range.
                    lock (m_isAliveDeviceImage)
                    {
                        m_isAliveDeviceWork[nodeA] = true;
                    }
                }
            }

            // Runs before the heartbeat check. Handlers reached from here may send replies and
            // raise request events on this receive thread.
            HandleIncomingCANopenMessage(valCOBID, Len, data);

            //heartbeat
            if ((valCOBID & 0xFFFFFF80) == 0x700)
            {
                // Standard heartbeat COB-IDs 0x700 to 0x77F mark the node alive even when
                // SmartAlive is false.
                int nodeA = (int)(valCOBID & 0x7F);
                lock (m_isAliveDeviceImage)
                {
                    m_isAliveDeviceWork[nodeA] = true;
                }
            }
        }

        /// <summary>
        /// Writes a Modbus variable inside a modbus memory block as Memory Block MPDO
        /// </summary>
        /// <param name="DestNode">Remote node</param>
        /// <param name="VarAddress">Variable address in the block</param>
        /// <param name="Value">Value to write</param>
        /// <returns>0 if the packet was written in the CAN tx buffer, an error code otherwise</returns>
        public int WriteMBVarMPDO(int DestNode, int VarAddress, long Value)
        {
            // Modbus addresses map onto the 0x55xxxx block of VarAddress, whose layout is index <<
            // 8 | subindex. Example: address 0x0102 becomes 0x550102, which is index 0x5501,
            // subindex 0x02.
            return WriteVarMPDO(DestNode, 0x550000 + VarAddress, Value);
        }

        /// <summary>
        /// Writes a variable inside a variable as Memory Block MPDO
        /// </summary>
        /// <param name="DestNode">Remote node</param>
        /// <param name="VarAddress">Variable address in the block</param>
        /// <param name="Value">Value to write</param>
        /// <returns>0 if the packet was written in the CAN tx buffer, an error code otherwise</returns>
        public virtual int WriteVarMPDO(int DestNode, int VarAddress, long Value)
        {
            byte[] data = new byte[8];
            // The frame layout is: byte 0 = 0x80 | destination; bytes 1 and 2 = index low and
            // high; byte 3 = subindex; bytes 4 to 7 = the low 32 bits of Value, little-endian.
            // Example: VarAddress 0x200301, Value 0x1234 to node 5 gives 85 03 20 01 34 12 00 00.
            data[0] = (byte)(0x80 | (DestNode & 0x7F));
            data[1] = (byte)(VarAddress >> 8);
            data[2] = (byte)(VarAddress >> 16);
            data[3] = (byte)VarAddress;
            for (int i = 0; i < 4; i++)
            {
                data[4 + i] = (byte)Value;
                Value >>= 8;
            }
            // Sent at once as an extended frame with COB-ID 0x10000 | NodeID, outside the request
            // list. No reply is awaited, so 0 only means the driver accepted the frame.
            if (Driver.CanWrite((uint)(0x10000 | NodeID), true, data.Length, data))
            {
                return 0;
            }
            return (int)ReturnCodes.GeneralError;
        }

        /// <summary>
        /// Writes a variable and waits for the response
        /// </summary>
        /// <param name="DestNode">Remote node</param>
        /// <param name="VarAddress">Variable address</param>
        /// <param name="Value">Value to write</param>
        /// <returns>0 for a success, an error code otherwise</returns>
        /// <remarks></remarks>
        public int WriteMBVar(int DestNode, int VarAddress, long Value)
        {
            // Uses the same 0x550000 mapping as WriteMBVarMPDO, but as a confirmed SDO write.
            return WriteVar(DestNode, 0x550000 + VarAddress, Value);
        }

        /// <summary>
        /// Writes a variable and waits for the response
        /// </summary>
        /// <param name="DestNode">Remote node</param>
        /// <param name="VarAddress">Variable address</param>
        /// <param name="Value">Value to write</param>
        /// <returns>0 for a success, an error code otherwise</returns>
        /// <remarks></remarks>
        public int WriteVar(int DestNode, int VarAddress, long Value)
        {
            TCANrequest req = null;
            // A write is always queued as its own request, because AddRequest merges only reads.
            req = WriteVarSDOReq(DestNode, VarAddress, Value);
            //only support synchronous version
            while (req.Status <= 100)
            {
                Thread.Sleep(1);
            }
            // Removing the request here keeps the list from growing when AutoremoveExpiredRequests
            // is false.
            RemoveRequest(req);
            return req.ReturnCode;
        }

        /// <summary>
        /// Reads a variable from the remote node and waits for the response
        /// </summary>
        /// <param name="DestNode">Remote node</param>
        /// <param name="VarAddress">Variable address</param>
        /// <param name="Value">Variable where to copy the read value</param>
        /// <returns>0 for a success, an error code otherwise</returns>
        /// <remarks></remarks>
        public int ReadVar(int DestNode, int VarAddress, ref int Value)
        {
            TCANrequest req = null;
            // If an identical read is still waiting at Status 0, AddRequest returns that request
            // instead, so two callers may wait on, and later remove, the same object.
            req = ReadVarSDOReq(DestNode, VarAddress);
            //only synchronous version is supported
            while (req.Status <= 100)
            {
                Thread.Sleep(1);
            }
            // On any failure Value is left unchanged and only the return code reports the error.
            if (req.ReturnCode == (int)ReturnCodes.Ok)
            {
                // A segmented reply longer than 4 bytes yields its first 4 bytes as a
                // little-endian Int32. Otherwise GetValueAsInt32 is used, which gives 0 unless
                // Data is exactly 4 bytes long.
                if (req.Data.Length > 4)
                {
                    Value = BitConverter.ToInt32(req.Data, 0);
                }
                else
                {
                    Value = req.GetValueAsInt32();
                }
            }
            RemoveRequest(req);
            return req.ReturnCode;
        }

        /// <summary>
        /// Reads a Modbus variable from the remote node and waits for the response
        /// </summary>
        /// <param name="DestNode">Remote node</param>
        /// <param name="VarAddress">Variable address</param>
        /// <param name="Value">Variable where to copy the read value</param>
        /// <returns>0 for a success, an error code otherwise</returns>
        /// <remarks></remarks>
        public int ReadMBVar(int DestNode, int VarAddress, ref int Value)
        {
            // Maps the Modbus address into 0x550000 as in WriteMBVarMPDO.
            return ReadVar(DestNode, 0x550000 + VarAddress, ref Value);
        }

        /// <summary>
        /// Raised from RequestCompleted for requests this node started, whether they succeeded,
        /// failed, timed out or were cancelled.
        /// </summary>
        public event EventHandlerRequestCompleted OnRequestCompleted;
        /// <summary>
        /// Invoked synchronously on the receive thread for each incoming request whose parse
        /// succeeded, before any reply is sent. Only the ReturnCode, Data and Mode the handler
        /// leaves on the request decide the answer.
        /// </summary>
        public event EventHandlerRequestCompleted OnProcessRemoteRequest;
        /// <summary>
        /// Raised from RequestCompleted for requests started by a remote node, such as confirmed
        /// writes and finished domain transfers.
        /// </summary>
        public event EventHandlerRequestCompleted OnRemoteRequestCompleted;

        /// <summary>
        /// Shared by the caller threads, the request loop and the receive thread. Every access
        /// locks on the list object itself.
        /// </summary>
        protected List<TCANrequest> CANRequest = new List<TCANrequest>();
        /// <summary>
        /// Round-robin cursor into CANRequest. HandlePendingRequests looks at one request per call,
        /// and RemoveRequest shifts the cursor to keep it on the same next element.
        /// </summary>
        private int CANRequestNextItem = 0;
        public class TCANrequest
        {
            /// <summary>
            /// ID of the other node: the target for outgoing requests and the sender for incoming
            /// ones.
            /// </summary>
            public int RemoteNode;
            public int DestinationNode;
            public int VarAddress;
            public byte[] Data;
            /// <summary>
            /// Byte offset into Data for segmented transfers. Each segment adds 7, an odd number,
            /// so the low bit alternates and provides the expected toggle bit. An expedited write
            /// sets it to 5 so that its single confirmation ends the transfer.
            /// </summary>
            public int NextDataPointer;
            public int ReturnCode;
            /// <summary>
            /// Bit flags: 0x1 read, 0x2 write, 0x4 repeat, 0x8 domain, 0x10 incoming. Values used:
            /// 0x1 read, 0x5 repeated read, 0x9 domain read, 0x2 write, 0xA domain write, 17 (0x11)
            /// incoming read, 18 (0x12) incoming write, 25 (0x19) incoming domain read, 26 (0x1A)
            /// incoming domain write.
            /// </summary>
            internal int Mode;
            /// <summary>
            /// The Status ranges are described at the top of the file. Segmented transfers also
            /// store a percentage here, 1 + offset × 100 / length, capped at 100.
            /// </summary>
            public int Status;
            /// <summary>
            /// Time the last frame for this request was sent. The loop's RequestTimeout is measured
            /// from here.
            /// </summary>
            internal DateTime LastReqTime;
            /// <summary>
            /// Milliseconds from CommStartTime to completion, filled in by RequestCompleted.
            /// </summary>
            public int ResponseTime;
            /// <summary>
            /// Set only when HandlePendingRequest sends the first frame. Incoming requests keep the
            /// default year 1, which RequestCompleted tests to skip ResponseTime.
            /// </summary>
            internal DateTime CommStartTime;

            public int VarIndex
            {
                // Bits 8 to 23 of VarAddress. Example: 0x200301 gives index 0x2003 and subindex
                // 0x01. The setter keeps the current subindex and masks the index to 16 bits.
                get { return this.VarAddress >> 8; }
                set { this.VarAddress = ((value & 0xFFFF) << 8) | this.VarSubIndex; }
            }
            public int VarSubIndex
            {
                get { return this.VarAddress & 0xFF; }
                set { this.VarAddress = this.VarIndex << 8 | value & 0xFF; }
            }
            public int ModbusAddress
            {
                // Returns -1 when VarAddress lies outside the 0x55xxxx block. Example: 0x550102
                // gives 0x0102. The setter masks the value to 16 bits.
                get { if ((this.VarAddress & 0xFFFF0000) == 0x550000) return (this.VarAddress & 0xFFFF); else return -1; }
                set { this.VarAddress = 0x550000 + (value & 0xFFFF); }
            }
            public ReturnCodes ReturnCodeE
            {
                get
                {
                    // Codes that are not members of the enum read back as GeneralError, while
                    // ReturnCode keeps the raw value. Example: 0x06090030 reads as GeneralError
                    // here.
                    if (Enum.IsDefined(typeof(ReturnCodes), (ReturnCodes)this.ReturnCode))
                    {
                        return (ReturnCodes)this.ReturnCode;
                    }
                    else
                    {
                        return ReturnCodes.GeneralError;
                    }
                }
                set
                {
                    this.ReturnCode = (int)value;
                }
            }
            public RequestTypes RequestType
            {
                get
                {
                    // Mode 0 is Invalid. Otherwise the incoming bit picks the direction and
                    // IsWrite picks write or read, so the repeat and domain bits do not affect the
                    // result.
                    if (Mode == 0)
                    {
                        return RequestTypes.Invalid;
                    }
                    if (IsIncoming)
                    {
                        if (IsWrite)
                        {
                            return RequestTypes.IncomingWrite;
                        }
                        else
                        {
                            return RequestTypes.IncomingRead;
                        }
                    }
                    else
                    {
                        if (IsWrite)
                        {
                            return RequestTypes.OutgoingWrite;
                        }
                        else
                        {
                            return RequestTypes.OutgoingRead;
                        }
                    }
                }
                set
                {
                    switch (value)
                    {
                        case RequestTypes.OutgoingRead:
                            Mode = 0x1;
                            break;
                        case RequestTypes.OutgoingWrite:
                            Mode = 0x2;
                            break;
                        case RequestTypes.IncomingRead:
                            Mode = 0x11;
                            break;
                        case RequestTypes.IncomingWrite:
                            Mode = 0x12;
                            break;
                        default:
                            Mode = 0x0;
                            break;
                    }
                }
            }
            public bool IsWrite
            {
                // Write means nonzero Mode with bit 0x1 clear, so a domain write 0xA counts as a
                // write. The getter tests only 0x1 while the setter changes only 0x2.
                get { return Mode != 0 && (Mode & 1) == 0; }
                set
                {
                    if (value) Mode |= 0x2; else Mode &= ~0x2;
                }
            }
            public bool IsRead
            {
                // Read means bit 0x1 is set, so 0x5, 0x9, 17 and 25 all count as reads.
                get { return Mode != 0 && (Mode & 1) != 0; }
                set
                {
                    if (value) Mode |= 0x1; else Mode &= ~0x1;
                }
            }
            public bool ReadAlways
            {
                // The loop resets finished requests with exactly Mode 0x5 to Status 0, and
                // auto-remove spares any request with this bit set.
                get { return (Mode & 0x4) != 0; }
                set
                {
                    if (value) Mode |= 0x4; else Mode &= ~0x4;
                }
            }
            public bool IsDomain
            {
                // HandleRequestsInProgress sets this when a plain read gets a segmented reply,
                // turning Mode 0x1 into 0x9. A remote-request handler can set it to turn Mode 17
                // into 25, which answers as a segmented upload.
                get { return (Mode & 0x8) != 0; }
                set
                {
                    if (value) Mode |= 0x8; else Mode &= ~0x8;
                }
            }
            public bool IsIncoming
            {
                // Set on every request built from a frame that a remote node started.
                // RequestCompleted uses it to choose between OnRemoteRequestCompleted and
                // OnRequestCompleted.
                get { return (Mode & 0x10) != 0; }
                set
                {
                    if (value) Mode |= 0x10; else Mode &= ~0x10;
                }
            }

            /// <summary>
            /// Mode 0xA. The array is held by reference, so changing it before the transfer ends
            /// changes what is sent.
            /// </summary>
            public static TCANrequest NewWriteDomainRequest(int DestNode, int Address, byte[] data)
            {
                TCANrequest r = new TCANrequest();
                r.RemoteNode = DestNode;
                r.VarAddress = Address;
                r.Data = data;
                r.Mode = 0xA;
                return r;
            }
            /// <summary>
            /// Mode 0x9. Data stays null until the reply reveals the size: a segmented reply
            /// allocates the announced length and an expedited reply allocates 4 bytes.
            /// </summary>
            public static TCANrequest NewReadDomainRequest(int DestNode, int Address)
            {
                TCANrequest r = new TCANrequest();
                r.RemoteNode = DestNode;
                r.VarAddress = Address;
                r.Data = null;
                r.Mode = 0x9;
                return r;
            }
            /// <summary>
            /// Keeps the low 32 bits of Value, little-endian. Example: 0x1_0000_0005 is stored as
            /// 05 00 00 00.
            /// </summary>
            public static TCANrequest NewWriteExpeditRequest(int DestNode, int Address, long Value)
            {
                TCANrequest r = new TCANrequest();
                r.RemoteNode = DestNode;
                r.VarAddress = Address;
                r.Data = new byte[4];
                for (int i = 0; i < 4; i++)
                {
                    r.Data[i] = (byte)Value;
                    Value >>= 8;
                }
                r.Mode = 0x2;
                return r;
            }
            /// <summary>
            /// Stores the 4 IEEE single-precision bytes in the platform byte order used by
            /// BitConverter.
            /// </summary>
            public static TCANrequest NewWriteExpeditRequest(int DestNode, int Address, float Value)
            {
                TCANrequest r = new TCANrequest();
                r.RemoteNode = DestNode;
                r.VarAddress = Address;
                r.Data = new byte[4];
                r.Data = BitConverter.GetBytes(Value);
                r.Mode = 0x2;
                return r;
            }
            /// <summary>
            /// Repeat adds bit 0x4, giving Mode 0x5. The loop then re-arms the request after each
            /// completion, so it is read again on every round of the queue.
            /// </summary>
            public static TCANrequest NewReadExpeditRequest(int DestNode, int Address, bool Repeat = false)
            {
                TCANrequest r = new TCANrequest();
                r.RemoteNode = DestNode;
                r.VarAddress = Address;
                r.Data = new byte[4];
                r.Mode = 0x1 | (Repeat ? 0x4 : 0x0);
                return r;
            }
            [Obsolete("Use TCANopenMng.WaitForCompletition() instead")]
            public TCANrequest WaitForCompletition(int iTimeout = 1500)
            {
                // Polls every 10 ms. On timeout it returns the request still in progress and does
                // not cancel it, unlike TCANopenMng.WaitForCompletition.
                DateTime dtStart = DateTime.Now;
                while (this.Status <= 100)
                {
                    System.Threading.Thread.Sleep(10);
                    if (Math.Abs(DateTime.Now.Subtract(dtStart).TotalMilliseconds) > iTimeout)
                    {
                        break;
                    }
                }
                return this;
            }

            public virtual int GetValueAsInt32()
            {
                // Only exactly 4 bytes are decoded; any other length returns 0.
                if (Data.Length == 4)
                {
                    return BitConverter.ToInt32(Data, 0);
                }
                return 0;
            }
            public virtual uint GetValueAsUInt32()
            {
                if (Data.Length == 4)
                {
                    return BitConverter.ToUInt32(Data, 0);
                }
                return 0;
            }
            public virtual Int64 GetValueAsInt64()
            {
                // 4 bytes are sign-extended from Int32. Example: FF FF FF FF gives -1, not
                // 4294967295.
                if (Data.Length == 4)
                {
                    return BitConverter.ToInt32(Data, 0);
                }
                if (Data.Length == 8)
                {
                    return BitConverter.ToInt64(Data, 0);
                }
                return 0;
            }
            public virtual float GetValueAsFloat32()
            {
                if (Data.Length == 4)
                {
                    return BitConverter.ToSingle(Data, 0);
                }
                return 0;
            }
            public virtual double GetValueAsFloat64()
            {
                // 4 bytes are read as a single-precision float and widened; 8 bytes are read as a
                // double.
                if (Data.Length == 4)
                {
                    return BitConverter.ToSingle(Data, 0);
                }
                if (Data.Length == 8)
                {
                    return BitConverter.ToDouble(Data, 0);
                }
                return 0;
            }
            public virtual string GetValueAsString()
            {
                // The whole buffer is decoded, so zero bytes left in a 4-byte buffer appear as NUL
                // characters in the string.
                if (Data.Length > 0)
                {
                    return Encoding.UTF8.GetString(Data);
                }
                return "";
            }
            public virtual void SetValueAsInt32(Int32 val)
            {
                Data = BitConverter.GetBytes(val);
            }
            public virtual void SetValueAsInt64(Int64 val)
            {
                Data = BitConverter.GetBytes(val);
            }
            public virtual void SetValueAsUInt32(UInt32 val)
            {
                Data = BitConverter.GetBytes(val);
            }
            public virtual void SetValueAsFloat32(float val)
            {
                Data = BitConverter.GetBytes(val);
            }
            public virtual void SetValueAsFloat64(double val)
            {
                Data = BitConverter.GetBytes(val);
            }
            public virtual void SetValueAsInt16(Int16 val)
            {
                // Widening to Int32 keeps Data at 4 bytes, so an incoming read still gets an
                // expedited answer.
                SetValueAsInt32(val);
            }
            public virtual void SetValueAsUInt16(UInt16 val)
            {
                SetValueAsUInt32(val);
            }
            public virtual void SetValueAsString(string val)
            {
                Data = Encoding.UTF8.GetBytes(val);
            }

            [Obsolete("Replace with RemoteNode")]
            public int DestNode { get { return RemoteNode; } set { RemoteNode = value; } }
            public override string ToString()
            {
                // Example output: "OutgoingRead 5 00200301 Ok".
                return RequestType.ToString() + " " + RemoteNode.ToString() + " " + VarAddress.ToString("X8") + " " + ReturnCodeE.ToString();
            }
        }

        public List<TCANrequest> GetRequestList()
        {
            // Returns the live list, which is also the lock object. Iterating it without locking
            // on it can collide with the request loop and the receive thread.
            return CANRequest;
        }
        public int RequestListLen
        {
            get { return CANRequest.Count;}
        }
        /// <summary>
        /// Removes a request from the list
        /// </summary>
        /// <param name="Req">Request to remove</param>
        public void CancelRequest(TCANrequest Req)
        {
            lock (CANRequest)
            {
                // Requests already finished are only removed from the list, with no event.
                if (Req.Status >= 0 && Req.Status <= 100)
                {
                    if (Req.Status > 0)
                    {
                        Req.ReturnCodeE = ReturnCodes.GeneralError;
                        // Only a request in progress has a peer in the middle of a transfer, so
                        // only it gets an abort with GeneralError on the 0x4000 prefix.
                        this.SendAbortMessage(0x4000, Req.RemoteNode, Req.VarAddress, Req.ReturnCode);
                    }
                    Req.ReturnCodeE = ReturnCodes.GeneralError;
                    // Status 124 releases callers polling for Status above 100, and
                    // RequestCompleted reports the cancellation through the events.
                    Req.Status = 124;
                    RequestCompleted(Req);
                }
                this.RemoveRequest(Req);
            }
        }
        /// <summary>
        /// Waits up to [iTimeout] milliseconds for the completition of the request
        /// </summary>
        /// <param name="Req">Request to wait for</param>
        /// <param name="iTimeout">Timout in milliseconds</param>
        /// <returns>Req</returns>
        public TCANrequest WaitForCompletition(TCANrequest Req, int iTimeout = 1500)
        {
            DateTime dtStart = DateTime.Now;
            // Polls every 10 ms. After iTimeout ms (1500 by default) it cancels the request, which
            // sets Status 124 and ends the loop. Timeout is written afterwards, so the completion
            // event raised during the cancel still sees GeneralError.
            while (Req.Status <= 100)
            {
                Thread.Sleep(10);
                if (Math.Abs(DateTime.Now.Subtract(dtStart).TotalMilliseconds) > iTimeout)
                {
                    CancelRequest(Req);
                    Req.ReturnCodeE = ReturnCodes.Timeout;
                }
            }
            return Req;
        }
        /// <summary>
        /// Removes a request from the list
        /// </summary>
        /// <param name="Req">Request to remove</param>
        public void RemoveRequest(TCANrequest Req)
        {
            lock (CANRequest)
            {
                int i = CANRequest.IndexOf(Req);
                if (i >= 0)
                {
                    // Keeps the cursor on the same next element. Example: in [A,B,C] with the
                    // cursor at 2 (C), removing A gives [B,C] with the cursor at 1, still C. When
                    // the removed element is the one under the cursor, the cursor then points at
                    // its successor.
                    if (CANRequestNextItem > i)
                    {
                        CANRequestNextItem--;
                    }
                    CANRequest.Remove(Req);
                }
            }
        }
        /// <summary>
        /// Finds a request in the list that has not been started yet
        /// </summary>
        protected TCANrequest FindNotStartedRequest(int DestNode, int Address, int Mode)
        {
            TCANrequest found = null;
            lock (CANRequest)
            {
                found = CANRequest.Find(
                    delegate (TCANrequest r)
                    {
                        // Only requests still waiting at Status 0 with the identical Mode match,
                        // so a read already in progress is never shared.
                        return (r.Status == 0 && r.RemoteNode == DestNode && r.VarAddress == Address && r.Mode == Mode);
                    }
                    );
            }
            return found;
        }

        /// <summary>
        /// Removes all the request in the list
        /// </summary>
        public void ClearRequestList()
        {
            lock (CANRequest)
            {
                foreach (TCANrequest req in CANRequest)
                {
                    // Status 124 lets any waiting caller return. ReturnCode is left as it was and
                    // no completion event is raised.
                    req.Status = 124;
                }
                CANRequest.Clear();
            }
        }
        protected TCANrequest AddRequest(TCANrequest Req)
        {
            lock (CANRequest)
            {
                TCANrequest existingReq = null;
                // Reads are merged with an identical unstarted read; writes are always appended so
                // that each value gets sent. Callers must use the returned object, which may be
                // the older request.
                if (!Req.IsWrite)
                {
                    existingReq = FindNotStartedRequest(Req.RemoteNode, Req.VarAddress, Req.Mode);
                }
                if (existingReq == null)
                {
                    CANRequest.Add(Req);
                }
                else
                {
                    Req = existingReq;
                }
            }
            return Req;
        }

        public TCANrequest AddMultipleReadMBVar(int DestNode, int VarAddress)
        {
            return this.AddMultipleReadVar(DestNode, 0x550000 + VarAddress);
        }
        /// <summary>
        /// Adds a read request in the list
        /// </summary>
        /// <param name="DestNode">Node to read from</param>
        /// <param name="VarAddress">Variable address</param>
        /// <returns>Request reference</returns>
        public virtual TCANrequest AddMultipleReadVar(int DestNode, int VarAddress)
        {
            TCANrequest req = null;
            lock (CANRequest)
            {
                // Only a repeated read still at Status 0 is reused. While the existing one is in
                // progress or finished, this call adds another entry.
                req = FindNotStartedRequest(DestNode, VarAddress, 0x5);
                if (req == null)
                {
                    req = TCANrequest.NewReadExpeditRequest(DestNode, VarAddress, true);
                    req = AddRequest(req);
                }
            }
            return req;
        }

        /// <summary>
        /// Adds a write Expediate SDO Request
        /// </summary>
        /// <param name="DestNode">Node to write to</param>
        /// <param name="VarAddress">Variable address</param>
        /// <param name="Value">Variable value</param>
        /// <returns></returns>
        public virtual TCANrequest WriteVarSDOReq(int DestNode, int VarAddress, long Value)
        {
            TCANrequest req = TCANrequest.NewWriteExpeditRequest(DestNode, VarAddress, Value);
            req = AddRequest(req);
            return req;
        }
        public virtual TCANrequest WriteVarSDOReq(int DestNode, int VarAddress, double Value)
        {
            // The double is narrowed to a float, so a 4-byte single-precision value is sent.
            TCANrequest req = TCANrequest.NewWriteExpeditRequest(DestNode, VarAddress, (float)Value);
            req = AddRequest(req);
            return req;
        }
        /// <summary>
        /// Adds a read Expediate SDO Request
        /// </summary>
        /// <param name="DestNode">Node to read from</param>
        /// <param name="VarAddress">Variable address</param>

        public virtual TCANrequest ReadVarSDOReq(int DestNode, int VarAddress)
        {
            TCANrequest req = TCANrequest.NewReadExpeditRequest(DestNode, VarAddress);
            req = AddRequest(req);
            return req;
        }
        /// <summary>
        /// Sends a write Expediate SDO Request
        /// </summary>
        /// <param name="DestNode">Node to write to</param>
        /// <param name="Address">Variable address</param>
        /// <param name="Value">Variable value</param>
        private bool WriteVarSDO_msg(int DestNode, int VarAddress, long Value)
        {
            byte[] data = new byte[8];
            // Command 0x23 is an expedited download of 4 bytes. The COB-ID is 0x4000 | destination
            // << 7 | NodeID. Example: destination 5 from NodeID 127 gives 0x42FF. The largest
            // possible value, 0x7FFF, still fits in UInt16.
            data[0] = 0x23;
            data[1] = (byte)(VarAddress >> 8);
            data[2] = (byte)(VarAddress >> 16);
            data[3] = (byte)(VarAddress >> 0);
            for (int i = 0; i < 4; i++)
            {
                data[4 + i] = (byte)Value;
                Value >>= 8;
            }
            return Driver.CanWrite((UInt16)(0x4000 | (DestNode << 7) | this.NodeID), true, data.Length, data);
        }
        /// <summary>
        /// Sends a read Expediate SDO Request
        /// </summary>
        /// <param name="DestNode">Node to read from</param>
        /// <param name="Address">Variable address</param>
        private bool ReadVarSDO_msg(int DestNode, int VarAddress)
        {
            byte[] data = new byte[8];
            // Command 0x40 asks the peer to upload the object. Bytes 4 to 7 stay zero.
            data[0] = 0x40;
            data[1] = (byte)(VarAddress >> 8);
            data[2] = (byte)(VarAddress >> 16);
            data[3] = (byte)(VarAddress >> 0);
            return Driver.CanWrite((UInt16)(0x4000 | (DestNode << 7) | this.NodeID), true, data.Length, data);
        }
        /// <summary>
        /// Sends a variable read request to the remote system
        /// </summary>
        /// <param name="DestNode">Node address</param>
        /// <param name="VarAddress">Variable address</param>
        public void SendReadVarSDOReq(int DestNode, int VarAddress)
        {
            // Nothing is queued. The reply finds no request in progress for that node and goes to
            // UnsolicitedMessageReceived.
            ReadVarSDO_msg(DestNode, VarAddress);
        }


        /// <summary>
        /// Sneds a request to write a variable that can be longer than 4 bytes
        /// </summary>
        /// <param name="DestNode">Node to write to</param>
        /// <param name="VarAddress">Variable Address</param>
        /// <param name="data">Raw data</param>
        /// <returns></returns>
        public TCANrequest WriteDomainAsync(int DestNode, int VarAddress, byte[] data)
        {
            // Returns at once. Completion shows in Status and through OnRequestCompleted.
            TCANrequest req = TCANrequest.NewWriteDomainRequest(DestNode, VarAddress, data);
            req = AddRequest(req);
            return req;
        }
        /// <summary>
        /// Sneds a request to read a variable that can be longer than 4 bytes
        /// </summary>
        /// <param name="DestNode">Node to write to</param>
        /// <param name="VarAddress">Variable Address</param>
        /// <returns></returns>
        public TCANrequest ReadDomainAsync(int DestNode, int VarAddress)
        {
            // Returns at once. The peer chooses between an expedited and a segmented reply, and
            // Data is sized from that reply.
            TCANrequest req = TCANrequest.NewReadDomainRequest(DestNode, VarAddress);
            req = AddRequest(req);
            return req;
        }

        /// <summary>
        /// Handles the pending requests
        /// </summary>
        ///<returns>True if a request was handled</returns>
        protected bool HandlePendingRequests()
        {
            bool GraceTime = false;
            bool ReqHandled = false;

            //Handle the GraceTime
            lock (CANRequest)
            {
                // When the cursor has passed the end, this call only rewinds it and sleeps
                // DelayBetweenMultipleReq. The caller holds DriverLock during the sleep, so
                // SetDriver waits it out.
                if (this.CANRequestNextItem >= CANRequest.Count)
                {
                    CANRequestNextItem = 0;
                    GraceTime = true;
                }
            }
            if (GraceTime)
            {
                System.Threading.Thread.Sleep(DelayBetweenMultipleReq);
                return false;
            }

            lock (CANRequest)
            {
                if (CANRequest.Count == 0)
                {
                    return false;
                }
                // Checked again because the list may have shrunk between the two locks.
                if (CANRequestNextItem >= CANRequest.Count)
                {
                    CANRequestNextItem = 0;
                }
                TCANrequest Req = CANRequest[CANRequestNextItem];
                // After a frame is sent the cursor stays on this request. The next call sees it in
                // progress and moves on unless it has already timed out.
                if (HandlePendingRequest(Req))
                {
                    ReqHandled = true;
                }
                else if (Req.Status > 100 && Req.Mode == 0x5) //end of a repeated read
                {
                    // A finished repeated read is re-armed and will be sent again when the cursor
                    // returns to it.
                    CANRequestNextItem++;
                    Req.Status = 0;
                }
                else if (Req.Status > 0 && Req.Status <= 100)
                {
                    // Measured from the last frame sent, so a long segmented transfer survives as
                    // long as each exchange takes less than RequestTimeout. On expiry the peer
                    // gets an abort and the request ends with Status 125. The cursor stays, so the
                    // next call re-arms a repeated read or moves on.
                    if (Math.Abs((DateTime.Now - Req.LastReqTime).TotalMilliseconds) > RequestTimeout)
                    {
                        Req.ReturnCode = (int)ReturnCodes.Timeout;
                        this.SendAbortMessage(0x4000, Req.RemoteNode, Req.VarAddress, Req.ReturnCode);
                        Req.Status = 125;
                        RequestCompleted(Req);

                    }
                    else
                    {
                        CANRequestNextItem++;
                    }
                }
                else
                {
                    // Covers finished requests and requests at Status 0 whose Mode
                    // HandlePendingRequest does not start, such as incoming ones.
                    CANRequestNextItem++;
                }
            }

            //delay between requests
            if (ReqHandled)
            {
                // Also runs while the caller holds DriverLock.
                System.Threading.Thread.Sleep(DelayBetweenReq);
                return true;
            }
            return false;
        }


        /// <summary>
        /// Handles a single request
        /// </summary>
        /// <param name="Req">The request</param>
        /// <returns>True if the request was handled (and data was sent), false otherwise</returns>
        protected virtual bool HandlePendingRequest(TCANrequest req)
        {
            // Command 0x21 starts a segmented download with its size given in bytes 4 to 7,
            // little-endian. Example: a 20-byte domain sends 14 00 00 00 there.
            if (req.Status == 0 && req.Mode == 0xA)
            {
                //send first data block
                byte[] data = new byte[8];
                data[0] = 0x21;
                data[1] = (byte)(req.VarAddress >> 8);
                data[2] = (byte)(req.VarAddress >> 16);
                data[3] = (byte)req.VarAddress;
                int Value = req.Data.Length;
                for (int i = 0; i < 4; i++)
                {
                    data[4 + i] = (byte)Value;
                    Value >>= 8;
                }

                req.LastReqTime = DateTime.Now;
                req.CommStartTime = DateTime.Now;
                // Status is set before the write, and the result of CanWrite is ignored. A frame
                // the driver rejects therefore shows up later as a timeout.
                req.Status = 1;
                Driver.CanWrite((UInt16)(0x4000 | (req.RemoteNode << 7) | this.NodeID), true, data.Length, data);
                return true;
            }
            else if (req.Status == 0 && req.Mode == 0x2)
            {
                //send the variable
                byte[] data = new byte[8];
                data[0] = 0x23;
                data[1] = (byte)(req.VarAddress >> 8);
                data[2] = (byte)(req.VarAddress >> 16);
                data[3] = (byte)req.VarAddress;
                for (int i = 0; i < 4; i++)
                {
                    data[4 + i] = req.Data[i];
                }
                // An offset of 5 already covers the 4-byte payload, so the peer's 0x60
                // confirmation completes the request at once in the acknowledgement path of
                // HandleRequestsInProgress.
                req.NextDataPointer = 5;
                req.LastReqTime = DateTime.Now;
                req.CommStartTime = DateTime.Now;
                req.Status = 1;
                Driver.CanWrite((UInt16)(0x4000 | (req.RemoteNode << 7) | this.NodeID), true, data.Length, data);
                return true;
            }
            else if (req.Status == 0 && (req.Mode == 0x1 || req.Mode == 0x5 || req.Mode == 0x9))
            {
                //send the read expedite request
                byte[] data = new byte[8];
                // Plain, repeated and domain reads all start with the same upload request; the
                // reply decides between expedited and segmented.
                data[0] = 0x40;
                data[1] = (byte)(req.VarAddress >> 8);
                data[2] = (byte)(req.VarAddress >> 16);
                data[3] = (byte)req.VarAddress;
                req.LastReqTime = DateTime.Now;
                req.CommStartTime = DateTime.Now;
                req.Status = 1;
                Driver.CanWrite((UInt16)(0x4000 | (req.RemoteNode << 7) | this.NodeID), true, data.Length, data);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Handles an incoming CANopen message
        /// </summary>
        private void HandleIncomingCANopenMessage(uint valCOBID, byte Len, byte[] data)
        {
            //First check the outgoing requests
            if ((valCOBID & 0xFFFFFF80) == (0x00000000 | (0x8000 + (NodeID << 7))))
            {
                bool bHandled = false;
                int DestNode = (int)(valCOBID & 0x7F);
                lock (CANRequest)
                {
                    foreach (TCANrequest req in CANRequest)
                    {
                        // Every request in progress with that node gets the frame, and each checks
                        // the command and VarAddress itself. The frame counts as handled even if
                        // no request actually matches it.
                        if (req.Status > 0 && req.Status <= 100 && req.RemoteNode == DestNode)
                        {
                            HandleRequestsInProgress(0x4000, req, Len, data);
                            bHandled = true;
                        }
                    }
                }
                if (!bHandled)
                {
                    // Only responses from a node with no request in progress reach this hook, for
                    // example replies to SendReadVarSDOReq.
                    UnsolicitedMessageReceived(valCOBID, Len, data);
                }
            }
            // Frames on 0x4000 + (NodeID << 7) + sender are requests to this node. Here they
            // advance transfers this node is serving, with replies going back on the 0x8000
            // prefix. The same frame then reaches the parser below, whose patterns do not match
            // segment command bytes, so only initiation frames start new requests.
            if ((valCOBID & 0xFFFFFF80) == (0x00000000 | (0x4000 + (NodeID << 7))))
            {
                int DestNode = (int)(valCOBID & 0x7F);
                lock (CANRequest)
                {
                    foreach (TCANrequest req in CANRequest)
                    {
                        if (req.Status > 0 && req.Status <= 100 && req.RemoteNode == DestNode)
                        {
                            HandleRequestsInProgress(0x8000, req, Len, data);
                        }
                    }
                }

            }
            //then check the remote requests
            //MPDO
            bool bMPDOAccepted = false;
            if ((valCOBID & 0xFFFFFF80) == (0x10000))
            {
                // At least 5 bytes are needed for a destination byte, a 3-byte address and some
                // data.
                if (Len >= 5 && data[0] == (0x80 | NodeID))
                    bMPDOAccepted = true;
                else if (AcceptBroadcastDestinationModeMPDO && Len >= 5 && data[0] == (0x80))
                    bMPDOAccepted = true;
            }
            //EPDO or SDO (request)
            if (bMPDOAccepted || (bMPDOAccepted == false && ((valCOBID & 0xFFFFFF80) == (0x4000 + ((uint)NodeID << 7)))))
            {
                int SourceNode = (int)(valCOBID & 0x7F);
                TCANrequest req = null;
                // A domain download initiation. Sizes above MaxReceiveDomainLen end immediately
                // with OutOfMemory and Status 126, without reaching ProcessRemoteRequest. Until
                // the reply below, Data temporarily holds the 4 size bytes.
                if (Len == 8 && data[0] == 0x21)
                {
                    //send domain request
                    int VarAddress = ((int)data[1]) << (8) | ((int)data[2]) << 16 | ((int)data[3]);
                    req = new TCANrequest();
                    req.Mode = 26;
                    req.VarAddress = VarAddress;
                    req.RemoteNode = SourceNode;
                    req.LastReqTime = DateTime.Now;
                    req.ReturnCode = (int)ReturnCodes.Ok;
                    req.Data = new byte[4];
                    Array.Copy(data, 4, req.Data, 0, 4);

                    if (BitConverter.ToUInt32(data, 4) > MaxReceiveDomainLen)
                    {
                        req.ReturnCode = (int)ReturnCodes.OutOfMemory;
                        req.Status = 126;
                    }
                }
                else if (Len == 8 &&
                    (data[0] == 0x22 || data[0] == 0x23))
                {
                    //send single packeet
                    int VarAddress = ((int)data[1]) << (8) | ((int)data[2]) << 16 | ((int)data[3]);
                    req = new TCANrequest();
                    // 18 is 0x12, an incoming write. All 4 payload bytes are copied whatever the
                    // size bits say.
                    req.Mode = 18;
                    req.VarAddress = VarAddress;
                    req.RemoteNode = SourceNode;
                    req.LastReqTime = DateTime.Now;
                    req.ReturnCode = (int)ReturnCodes.Ok;
                    req.Status = 127;
                    req.Data = new byte[4];
                    Array.Copy(data, 4, req.Data, 0, 4);
                }
                else if ((data.Length == 8) && (Len >= 5) && ((data[0] & 0xF3) == 0x23))
                {
                    //send single packeet, alternate version
                    int VarAddress = ((int)data[1]) << (8) | ((int)data[2]) << 16 | ((int)data[3]);
                    int DataLen = 4 - ((data[0] >> 2) & 0x3);
                    req = new TCANrequest();
                    req.Mode = 18;
                    req.VarAddress = VarAddress;
                    req.RemoteNode = SourceNode;
                    req.LastReqTime = DateTime.Now;
                    req.ReturnCode = (int)ReturnCodes.Ok;
                    req.Status = 127;
                    req.Data = new byte[4];
                    Array.Copy(data, 4, req.Data, 0, DataLen);
                }
                else if ((Len >= 5) && (data[0] == (0x80 | NodeID) || (AcceptBroadcastDestinationModeMPDO && data[0] == (0x80))))
                {
                    //send MPDO
                    int VarAddress = ((int)data[1]) << (8) | ((int)data[2]) << 16 | ((int)data[3]);
                    req = new TCANrequest();
                    req.Mode = 18;
                    req.VarAddress = VarAddress;
                    req.RemoteNode = SourceNode;
                    req.LastReqTime = DateTime.Now;
                    req.ReturnCode = (int)ReturnCodes.Ok;
                    req.Status = 127;
                    req.Data = new byte[4];
                    Array.Copy(data, 4, req.Data, 0, Math.Min(4, Len - 4));
                }
                else if (Len == 8 && data[0] == 0x40)
                {
                    //read expedite request
                    int VarAddress = ((int)data[1]) << (8) | ((int)data[2]) << 16 | ((int)data[3]);
                    req = new TCANrequest();
                    req.Mode = 17;
                    req.VarAddress = VarAddress;
                    req.RemoteNode = SourceNode;
                    req.LastReqTime = DateTime.Now;
                    req.ReturnCode = (int)ReturnCodes.Ok;
                    req.Status = 127;
                }
                if (req != null)
                {
                    // ProcessRemoteRequest presets ObjectDoesNotExist, so without a handler that
                    // sets Ok every request is refused with 0x06020000.
                    if (req.ReturnCode == (int)ReturnCodes.Ok)
                    {
                        ProcessRemoteRequest(req);
                    }
                    // MPDO frames get no reply and no completion event; only
                    // OnProcessRemoteRequest sees them.
                    if (bMPDOAccepted == false)
                    {
                        if (req.ReturnCode != (int)ReturnCodes.Ok)
                        {
                            //error: send abort message
                            this.SendAbortMessage(0x8000, req.RemoteNode, req.VarAddress, req.ReturnCode);
                            return;
                        }

                        TCANrequest completeReq = null;
                        data = new byte[8];
                        data[1] = (byte)(req.VarAddress >> 8);
                        data[2] = (byte)(req.VarAddress >> 16);
                        data[3] = (byte)req.VarAddress;

                        if (req.Mode == 18)
                        {
                            //write request
                            data[0] = 0x60;
                            // Completion is reported only after the 0x60 confirmation has been
                            // passed to the driver.
                            completeReq = req;
                        }
                        else if (req.Mode == 26)
                        {
                            //write Domain response
                            data[0] = 0x60;
                            // The size comes from the 4 bytes parsed from the initiation frame.
                            UInt32 iLen = BitConverter.ToUInt32(req.Data, 0);
                            lock (CANRequest)
                            {
                                //a new transfer from a node supersedes its unfinished incoming transfers
                                for (int i = CANRequest.Count - 1; i >= 0; i--)
                                {
                                    // The scan runs backwards because RemoveRequest shrinks the
                                    // list during the loop.
                                    TCANrequest oldReq = CANRequest[i];
                                    if (oldReq.IsIncoming && oldReq.RemoteNode == req.RemoteNode && oldReq.Status > 0 && oldReq.Status <= 100)
                                    {
                                        oldReq.ReturnCodeE = ReturnCodes.GeneralError;
                                        oldReq.Status = 124;
                                        RemoveRequest(oldReq);
                                        RequestCompleted(oldReq);
                                    }
                                }
                            }
                            // The buffer gets the announced length. The request joins the list in
                            // progress, and its segments then arrive through the 0x4000 branch
                            // above into HandleRequestsInProgress.
                            req.Data = new byte[iLen];
                            req.NextDataPointer = 0;
                            req.Status = 1;
                            lock (CANRequest)
                            {
                                CANRequest.Add(req);
                            }
                        }
                        else if (req.Mode == 25 && req.Data.Length == 4)
                        {
                            //read expedited success
                            data[0] = 0x43;
                            // Even when the handler set IsDomain, exactly 4 bytes are sent as an
                            // expedited reply.
                            Array.Copy(req.Data, 0, data, 4, req.Data.Length);
                        }
                        else if (req.Mode == 25)
                        {
                            //read domain
                            data[0] = 0x41;
                            // Command 0x41 announces a segmented upload with the total size.
                            // Segments go out each time the client sends a 0x60 or 0x70 request.
                            Array.Copy(BitConverter.GetBytes((UInt32)req.Data.Length), 0, data, 4, 4);
                            req.Status = 1;
                            lock (CANRequest)
                            {
                                CANRequest.Add(req);
                            }
                        }
                        else if (req.Mode == 17 && req.Data.Length == 4)
                        {
                            //read expedited write
                            data[0] = 0x43;
                            // A Mode 17 request whose Data is not 4 bytes long falls to the next
                            // branch. Example: SetValueAsInt64 without IsDomain gives 8 bytes and
                            // a 0x80 reply with code 0.
                            Array.Copy(req.Data, 0, data, 4, 4);
                        }
                        else
                        {
                            //unknown, send error
                            data[0] = 0x80;
                        }

                        //send locally managed writed
                        Driver.CanWrite((UInt16)(0x8000 | (req.RemoteNode << 7) | this.NodeID), true, data.Length, data);
                        //now report
                        if (completeReq != null)
                        {
                            // Only plain incoming writes complete here. Domain transfers complete
                            // later in HandleRequestsInProgress.
                            RequestCompleted(completeReq);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Extension point for subclasses; the base class ignores such frames.
        /// </summary>
        protected virtual void UnsolicitedMessageReceived(uint valCOBID, byte len, byte[] data)
        {
        }

        /// <summary>
        /// Handles incoming sdo packets
        /// </summary>
        /// <param name="req"></param>
        private void HandleRequestsInProgress(int COBidPrefix, TCANrequest req, int Len, byte[] data)
        {
            // COBidPrefix is the prefix for frames sent back. bSendAck sends the next outgoing
            // segment or completes a write, bRead stores a received segment, and bContinueRead
            // checks the toggle bit.
            bool bSendAck = false;
            bool bContinueRead = false;
            bool bRead = false;
            // An abort naming this request's address. The code is read little-endian from bytes 4
            // to 7, and 0 becomes GeneralError so a failure is never reported as Ok.
            if (Len == 8 && data[0] == 0x80 && req.VarAddress == (((int)data[1]) << (8) | ((int)data[2]) << 16 | ((int)data[3])))
            {
                //read/write error
                req.ReturnCode = (int)data[4] | ((int)data[5]) << 8 | ((int)data[6]) << 16 | ((int)data[7]) << 24;
                if (req.ReturnCode == 0)
                {
                    req.ReturnCode = (int)ReturnCodes.GeneralError;
                }
                req.Status = 124;
                RequestCompleted(req);
            }
            else if (Len >= 4 && data[0] == 0x60 && req.Mode == 2 && req.VarAddress == ((((int)data[1]) << 8) | ((int)data[2]) << 16 | ((int)data[3])))
            {
                //write success
                bSendAck = true;
            }
            else if (Len >= 1 && data[0] == 0x60 && req.Mode == 10)
            {
                //write domain success
                bSendAck = true;
            }
            else if (Len >= 8 && data[0] == 0x41 && //Read Domai response
                (req.Mode == 1 || req.Mode == 9) && req.VarAddress == ((((int)data[1]) << 8) | ((int)data[2]) << 16 | ((int)data[3])))
            {
                // A plain read that receives a segmented reply becomes a domain read (0x9).
                // Repeated reads (0x5) are not accepted by this branch.
                req.IsDomain = true;
                //I Will Cancatenate data from this response
                long ReqLen = BitConverter.ToUInt32(data, 4);
                // Within the limit, Data is sized to the announced length and a 0x60 upload
                // segment request with toggle 0 is sent. Over the limit, OutOfMemory leads the
                // error block below to send an abort and set Status 126.
                if (ReqLen <= MaxReceiveDomainLen)
                {
                    req.Data = new byte[ReqLen];
                    req.NextDataPointer = 0;
                    req.Status = 1;
                    data = new byte[8];
                    data[0] = 0x60;
                    req.LastReqTime = DateTime.Now;
                    if (Driver.CanWrite((UInt16)(COBidPrefix | (req.RemoteNode << 7) | this.NodeID), true, data.Length, data))
                    {
                        //sento to read next
                    }
                }
                else
                {
                    req.ReturnCodeE = ReturnCodes.OutOfMemory;
                }

            }
            else if (Len >= 5 && ((data[0] & 0xF2) == 0x42) && //Read Response
                (req.Mode == 1 || req.Mode == 5 || req.Mode == 9) && req.VarAddress == ((((int)data[1]) << 8) | ((int)data[2]) << 16 | ((int)data[3])))
            {
                // If bit 0 is set, the size is 4 - n, with n the count of unused bytes in bits 2
                // and 3. Example: 0x4B gives 2 bytes and 0x43 gives 4. Otherwise the size is Len -
                // 4.
                int DataLen;
                if ((data[0] & 0x1) != 0)
                {
                    DataLen = 4 - ((data[0] & 0xF) >> 2);
                }
                else
                {
                    DataLen = Len - 4;
                }
                if (req.Data == null)
                {
                    req.Data = new byte[4];
                }
                // The copy is capped to Data's length. Bytes beyond DataLen keep their previous
                // content, which matters for a repeated read that gets a shorter answer.
                DataLen = Math.Min(DataLen, req.Data.Length);
                Array.Copy(data, 4, req.Data, 0, DataLen);
                req.ReturnCode = (int)ReturnCodes.Ok;
                req.Status = 127;
                RequestCompleted(req);
            }
            else if (Len >= 1 && (data[0] & 0xEF) == 0x20 && req.Mode == 10)
            {
                //write Response
                bSendAck = true;
                // The segment acknowledgement must carry the parity of the current offset.
                // Example: the first segment at offset 0 expects 0x20; after the offset moves to
                // 7, 0x30 is expected.
                if ((data[0] & 0x10) != ((req.NextDataPointer & 1) << 4))
                {
                    req.ReturnCode = (int)ReturnCodes.ToggleBitNotAlternated;
                }
                req.NextDataPointer += 7;
            }
            else if (Len >= 1 && (data[0] & 0xE0) == 0x00 && (req.Mode == 9))
            {
                //download request (receving data)
                bRead = true;
                bContinueRead = true;
            }
            else if (Len >= 1 && (data[0] & 0xE0) == 0x00 && (req.Mode == 26))
            {
                //download request (receving data)
                bRead = true;
                bContinueRead = true;
            }
            else if (Len >= 1 && (data[0] & 0xEF) == 0x60 && req.Mode == 25)
            {
                //upload request (send data)
                bSendAck = true;
                bContinueRead = true;
            }

            //Toggle bit check
            if (bContinueRead)
            {
                // A received segment or request must carry the parity of the current offset. A
                // mismatch becomes ToggleBitNotAlternated and ends the transfer through the error
                // block.
                if ((data[0] & 0x10) != ((req.NextDataPointer & 1) << 4))
                {
                    req.ReturnCode = (int)ReturnCodes.ToggleBitNotAlternated;
                }
            }


            //in case of an error
            if ((req.ReturnCode != (int)ReturnCodes.Ok) && (req.Status <= 100))
            {
                this.SendAbortMessage(COBidPrefix, req.RemoteNode, req.VarAddress, req.ReturnCode);
                if (req.ReturnCodeE == ReturnCodes.OutOfMemory)
                {
                    req.Status = 126;
                }
                else
                {
                    req.Status = 124;
                }
                RequestCompleted(req);
                bSendAck = false;
                bRead = false;
            }

            if (bRead && req.Data != null)
            {
                // Up to 7 bytes per segment, capped to the room left. The progress percentage is
                // taken from the offset before this segment. Example: a 20-byte buffer at offset
                // 14 gives Status 71.
                int iLen = Math.Min(Len - 1, req.Data.Length - req.NextDataPointer);
                if (req.Data.Length == 0)
                {
                    req.Status = 1;
                }
                else
                {
                    req.Status = 1 + (req.NextDataPointer * 100) / req.Data.Length;
                }
                if (req.Status > 100)
                {
                    req.Status = 100;
                }
                Array.Copy(data, 1, req.Data, req.NextDataPointer, iLen);
                int LastDataPtr = req.NextDataPointer;
                req.NextDataPointer += 7;
                //check if the transfer is completed
                bool expectedEnd = ((data[0] & 0x1) == 0);
                bool bSendAck1 = false;
                // More segments announced, but this one was short or overran the buffer: abort
                // with GeneralError. Example: for 20 bytes, the segments at 0 and 7 must each
                // carry 7 bytes.
                if (expectedEnd && (iLen != 7
                        ||
                        req.NextDataPointer > req.Data.Length))
                {
                    req.ReturnCode = (int)ReturnCodes.GeneralError;
                    this.SendAbortMessage(COBidPrefix, req.RemoteNode, req.VarAddress, req.ReturnCode);
                    req.Status = 124;
                    RequestCompleted(req);
                }
                else if ((!expectedEnd) && req.NextDataPointer < req.Data.Length)
                {
                    req.ReturnCode = (int)ReturnCodes.GeneralError;
                    this.SendAbortMessage(COBidPrefix, req.RemoteNode, req.VarAddress, req.ReturnCode);
                    req.Status = 124;
                    RequestCompleted(req);
                }
                else
                {
                    if (expectedEnd)
                    {
                        bSendAck1 = true;
                    }
                    else
                    {
                        // The final segment filled the buffer. Example: for 20 bytes, the third
                        // segment brings 6 bytes and the offset reaches 21.
                        req.ReturnCode = (int)ReturnCodes.Ok;
                        req.Status = 127;
                        RequestCompleted(req);
                        bSendAck1 = true;
                    }
                }

                if (bSendAck1)
                {
                    data = new byte[8];
                    // The toggle comes from the parity of the segment just received. Mode 26
                    // answers 0x20 | t as the download acknowledgement. Mode 9 sends 0x60 | t with
                    // the toggle flipped, asking for the next segment. Example: after segment 0,
                    // the request is 0x70.
                    data[0] = (byte)((LastDataPtr & 1) << 4);
                    if (req.Mode == 26)
                    {
                        data[0] |= 0x20;
                    }
                    else if (req.Mode == 9)
                    {
                        data[0] |= 0x60;
                        data[0] ^= 0x10;
                    }

                    // Refreshing this keeps the loop's RequestTimeout from expiring a transfer
                    // that is still moving.
                    req.LastReqTime = DateTime.Now;
                    Driver.CanWrite((UInt16)(COBidPrefix | (req.RemoteNode << 7) | this.NodeID), true, data.Length, data);
                }
            }
            if (bSendAck && req.Data != null)
            {
                // Offsets that are multiples of 140, i.e. every 20th 7-byte segment starting with
                // the first, are preceded by a 5 ms pause.
                if (req.NextDataPointer % 140 == 0)
                {
                    System.Threading.Thread.Sleep(5);
                }
                // Bytes left to send, capped at 7. Example: 20 bytes at offset 14 leaves 6.
                Len = (byte)(Math.Min(7, req.Data.Length - req.NextDataPointer));
                // Once every byte of a write has been sent and confirmed, the transfer is reported
                // complete instead of sending another frame. The check on NextDataPointer > 0 keeps
                // a zero-length domain from completing before its first exchange.
                if (req.NextDataPointer > 0 &&
                    req.Data.Length <= req.NextDataPointer)
                {
                    req.ReturnCode = (int)ReturnCodes.Ok;
                    req.Status = 127;
                    RequestCompleted(req);
                    return;
                }
                if (req.Data.Length == 0)
                {
                    req.Status = 1;
                }
                else
                {
                    // Progress before this segment, like the receive path, capped at 100 below.
                    req.Status = 1 + (req.NextDataPointer * 100) / req.Data.Length;
                }
                if (req.Status > 100)
                {
                    req.Status = 100;
                }
                data = new byte[8];
                Array.Copy(req.Data, req.NextDataPointer, data, 1, Len);
                // The command byte holds the toggle (bit 4) from the offset parity, the count of
                // unused bytes in bits 1 to 3, and bit 0 on the last segment. Example: 6 bytes at
                // offset 14 give 0x02 | 0x01 = 0x03.
                data[0] = (byte)(req.NextDataPointer & 1);
                data[0] <<= 4;
                data[0] |= (byte)((7 - Len) << 1);

                if ((req.Data.Length - req.NextDataPointer - 7) <= 0)
                {
                    data[0] |= 0x1;
                }
                // An upload served by this node advances its offset here because no
                // acknowledgement follows. A domain write advances its offset when the peer's
                // acknowledgement arrives.
                if (req.Mode == 25)
                {
                    req.NextDataPointer += 7;
                }

                req.LastReqTime = DateTime.Now;
                Driver.CanWrite((UInt16)(COBidPrefix | (req.RemoteNode << 7) | this.NodeID), true, data.Length, data);
                // The client sends no request after the last segment of an upload, so the upload
                // this node serves is complete once that segment is sent.
                if (req.Mode == 25 && (data[0] & 0x1) != 0)
                {
                    req.ReturnCode = (int)ReturnCodes.Ok;
                    req.Status = 127;
                    RequestCompleted(req);
                }
            }
        }

        /// <summary>
        /// Sends an abort message to a remote node
        /// </summary>
        /// <param name="COBidPrefix">Prefix: 0x4000 for SDO, 0x8000 for SDO response</param>
        /// <param name="VarAddress">Variable address on which the request is aborted</param>
        /// <param name="AbortCode">Abort code</param>
        protected virtual void SendAbortMessage(int COBidPrefix, int DestNode, int VarAddress, int AbortCode)
        {
            // Byte 0 is 0x80, then the address as in the other frames, then the code
            // little-endian. Example: 0x05040000 is sent as 00 00 04 05 in bytes 4 to 7.
            byte[] data = new byte[8];
            data[0] = 0x80;
            data[1] = (byte)(VarAddress >> 8);
            data[2] = (byte)(VarAddress >> 16);
            data[3] = (byte)(VarAddress >> 0);
            for (int i = 0; i < 4; i++)
            {
                data[4 + i] = (byte)AbortCode;
                AbortCode >>= 8;
            }
            Driver.CanWrite((UInt16)(COBidPrefix | (DestNode << 7) | (NodeID)), true, data.Length, data);
        }




        /// <summary>
        /// Informs the object that the request has completed (or not)
        /// </summary>
        /// <param name="Req"></param>
        protected virtual void RequestCompleted(TCANrequest Req)
        {
            // Resetting the offset lets a repeated read start clean when the loop re-arms it.
            Req.NextDataPointer = 0;
            // Only requests started by HandlePendingRequest have a real CommStartTime; the default
            // year 1 fails this test, so incoming requests keep ResponseTime 0.
            if (Req.CommStartTime.Year > 1900)
            {
                Req.ResponseTime = (int)DateTime.Now.Subtract(Req.CommStartTime).TotalMilliseconds;
            }
            // Incoming and outgoing requests are reported on separate events, so a handler sees
            // only one kind.
            if (Req.IsIncoming)
            {
                Utils.CallDelegateThreadSafeAsync(this.OnRemoteRequestCompleted, Req);
            }
            else
            {
                Utils.CallDelegateThreadSafeAsync(this.OnRequestCompleted, Req);
            }
        }

        //Public Requests
        /// <summary>
        /// Sends an hearbeat message
        /// </summary>
        public void SendHeartbeat()
        {
            // A standard-ID frame on 0x700 + NodeID carrying 0x05. Example: NodeID 127 sends on
            // 0x77F.
            byte[] data = new byte[1];
            data[0] = 0x05; // operational
            Driver.CanWrite((UInt16)(0x700 | (this.NodeID)), false, data.Length, data);
        }

        protected virtual void ProcessRemoteRequest(TCANrequest Req)
        {
            // Refuses by default, so a request is accepted only when a handler sets ReturnCode to
            // Ok (and, for reads, Data). The handler runs on the receive thread before the reply
            // is sent.
            Req.ReturnCodeE = ReturnCodes.ObjectDoesNotExist;
            if (this.OnProcessRemoteRequest != null)
            {
                this.OnProcessRemoteRequest(Req);
            }
        }

        public static string GetCANAbortCodeDescription(int code)
        {
            // Several related codes share one text, for example the three data length codes.
            string text = "";
            switch (code)
            {
                case 0x00000000:
                    text = "Ok";
                    break;
                case 0x05030000:
                    text = "Toggle (protocol)";
                    break;
                case 0x05040000:
                    text = "Timeout";
                    break;
                case 0x05040001:
                    text = "Bad command specifier";
                    break;
                case 0x05040002:
                    text = "Invalid block size";
                    break;
                case 0x05040003:
                    text = "Invalid sequence number";
                    break;
                case 0x05040004:
                    text = "CRC error";
                    break;
                case 0x05040005:
                    text = "Out of memory";
                    break;
                case 0x06010000:
                    text = "Unsupported access";
                    break;
                case 0x06010001:
                    text = "Write Only";
                    break;
                case 0x06010002:
                    text = "Read Only";
                    break;
                case 0x06020000:
                    text = "Object does not exist";
                    break;
                case 0x06040043:
                    text = "Access failed due to an hardware error";
                    break;
                case 0x06070010:
                    text = "Data length mismatch";
                    break;
                case 0x06070012:
                    text = "Data length mismatch";
                    break;
                case 0x06070013:
                    text = "Data length mismatch";
                    break;
                case 0x06090011:
                    text = "Bad subindex";
                    break;
                case 0x06090030:
                    text = "Value out of range";
                    break;
                case 0x06090031:
                    text = "Value out of range";
                    break;
                case 0x06090032:
                    text = "Value out of range";
                    break;
                case 0x06090036:
                    text = "Value out of range";
                    break;
                case 0x08000000:
                    text = "General error";
                    break;
                case 0x08000020:
                    text = "Device state";
                    break;
                case 0x08000021:
                    text = "Device state";
                    break;
                case 0x08000022:
                    text = "Device state";
                    break;
                case 0x08000023:
                    text = "Object dictionary not found";
                    break;
                default:
                    // Unlisted codes print as 8 hex digits. Example: 0x12 gives "Unknown
                    // 0x00000012", and -1 gives "Unknown 0xFFFFFFFF".
                    text = "Unknown 0x" + code.ToString("X8");
                    break;
            }
            return text;
        }
    }
}
