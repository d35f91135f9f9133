/*
 * Runs a single-client Telnet server on a background thread, listening on ServerPort, loopback
 * only unless PublicServer is set, and serving one connection at a time. Bytes from the client
 * have Telnet command sequences stripped before the rest goes to ReceivedData and the
 * OnReceivedData event. Serial-port subnegotiations update Baudrate, DataBit, Parity, StopBit and
 * Flow. Write sends to the current client from any thread. StartListening starts the listener
 * thread, and StopListening raises ServerCloseReq, which every loop polls, then waits for it to
 * end.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using System.Globalization;


namespace LandeTec
{
    public class TTelnetServer
    {
        /// <summary>
        /// Read by StartListening when it builds the listener, so set it before starting.
        /// </summary>
        public int ServerPort = 23;
        /// <summary>
        /// Serial settings a client can change through subnegotiation; the defaults stand until it
        /// does.
        /// </summary>
        public int Baudrate = 19200;
        public int DataBit = 8;
        public int StopBit = 1;
        public int Parity = 0;
        public int Flow = 0;

        /// <summary>
        /// Read only by StartListening: false binds to loopback, so only local clients can connect.
        /// </summary>
        public bool PublicServer = false;

        public delegate void TReceivedData( byte[] data );
        public event TReceivedData OnReceivedData;

        /// <summary>
        /// Polled by the listener and client loops; raising it ends them at their next check,
        /// within about 100 ms when idle.
        /// </summary>
        protected bool ServerCloseReq = false;
        private List<Thread> thConnections = new List<Thread>();
        private TcpListener TelnetListener;
        private Thread thServer = null;
        /// <summary>
        /// Set when a client is accepted and left set after it disconnects, which Write covers by
        /// checking Connected.
        /// </summary>
        private Socket theClient = null;


        public void StartListening()
        {
            // Sets the culture on the calling thread only; ProcessRequest does the same on the
            // listener thread.
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo( "en-US", false );
            Thread.CurrentThread.CurrentUICulture = Thread.CurrentThread.CurrentCulture;

            ServerCloseReq = false;
            // A new listener is made on each start, so a port or PublicServer change takes effect
            // at the next StartListening.
            TelnetListener = new TcpListener( PublicServer ? IPAddress.Any : IPAddress.Loopback, ServerPort );
            thServer = new Thread( new ThreadStart( StartListen ) );
            thServer.Name = "Telnet Listener";
            thServer.Start();
        }

        public void StopListening()
        {
            int iMaxWait = 2000;
            bool NeverEnded = false;

            LogWriteLine( "Stopping server...", 50 );
            if (thServer == null) return;
            ServerCloseReq = true;
            // Waits up to 2 s for the listener thread to see ServerCloseReq, then interrupts it in
            // case it is sleeping or blocked.
            thServer.Join( iMaxWait );				//wait up max +2 seconds
            if (thServer.IsAlive) NeverEnded = true;
            thServer.Interrupt();

            foreach (var thConn in thConnections)
            {
                if (thConn.IsAlive) NeverEnded = true;
                thConn.Interrupt();
            }
            // If anything was still running, allows a further 2 s before the fields are reset.
            if (NeverEnded) Thread.Sleep( iMaxWait );
            thServer = null;
            thConnections.Clear();
        }

        /// <summary>
        /// Does nothing by default; override to log. Levels used here: 50 for server events and
        /// commands, 60 for client connects, 80 for multi-line output.
        /// </summary>
        protected virtual void LogWriteLine( string cMsg, int DetailLevel = 50 )
        {
        }

        protected void LogWriteLines( string cPrefix, string[] cMsg )
        {
            for (int i = 0; i < cMsg.Length; i++)
            {
                LogWriteLine( cPrefix + cMsg[i], 80 );
            }
        }

        /// <summary>
        /// Accepts CRLF or LF line ends and logs each line with the prefix, e.g. "A\r\nB" gives two
        /// lines.
        /// </summary>
        protected void LogWriteLines( string cPrefix, string cMultilineMsg )
        {
            cMultilineMsg = cMultilineMsg.Replace( "\r\n", "\n" );
            string[] cArray = cMultilineMsg.Split( '\n' );
            LogWriteLines( cPrefix, cArray );
        }

        private void StartListen()
        {
            try
            {
                try
                {
                    TelnetListener.Start();
                    LogWriteLine( "Telnet server is listening on " + TelnetListener.LocalEndpoint.ToString(), 50 );
                }
                catch (SocketException ex)
                {
                    LogWriteLine( "Server can not be started: " + ex.ToString(), 50 );
                    // After a failed start the loop is still entered; Pending on a listener that
                    // never started throws, which the outer catch logs before the thread ends.
                    ServerCloseReq = false;
                }
                while (!ServerCloseReq)
                {
                    // Polling Pending every 100 ms instead of blocking in AcceptSocket keeps the
                    // loop responsive to ServerCloseReq.
                    while (!ServerCloseReq && !TelnetListener.Pending())
                    {
                        Thread.Sleep( 100 );
                    }
                    if (ServerCloseReq) break;

                    Socket sk = TelnetListener.AcceptSocket();
                    if (sk.Connected)
                    {
                        // While a client is served the listener is stopped, so further connection
                        // attempts fail; it restarts with a backlog of 1 once that client is done.
                        TelnetListener.Stop(); //We accept only one client
                        LogWriteLine( "Client Connected. IP:" + sk.RemoteEndPoint?.ToString(), 60 );
                        theClient = sk;
                        // Served on this same thread, so the next client is accepted only after
                        // this one returns.
                        ProcessRequest( sk );
                        TelnetListener.Start( 1 );
                    }
                }
            }
            catch (Exception ex)
            {
                LogWriteLine( "Server exception: " + ex.Message, 50 );
            }
            TelnetListener.Stop();
            LogWriteLine( "Server closed on " + TelnetListener.LocalEndpoint.ToString(), 50 );
        }

        private void ProcessRequest( object data )
        {
            Socket sk = (Socket)data;
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo( "en-US", false );
            Thread.CurrentThread.CurrentUICulture = Thread.CurrentThread.CurrentCulture;

            try
            {
                ProcessClientRequest( sk );
                if (sk.Connected)
                {
                    LogWriteLine( "Client terminated. IP:" + sk.RemoteEndPoint?.ToString(), 60 );
                }
                else
                {
                    LogWriteLine( "Client terminated.", 60 );
                }
            }
            catch (Exception ex)
            {
                LogWriteLine( "Client response exception: " + ex.Message, 50 );
            }
            // The socket is closed whatever happened while serving it.
            sk.Close();
        }

        protected virtual void ProcessClientRequest( Socket sk )
        {
            while (sk.Connected && !ServerCloseReq)
            {
                if (sk.Available > 0)
                {
                    // Reads exactly what is already buffered, so this Receive does not wait for
                    // more data.
                    byte[] xBuffer = new byte[sk.Available];
                    sk.Receive( xBuffer );
                    ProcessTelnetCommands( ref xBuffer );
                    // A read made up only of Telnet commands is not forwarded.
                    if (xBuffer.Length != 0) ReceivedData( xBuffer );
                }
                else
                if (sk.Poll( 1, SelectMode.SelectRead )) 	// Connection dropped
                {
                    // Readable with nothing available is how a closed peer shows up; data arriving
                    // between the two checks is read on the next pass.
                    if (sk.Available == 0) return;
                }
                else Thread.Sleep( 10 );
            }
        }
        public bool Write( byte[] data, int iStart, int iLen )
        {
            if (theClient != null && theClient.Connected)
            {
                theClient.Send( data, iStart, iLen, SocketFlags.None );
            }
            return true;
        }

        /// <summary>
        /// Public and virtual: override it in a subclass, or subscribe to OnReceivedData.
        /// </summary>
        public virtual void ReceivedData( byte[] data )
        {
            if (OnReceivedData != null) OnReceivedData( data );
        }

        /// <summary>
        /// Removes IAC (0xFF) sequences from the buffer. An escaped 0xFF 0xFF keeps one 0xFF as
        /// data, WILL/WONT/DO/DONT (0xFB-0xFE) take their option byte, and subnegotiations
        /// (0xFF 0xFA) run up to 0xF0 or the end of the read. A command split across reads is not
        /// put together again.
        /// </summary>
        private void ProcessTelnetCommands( ref byte[] xBuffer )
        {
            int startCommand;
            int commandLen;
            int iCurrPos = 0;

            // Stops one short of the end so xBuffer[iCurrPos + 1] is always in range; a lone 0xFF
            // as the final byte stays in the data.
            while (iCurrPos < xBuffer.Length - 1)
            {
                if (xBuffer[iCurrPos] == 0xFF) // We have a command
                {
                    startCommand = iCurrPos;
                    if (xBuffer[iCurrPos + 1] == 0xFA) // We have a huge command, go til end
                    {
                        while (iCurrPos < xBuffer.Length - 1 && xBuffer[iCurrPos] != 0xF0) iCurrPos++;
                    }
                    else
                    if (xBuffer[iCurrPos + 1] == 0xFF)
                    {
                        // For FF FF only the second byte is removed and scanning resumes after the
                        // kept 0xFF, so FF FF 41 becomes FF 41.
                        startCommand++;
                        iCurrPos++;
                    }
                    else iCurrPos += ( xBuffer[iCurrPos + 1] >= 0xFB && xBuffer[iCurrPos + 1] <= 0xFE && iCurrPos + 2 < xBuffer.Length ) ? 2 : 1;
                    // A WILL/WONT/DO/DONT command spans three bytes when its option byte is
                    // present, otherwise two; e.g. 41 FF FB 01 42 gives a 3-byte command at index
                    // 1 and leaves 41 42.
                    commandLen = iCurrPos - startCommand + 1;
                    // The escaped 0xFF case ends on 0xFF itself and is not passed on as a command.
                    if (xBuffer[iCurrPos] != 0xFF)
                    {
                        LogWriteLine( "Command received", 50 );
                        ProcessOneTelnetCommand( xBuffer, startCommand, commandLen );
                    }
                    // Cuts the command out by copying the bytes before and after it into a shorter
                    // array; scanning resumes where the command began.
                    byte[] newBuffer = new byte[xBuffer.Length - commandLen];
                    Array.Copy( xBuffer, 0, newBuffer, 0, startCommand );
                    Array.Copy( xBuffer, iCurrPos + 1, newBuffer, startCommand, xBuffer.Length - iCurrPos - 1 );
                    xBuffer = newBuffer;
                    iCurrPos = startCommand;
                }
                else iCurrPos++;
            }
        }

        private void ProcessOneTelnetCommand( byte[] xBuffer, int iStart, int iLen )
        {
            int realCommand = iStart;

            // Handles only subnegotiations with option byte 0x2C; the byte after it selects the
            // setting and the following bytes carry its value.
            if (iLen >= 7)
            {
                if (xBuffer[realCommand + 1] == 0xFA && xBuffer[realCommand + 2] == 0x2C)
                {
                    switch (xBuffer[realCommand + 3])
                    {
                        case 01: // Baud Rate
                            // Four bytes, most significant first: 00 00 4B 00 gives 19200.
                            Baudrate = (xBuffer[realCommand + 4] * 256 * 256 * 256) + (xBuffer[realCommand + 5] * 256 * 256) + (xBuffer[realCommand + 6] * 256) + (xBuffer[realCommand + 7]);
                            LogWriteLine( "  Baudrate: " + Baudrate.ToString(), 50 );
                            break;

                        case 02: //Data Size
                            DataBit = xBuffer[realCommand + 4];
                            LogWriteLine( "  DataBit: " + DataBit.ToString(), 50 );
                            break;

                        case 03: // Parity
                            // The wire value is one higher than the stored one, so 1 is stored as
                            // 0.
                            Parity = xBuffer[realCommand + 4] - 1;
                            LogWriteLine( "  Parity: " + Parity.ToString(), 50 );
                            break;

                        case 04: // Stop Bits
                            StopBit = xBuffer[realCommand + 4];
                            LogWriteLine( "  StopBit: " + StopBit.ToString(), 50 );
                            break;

                        case 05: // Flow Control
                            Flow = xBuffer[realCommand + 4];
                            LogWriteLine( "  Flow: " + Flow.ToString(), 50 );
                            break;


                    }
                }
            }
        }

    }
}
