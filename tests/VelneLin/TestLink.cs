/*
 * Joins two TCommDriver instances in memory: each write on one side is copied and queued to the
 * peer, whose own background thread raises the matching receive event. ServeRegisters backs a
 * Modbus slave's remote requests with a dictionary of register values.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using VelneLin;

namespace VelneLinTests
{
    /// <summary>
    /// Two drivers joined like a cable: the CAN frames and serial packets one writes, the other
    /// receives, in order, on the receiver's own thread as from a port.
    /// </summary>
    public class TestLink : TCommDriver
    {
        public TestLink Peer;
        /// <summary>
        /// Holds the pending receive events for this side; the peer adds to it and this side's
        /// thread drains it in the order added.
        /// </summary>
        private BlockingCollection<Action> Received = new BlockingCollection<Action>();

        public TestLink()
        {
            Thread t = new Thread(() => { foreach (Action a in Received.GetConsumingEnumerable()) a(); });
            // It runs in the background so the endless consumer loop does not keep the test
            // process alive.
            t.IsBackground = true;
            t.Start();
        }

        public static TestLink[] Pair()
        {
            TestLink a = new TestLink(), b = new TestLink();
            a.Peer = b;
            b.Peer = a;
            return new[] { a, b };
        }

        public override bool IsCommunicationOpen()
        {
            return true;
        }

        public override bool CanWrite(uint CobID, bool Extended, int Len, byte[] Data)
        {
            // The copy lets the caller reuse its buffer before the peer's thread raises the event.
            byte[] d = (byte[])Data.Clone();
            Peer.Received.Add(() => Peer.Raise_OnReceivedCANframeEvent(CobID, Extended, (byte)Len, d, 0));
            return true;
        }

        public override bool ComWrite(int Port, int Len, byte[] data)
        {
            byte[] d = (byte[])data.Clone();
            Peer.Received.Add(() => Peer.Raise_OnReceivedCOMframeEvent(Port, Len, d));
            return true;
        }

        /// <summary>
        /// Makes a Modbus slave answer reads and writes of its holding registers from a table.
        /// </summary>
        public static Dictionary<int, ushort> ServeRegisters(TModbus slave)
        {
            Dictionary<int, ushort> regs = new Dictionary<int, ushort>();
            slave.OnProcessRemoteRequest += req =>
            {
                TModbus.TModbusRequest r = (TModbus.TModbusRequest)req;
                lock (regs)
                {
                    // Each register takes two bytes of Data, so a 4-byte request covers
                    // ModbusAddress and the one after it.
                    for (int i = 0; i < r.Data.Length / 2; i++)
                    {
                        // A read stops at the first address missing from the table and returns
                        // without setting ReturnCodeE, so the request keeps whatever code it had.
                        // Registers filled before the gap stay filled.
                        if (r.IsWrite)
                            regs[r.ModbusAddress + i] = r.GetValueAsUInt16(i);
                        else if (regs.ContainsKey(r.ModbusAddress + i))
                            r.SetValueAsUInt16(i, regs[r.ModbusAddress + i]);
                        else
                            return;
                    }
                }
                r.ReturnCodeE = TCANopenMng.ReturnCodes.Ok;
            };
            return regs;
        }
    }
}
