/*
 * Implements Modbus RTU framing on top of a CAN-style request manager, acting as master or slave
 * depending on NodeID (negative means master). Outgoing work is queued as TModbusRequest objects;
 * the HandlePendingRequest override turns each not-yet-started request into a function 3, 6, 16,
 * 21 or 43/14 frame and writes it through ComWrite while RequestLoop holds DriverLock. Received
 * frames arrive through the driver's OnReceivedCOMframe event in ReceivedCOMframe, which checks
 * length, address and CRC before HandleIncomingModbusPacket runs. In master mode that method
 * matches the frame to in-flight requests by node and completes them in HandleSlaveResponse. In
 * slave mode it builds an incoming request, hands it to ProcessRemoteRequest, and writes either a
 * normal reply or an exception frame.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using static LandeTec.TLog;
using LandeTec;
using System.IO.Ports;

namespace VelneLin
{
    /// <summary>
    /// Modbus transport that reuses the request list, locking and completion machinery of
    /// TCANopenMng, replacing CAN frames with serial Modbus frames.
    /// </summary>
    public class TModbus : TCANopenMng
    {
        /// <summary>
        /// Identification strings served by GetDeviceIdentification to function 43/14 requests;
        /// ProductCode answers both object 1 and object 5.
        /// </summary>
        public string VendorName = "Dorrevia";
        public string VendorUrl = "www.dorrevia.example/mcx";
        public string ProductName = "MCX";
        public string ProductCode = "080G0066";
        /// <summary>
        /// When empty, objects 6 is neither offered in regular/extended reads nor returned by a
        /// single-object read.
        /// </summary>
        public string UserApplicationName = "";
        /// <summary>
        /// Encoded as major*100+minor and reported as object 2; for example 312 becomes "03.12".
        /// </summary>
        public int SwVersion;

        /// <summary>
        /// Alias for the base class RequestTimeout, exposed under a Modbus-style name.
        /// </summary>
        public int ResponseTimeout { get { return RequestTimeout; } set { RequestTimeout = value; } }

        /// <summary>
        /// The constructor sets NodeID to -1, so a new instance is a master until a non-negative
        /// NodeID is assigned.
        /// </summary>
        protected bool MasterMode { get { return NodeID < 0; } }
        /// <summary>
        /// Milliseconds slept before every frame sent by ComWrite, including slave replies.
        /// </summary>
        public int DelayBetweenPackets = 20;
        /// <summary>
        /// When true, even a single-register write goes out as function 16; when false a 2-byte
        /// write uses function 6.
        /// </summary>
        public bool UseFn16ForSingleWrite = true;

        /// <summary>
        /// Statistics counters updated by the receive and request paths; nothing in this class
        /// resets them.
        /// </summary>
        public int RxPackets;
        public int ErrPackets;
        public int TxPackets;
        public int InvalidReq;
        public int InvalidRegisterReq;

        /// <summary>
        /// All three timestamps are UTC; LastMasterRequest is only updated in slave mode.
        /// </summary>
        public DateTime LastMasterRequest;
        public DateTime LastPacketSeen;
        public DateTime LastValidPacketSeen;
        /// <summary>
        /// Milliseconds from the CRC check to the end of HandleIncomingModbusPacket for the last
        /// valid frame.
        /// </summary>
        public int LastResponseTime;

        public TModbus(TCommDriver drv)
            : this(drv, "TModbus_Thread")
        {

        }

        /// <summary>
        /// Lets subclasses choose the worker thread name while keeping master mode and a 20 ms
        /// request spacing as defaults.
        /// </summary>
        protected TModbus(TCommDriver drv, string ThreadName)
            : base(drv, ThreadName)
        {
            NodeID = -1;
            DelayBetweenReq = 20;
        }

        /// <summary>
        /// Clears ReaderLoop first so RequestLoop exits on its next pass, then detaches from the
        /// driver before the base shutdown.
        /// </summary>
        public override void Quit()
        {
            ReaderLoop = false;
            SetDriver(null);
            base.Quit();
        }

        /// <summary>
        /// A null driver is replaced by a fresh TCommDriver, so Driver is never null after this
        /// call and Quit can pass null to detach.
        /// </summary>
        public override void SetDriver(TCommDriver drv)
        {
            if(drv == null)
                drv = new TCommDriver();

            // DriverLock is the same lock RequestLoop holds while sending, so the driver is never
            // swapped in the middle of a send cycle.
            lock(DriverLock)
            {
                if(Driver != null)
                    Driver.OnReceivedCOMframe -= new TCommDriver.ReceivedCOMframeEventHandler(ReceivedCOMframe);

                Driver = drv;
                // Removing before adding keeps the handler subscribed exactly once even when drv
                // already carries it.
                Driver.OnReceivedCOMframe -= new TCommDriver.ReceivedCOMframeEventHandler(ReceivedCOMframe);
                Driver.OnReceivedCOMframe += new TCommDriver.ReceivedCOMframeEventHandler(ReceivedCOMframe);
            }
        }

        /// <summary>
        /// Counts the frame, waits DelayBetweenPackets, then writes on port 1 and returns the
        /// driver's result.
        /// </summary>
        public virtual bool ComWrite(int Len, byte[] data)
        {
            TxPackets++;

            System.Threading.Thread.Sleep(DelayBetweenPackets);
            return Driver.ComWrite(1, Len, data);
        }

        /// <summary>
        /// Address filter for unicast frames; overridable so a subclass can answer for more than
        /// its own NodeID.
        /// </summary>
        protected virtual bool AcceptPacketForNode(int Len, byte[] data)
        {
            return data[0] == NodeID;
        }

        /// <summary>
        /// Entry point for every received frame; filters run in the order length, address, CRC, so
        /// frames for other nodes are not counted as errors.
        /// </summary>
        public virtual void ReceivedCOMframe(int Port, int Len, byte[] data)
        {
            // Five bytes is the shortest frame (address, function, exception code, two CRC bytes);
            // anything longer than 255 bytes is rejected.
            if(Len < 5 || Len > 255)
            {
                ErrPackets++;
                return;
            }

            LastPacketSeen = DateTime.UtcNow;

            // A master never expects traffic to address 0, so such frames are counted as invalid
            // and dropped.
            if(MasterMode && data[0] == 0)
            {
                InvalidReq++;
                return; // broadcast packet not expected here!
            }

            // In slave mode broadcasts pass through here; unicast frames must satisfy
            // AcceptPacketForNode.
            if(!MasterMode && data[0] != 0)
            {
                if(!AcceptPacketForNode(Len, data))
                    return; // this packet is not for me!
            }


            DateTime Orig = DateTime.UtcNow;
            ushort CRC;
            // Running the CRC over the whole frame, its two trailing CRC bytes included, yields 0
            // for an intact frame.
            CRC = CRCModbus(data, Len);
            if(CRC != 0)
            {
                ErrPackets++;
                return;
            }

            RxPackets++;
            if(!MasterMode)
                LastMasterRequest = DateTime.UtcNow;

            LastValidPacketSeen = DateTime.UtcNow;

            HandleIncomingModbusPacket(Len, data);
            // Measured from Orig, taken just before the CRC check, so it includes CRC time and all
            // handling.
            LastResponseTime = (int)(DateTime.UtcNow - Orig).TotalMilliseconds;
        }

        /// <summary>
        /// A 2-byte Data buffer makes HandlePendingRequest ask for Data.Length/2 = 1 register;
        /// callers receive the instance AddRequest returns.
        /// </summary>
        public override TCANrequest ReadVarSDOReq(int DestNode, int VarAddress)
        {
            TCANrequest request = new TModbusRequest() {
                RemoteNode = DestNode,
                VarAddress = VarAddress,
                Data = new byte[2],
                RequestType = RequestTypes.OutgoingRead
            };

            request = AddRequest(request);
            return request;
        }

        /// <summary>
        /// Data is sized to 2*VarCount bytes, and the read frame asks for Data.Length/2 registers;
        /// for example VarCount 10 gives 20 bytes and a quantity of 10.
        /// </summary>
        public virtual TCANrequest ReadVarSDOReq(int DestNode, int VarAddress, int VarCount)
        {
            TCANrequest request = new TModbusRequest() {
                RemoteNode = DestNode,
                VarAddress = VarAddress,
                VarCount = VarCount,
                Data = new byte[2 * VarCount],
                RequestType = RequestTypes.OutgoingRead
            };


            request = AddRequest(request);
            return request;
        }

        /// <summary>
        /// Only the low 16 bits of Value are kept, high byte first; for example 0x1234 becomes {
        /// 0x12, 0x34 }, a single-register write.
        /// </summary>
        public override TCANrequest WriteVarSDOReq(int DestNode, int VarAddress, long Value)
        {
            TCANrequest request = new TModbusRequest() {
                RemoteNode = DestNode,
                VarAddress = VarAddress,
                Data = new byte[2],
                RequestType = RequestTypes.OutgoingWrite
            };

            request.Data[0] = (byte)(Value >> 8);
            request.Data[1] = (byte)Value;

            request = AddRequest(request);
            return request;
        }

        /// <summary>
        /// The value is narrowed to float and stored as 4 big-endian bytes, so it spans two
        /// registers and is always sent with function 16.
        /// </summary>
        public override TCANrequest WriteVarSDOReq(int DestNode, int VarAddress, double Value)
        {
            TCANrequest request = new TModbusRequest() {
                RemoteNode = DestNode,
                VarAddress = VarAddress,
                RequestType = RequestTypes.OutgoingWrite
            };

            request.Data = BitConverterBE.GetBytes((float)Value);

            request = AddRequest(request);
            return request;
        }

        /// <summary>
        /// Sends Data as given; the frame's register count is Data.Length/2.
        /// </summary>
        public TCANrequest WriteVarSDOReq(int DestNode, int VarAddress, byte[] Data)
        {
            TCANrequest request = new TModbusRequest() {
                RemoteNode = DestNode,
                VarAddress = VarAddress,
                RequestType = RequestTypes.OutgoingWrite,
                Data = Data
            };

            request = AddRequest(request);
            return request;
        }

        /// <summary>
        /// Modbus has no process-data channel, so this falls back to the ordinary WriteVar path.
        /// </summary>
        public override int WriteVarMPDO(int DestNode, int VarAddress, long Value)
        {
            return WriteVar(DestNode, VarAddress, Value);
        }

        /// <summary>
        /// The request is keyed by VarAddress plus 0x550000; only bits 0..15 of VarAddress reach
        /// the frame, so the offset never appears on the wire. A count other than 1 resizes Data
        /// through SetNumberOfRegisters.
        /// </summary>
        public TCANrequest AddMultipleReadMBVar(int DestNode, int VarAddress, int VarCount)
        {
            TModbusRequest r = (TModbusRequest)AddMultipleReadVar(DestNode, 0x550000 + VarAddress);

            if(VarCount != 1)
                r.SetNumberOfRegisters(VarCount);

            return r;
        }

        /// <summary>
        /// Checks and adds while holding the CANRequest lock, so a request for the same node and
        /// address that has not started yet is reused instead of duplicated.
        /// </summary>
        public override TCANrequest AddMultipleReadVar(int DestNode, int VarAddress)
        {
            TCANrequest r = null;
            lock(CANRequest)
            {
                r = FindNotStartedRequest(DestNode, VarAddress, 0x5);
                if(r == null)
                {
                    r = new TModbusRequest();

                    r.RemoteNode = DestNode;
                    r.VarAddress = VarAddress;
                    r.RequestType = RequestTypes.OutgoingRead;
                    // ReadAlways keeps this request out of the expired-request cleanup in
                    // RequestLoop.
                    r.ReadAlways = true;

                    r.Data = new byte[2];

                    r = AddRequest(r);
                }
            }
            return r;
        }

        /// <summary>
        /// The low 16 bits of the domain address become the read code and object id of the 43/14
        /// frame. The default 0xE0200 asks for read code 2 from object 0; 0xE0400 + 5 asks for read
        /// code 4, object 5.
        /// </summary>
        public TCANrequest ReadDeviceIdentification(int DestNode, int ObjectID = -1)
        {
            if(ObjectID == -1)
                return ReadDomainAsync(DestNode, 0xE0200);

            // Object ids outside 0..255 do not fit the one-byte field, so no request is created
            // and null is returned.
            if(ObjectID < 0 || ObjectID > 255)
                return null;

            return ReadDomainAsync(DestNode, 0xE0400 + (byte)ObjectID);
        }

        /// <summary>
        /// Dispatches a CRC-checked frame: in master mode it is treated as a response, in slave
        /// mode as a request to serve.
        /// </summary>
        protected virtual void HandleIncomingModbusPacket(int Len, byte[] data)
        {
            if(MasterMode)
            {
                bool done = false;
                lock(CANRequest)
                {
                    // Each request in flight (status 1..100) for the responding node gets the
                    // frame; if none matches, the frame counts as invalid.
                    foreach(TCANrequest r in CANRequest)
                    {
                        if(r.Status > 0 && r.Status <= 100 && r.RemoteNode == data[0])
                        {
                            HandleSlaveResponse(r, Len, data);
                            done = true;
                        }
                    }
                }
                if(!done)
                    InvalidReq++;
            }
            else // slave mode
            {
                ReturnCodes RetCode = ReturnCodes.Ok;


                // Broadcasts are honoured only for write functions 6, 16 and 21; reads and
                // identification requests to address 0 are dropped without reply.
                if(data[0] == 0) // broadcast disabled for SDO
                {
                    if(data[1] != 6 && data[1] != 16 && data[1] != 0x15)
                        return; // silently discard
                }

                // Repeats the address filter from ReceivedCOMframe for unicast frames.
                if(data[0] != 0)
                {
                    if(!AcceptPacketForNode(Len, data))
                        return; // this packet is not for me!
                }

                #region FN3
                // Functions 3 and 4 share this path; the quantity high byte must be 0 and the
                // frame exactly 8 bytes, so at most 255 registers can be asked for.
                if((data[1] == 3 || data[1] == 4) && data[4] == 0 && Len == 8)
                {
                    // read holding registers

                    TModbusRequest h = new TModbusRequest();
                    h.RemoteNode = 0;
                    h.DestinationNode = data[0];
                    h.ModbusAddress = (data[2] << 8) + data[3];
                    h.RequestType = RequestTypes.IncomingRead;
                    h.SetNumberOfRegisters((int)data[5]);
                    h.LastReqTime = DateTime.Now;
                    h.ReturnCode = 0;
                    // Status 0x7F puts the request past the not-started state that
                    // HandlePendingRequest acts on.
                    h.Status = 0x7F;

                    ProcessRemoteRequest(h);
                    // RetCode is carried to SendModbusExceptionCode at the end, which only sends
                    // when it is not Ok.
                    RetCode = h.ReturnCodeE;
                    if(RetCode == ReturnCodes.ObjectDoesNotExist)
                        InvalidRegisterReq++;

                    // The reply is address, function, byte count, register data and CRC; two
                    // registers give 4 data bytes and a 9-byte frame.
                    if(data[0] != 0 && h.ReturnCode == 0)
                    {
                        byte[] ret = new byte[5 + h.Data.Length];
                        ret[0] = data[0];
                        ret[1] = data[1];
                        ret[2] = (byte)h.Data.Length;
                        Array.Copy(h.Data, 0, ret, 3, h.Data.Length);

                        // Modbus RTU puts the CRC low byte first, matching the order the receive
                        // check expects.
                        ushort CRC = CRCModbus(ret, ret.Length - 2);
                        ret[ret.Length - 2] = (byte)CRC;
                        ret[ret.Length - 1] = (byte)(CRC >> 8);
                        ComWrite(ret.Length, ret);
                    }
                }
                #endregion
                #region FN6
                else if(data[1] == 6 && Len == 8)
                {
                    // preset registers

                    TCANrequest h = new TModbusRequest();
                    // Function 6 carries one register: start address in bytes 2..3 and the value
                    // in bytes 4..5.
                    h.RemoteNode = 0;
                    h.DestinationNode = data[0];
                    h.ModbusAddress = (data[2] << 8) + data[3];
                    h.Data = new byte[2];
                    Array.Copy(data, 4, h.Data, 0, 2);
                    h.RequestType = RequestTypes.IncomingWrite;
                    h.LastReqTime = DateTime.Now;
                    h.ReturnCode = 0;
                    h.Status = 0x7F;

                    ProcessRemoteRequest(h);
                    RetCode = h.ReturnCodeE;

                    // A function 6 reply is the request echoed unchanged, so the received frame
                    // and its valid CRC are sent back as they are.
                    if(data[0] != 0 && h.ReturnCode == 0)
                        ComWrite(Len, data);
                }
                #endregion
                #region FN16
                else if(data[1] == 16 && Len == 9 + data[6] && data[4] == 0 && data[5] == data[6] / 2)
                {


                    // Accepted only when the length is 9 plus the byte count, the quantity high
                    // byte is 0, and quantity equals byte count/2; two registers means data[5]=2,
                    // data[6]=4, Len=13.
                    TCANrequest h = new TModbusRequest();
                    h.RemoteNode = 0;
                    h.DestinationNode = data[0];
                    h.ModbusAddress = (data[2] << 8) + data[3];
                    h.Data = new byte[data[6]];
                    Array.Copy(data, 7, h.Data, 0, h.Data.Length);
                    h.RequestType = RequestTypes.IncomingWrite;
                    h.LastReqTime = DateTime.Now;
                    h.ReturnCode = 0;
                    h.Status = 0x7F;

                    ProcessRemoteRequest(h);
                    RetCode = h.ReturnCodeE;
                    if(data[0] != 0 && h.ReturnCode == 0)
                    {
                        // The reply repeats address, function, start address and quantity (first
                        // six bytes), followed by a fresh CRC.
                        byte[] ret = new byte[8];

                        Array.Copy(data, 0, ret, 0, 6);
                        ushort CRC = CRCModbus(ret, ret.Length - 2);
                        ret[6] = (byte)CRC;
                        ret[7] = (byte)(CRC >> 8);
                        ComWrite(ret.Length, ret);
                    }
                }
                #endregion
                #region FN21
                else if(data[1] == 0x15 && Len == 12 + data[9] * 2 && data[3] == 6 && data[2] == 7 + data[9] * 2)
                {
                    // write file record
                    TCANrequest h = new TModbusRequest();
                    // Layout: byte count 7+2n, reference type 6, file number in bytes 4..5, record
                    // number in bytes 6..7, record length n in bytes 8..9, then 2n data bytes and
                    // CRC; n=3 gives Len 18.
                    h.RemoteNode = 0;
                    h.DestinationNode = data[0];
                    // File number and record number are joined into one 32-bit address, the
                    // inverse of the encoding in HandlePendingRequest.
                    h.VarAddress = (data[4] << 24) | (data[5] << 16) | (data[6] << 8) | data[7];
                    h.Data = new byte[data[9] * 2];
                    Array.Copy(data, 10, h.Data, 0, h.Data.Length);
                    h.RequestType = RequestTypes.IncomingWrite;
                    h.IsDomain = true;
                    h.LastReqTime = DateTime.Now;
                    h.ReturnCode = 0;
                    h.Status = 0x7F;

                    ProcessRemoteRequest(h);

                    // Only file writes are passed to RequestCompleted in slave mode; register
                    // requests end after ProcessRemoteRequest.
                    if(h.ReturnCodeE == ReturnCodes.Ok)
                        RequestCompleted(h);

                    RetCode = h.ReturnCodeE;
                    if(data[0] != 0 && h.ReturnCode == 0)
                    {
                        // The reply echoes the request; recomputing the CRC over the same bytes
                        // yields the same value.
                        byte[] ret = new byte[Len];

                        Array.Copy(data, 0, ret, 0, ret.Length);
                        ushort CRC = CRCModbus(ret, ret.Length - 2);
                        ret[ret.Length - 2] = (byte)CRC;
                        ret[ret.Length - 1] = (byte)(CRC >> 8);
                        ComWrite(ret.Length, ret);
                    }
                }
                #endregion
                #region FN43 / 14 (DeviceIdentification)
                else if(Len == 7 && data[1] == 0x2B && data[2] == 14)
                {
                    // Read code 1 returns objects 0..2, codes 2 and 3 return objects 0..5 (0..6
                    // with a user application name), code 4 returns the single object named in
                    // data[4].
                    int DestinationNode = data[0];
                    byte ReadDevIDCode = data[3];
                    byte iStartID = 0;
                    int iEndID = 6;

                    List<byte> ret = new List<byte>();

                    if(ReadDevIDCode == 1)
                    {
                        //request basic device identification 
                        iStartID = 0;
                        iEndID = 2;
                    }
                    else if(ReadDevIDCode == 2 || ReadDevIDCode == 3)
                    {
                        // 2: request regular device identification
                        // 3: request extended device identification

                        if(string.IsNullOrEmpty(UserApplicationName))
                            iEndID = 5;
                        else
                            iEndID = 6;
                    }
                    else if(ReadDevIDCode == 4)
                    {
                        // 4: request one specific identification object

                        iStartID = data[4];
                        iEndID = iStartID;
                    }
                    else
                        iEndID = -1; // illegal code


                    // An illegal code leaves iEndID at -1, so no frame is built and RetCode
                    // becomes GeneralError, reported as exception 4.
                    if(iStartID <= iEndID)
                    {
                        ret.Add(data[0]); // node id
                        ret.Add(data[1]); // fx 0x2B
                        ret.Add(data[2]); // fx sub-function
                        ret.Add(ReadDevIDCode); // Read code
                        // Conformity level 0x02 and "more follows" 0: the whole answer always fits
                        // in this one frame.
                        ret.Add(0x02); // conformity level: regular
                        ret.Add(0x00); // more follows
                        ret.Add(iStartID); // first object ID
                        ret.Add((byte)(iEndID - iStartID + 1)); // number of objects

                        for(; iStartID <= iEndID; iStartID++)
                        {
                            // Objects with no value are skipped, leaving a gap in the id sequence
                            // of the reply.
                            string objVal = GetDeviceIdentification(DestinationNode, iStartID);
                            Log.WriteLine("TModbus: Answering to device info for " + data[0].ToString() + ": [" + iStartID.ToString() + "] " + objVal, 50);
                            if(objVal != null)
                            {
                                byte[] objData = Encoding.UTF8.GetBytes(objVal);

                                ret.Add(iStartID); // object id
                                // Object lengths are a single byte.
                                ret.Add((byte)objData.Length); // object length
                                ret.AddRange(objData); // object data
                            }

                            // iStartID is a byte, so without this break an end id of 255 would
                            // wrap to 0 and loop forever.
                            if(iStartID == byte.MaxValue)
                                break;
                        }
                    }
                    else
                        RetCode = ReturnCodes.GeneralError;



                    // The list is copied into an array two bytes longer to hold the CRC.
                    if(data[0] != 0 && RetCode == ReturnCodes.Ok)
                    {
                        byte[] ret2 = ret.ToArray();
                        byte[] ret3 = new byte[ret.Count + 2];
                        Array.Copy(ret2, 0, ret3, 0, ret2.Length);

                        ushort CRC = CRCModbus(ret3, ret3.Length - 2);
                        ret3[ret3.Length - 2] = (byte)CRC;
                        ret3[ret3.Length - 1] = (byte)(CRC >> 8);
                        ComWrite(ret3.Length, ret3);
                    }
                }
                #endregion
                else if(Len > 1 && (data[1] & 0x80) != 0)
                {
                    // Exception frames addressed with this node's id are only logged; RetCode
                    // stays Ok, so no exception is answered.
                    Log.WriteLine("TModbus: received exception code from my nodeid (" + data[0].ToString() + ")", 50);
                }
                else
                {
                    // Unknown functions and malformed frames end up here and are answered with
                    // exception 1.
                    InvalidReq++;
                    RetCode = ReturnCodes.InvalidSDOCommandSpecifier;
                }

                // Sends nothing for broadcasts or when RetCode is Ok, so successful branches above
                // do not produce a second frame.
                SendModbusExceptionCode(data, RetCode);
            }
        }

        /// <summary>
        /// Returns null for unknown ids and for optional objects whose string is empty; the caller
        /// then leaves that object out. SwVersion 105 yields "01.05".
        /// </summary>
        protected virtual string GetDeviceIdentification(int DestinationNode, byte ObjID)
        {
            string objVal = null;
            // 0x00: VendorName
            // 0x01: Product code
            // 0x02: Major.Minor Revision
            // 0x03: VendorUrl
            // 0x04: ProductName
            // 0x05: ModelName
            // 0x06: UserApplicastionName

            if(ObjID == 0x00)
                objVal = VendorName;
            else if(ObjID == 0x01)
                objVal = ProductCode;
            else if(ObjID == 0x02)
                objVal = (SwVersion / 100).ToString("00") + "." + (SwVersion % 100).ToString("00");
            else if(!string.IsNullOrEmpty(VendorUrl) && ObjID == 0x03)
                objVal = VendorUrl;
            else if(!string.IsNullOrEmpty(ProductName) && ObjID == 0x04)
                objVal = ProductName;
            else if(ObjID == 0x05)
                objVal = ProductCode;
            else if(!string.IsNullOrEmpty(UserApplicationName) && ObjID == 0x06)
                objVal = UserApplicationName;
            return objVal;
        }

        /// <summary>
        /// Exception frame is address, function with bit 7 set, exception code and CRC, 5 bytes in
        /// all.
        /// </summary>
        protected virtual void SendModbusExceptionCode(byte[] data, ReturnCodes RetCode)
        {

            if(data[0] != 0 && RetCode != ReturnCodes.Ok)
            {
                byte[] ret = new byte[5];
                ret[0] = data[0];
                // Read-only and any other failure both map to exception code 4.
                ret[1] = (byte)(data[1] | 0x80ul);

                if(RetCode == ReturnCodes.InvalidSDOCommandSpecifier) ret[2] = 0x1; // "Illegal function";
                else if(RetCode == ReturnCodes.ObjectDoesNotExist) ret[2] = 0x2; // "Illegal data address";
                else if(RetCode == ReturnCodes.ObjectIsReadOnly) ret[2] = 0x04; // "Slave device failure";
                else ret[2] = 0x04; // "Slave device failure";

                ushort CRC = CRCModbus(ret, ret.Length - 2);
                ret[3] = (byte)CRC;
                ret[4] = (byte)(CRC >> 8);
                ComWrite(ret.Length, ret);
            }
        }

        /// <summary>
        /// Completes a master-side request from the slave's answer; status 127 means success and
        /// 124 means failure.
        /// </summary>
        protected virtual void HandleSlaveResponse(TCANrequest req, int Len, byte[] data)
        {
            // Exception responses: code 1 maps to an invalid command, 2 to a missing object, 3 and
            // 4 to read-only, 0x11 to timeout, others to a general error.
            if((data[1] & 0x80) != 0)
            {
                if(data[2] == 1)
                    req.ReturnCodeE = ReturnCodes.InvalidSDOCommandSpecifier;
                else if(data[2] == 2)
                {
                    req.ReturnCodeE = ReturnCodes.ObjectDoesNotExist;
                    InvalidRegisterReq++;
                }
                else if(data[2] == 4)
                    req.ReturnCodeE = ReturnCodes.ObjectIsReadOnly;
                else if(data[2] == 3)
                    req.ReturnCodeE = ReturnCodes.ObjectIsReadOnly;
                else if(data[2] == 6)
                {
                    // Exception 6 means the slave is busy: the timestamp is refreshed and the
                    // status left unchanged, so the request stays in flight.
                    Log.WriteLine("TModbus:  slave needs more time", 70);
                    req.LastReqTime = DateTime.Now;
                    return;
                }
                else if(data[2] == 0x11) // Gateway problem - Failed to send to node
                    req.ReturnCodeE = ReturnCodes.Timeout;
                else
                    req.ReturnCodeE = ReturnCodes.GeneralError;

                req.Status = 124;
                RequestCompleted(req);
                return;
            }

            // Only function 3 answers are accepted, and the byte count must equal Data.Length with
            // Len = 5 + count; a 2-register read needs count 4 and Len 9.
            if(data[1] == 3 && !req.IsIncoming && req.IsRead && data[2] == req.Data.Length && Len == 5 + data[2])
            {
                Array.Copy(data, 3, req.Data, 0, req.Data.Length);
                req.ReturnCodeE = ReturnCodes.Ok;
                req.Status = 127;
                RequestCompleted(req);
            }
            else if(data[1] == 6 && !req.IsIncoming && req.IsWrite && Len == 8)
            {
                // The echo is compared with the low 16 bits of the value; for 2-byte Data
                // GetValueAsInt32 returns the signed 16-bit value.
                int val = req.GetValueAsInt32();
                if(data[2] == (byte)(req.VarAddress >> 8) &&
                    data[3] == (byte)req.VarAddress &&
                    data[4] == (byte)(val >> 8) &&
                    data[5] == (byte)val)
                {
                    req.ReturnCodeE = ReturnCodes.Ok;
                    req.Status = 127;
                }
                else
                {
                    req.ReturnCodeE = ReturnCodes.GeneralError;
                    req.Status = 124;
                }

                RequestCompleted(req);
            }
            else if(data[1] == 16 && !req.IsIncoming && req.IsWrite && Len == 8)
            {

                // Function 16 answers carry only start address and quantity, so those are what is
                // checked.
                if(data[2] == (byte)(req.VarAddress >> 8) &&
                    data[3] == (byte)req.VarAddress &&
                    data[4] == 0 &&
                    data[5] == (byte)(req.Data.Length / 2))
                {
                    // Data is replaced with the two quantity bytes, so after success it no longer
                    // holds the written value.
                    req.Data = new byte[] { data[4], data[5] };
                    req.ReturnCodeE = ReturnCodes.Ok;
                    req.Status = 127;
                }
                else
                {
                    req.ReturnCodeE = ReturnCodes.GeneralError;
                    req.Status = 124;
                }

                RequestCompleted(req);
            }
            else if(data[1] == 0x2B && data[2] == 14 && !req.IsIncoming && req.IsRead && Len >= 8 + 2)
            {
                // Data keeps the id/length/value object list that follows the 8-byte header, minus
                // the CRC; DecodeDeviceIdentificationObject reads it.
                req.Data = new byte[Len - 8 - 2];
                Array.Copy(data, 8, req.Data, 0, req.Data.Length);
                req.ReturnCodeE = ReturnCodes.Ok;
                req.Status = 127;
                RequestCompleted(req);
            }
            else if(data[1] == 0x15 && Len == 12 + data[9] * 2 && data[3] == 6 && data[2] == 7 + data[9] * 2)
            {
                // file write response
                req.ReturnCodeE = ReturnCodes.Ok;
                // File write replies are checked only by their layout, the same test the slave
                // path uses.
                req.Status = 127;
                RequestCompleted(req);
            }
            else
            {
                // Any other answer, including a function 4 reply to a read, fails the request.
                InvalidReq++;
                req.ReturnCodeE = ReturnCodes.GeneralError;
                req.Status = 124;
                RequestCompleted(req);
            }
        }

        /// <summary>
        /// Builds and sends the frame for a request still at status 0, marking it status 1 with
        /// fresh timestamps; returns true when a frame was sent so RequestLoop skips its idle
        /// sleep.
        /// </summary>
        protected override bool HandlePendingRequest(TCANrequest req)
        {
            if(req.Status == 0 && req.RequestType == RequestTypes.OutgoingWrite && !req.IsDomain)
            {
                byte[] ret;

                int RegsCount = req.Data.Length / 2;

                // Function 6 frames are 8 bytes; function 16 frames are 9 + data bytes, so a
                // 4-byte float gives 13 bytes.
                if(RegsCount == 1 && !UseFn16ForSingleWrite)
                {
                    ret = new byte[8];
                }
                else
                {
                    ret = new byte[9 + req.Data.Length];
                }
                ret[0] = (byte)req.RemoteNode;
                ret[2] = (byte)(req.VarAddress >> 8);
                ret[3] = (byte)req.VarAddress;


                if(RegsCount == 1 && !UseFn16ForSingleWrite)
                {
                    ret[1] = 6;
                    Array.Copy(req.Data, 0, ret, 4, req.Data.Length);
                }
                else
                {
                    ret[1] = 16;
                    ret[4] = 0;
                    ret[5] = (byte)(RegsCount);
                    ret[6] = (byte)(RegsCount * 2);
                    Array.Copy(req.Data, 0, ret, 7, req.Data.Length);
                }
                ushort CRC = CRCModbus(ret, ret.Length - 2);
                ret[ret.Length - 2] = (byte)CRC;
                ret[ret.Length - 1] = (byte)(CRC >> 8);
                req.NextDataPointer = 300;
                req.LastReqTime = DateTime.Now;
                req.CommStartTime = DateTime.Now;
                req.Status = 1;
                ComWrite(ret.Length, ret);
                // No slave answers a broadcast, so a write to node 0 is marked complete right
                // after sending.
                if(ret[0] == 0)
                {
                    req.ReturnCode = 0;
                    req.Status = 127;
                }
                return true;
            }
            else if(req.Status == 0 && req.RequestType == RequestTypes.OutgoingRead && !req.IsDomain)
            {
                // Register count on the wire is Data.Length/2, so the Data size chosen when the
                // request was created decides how much is read.
                byte[] ret = new byte[8];
                ret[0] = (byte)req.RemoteNode;
                ret[1] = 3;
                ret[2] = (byte)(req.VarAddress >> 8);
                ret[3] = (byte)req.VarAddress;
                ret[4] = 0;
                ret[5] = (byte)(req.Data.Length / 2);

                ushort CRC = CRCModbus(ret, ret.Length - 2);
                ret[6] = (byte)CRC;
                ret[7] = (byte)(CRC >> 8);
                req.NextDataPointer = 300;
                req.LastReqTime = DateTime.Now;
                req.CommStartTime = DateTime.Now;
                req.Status = 1;
                ComWrite(ret.Length, ret);
                return true;
            }
            else if(req.Status == 0 && req.RequestType == RequestTypes.OutgoingRead && req.IsDomain && (req.VarAddress & 0xff0000) == 0xE0000)
            {
                // The 7-byte 43/14 frame takes its read code and object id from bits 8..15 and
                // 0..7 of VarAddress.
                byte[] ret = new byte[7];
                ret[0] = (byte)req.RemoteNode;
                ret[1] = 0x2B;
                ret[2] = 0x0E;
                ret[3] = (byte)(req.VarAddress >> 8);
                ret[4] = (byte)(req.VarAddress);

                ushort CRC = CRCModbus(ret, ret.Length - 2);
                ret[ret.Length - 2] = (byte)CRC;
                ret[ret.Length - 1] = (byte)(CRC >> 8);
                req.NextDataPointer = 300;
                req.LastReqTime = DateTime.Now;
                req.CommStartTime = DateTime.Now;
                req.Status = 1;
                ComWrite(ret.Length, ret);
                return true;
            }
            else if(req.Status == 0 && req.RequestType == RequestTypes.OutgoingWrite && req.IsDomain)
            {
                // Inverse of the slave-side function 21 parse: 6 data bytes give record length 3,
                // byte count 13 and an 18-byte frame.
                byte[] ret = new byte[12 + req.Data.Length];
                ret[0] = (byte)req.RemoteNode;
                ret[1] = 0x15; // File record (write)
                ret[2] = (byte)(7 + req.Data.Length);
                ret[3] = 6; // reference type
                ret[4] = (byte)(req.VarAddress >> 24);
                ret[5] = (byte)(req.VarAddress >> 16);
                ret[6] = (byte)(req.VarAddress >> 8);
                ret[7] = (byte)(req.VarAddress);
                // High byte of the record length is always 0, so one write carries at most 255
                // registers.
                ret[8] = 0;
                ret[9] = (byte)(req.Data.Length / 2);
                Array.Copy(req.Data, 0, ret, 10, req.Data.Length);


                ushort CRC = CRCModbus(ret, ret.Length - 2);
                ret[ret.Length - 2] = (byte)CRC;
                ret[ret.Length - 1] = (byte)(CRC >> 8);
                req.NextDataPointer = 300;
                req.LastReqTime = DateTime.Now;
                req.CommStartTime = DateTime.Now;
                req.Status = 1;

                ComWrite(ret.Length, ret);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Worker loop: sends pending requests under DriverLock, sleeps 1 ms when nothing was sent
        /// and 1 s when the link is closed, and prunes finished requests.
        /// </summary>
        protected override void RequestLoop()
        {
            #region Traturar errori thread abortito

            try
            {
                #endregion

                while(ReaderLoop)
                {
                    bool waitloop = true;
                    bool bWait;
                    lock(DriverLock)
                    {
                        if(HandlePendingRequests())
                            waitloop = false;

                        bWait = waitloop;
                        // waitloop is reused here to mean "communication closed"; the result of
                        // sending has already been saved in bWait.
                        waitloop = !Driver.IsCommunicationOpen();
                    }

                    if(bWait)
                        Thread.Sleep(1);

                    // remove expired requests (NOTE: requests with property ReadAlways==true are never removed)
                    if(AutoremoveExpiredRequests)
                        lock(CANRequest)
                            for(int i = 0; i < CANRequest.Count; i++)
                                if(CANRequest[i].Status > 100 && !CANRequest[i].ReadAlways)
                                {
                                    // Finished requests (status above 100) are removed unless
                                    // ReadAlways is set.
                                    RemoveRequest(CANRequest[i]);
                                    // Stepping back compensates for RemoveRequest shifting the
                                    // later entries down one slot.
                                    i--;
                                }

                    if(waitloop)
                        Thread.Sleep(1000);
                }
                #region Errori

            }
            catch(ThreadAbortException)
            {
            }
            catch(ThreadInterruptedException)
            {
            }
            catch(Exception)
            {
            }
            #endregion

            // Reached both on normal exit and after any caught exception, so pending requests are
            // always cleared when the loop ends.
            ClearRequestList();
            Log.WriteLine("TModbus: request loop terminated", 70);
        }

        #region Abort handling

        /// <summary>
        /// Modbus has no abort message, so nothing is sent.
        /// </summary>
        protected override void SendAbortMessage(int COBidPrefix, int DestNode, int VarAddress, int AbortCode)
        {

        }

        #endregion

        /// <summary>
        /// CRC-16 with start value 0xFFFF and reflected polynomial 0xA001; a negative iSize covers
        /// the whole buffer. Callers store the result low byte first.
        /// </summary>
        public static ushort CRCModbus(byte[] buff, int iSize = -1)
        {
            if(iSize < 0)
                iSize = buff.Length;

            ushort CRC = 0xFFFF;
            for(int i = 0; i < iSize; i++)
            {
                CRC = (ushort)(CRC ^ buff[i]);
                for(byte j = 0; j < 8; j++)
                {
                    byte b = (byte)(CRC & 0x01);
                    CRC >>= 1;
                    if(b != 0)
                        CRC ^= 0xA001;
                }
            }

            return CRC;
        }

        /// <summary>
        /// Walks the id, length, value list stored by a 43/14 response; with Data { 0, 3,
        /// 'a','b','c', 1, ... } a search for id 1 jumps from position 0 to 5.
        /// </summary>
        public static string DecodeDeviceIdentificationObject(TCANrequest Req, int iObjID)
        {
            if(Req == null || Req.Data == null)
                return null;
            int pos = 0;

            // Each entry needs at least its id and length bytes, so the loop stops one byte before
            // the end.
            while(pos < Req.Data.Length - 1)
            {
                int objLen = Req.Data[pos + 1];
                if(Req.Data[pos] == iObjID)
                {
                    // An entry whose stated length runs past the buffer yields null rather than a
                    // partial string.
                    if(pos + 2 + objLen <= Req.Data.Length)
                        return Encoding.UTF8.GetString(Req.Data, pos + 2, objLen);
                    return null;
                }
                else
                {
                    pos += objLen + 2;
                }

            }
            return null;
        }

        /// <summary>
        /// Request whose Data holds Modbus registers in big-endian order; the unindexed getters
        /// pick their conversion from Data.Length and return 0 for other lengths.
        /// </summary>
        public class TModbusRequest : TCANrequest
        {
            public override int GetValueAsInt32()
            {
                if(Data.Length == 4)
                    return BitConverterBE.ToInt32(Data, 0);
                else if(Data.Length == 2)
                    return BitConverterBE.ToInt16(Data, 0);
                return 0;
            }
            /// <summary>
            /// 8-byte Data is read as a 64-bit value, so four registers can hold one long.
            /// </summary>
            public override long GetValueAsInt64()
            {
                if(Data.Length == 4)
                    return BitConverterBE.ToInt32(Data, 0);
                else if(Data.Length == 2)
                    return BitConverterBE.ToInt16(Data, 0);
                else if(Data.Length == 8)
                    return BitConverterBE.ToInt64(Data, 0);
                return 0;
            }


            public override uint GetValueAsUInt32()
            {
                if(Data.Length == 4)
                    return BitConverterBE.ToUInt32(Data, 0);
                else if(Data.Length == 2)
                    return BitConverterBE.ToUInt16(Data, 0);
                return 0;
            }

            public override float GetValueAsFloat32()
            {
                if(Data.Length == 4)
                    return BitConverterBE.ToSingle(Data, 0);
                return 0;
            }

            /// <summary>
            /// A 4-byte float is widened, so two registers holding a float can be read as double.
            /// </summary>
            public override double GetValueAsFloat64()
            {
                if(Data.Length == 4)
                    return BitConverterBE.ToSingle(Data, 0);
                else if(Data.Length == 8)
                    return BitConverterBE.ToDouble(Data, 0);
                return 0;
            }


            /// <summary>
            /// The setters replace Data, so its length and the register count sent change with the
            /// type: an int becomes 2 registers, a short 1.
            /// </summary>
            public override void SetValueAsInt32(int val)
            {
                Data = BitConverterBE.GetBytes(val);
            }

            public override void SetValueAsInt64(long val)
            {
                Data = BitConverterBE.GetBytes(val);
            }

            public override void SetValueAsUInt32(uint val)
            {
                Data = BitConverterBE.GetBytes(val);
            }

            public override void SetValueAsFloat32(float val)
            {
                Data = BitConverterBE.GetBytes(val);
            }

            public override void SetValueAsFloat64(double val)
            {
                Data = BitConverterBE.GetBytes(val);
            }

            public override void SetValueAsInt16(short val)
            {
                Data = BitConverterBE.GetBytes(val);
            }

            public override void SetValueAsUInt16(ushort val)
            {
                Data = BitConverterBE.GetBytes(val);
            }


            /// <summary>
            /// Indexed getters treat iReg as a register index (byte offset iReg*2) and return 0
            /// when the value would run past Data; with 6 bytes, GetValueAsInt32(1) reads bytes
            /// 2..5 and GetValueAsInt32(2) returns 0.
            /// </summary>
            public virtual short GetValueAsInt16(int iReg)
            {
                iReg = iReg * 2;
                if(iReg <= Data.Length - 2)
                    return BitConverterBE.ToInt16(Data, iReg);
                return 0;
            }

            public virtual ushort GetValueAsUInt16(int iReg)
            {
                iReg = iReg * 2;
                if(iReg <= Data.Length - 2)
                    return BitConverterBE.ToUInt16(Data, iReg);
                return 0;
            }

            public virtual int GetValueAsInt32(int iReg)
            {
                iReg = iReg * 2;
                if(iReg <= Data.Length - 4)
                    return BitConverterBE.ToInt32(Data, iReg);
                return 0;
            }

            public virtual uint GetValueAsUInt32(int iReg)
            {
                iReg = iReg * 2;
                if(iReg <= Data.Length - 4)
                    return BitConverterBE.ToUInt32(Data, iReg);
                return 0;
            }

            public virtual long GetValueAsInt64(int iReg)
            {
                iReg = iReg * 2;
                if(iReg <= Data.Length - 8)
                    return BitConverterBE.ToInt64(Data, iReg);
                return 0;
            }

            public virtual float GetValueAsFloat32(int iReg)
            {
                iReg = iReg * 2;
                if(iReg <= Data.Length - 4)
                    return BitConverterBE.ToSingle(Data, iReg);
                return 0;
            }

            public virtual double GetValueAsFloat64(int iReg)
            {
                iReg = iReg * 2;
                if(iReg <= Data.Length - 8)
                    return BitConverterBE.ToDouble(Data, iReg);
                return 0;
            }


            /// <summary>
            /// Indexed setters only write when the starting register lies inside Data; otherwise
            /// the call has no effect.
            /// </summary>
            public void SetValueAsInt32(int iReg, int val)
            {
                byte[] t = BitConverterBE.GetBytes(val);
                if(iReg >= 0 && iReg < Data.Length / 2)
                    Array.Copy(t, 0, Data, iReg * 2, t.Length);
            }

            public void SetValueAsInt64(int iReg, long val)
            {
                byte[] t = BitConverterBE.GetBytes(val);
                if(iReg >= 0 && iReg < Data.Length / 2)
                    Array.Copy(t, 0, Data, iReg * 2, t.Length);
            }

            public void SetValueAsUInt32(int iReg, uint val)
            {
                byte[] t = BitConverterBE.GetBytes(val);
                if(iReg >= 0 && iReg < Data.Length / 2)
                    Array.Copy(t, 0, Data, iReg * 2, t.Length);
            }

            public void SetValueAsFloat32(int iReg, float val)
            {
                byte[] t = BitConverterBE.GetBytes(val);
                if(iReg >= 0 && iReg < Data.Length / 2)
                    Array.Copy(t, 0, Data, iReg * 2, t.Length);
            }

            public void SetValueAsFloat64(int iReg, double val)
            {
                byte[] t = BitConverterBE.GetBytes(val);
                if(iReg >= 0 && iReg < Data.Length / 2)
                    Array.Copy(t, 0, Data, iReg * 2, t.Length);
            }

            public void SetValueAsInt16(int iReg, short val)
            {
                byte[] t = BitConverterBE.GetBytes(val);
                if(iReg >= 0 && iReg < Data.Length / 2)
                    Array.Copy(t, 0, Data, iReg * 2, t.Length);
            }

            public void SetValueAsUInt16(int iReg, ushort val)
            {
                byte[] t = BitConverterBE.GetBytes(val);
                if(iReg >= 0 && iReg < Data.Length / 2)
                    Array.Copy(t, 0, Data, iReg * 2, t.Length);
            }

            /// <summary>
            /// Requested register count, recorded even when SetNumberOfRegisters leaves Data
            /// unchanged.
            /// </summary>
            public int VarCount;
            /// <summary>
            /// Reallocates Data only for 1..123 registers (2*count below 247), replacing any
            /// existing contents; 10 registers give 20 zeroed bytes.
            /// </summary>
            internal void SetNumberOfRegisters(int iCount)
            {
                VarCount = iCount;
                if(iCount >= 1 && (iCount * 2) < 247)
                    Data = new byte[2 * iCount];
            }
        }
    }


}
