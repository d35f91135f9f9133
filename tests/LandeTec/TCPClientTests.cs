/*
 * Tests TTCPClient against a loopback TcpListener: data goes each way, OnClose fires when the peer
 * hangs up, a new Connect works at once, and a connect that outlasts ConnectTimeout is dropped,
 * after which Send connects anew. The callbacks feed counters and a shared StringBuilder that the
 * test thread checks.
 */
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using LandeTec;
using Xunit;

namespace LandeTecTests
{
   public class TCPClientTests
   {
      [Fact]
      public void SendsReceivesClosesWhenThePeerHangsUpAndConnectsAgain()
      {
         // Port 0 lets the system pick a free port, which each Connect reads back from
         // LocalEndpoint.
         TcpListener Listener = new TcpListener(IPAddress.Loopback, 0);
         Listener.Start();
         TTCPClient Client = new TTCPClient();
         StringBuilder Received = new StringBuilder();
         int EmptyReads = 0, Closed = 0;
         // The builder is locked because the waits below read it from the test thread; zero-length
         // calls are counted apart so the test can require that a hang-up does not show up as
         // empty data.
         Client.OnReceivedData = (buff, len) => { if (len == 0) Interlocked.Increment(ref EmptyReads); lock (Received) Received.Append(Encoding.ASCII.GetString(buff, 0, len)); };
         Client.OnClose = () => Interlocked.Increment(ref Closed);
         try
         {
            Client.Connect("127.0.0.1", ((IPEndPoint)Listener.LocalEndpoint).Port);
            Assert.True(Client.Connected);
            // Leaving this using block closes the peer socket, which is the hang-up the next
            // asserts wait for.
            using (Socket Peer = Listener.AcceptSocket())
            {
               Assert.True(Client.Send(Encoding.ASCII.GetBytes("ping"), 4));
               byte[] buff = new byte[4];
               Peer.ReceiveTimeout = 5000;
               Assert.Equal(4, Peer.Receive(buff));
               Assert.Equal("ping", Encoding.ASCII.GetString(buff));

               Peer.Send(Encoding.ASCII.GetBytes("pong"));
               Assert.True(Loopback.WaitFor(() => { lock (Received) return Received.ToString() == "pong"; }));
            }

            Assert.True(Loopback.WaitFor(() => Closed == 1));
            // The pause gives any late zero-length read time to arrive before EmptyReads is
            // checked.
            Thread.Sleep(200);
            Assert.Equal(0, EmptyReads);
            Assert.False(Client.Connected);
            // A new Connect reconnects at once.
            Client.Connect("127.0.0.1", ((IPEndPoint)Listener.LocalEndpoint).Port);
            Assert.True(Client.Connected);

            // A connect that outlasts ConnectTimeout, to a listener whose queue is full, is given
            // up; the next Send connects anew and what the peer sends is read.
            Client.Close();
            Received.Clear();
            TcpListener Busy = new TcpListener(IPAddress.Loopback, 0);
            // A backlog of 1 plus the two clients queued below keep the client's own connect from
            // being accepted within the 300 ms ConnectTimeout.
            Busy.Start(1);
            int BusyPort = ((IPEndPoint)Busy.LocalEndpoint).Port;
            TcpClient[] Queued = { new TcpClient("127.0.0.1", BusyPort), new TcpClient("127.0.0.1", BusyPort) };
            Client.ConnectTimeout = 300;
            Client.Connect("127.0.0.1", BusyPort);
            Assert.False(Client.Connected);
            // Accepting and closing the queued connections frees the queue for the later connect.
            foreach (TcpClient q in Queued)
            {
               Busy.AcceptSocket().Close();
               q.Close();
            }
            // the late connect would come with the SYN sent again after a second
            Thread.Sleep(2000);
            Client.ConnectTimeout = 2000;
            Client.ReconnectTimeout = 0;
            // Send has to report success after connecting to BusyPort again by itself, and
            // AcceptSocket below picks up that connection.
            Assert.True(Client.Send(Encoding.ASCII.GetBytes("ping"), 4));
            using (Socket Peer = Busy.AcceptSocket())
            {
               Peer.Send(Encoding.ASCII.GetBytes("pong"));
               Assert.True(Loopback.WaitFor(() => { lock (Received) return Received.ToString() == "pong"; }));
            }
            Busy.Stop();
         }
         finally
         {
            Client.Close();
            Listener.Stop();
         }
      }
   }
}
