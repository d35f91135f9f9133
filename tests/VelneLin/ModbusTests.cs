using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using System.Threading;
using VelneLin;
using Xunit;

namespace VelneLinTests
{
    /// <summary>
    /// Modbus masters against slaves of the same class: TCP on loopback, RTU and ASCII over a test
    /// serial link, the EKC file records.
    /// </summary>
    public class ModbusTests
    {
        [Fact]
        public void TcpMasterReadsAndWritesSlaveRegisters()
        {
            // a port below the range the system hands out, so no other test's listener takes it
            int port = 15020;
            TModbusTCP slave = new TModbusTCP() { NodeID = 1, PublicServer = false, ServerPort = port };
            TestLink.ServeRegisters(slave)[200] = 11;
            slave.StartSlave();
            TModbusTCP master = new TModbusTCP();
            Action connect = () =>
            {
                for (int i = 0; i < 40 && !master.IsConnectedToSlave; i++)
                {
                    Thread.Sleep(50);
                    master.Connect("127.0.0.1", port);
                }
            };
            try
            {
                connect();
                int v = 0;
                Assert.Equal(0, master.ReadVar(1, 200, ref v));
                Assert.Equal(11, v);
                // a plain address and one of the 0x55xxxx block (register 300)
                Assert.Equal(0, master.WriteVar(1, 200, 77));
                Assert.Equal(0, master.WriteMBVar(1, 300, -5));
                Assert.Equal(0, master.ReadVar(1, 200, ref v));
                Assert.Equal(77, v);
                Assert.Equal(0, master.ReadMBVar(1, 300, ref v));
                Assert.Equal(-5, v);
                Assert.Equal((int)TCANopenMng.ReturnCodes.ObjectDoesNotExist, master.ReadVar(1, 201, ref v));

                // the master hangs up: the slave ends that session at once, and serves the next
                master.Disconnect();
                object server = typeof(TModbusTCP).GetField("ModbusServer", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(slave);
                List<Thread> sessions = (List<Thread>)typeof(LandeTec.TWebServer).GetField("thConnections", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(server);
                for (int i = 0; i < 40 && sessions.Exists(t => t.IsAlive); i++)
                    Thread.Sleep(50);
                Assert.DoesNotContain(sessions, t => t.IsAlive);
                connect();
                Assert.Equal(0, master.ReadVar(1, 200, ref v));

                // the slave hangs up: the master sees it
                slave.StopSlave();
                for (int i = 0; i < 40 && master.IsConnectedToSlave; i++)
                    Thread.Sleep(50);
                Assert.False(master.IsConnectedToSlave);
            }
            finally
            {
                master.Disconnect();
                slave.StopSlave();
            }
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void SerialMasterReadsAndWritesSlaveRegisters(bool ascii)
        {
            TestLink[] link = TestLink.Pair();
            TModbus master = ascii ? new TModbusASCII(link[0]) : new TModbus(link[0]);
            TModbus slave = ascii ? new TModbusASCII(link[1]) : new TModbus(link[1]);
            slave.NodeID = 3;
            TestLink.ServeRegisters(slave)[10] = 1;
            int v = 0;
            Assert.Equal(0, master.WriteVar(3, 10, 1234));
            Assert.Equal(0, master.ReadVar(3, 10, ref v));
            Assert.Equal(1234, v);
            Assert.NotEqual(0, master.ReadVar(3, 11, ref v));
        }

        [Fact]
        public void EkcDeviceInfoAndClock()
        {
            TestLink[] link = TestLink.Pair();
            TModbusEKC master = new TModbusEKC(link[0]);
            TModbusEKC slave = new TModbusEKC(link[1]) { NodeID = 4 };

            // device information: file record 0x7DF
            TCANopenMng.TCANrequest req = master.WaitForCompletition(master.ReadDomainAsync(4, 0x1407DF));
            Assert.Equal(0, req.ReturnCode);
            Assert.Equal(slave.ProductCode + " EKC2/3", Encoding.UTF8.GetString(req.Data));

            // the clock a system manager sets: file 0xFA36, UTC seconds, daylight flag, time zone
            DateTime got = DateTime.MinValue;
            slave.OnReceivedRTCEvent += (t, ds, tz) => { got = t; return true; };
            byte[] frame = { 4, 21, 13, 9, 0xFA, 0x36, 0, 0, 0, 3, 0, 1, 0x51, 0x80, 0, 1, 0, 0 };
            ushort crc = TModbus.CRCModbus(frame, 16);
            frame[16] = (byte)crc;
            frame[17] = (byte)(crc >> 8);
            link[0].ComWrite(1, frame.Length, frame);
            for (int i = 0; i < 40 && got == DateTime.MinValue; i++)
                Thread.Sleep(50);
            Assert.Equal(new DateTime(1970, 1, 2, 0, 0, 0, DateTimeKind.Utc), got);
            Assert.True(slave.IsSM800Master);
        }
    }
}
