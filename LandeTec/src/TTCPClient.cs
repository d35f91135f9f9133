/*
 * Keeps one outgoing TCP connection to a host and port, reconnecting on demand from Send and
 * passing each received chunk to OnReceivedData. Connect stores the target and makes a first
 * attempt. After that, each Send reconnects when needed, but no more often than every
 * ReconnectTimeout seconds. Reading runs as a chain of asynchronous receives that re-arms itself
 * after each chunk, and calls Close, which fires OnClose, when the peer closes or a read fails.
 */
using System;
using System.Net.Sockets;
using System.Threading;


namespace LandeTec
{
    public class TTCPClient
    {
        public TcpClient Client = null;

        /// <summary>
        /// How long one connect attempt may block the caller, in milliseconds.
        /// </summary>
        public int ConnectTimeout = 2000;// msec
        /// <summary>
        /// Minimum spacing, in seconds, between connect attempts made by Send.
        /// </summary>
        public int ReconnectTimeout = 60; // sec

        private DateTime LastConnectAttempt;

        private string Host;
        private int Port;
        /// <summary>
        /// Read when a connection is made, so a change applies to the next connection.
        /// </summary>
        public int BufferSize = 1024;

        public delegate void TOnReceivedData( byte[] buff, int len );
        /// <summary>
        /// Called on an I/O completion thread; buff is reused for the next read, so the handler
        /// must copy what it needs before returning.
        /// </summary>
        public TOnReceivedData OnReceivedData = null;

        public delegate void TOnClose();
        public TOnClose OnClose = null;


        public bool Connected
        {
            get
            {
                if (Client != null)
                {
                    // TcpClient.Connected reflects the socket as of its last operation, so a peer
                    // that vanished silently can still show as connected; TestIfConnected probes
                    // instead.
                    return Client.Connected;
                }
                else return false; 
            }
        }

        public bool TestIfConnected()
        {
            if (Client == null) return false;
            if (!Client.Connected) return false;
            try
            {
                byte[] buf = new byte[1];
                Client.Client.Blocking = false;
                // A zero-byte non-blocking send makes the socket report its current state without
                // sending data; native error 10035 is counted as still connected.
                Client.Client.Send( buf, 0, SocketFlags.None);
                return  Client.Connected;
            }
            catch(SocketException e)
            {
             	if(e.NativeErrorCode.Equals(10035))
                    return true;
                return false;
            }
        }

        public void Connect( string cHost, int iPort )
        {
            // An existing client is kept, so Connect while already connected only changes the
            // stored target for later attempts.
            if (Client == null) Client = new TcpClient();
            Host = cHost;
            Port = iPort;
            // An explicit Connect makes its attempt at once; ReconnectTimeout spaces out Send's.
            LastConnectAttempt = DateTime.MinValue;
            Reconnect();
        }


        public virtual void Close()
        {
            try
            {
                if (Client != null)
                {
                    if (Client.Connected)
                    {
                        Client.Close();
                    }
                    // With Client null, Send returns false until Connect is called again; OnClose
                    // fires only when a client existed, so once per connection.
                    Client = null;
                    if (OnClose != null) OnClose();
                }
            }
            catch (Exception )
            {
            }
        }

        private bool Reconnect()
        {
            if (Client == null) return false;
            if (!Client.Connected)
            {
                // Math.Abs also lets an attempt through when the last one appears to lie in the
                // future; e.g. with 60 s, a failed attempt at 0 s, a Send at 30 s returns false
                // without trying, a Send at 61 s tries again.
                if (Math.Abs( (DateTime.UtcNow - LastConnectAttempt).TotalSeconds ) >= ReconnectTimeout)
                {
                    LastConnectAttempt = DateTime.UtcNow;
                    try
                    {
                        IAsyncResult asyncResult = Client.BeginConnect( Host, Port, null, null );
                        // If the connect takes longer than ConnectTimeout ms, the attempt is
                        // dropped with its socket, so a late connect can't leave a link that
                        // nothing reads; the next attempt starts on a new one.
                        if(asyncResult.AsyncWaitHandle.WaitOne( ConnectTimeout) )
                        {
                            Client.EndConnect( asyncResult );
                        }
                        else
                        {
                            Client.Close();
                            Client = new TcpClient();
                        }
                        if (Client.Connected)
                        {
                            // The receive state carries this object, the buffer and an unused
                            // slot; ReceiveCallback takes the object and buffer back out.
                            object[] buffObj = new object[3];
                            byte[] buff = new byte[BufferSize];
                            buffObj[0] = this;
                            buffObj[1] = buff;
                            buffObj[2] = 0;
                            Client.Client.BeginReceive( buff, 0, buff.Length, SocketFlags.None, new AsyncCallback( ReceiveCallback ), buffObj );
                        }
                    }
                    catch (ThreadAbortException )
                    {
                        //Normal exit
                    }
                    catch (ThreadInterruptedException )
                    {
                        //Normal exit
                    }
                    catch (Exception )
                    {
                        try
                        {
                            if (Client.Connected)
                            {
                                Client.Close();
                            }
                        }
                        catch (Exception )
                        {
                        }
                    }
                }
            }
            return Client.Connected;
        }

        private void ReceiveCallback( IAsyncResult ar )
        {
            try
            {
                // A callback arriving after Close finds Client null or disconnected and ends the
                // receive chain without reading.
                if (Client != null && Client.Connected)
                {
                    object[] buffObj = ( object[] )ar.AsyncState;
                    TTCPClient localThis = ( TTCPClient )buffObj[0];
                    byte[] buff = ( byte[] )buffObj[1];
                    int n = localThis.Client.Client.EndReceive( ar );
                    // A read of 0 bytes means the peer has closed the connection.
                    if (n == 0)
                    {
                        Close();
                        return;
                    }
                    // Runs on the I/O thread before the next receive is posted, so a slow handler
                    // delays reading.
                    ReceivedData( buff, n );
                    if (Client != null && Client.Connected)
                    {
                        localThis.Client.Client.BeginReceive( buff, 0, buff.Length, SocketFlags.None, new AsyncCallback( ReceiveCallback ), buffObj );
                    }
                }
            }
            catch (Exception ) // error
            {
                // Any read failure, including the socket being closed under it, closes the client
                // and fires OnClose.
                Close();
            }
        }

        protected virtual void ReceivedData( byte[] buff, int len ) //Virtual func called after received data for processing
        {
            try
            {
                // Handler exceptions are swallowed so they cannot end the receive chain.
                if (OnReceivedData != null) OnReceivedData( buff, len );
            }
            catch (Exception )
            {
            }
        }

        public bool Send( byte[] data, int iSize )
        {
            try
            {
                // Can block for up to ConnectTimeout ms when a reconnect is due.
                if (!Reconnect()) return false;
                // A short send gives false without closing; an exception closes the client.
                if (Client.Client.Send( data, iSize, SocketFlags.None ) != iSize)
                {
                    return false;
                }
                return true;
            }
            catch (Exception ) // error
            {
                Close();
                return false;
            }
        }
    }
}
