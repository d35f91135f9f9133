using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;

namespace LandeTec {
    /// <summary>
    /// Web session manager
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class TWebSessionManager<T> where T : TWebSession, new() {

        /// <summary>
        /// Max number of sessions
        /// </summary>
        public int MaxSessions = 20;

        /// <summary>
        /// Cookie name if used as described in https://developer.mozilla.org/en-US/docs/Web/HTTP/Cookies
        /// Leave empty for disable cookie and to use header named Y_SessionID
        /// </summary>
        public string SessionIDName = "WS_session_id";

        /// <summary>
        /// Return if UseCookieForSessionID is enabled
        /// </summary>
        private bool UseCookieForSessionID {
            get {
                // An empty or null name switches the session ID source from the cookie to the
                // Y_SessionID header.
                return !( string.IsNullOrEmpty( SessionIDName ) );
            }
        }

        /// <summary>
        /// Session timeout: after this time without activity the session is terminated.
        /// </summary>
        public int SessionTimeout = 600 ; // Expressed in seconds

        /// <summary>
        /// Session list
        /// </summary>
        private Dictionary<Int32, TWebSession> SessionList = new Dictionary<Int32, TWebSession>();

        /// <summary>
        /// Random generator for session IDs
        /// </summary>
        private RandomNumberGenerator r = RandomNumberGenerator.Create();

        /// <summary>
        /// Get user session
        /// </summary>
        /// <param name="ri"></param>
        /// <param name="CreateNewSession"></param>
        /// <returns></returns>
        public T GetSession( TWebServer.TRequestInfo ri, bool CreateNewSession = true ) {

            TWebSession ts = null;
            int session_id = -1;

            // Cerca sessione tra quelle aperte
            lock( SessionList ) {

                string s = ri.GetHeaderKeyValue( "Y_SessionID" );

                if( !UseCookieForSessionID && !string.IsNullOrEmpty( s ) ) {

                    // A value that fails to parse leaves session_id at 0, which the positive check
                    // below rejects.
                    int.TryParse( s, out session_id );

                } else if( UseCookieForSessionID && !int.TryParse( ri.GetCookieValue( SessionIDName ), out session_id ) ) {

                    session_id = -1;
                }

                // Generated IDs start at 1000, so zero and negatives can never match a stored
                // session.
                if( session_id > 0 ) {
                    if( SessionList.TryGetValue( session_id, out ts ) ) {
                        // An expired or foreign-address session is not returned; it stays in the
                        // list until Cleanup removes it.
                        if( ts.LastActivityElapsedSeconds <= SessionTimeout && ts.IsValidEndPoint( ri ) ) {
                            // Trovata, aggiorna data attività ed esce
                            ts.LastActivity = DateTime.UtcNow;
                            return ( (T)ts );
                        }
                    }
                }

                // Se non devo creare una nuova sessione, ottengo la sessione non valida e ritorno
                if( !CreateNewSession ) {
                    // Nothing is cleaned up or created when the caller only wants an existing
                    // session.
                    return ( null );
                }

                // Non trovata, la crea
                Cleanup();

                // Se ci sono troppe sessioni, ne cancello una scaduta (in base alla data dell'ultima attività)
                if( SessionList.Count >= MaxSessions ) {
                    // When the list is still full after expiry cleanup, the session idle longest
                    // is evicted to make room.
                    TWebSession OldestSession = null;

                    foreach( TWebSession check in SessionList.Values ) {
                        if( ( null == OldestSession ) ||
                            ( check.LastActivityElapsedSeconds > OldestSession.LastActivityElapsedSeconds ) ) {
                            // Trovata nuova sessione con attività precedente
                            OldestSession = check;
                        }
                    }

                    // Cancella la sessione trovata
                    TLog.Log.WriteLine( "No sessions available: terminating the oldest (" + OldestSession.SessionID.ToString() + ")", (int)TLog.LogLevels.Debug );
                    // Nested lock on the same object is allowed because Monitor is re-entrant.
                    TerminateSession( OldestSession );

                }

                // Genera un nuovo ID di sessione
                do {
                    // Retries on collision so an existing session is never overwritten and Add
                    // cannot throw.
                    session_id = NextSessionID();
                } while( SessionList.ContainsKey( session_id ) );

                TLog.Log.WriteLine( "New session created " + session_id.ToString() + " from " + ri.RemoteEndPoint?.ToString() + " from page " + ri.File, (int)TLog.LogLevels.Debug );

                // Crea la struttura dati della sessione
                ts = new T() {
                    SessionID = session_id,
                    LastActivity = DateTime.UtcNow
                };
                SessionList.Add( session_id, ts );

                // Se il cookie di sessione non è vuoto, crea il cookie
                if( UseCookieForSessionID ) {
                    // The cookie is only set in cookie mode; in header mode the caller must pass
                    // the ID to the client.
                    ri.SetCookie( SessionIDName, session_id.ToString(), true, "/" );
                }

                // Remote endpoint della sessione
                ts.RemoteEndpoint = ri.RemoteEndPoint;

                return ( (T)ts );
            }
        }

        /// <summary>
        /// Genera un ID di sessione casuale tra 1000 e int.MaxValue - 2
        /// </summary>
        /// <returns></returns>
        private int NextSessionID() {
            byte[] buf = new byte[4];
            r.GetBytes( buf );
            // Range is 1000 up to 1000 + int.MaxValue - 1002, so the largest possible ID is
            // int.MaxValue - 2.
            return 1000 + (int)( BitConverter.ToUInt32( buf, 0 ) % (uint)( int.MaxValue - 1 - 1000 ) );
        }

        /// <summary>
        /// Terminata a session
        /// </summary>
        /// <param name="Session"></param>
        public void TerminateSession( TWebSession Session ) {
            lock( SessionList ) {
                // Removing an ID that is absent does nothing.
                SessionList.Remove( Session.SessionID );
            }
        }

        /// <summary>
        /// Initialize 
        /// </summary>
        public void Init() {
        }

        /// <summary>
        /// Deinit
        /// </summary>
        public void Done() {
            lock( SessionList ) {
                SessionList.Clear();
            }
        }

        /// <summary>
        /// Rimuove le sessioni scadute
        /// </summary>
        private void Cleanup() {

            lock( SessionList ) {

                // Rimuove tutte le sessioni che hanno superato il timeout
                List<int> IndexToRemove = new List<int>();
                // IDs are collected first because removing entries while enumerating the
                // dictionary would throw.
                foreach( TWebSession check in SessionList.Values ) {
                    if( check.LastActivityElapsedSeconds > SessionTimeout ) {
                        IndexToRemove.Add( check.SessionID );
                    }
                }

                foreach( Int32 idx in IndexToRemove ) {
                    TLog.Log.WriteLine( "Removing expired session " + idx.ToString(), (int)TLog.LogLevels.Debug );
                    TerminateSession( SessionList[idx] );
                }
            }
        }
    }
}
