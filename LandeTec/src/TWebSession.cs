using System;
using System.Net;

namespace LandeTec {

    /// <summary>
    /// Web session
    /// </summary>
    public class TWebSession {

        /// <summary>
        /// Session ID
        /// </summary>
        public Int32 SessionID;
        /// <summary>
        /// Last session date
        /// </summary>
        public DateTime LastActivity;
        /// <summary>
        /// Remote endpoint
        /// </summary>
        public EndPoint RemoteEndpoint;

        /// <summary>
        /// Get elapsed time seconds from last activity
        /// </summary>
        public int LastActivityElapsedSeconds {
            get {
                TimeSpan span = DateTime.UtcNow - LastActivity;
                // A negative span means LastActivity lies in the future; it is reported as maximal
                // so the session counts as expired.
                if( span.TotalSeconds > int.MaxValue || span.TotalSeconds < 0 ) {
                    return int.MaxValue;
                }

                // Value is already known to lie between 0 and int.MaxValue, so the cast cannot
                // overflow.
                return (int)Math.Abs( span.TotalSeconds );
            }
        }

        /// <summary>
        /// Summary session information
        /// </summary>
        /// <returns></returns>
        public override string ToString() {
            return SessionID.ToString() + ": " + LastActivityElapsedSeconds.ToString() + "s";
        }

        /// <summary>
        /// Validate remote endpoint
        /// </summary>
        /// <param name="ri"></param>
        /// <returns></returns>
        public virtual bool IsValidEndPoint( TWebServer.TRequestInfo ri ) {

            // Se non c'è endpoint, significa che non è definito
            if( RemoteEndpoint == null ) {
                // A session without a stored endpoint accepts requests from any address.
                return true;
            }

            // Se c'è un endpoint di tipo IP
            if( RemoteEndpoint is IPEndPoint ) {

                // Se la richiesta iniziale non aveva un endpoint, è invalido
                if( !( ri.RemoteEndPoint is IPEndPoint ) ) {
                    return false;
                }

                // Valida se indirizzo ip sorgente uguale a quello in sessione
                if( ( (IPEndPoint)ri.RemoteEndPoint ).Address.ToString() == ( (IPEndPoint)RemoteEndpoint ).Address.ToString() ) {
                    return true;
                }
                return false;
            }

            // Il tipo di endpoint non è gestito
            return false;

        }

    }
}
