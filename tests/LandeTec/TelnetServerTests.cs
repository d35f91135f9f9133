/*
 * Runs a telnet server on a free loopback port and feeds it data mixed with telnet commands. It
 * checks that only the data reaches OnReceivedData, that a baud-rate subnegotiation sets Baudrate,
 * and that Write sends bytes to the client.
 */
using System.Collections.Generic;
using System.Net.Sockets;
using LandeTec;
using Xunit;

namespace LandeTecTests
{
   public class TelnetServerTests
   {
      [Fact]
      public void PassesDataAndTakesSerialSettingsFromCommands()
      {
         TTelnetServer Server = new TTelnetServer() { ServerPort = Loopback.FreePort() };
         List<byte> Received = new List<byte>();
         Server.OnReceivedData += data => { lock (Received) Received.AddRange(data); };
         Server.StartListening();
         try
         {
            using (TcpClient c = Loopback.Connect(Server.ServerPort))
            {
               NetworkStream ns = c.GetStream();
               // each send is one read on the server; wait until its data has come through
               void Send(byte[] data, int iExpected)
               {
                  ns.Write(data, 0, data.Length);
                  Assert.True(Loopback.WaitFor(() => { lock (Received) return Received.Count >= iExpected; }));
               }

               Send(new byte[] { 0x41, 0xFF, 0xFB, 0x01, 0x42 }, 2);                                       // IAC WILL option
               // 0x00 0x00 0x96 0x00 is big-endian 0x9600 = 38400; the IAC SE pair ends the
               // subnegotiation, and 0x43 is data again.
               Send(new byte[] { 0xFF, 0xFA, 0x2C, 0x01, 0x00, 0x00, 0x96, 0x00, 0xFF, 0xF0, 0x43 }, 3);  // baud rate 38400
               Send(new byte[] { 0xFF, 0xFF, 0x44, 0xFF, 0xFA, 0x2C, 0x01 }, 5);                          // escaped FF, cut subnegotiation
               // 0x45 comes out as plain data, so the cut subnegotiation is not carried into this
               // read.
               Send(new byte[] { 0x45 }, 6);
               Assert.Equal(new byte[] { 0x41, 0x42, 0x43, 0xFF, 0x44, 0x45 }, Received.ToArray());
               Assert.Equal(38400, Server.Baudrate);

               // Offset 1 and count 2 send the bytes 2 and 3.
               Server.Write(new byte[] { 1, 2, 3 }, 1, 2);
               byte[] buff = new byte[2];
               Assert.Equal(2, ns.Read(buff, 0, 2));
               Assert.Equal(new byte[] { 2, 3 }, buff);
            }
         }
         finally
         {
            Server.StopListening();
         }
      }
   }
}
