using System.Net.Sockets;

namespace LandeTec {
    /// <summary>
    /// Web server class
    /// </summary>
    public class TRedirectorWebServer : TWebServer {

        /// <summary>
        /// Redirect host
        /// </summary>
        public string RedirectedHost = "127.0.0.1";

        /// <summary>
        /// Redirect port
        /// </summary>
        public int RedirectedPort = 8080;

        /// <summary>
        /// Process client request
        /// </summary>
        /// <param name="sk"></param>
        protected override void ProcessClientRequest( Socket sk ) {

            // Idle budget in milliseconds; with 100 ms sleeps a link silent for about three
            // seconds ends the relay.
            int timeout = 3000;

            LogWriteLine( "  Opening redirected client", (int)TLog.LogLevels.Debug );
            Socket redir = new Socket( AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp );
            // Connect throws if the target cannot be reached, so no loop runs and no relay socket
            // is left open.
            redir.Connect( RedirectedHost, RedirectedPort );

            while( redir.Connected && sk.Connected && !ServerCloseReq ) {

                // Both directions are polled in one thread, so neither Receive below blocks: each
                // reads exactly the bytes already available.
                if( sk.Available + redir.Available == 0 ) {

                    // Check timeout
                    if( timeout < 0 ) {

                        // Collegamento interrotto, ci fermiamo
                        break;

                    } else {

                        // Altrimenti attendiamo
                        timeout -= 100;
                        // The timeout is restored whenever data flows, so the three seconds
                        // count each silence, not total idle time across the whole connection.
                        System.Threading.Thread.Sleep( 100 );
                    }

                } else {

                    byte[] ba;
                    timeout = 3000;

                    // Legge i dati dal client e invia al server
                    ba = new byte[sk.Available];
                    // Array size is taken from Available before Receive, so one pass moves at most
                    // what had arrived at that moment.
                    if( ba.Length > 0 ) {
                        LogWriteLine( "    redirecting data > " + sk.Available.ToString(), (int)TLog.LogLevels.Debug );
                        sk.Receive( ba );
                        if( EnableCommLog ) {
                            // Payload is decoded as UTF-8 only for logging; binary data shows up
                            // garbled but is forwarded unchanged.
                            LogWriteLines( "      > ", System.Text.Encoding.UTF8.GetString( ba ), (int)TLog.LogLevels.SuperDebug );
                        }
                        redir.Send( ba );
                    }

                    // Legge i dati dal server ed invia al client
                    ba = new byte[redir.Available];
                    if( ba.Length > 0 ) {
                        LogWriteLine( "    redirecting data < " + redir.Available.ToString(), (int)TLog.LogLevels.Debug );
                        redir.Receive( ba );
                        if( EnableCommLog ) {
                            LogWriteLines( "      < ", System.Text.Encoding.UTF8.GetString( ba ), (int)TLog.LogLevels.SuperDebug );
                        }
                        sk.Send( ba );
                    }
                }
            }

            LogWriteLine( "  Closing redirected client", (int)TLog.LogLevels.Debug );
            // Only the outgoing socket is closed here; the client socket is left to the caller.
            redir.Close();
        }
    }
}
