/*
 * Implements a small HTTP server on raw TCP sockets that serves files from a base directory by
 * default and lets subclasses plug in their own pages. StartListening starts a background listener
 * thread that polls for pending connections. Each accepted socket goes to its own worker thread,
 * and when MaxActiveConnectionAllowed is reached the oldest worker is evicted. A worker reads the
 * whole request into memory and wraps it in a TRequestInfo. ProcessClientRequestDirect then parses
 * the request line, query and body, calls the virtual ProcessRequestedPage, and builds the
 * response header, gzip-compressing the body when allowed. The listener thread and StopListening
 * share the thConnections list, and served-request counting goes through Interlocked.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Net.NetworkInformation;
using System.Threading;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Web;

namespace LandeTec {
    public class TWebServer {
        /// <summary>
        /// Sent in the Server response header and used as the prefix of the listener thread's name.
        /// </summary>
        public string ServerName = "WebServer/1.0";
        /// <summary>
        /// Read only when StartListening builds the listener, so a change takes effect on the next
        /// start.
        /// </summary>
        public int ServerPort = 80;
        /// <summary>
        /// Appended to the path when the request path is exactly "/", in ProcessRequestedPage.
        /// </summary>
        public string DefaultFile = "index.html";
        /// <summary>
        /// Prefixed as-is to the request path, so a relative value resolves against the process's
        /// current directory.
        /// </summary>
        public string BaseDir = "www";
        /// <summary>
        /// Milliseconds of idle time allowed while reading a request. It is counted in 100 ms
        /// sleeps and resets whenever data arrives, so it limits gaps between chunks rather than
        /// the total read time.
        /// </summary>
        public int RequestTimeout = 5000;

        /// <summary>
        /// Set to true on every 100 ms idle poll of the listener loop and never cleared here, so
        /// outside code can clear it and watch for it to come back.
        /// </summary>
        public bool ImAlive = false;

        /// <summary>
        /// Starts true so IsServerActive reports false before StartListening. Setting it true makes
        /// the listener loop exit at its next 100 ms poll.
        /// </summary>
        protected bool ServerCloseReq = true;
        /// <summary>
        /// True binds to all interfaces; false binds only to the loopback address.
        /// </summary>
        public bool PublicServer = true;

        /// <summary>
        /// When true, every response carries "Expires: 0".
        /// </summary>
        public bool DisableBrowserCache = false;

        /// <summary>
        /// With communication logging on, response bodies longer than this many bytes are logged
        /// only as a size in kilobytes.
        /// </summary>
        public int LogOutputLengthLimitOnResponse = Int32.MaxValue;
        /// <summary>
        /// 10485760 bytes, or 10 MiB. It caps the raw bytes received, the received bytes plus the
        /// declared Content-Length, and the header plus the decompressed body of a gzip request.
        /// </summary>
        public int MaxContentLength = 10485760;

        //-----------------------------------------------------------
        public class TParam {
            /// <summary>
            /// One request parameter, taken from the query string, a urlencoded body, a multipart
            /// part, a JSON body, or a whole octet-stream body. val holds text, and bin holds raw
            /// bytes only for multipart parts that carry a Content-Type and for octet-stream
            /// bodies.
            /// </summary>
            public string name;
            public string filename;
            public string content_type;
            public string val;
            /// <summary>
            /// Null for multipart parts without a Content-Type and for every query, urlencoded or
            /// JSON parameter.
            /// </summary>
            public byte[] bin;

            public override string ToString() {
                return name + " = " + val;
            }
        }

        /// <summary>
        /// A cookie to send back in a Set-Cookie response header. It is not used for the cookies
        /// the client sent.
        /// </summary>
        public class TCookie {
            public string name;
            public string val;
            public string path = "/";
            public bool HttpOnly = false;

            public override string ToString() {
                // Name "sid", value "42", HttpOnly true and path "/" render as "sid=42; HttpOnly;
                // path=/". The value is written unencoded, and an empty path leaves out the path
                // attribute.
                return name + "=" + val + ";"
                    + (this.HttpOnly ? " HttpOnly;" : "")
                    + (!string.IsNullOrEmpty(this.path) ? " path=" + this.path : "");
            }
        }

        /// <summary>
        /// Per-request state shared between the parser and the page handler. The parsed input lives
        /// in Header, Params, JsonBody and XmlBody. The handler fills in the response through
        /// Status, Mime, Cookies, LastModified and ResponseHeader.
        /// </summary>
        public class TRequestInfo {
            public string File;
            /// <summary>
            /// A status-line fragment such as "200 OK", written after the protocol in the
            /// response's first line.
            /// </summary>
            public string Status;
            /// <summary>
            /// When null, the response has no Content-Type header. ReturnFile fills it from the
            /// file extension only while it is still null.
            /// </summary>
            public string Mime;
            /// <summary>
            /// When non-null, it is emitted verbatim as the Access-Control-Allow-Origin header.
            /// </summary>
            public string AccessControlAllowOrigin;
            public string RequestMethod;
            /// <summary>
            /// The default DateTime (year 1) means no Last-Modified header is sent.
            /// </summary>
            public System.DateTime LastModified;
            /// <summary>
            /// Parsed from If-Modified-Since and turned into local time so ReturnFile can compare
            /// it with File.GetLastWriteTime, which reports local time.
            /// </summary>
            public System.DateTime IfModifiedSince;
            /// <summary>
            /// Filled with the whole body, decoded as UTF-8, when the Content-Type starts with
            /// application/json.
            /// </summary>
            public string JsonBody;
            /// <summary>
            /// Filled with the whole body, decoded as UTF-8, when the Content-Type starts with
            /// application/xml.
            /// </summary>
            public string XmlBody;

            /// <summary>
            /// Null when ProcessClientRequestDirect is called on a hand-built TRequestInfo, and the
            /// endpoint properties then return null.
            /// </summary>
            public Socket sk;
            /// <summary>
            /// Raw header and body bytes. A gzip-encoded request has this replaced by the header
            /// followed by the decompressed body.
            /// </summary>
            public byte[] FullRequest;
            /// <summary>
            /// Offset of the first byte after the blank line that ends the header. Zero means it
            /// has not been located yet.
            /// </summary>
            public int StartOfBody;

            /// <summary>
            /// Before the handler returns, this holds extra header lines the handler adds, each
            /// ending in CRLF (for example RedirectTo's Location). ProcessClientRequestDirect then
            /// replaces it with the complete header block that gets sent.
            /// </summary>
            public string ResponseHeader;
            /// <summary>
            /// When true, no status line or headers are sent and no gzip is applied; only the
            /// handler's returned bytes go out.
            /// </summary>
            public bool DisableDefaultHeader = false;

            /// <summary>
            /// Media type without parameters: "multipart/form-data; boundary=x" gives
            /// "multipart/form-data". Null when the header is absent.
            /// </summary>
            public string ContentType {
                get {
                    string ct = GetHeaderKeyValue("Content-Type");
                    if (ct == null) return null;
                    int i = ct.IndexOf(';');
                    if (i < 0) {
                        return ct;
                    } else {
                        return ct.Substring(0, i);
                    }
                }
            }

            /// <summary>
            /// Parses the first three characters of Status, so "404 Not Found" gives 404. Returns 0
            /// when Status is empty, shorter than three characters, or not numeric at the start.
            /// </summary>
            public int StatusCode {
                get {
                    int sts;
                    if (String.IsNullOrEmpty(Status) || Status.Length < 3 || !Int32.TryParse(Status.Substring(0, 3), out sts)) return 0;
                    return sts;
                }
            }

            /// <summary>
            /// Filled in parse order: query string first, then the body. Duplicate names are all
            /// kept, and the lookups return the first one.
            /// </summary>
            public List<TParam> Params = new List<TParam>();
            public List<TCookie> Cookies = new List<TCookie>();

            /// <summary>
            /// Returns val of the first parameter whose name matches exactly (case-sensitive),
            /// otherwise cDefault.
            /// </summary>
            public string GetParamValue(string cName, string cDefault) {
                TParam par;

                par = GetParam(cName);
                if (par != null) {
                    return par.val;
                }

                return cDefault;
            }

            /// <summary>
            /// Returns iDefault both when the name is absent and when its value does not parse as
            /// an Int32, so "12a" gives the default.
            /// </summary>
            public int GetParamValue(string cName, int iDefault) {
                int i;
                TParam par;

                par = GetParam(cName);

                if ((par != null) && Int32.TryParse(par.val, out i)) {
                    return i;
                }

                return iDefault;
            }

            /// <summary>
            /// Returns bin of the first match, which is null for text parameters. An empty array
            /// comes back only when the name is absent.
            /// </summary>
            public byte[] GetParamValueBin(string cName) {
                TParam par;

                par = GetParam(cName);

                if (par != null) {
                    return par.bin;
                }

                return new byte[0];
            }

            /// <summary>
            /// Linear, case-sensitive search. Passing null finds the unnamed parameter that an
            /// application/octet-stream body produces.
            /// </summary>
            public TParam GetParam(string cName) {
                for (int i = 0; i < Params.Count; i++) {
                    if (Params[i].name == cName) {
                        return Params[i];
                    }
                }

                return null;
            }

            /// <summary>
            /// Searches the cookies queued for the response, not the ones the client sent.
            /// </summary>
            private TCookie GetCookie(string cName) {
                for (int i = 0; i < Cookies.Count; i++) {
                    if (Cookies[i].name == cName) {
                        return Cookies[i];
                    }
                }

                return null;
            }

            /// <summary>
            /// Reads one value from the raw Cookie request header. With a header line "\r\nCookie:
            /// a=1; b=2\r\n" the slice becomes "\nCookie: a=1; b=2;", and asking for "b" finds "
            /// b=" and returns "2". The header name must be spelled "Cookie:", a space must precede
            /// the cookie name, and the value is not URL-decoded.
            /// </summary>
            public string GetCookieValue(string cName) {
                int i, e;
                string cCookies = "";

                i = Header.IndexOf("\nCookie:");
                e = -1;
                if (i >= 0) {
                    e = Header.IndexOf("\r", i + 5);
                }

                if ((i < 0) || (e < 0)) {
                    return null;
                }

                // The trailing ";" gives the last cookie in the line a terminator for the search
                // below.
                cCookies = Header.Substring(i, e - i) + ";";

                i = cCookies.IndexOf(" " + cName + "=");
                e = -1;
                if (i >= 0) {
                    e = cCookies.IndexOf(";", i);
                }

                if (e >= 0) {
                    // Skips the leading space, the name and the "=" (cName.Length + 2 characters)
                    // to reach the value.
                    return cCookies.Substring(i + cName.Length + 2, e - (i + cName.Length + 2));
                }

                return null;
            }

            /// <summary>
            /// Updates the queued cookie with the same name or adds a new one. Each queued cookie
            /// becomes a Set-Cookie line when the response header is built.
            /// </summary>
            public void SetCookie(string cName, string cValue, bool HttpOnly = false, string cPath = "/") {
                TCookie cookie;

                cookie = GetCookie(cName);

                if (cookie == null) {
                    cookie = new TCookie();
                    cookie.name = cName;
                    Cookies.Add(cookie);
                }

                cookie.val = cValue;
                cookie.path = cPath;
                cookie.HttpOnly = HttpOnly;
            }

            /// <summary>
            /// Request header text from the request line through the terminating blank line,
            /// decoded as ASCII by ProcessClientRequest.
            /// </summary>
            public string Header = "";

            public string GetHeaderKeyValue(string cKey) {
                return GetHeaderValue(cKey, this.Header);
            }

            /// <summary>
            /// Resets IfModifiedSince to the same value it has when the client sent no
            /// If-Modified-Since header.
            /// </summary>
            public void ForceResend() {
                this.IfModifiedSince = System.DateTime.MinValue;
            }

            /// <summary>
            /// Always the socket peer, ignoring any X-Real-IP header.
            /// </summary>
            public System.Net.EndPoint ActualRemoteEndPoint {
                get {
                    if (sk != null) {
                        return sk.RemoteEndPoint;
                    } else {
                        return null;
                    }
                }
            }

            /// <summary>
            /// Set by CheckRealIP from the X-Real-IP header; stays null when that header is missing
            /// or not parseable.
            /// </summary>
            private System.Net.EndPoint RealEndPoint = null;
            /// <summary>
            /// Prefers the X-Real-IP address when present, otherwise falls back to the socket peer.
            /// </summary>
            public System.Net.EndPoint RemoteEndPoint {
                get {
                    if (RealEndPoint == null) {
                        if (sk != null) {
                            return sk.RemoteEndPoint;
                        } else {
                            return null;
                        }
                    } else {
                        return RealEndPoint;
                    }
                }
            }

            /// <summary>
            /// Handles only the "Basic " scheme. The rest is Base64-decoded as UTF-8 and split at
            /// the first colon, so a password may itself contain colons. Convert.FromBase64String
            /// throws on invalid Base64, and the exception reaches the caller.
            /// </summary>
            public bool GetAuthorization(out string cUser, out string cPwd) {
                string cAuth = GetHeaderKeyValue("Authorization");
                cUser = null;
                cPwd = null;
                if (String.IsNullOrEmpty(cAuth)) return false;
                if (cAuth.StartsWith("Basic ")) {
                    string cAuthDecode = System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(cAuth.Substring("Basic ".Length)));
                    int iPos;
                    iPos = cAuthDecode.IndexOf(':');
                    if (iPos < 0) return false;
                    cUser = cAuthDecode.Substring(0, iPos);
                    cPwd = cAuthDecode.Substring(iPos + 1);
                    return true;
                } else {
                    return false;
                }
            }

            /// <summary>
            /// Returns the text between the first '?' and " HTTP" in the header. "GET /a?x=1
            /// HTTP/1.1" gives "x=1". Returns null when there is no '?' before " HTTP".
            /// </summary>
            public string GetQueryString() {
                int iPosEndURL;
                int iPosStartParams;

                iPosEndURL = Header.IndexOf(" HTTP");
                if (iPosEndURL >= 0) {
                    iPosStartParams = Header.IndexOf('?');
                    if ((iPosStartParams > 0) && (iPosStartParams < iPosEndURL)) {
                        return Header.Substring(iPosStartParams + 1, iPosEndURL - iPosStartParams - 1);
                    }
                }

                return null;
            }

            public override string ToString() {
                return this.File;
            }

            internal void CheckRealIP() {
                string cIP = this.GetHeaderKeyValue("X-Real-IP");
                int port = 0;
                string host;
                if (!String.IsNullOrEmpty(cIP)) {
                    if (TWebServer.SplitHostAndPort(cIP, out host, ref port)) {
                        System.Net.IPAddress realIP;
                        if (System.Net.IPAddress.TryParse(host, out realIP)) {
                            this.RealEndPoint = new System.Net.IPEndPoint(realIP, port);
                        }
                    }
                }

            }
        }

        //-----------------------------------------------------------
        System.Net.Sockets.TcpListener HTTPListener;

        /// <summary>
        /// Worker threads. The listener thread adds, prunes and evicts entries, and StopListening
        /// interrupts and clears them, with no lock taken here.
        /// </summary>
        private List<Thread> thConnections = new List<Thread>();

        /// <summary>
        /// Peak of ActiveConnections, recorded after each accept. The setter only resets it to 0;
        /// any other value throws ArgumentException.
        /// </summary>
        public int MaxActiveConnectionSeen {
            get { return priv_MaxActiveConnection; }
            set { if (value == 0) priv_MaxActiveConnection = value; else throw new ArgumentException("ArgumentException: value can only be reset to 0"); }
        }

        /// <summary>
        /// Counts accepted connections that passed ValidateConnection, not completed responses.
        /// Interlocked keeps the 64-bit reads and writes atomic across threads.
        /// </summary>
        public long ServedPages {
            get { return System.Threading.Interlocked.Read(ref priv_ServedPages); }
            set { System.Threading.Interlocked.Exchange(ref priv_ServedPages, value); }
        }

        /// <summary>
        /// Also counts finished threads that have not been pruned yet. Pruning happens only when a
        /// new connection is pending.
        /// </summary>
        public int ActiveConnections {
            get { return this.thConnections.Count; }
        }


        protected long priv_ServedPages = 0; //access via member
        protected int priv_MaxActiveConnection = 0; //access via member

        //limit serverd connection
        public int MaxActiveConnectionAllowed = 10;

        /// <summary>
        /// The response's base media type, with parameters stripped, must appear in this list
        /// exactly for gzip to apply.
        /// </summary>
        public List<string> CompressMimeTypes = new List<string> { "text/html", "text/xml", "application/xml", "application/json", "text/css", "application/javascript", "text/plain" };
        /// <summary>
        /// Bodies shorter than 300 bytes are sent uncompressed.
        /// </summary>
        private const int MinSizeToCompress = 300;

        //Server status. If false can not accept new requests
        public bool IsServerActive {
            get { return !ServerCloseReq; }
        }

        /// <summary>
        /// Creates the listener but does not start it. Start happens on the listener thread, so a
        /// bind failure is logged there and sets ServerCloseReq back to true.
        /// </summary>
        public void StartListening() {
            // Applies only to the thread that calls StartListening; each worker sets its own
            // culture in ProcessRequest.
            System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US", false);
            System.Threading.Thread.CurrentThread.CurrentUICulture = System.Threading.Thread.CurrentThread.CurrentCulture;

            // Cleared before the thread starts so its loop condition is already false-to-stop.
            ServerCloseReq = false;
            if (PublicServer) {
                HTTPListener = new System.Net.Sockets.TcpListener(IPAddress.Any, this.ServerPort);
            } else {
                HTTPListener = new System.Net.Sockets.TcpListener(IPAddress.Loopback, this.ServerPort);
            }

            // A background thread, so it does not keep the process alive.
            thServer = new Thread(new ThreadStart(StartListen));
            thServer.Name = this.ServerName + " Listener";
            thServer.IsBackground = true;
            thServer.Start();
        }

        /// <summary>
        /// Sets the stop flag and waits up to 2 s for the listener to leave its poll loop. It then
        /// interrupts the listener and every worker, and if any of them was still alive it sleeps
        /// another 2 s. The worst case is about 4 s. Interrupt only takes effect once a thread
        /// blocks, for example in the 100 ms sleeps.
        /// </summary>
        public void StopListening() {
            int sleepTime = 2000;
            bool hanged = false;

            this.LogWriteLine("Stopping web server...", 50);

            // Returns after logging when the server was never started.
            if (thServer == null) {
                return;
            }

            ServerCloseReq = true;
            thServer.Join(sleepTime);
            if (thServer.IsAlive) {
                hanged = true;
            }
            thServer.Interrupt();
            foreach (var item in thConnections) {
                if (item.IsAlive) {
                    hanged = true;
                }

                item.Interrupt();
            }

            if (hanged) {
                Thread.Sleep(sleepTime);
            }

            thServer = null;
            // The list is cleared without waiting for the interrupted workers to finish.
            thConnections.Clear();
        }

        /// <summary>
        /// Logging hook that does nothing here. The callers in this class pass levels from 50
        /// (lifecycle and errors) up to 91 (per-poll tracing); higher numbers mark chattier
        /// messages.
        /// </summary>
        protected virtual void LogWriteLine(string cMsg, int DetailLevel = 50) {
            //implement here your logging
        }

        /// <summary>
        /// Writes each array entry as its own log line with the same prefix.
        /// </summary>
        protected void LogWriteLines(string cPrefix, string[] cMsg, int DetailLevel = 50) {
            for (int i = 0; i < cMsg.Length; i++) {
                LogWriteLine(cPrefix + cMsg[i], DetailLevel);
            }
        }

        /// <summary>
        /// Normalizes CRLF to LF and then logs one prefixed line per text line.
        /// </summary>
        protected void LogWriteLines(string cPrefix, string cMultilineMsg, int DetailLevel = 50) {
            cMultilineMsg = cMultilineMsg.Replace("\r\n", "\n");
            string[] cParts = cMultilineMsg.Split('\n');
            LogWriteLines(cPrefix, cParts, DetailLevel);
        }

        Thread thServer;

        /// <summary>
        /// Listener thread body. It runs until ServerCloseReq is set, an interrupt arrives, or an
        /// exception occurs, then stops the listener.
        /// </summary>
        private void StartListen() {
            Socket HTTPSocket;

            try {
                try {
                    // A SocketException here, such as a port already in use, ends the thread and
                    // makes IsServerActive report false.
                    this.HTTPListener.Start();
                    LogWriteLine("Web server is listening on " + this.HTTPListener.LocalEndpoint.ToString(), 50);
                } catch (SocketException ex) {
                    LogWriteLine("Web server can not be started: " + ex.ToString(), 50);
                    ServerCloseReq = true;
                    return;
                }

                while (!ServerCloseReq) {
                    // Polls Pending every 100 ms instead of blocking in AcceptSocket, so a stop
                    // request is noticed within about 100 ms.
                    while (!ServerCloseReq && !this.HTTPListener.Pending()) {
                        Thread.Sleep(100);
                        ImAlive = true;
                    }
                    if (ServerCloseReq) break; //server close request

                    //remove dead connections
                    for (int i = thConnections.Count - 1; i >= 0; i--) {
                        // Finished workers are removed before the cap check below so they do not
                        // count against it.
                        if (!thConnections[i].IsAlive) {
                            thConnections.RemoveAt(i);
                        }
                    }

                    // Does not block, because Pending returned true.
                    HTTPSocket = HTTPListener.AcceptSocket();
                    // Closing a rejected socket makes Connected false, so the block below skips
                    // it.
                    if (HTTPSocket.Connected && !ValidateConnection(HTTPSocket)) {
                        LogWriteLine("Connection rejected due to IP filtering. IP:" + HTTPSocket.RemoteEndPoint?.ToString(), 60);
                        HTTPSocket.Close();
                    }
                    if (HTTPSocket.Connected) {
                        if (EnableCommLog) {
                            LogWriteLine("Client Connected. IP:" + HTTPSocket.RemoteEndPoint?.ToString(), 72);
                        }

                        //count requests
                        Interlocked.Increment(ref this.priv_ServedPages);

                        //set thread to respond
                        if (thConnections.Count < MaxActiveConnectionAllowed) {
                            //serve a new connection
                            Thread thWork = new Thread(new ParameterizedThreadStart(ProcessRequest));
                            // Below the cap, the connection gets a new background worker.
                            thWork.IsBackground = true;
                            thConnections.Add(thWork);
                            thWork.Start(HTTPSocket);
                        } else {
                            //server overloaded: drop oldest connection open
                            LogWriteLine("Closing one connection socket due to server overload", 50);
                            // At the cap, the oldest worker still in the list (index 0) is
                            // interrupted and dropped. With the default of 10, an eleventh
                            // connection while ten workers are alive evicts the first. The evicted
                            // thread logs the interrupt and closes its socket once it next blocks.
                            thConnections[0].Interrupt();
                            thConnections.RemoveAt(0);

                            Thread thWork = new Thread(new ParameterizedThreadStart(ProcessRequest));
                            thWork.IsBackground = true;
                            thConnections.Add(thWork);
                            thWork.Start(HTTPSocket);
                        }
                    }

                    // Tracks the peak for MaxActiveConnectionSeen.
                    if (priv_MaxActiveConnection < this.ActiveConnections) priv_MaxActiveConnection = this.ActiveConnections;
                }

            } catch (ThreadAbortException) {
            } catch (ThreadInterruptedException) {
            } catch (Exception ex) {
                LogWriteLine("Web server exception: " + ex.Message, 50);
            }
            // Runs after the loop ends, whether by stop request, interrupt or error.
            HTTPListener.Stop();
            LogWriteLine("Web server closed on " + this.HTTPListener.LocalEndpoint.ToString(), 50);
        }

        /// <summary>
        /// Accepts every connection here. An override can inspect sk.RemoteEndPoint and return
        /// false to reject it.
        /// </summary>
        protected virtual bool ValidateConnection(Socket sk) {
            return true;
        }

        /// <summary>
        /// Worker thread body. It sets the en-US culture for this thread, handles the request, logs
        /// any caught exception, and then closes the socket.
        /// </summary>
        private void ProcessRequest(object data) {
            Socket sk;
            sk = (Socket)data;

            System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US", false);
            System.Threading.Thread.CurrentThread.CurrentUICulture = System.Threading.Thread.CurrentThread.CurrentCulture;

            try {
                this.ProcessClientRequest(sk);
                if (EnableCommLog) {
                    if (sk.Connected) {
                        LogWriteLine("Client terminated. IP:" + sk.RemoteEndPoint?.ToString(), 72);
                    } else {
                        LogWriteLine("Client terminated.", 72);
                    }
                }
            } catch (ThreadAbortException) {
                LogWriteLine("Client thread aborted.", 50);
            } catch (ThreadInterruptedException) {
                LogWriteLine("Client thread aborted.", 50);
            } catch (Exception ex) {
                // Aborted connections get a short message instead of the exception text.
                if (ex is System.Net.Sockets.SocketException && ((SocketException)ex).SocketErrorCode == SocketError.ConnectionAborted) {
                    LogWriteLine("Client response exception: ConnectionAborted", 50);
                } else {
                    LogWriteLine("Client response exception: " + ex.Message, 50);
                }
            }
            sk.Close();
        }

        /// <summary>
        /// Turns on verbose tracing of connects, request headers, response headers and bodies.
        /// </summary>
        public bool EnableCommLog = false;

        /// <summary>
        /// Reads one whole request, hands it to ProcessClientRequestDirect, then sends the response
        /// header and body. Data is pulled in chunks sized by sk.Available, sleeping 100 ms when
        /// none is pending. Chunks are kept in buffers for the final assembly. Until the header is
        /// found they are also joined into fullRequest so the blank line can be searched.
        /// </summary>
        protected virtual void ProcessClientRequest(Socket sk) {
            List<byte[]> buffers = new List<byte[]>();
            byte[] fullRequest = new byte[0];

            int waiting = 0;

            int StartOfBody = 0; //pos of the first data after headers
            int ContentLength = -1;
            int TotData = 0;

            string header = null;

            while (sk.Connected) {
                // Sized to the bytes currently available; zero means nothing is pending right now.
                byte[] buff = new byte[sk.Available];
                if (buff.Length > 0) {
                    waiting = 0;
                    sk.Receive(buff); //may require a second time

                    TotData += buff.Length;

                    buffers.Add(buff);
                } else {
                    if (EnableCommLog) {
                        LogWriteLine("  waiting more data...", 91);
                    }
                    Thread.Sleep(100);
                    waiting += 100;
                    // With RequestTimeout 5000 the read gives up after 50 consecutive empty polls.
                    if (waiting >= this.RequestTimeout) {
                        // Logged at level 60 when some data had arrived and at 70 when the client
                        // sent nothing.
                        LogWriteLine("WebServer: Client request timeout", (TotData > 0) ? 60 : 70);
                        break;
                    }
                }

                // Raw-size cap. The 413 response is sent with no body, and ProcessRequest then
                // closes the socket.
                if (TotData > this.MaxContentLength) {
                    LogWriteLine("Maximum content length exceeded " + sk.RemoteEndPoint?.ToString(), 70);
                    //request too large
                    sk.Send(System.Text.ASCIIEncoding.ASCII.GetBytes("HTTP/1.1 413 Payload Too Large\r\n\r\n"));
                    return;
                }

                //check if all received
                if (StartOfBody == 0) {
                    // Only runs until the header is found. After that, fullRequest stops growing
                    // and is rebuilt from buffers at the end.
                    byte[] buffAll = new byte[fullRequest.Length + buff.Length];
                    Array.Copy(fullRequest, buffAll, fullRequest.Length);
                    Array.Copy(buff, 0, buffAll, fullRequest.Length, buff.Length);
                    fullRequest = buffAll;

                    //Try to find headers... this is HTTP so headers are in text
                    int i = IndexOf(fullRequest, "\r\n\r\n");

                    if (i >= 0) {
                        // StartOfBody points past "\r\n\r\n". For "GET / HTTP/1.1\r\nHost:
                        // x\r\n\r\n" the pattern starts at 23, so StartOfBody is 27.
                        StartOfBody = i + 4;
                        header = ASCIIEncoding.ASCII.GetString(fullRequest, 0, StartOfBody);

                        string cLength = GetHeaderValue("Content-Length", header);

                        if (cLength != null) {
                            // Int32.Parse throws on a non-numeric value, and the exception ends
                            // the request in ProcessRequest's handler.
                            ContentLength = Int32.Parse(cLength); //body length
                        } else {
                            ContentLength = 0;
                        }

                        // TotData already includes the header and any body bytes received, and the
                        // declared length is added on top. For example, 500 bytes received plus
                        // Content-Length 10485700 exceeds 10485760, so the request gets a 413.
                        if (TotData + ContentLength > this.MaxContentLength) {
                            LogWriteLine("Maximum content length exceeded " + sk.RemoteEndPoint?.ToString(), 70);
                            //request too large
                            sk.Send(System.Text.ASCIIEncoding.ASCII.GetBytes("HTTP/1.1 413 Payload Too Large\r\n\r\n"));
                            return;
                        }

                        // Any non-empty Expect value triggers an interim "100 Continue" so the
                        // client goes on to send its body.
                        string cExpect = GetHeaderValue("Expect", header);
                        if (!string.IsNullOrEmpty(cExpect)) {
                            LogWriteLine("Sending 100 Continue", 90);
                            sk.Send(System.Text.ASCIIEncoding.ASCII.GetBytes("HTTP/1.1 100 Continue\r\n\r\n"));
                        }
                    }
                }

                // Done once the bytes after the header reach Content-Length. Without that header
                // ContentLength is 0, so the read ends as soon as the blank line arrives.
                if ((StartOfBody > 0) && (TotData - StartOfBody >= ContentLength)) {
                    break; //request received
                }
            }

            // The connection closed or timed out before a complete header arrived.
            if (StartOfBody <= 0) {
                LogWriteLine("Invalid header from socket " + sk.RemoteEndPoint?.ToString(), 70);
                return;
            }

            //check if all received
            if (TotData - StartOfBody < ContentLength) {
                LogWriteLine("Incomplete body from socket " + sk.RemoteEndPoint?.ToString(), 70);
                return;
            }

            //full contiguous request
            fullRequest = new byte[TotData];
            TotData = 0;
            for (int i = 0; i < buffers.Count; i++) {
                byte[] buff = buffers[i];
                Array.Copy(buff, 0, fullRequest, TotData, buff.Length);
                TotData += buff.Length;
            }

            TRequestInfo ri = new TRequestInfo();
            ri.Header = header;
            ri.sk = sk;
            ri.FullRequest = fullRequest;
            ri.StartOfBody = StartOfBody;
            // Must follow the Header assignment, because it reads X-Real-IP from it.
            ri.CheckRealIP();

            if (EnableCommLog) {
                string cLogHeader = ri.Header;
                // Masks the Authorization value before the header is logged.
                string cAuthValue = GetHeaderValue("Authorization", cLogHeader);
                if (!string.IsNullOrEmpty(cAuthValue)) {
                    cLogHeader = cLogHeader.Replace(cAuthValue, "***");
                }
                LogWriteLines("  <  ", cLogHeader, 80);
            }

            // Besides returning the body, this fills ri.ResponseHeader, which is sent first.
            byte[] fullOutArray = ProcessClientRequestDirect(ri);
            string outHeader;
            outHeader = ri.ResponseHeader;

            if (EnableCommLog) {
                LogWriteLines("  >  ", outHeader, 80);
            }
            sk.Send(ASCIIEncoding.ASCII.GetBytes(outHeader));

            if (fullOutArray != null) {
                if (EnableCommLog) {
                    if (fullOutArray.Length > LogOutputLengthLimitOnResponse) {
                        // Rounds up to whole kilobytes: 1025 bytes logs as 2 kb.
                        LogWriteLine("  >  tot size: " + (fullOutArray.Length + 1023) / 1024 + " kb", 50);
                    } else {
                        LogWriteLines("  >  ", ASCIIEncoding.ASCII.GetString(fullOutArray), 90);
                    }
                }
                sk.Send(fullOutArray);
            }
        }

        /// <summary>
        /// Parses a request held in ri and produces the response body and ri.ResponseHeader without
        /// touching the socket. A caller may supply only FullRequest. The steps run in this order:
        /// locate the header, decompress a gzip body, read If-Modified-Since, split the request
        /// line and query, parse the body by content type, check the path, dispatch, then build and
        /// optionally compress.
        /// </summary>
        public virtual byte[] ProcessClientRequestDirect(TRequestInfo ri) {
            int i = 0;
            string header, cProtocol;
            string url = "";
            byte[] fullRequest = ri.FullRequest;
            int StartOfBody = ri.StartOfBody;

            // Only needed for a hand-built TRequestInfo. If no blank line exists, IndexOf returns
            // -1 and StartOfBody stays -1.
            if (StartOfBody == 0) {
                //Try to find headers... this is HTTP so headers are in text
                StartOfBody = IndexOf(fullRequest, "\r\n\r\n");

                if (StartOfBody >= 0) {
                    StartOfBody += 4;

                    if (String.IsNullOrEmpty(ri.Header)) {
                        // Here the header is decoded as UTF-8, whereas ProcessClientRequest
                        // decodes it as ASCII.
                        ri.Header = System.Text.UTF8Encoding.UTF8.GetString(fullRequest, 0, StartOfBody);
                    }
                }
                ri.StartOfBody = StartOfBody;
            }

            // The header bytes are copied first so StartOfBody remains valid in the rebuilt array.
            // The decompressed body then follows, chunk by chunk, under the MaxContentLength
            // limit.
            if (ri.GetHeaderKeyValue("Content-Encoding") == "gzip") {
                //decompress
                using (MemoryStream oMemDec = new MemoryStream()) {
                    using (MemoryStream oMem = new MemoryStream(fullRequest, StartOfBody, fullRequest.Length - StartOfBody)) {
                        using (GZipStream oGZ = new GZipStream(oMem, CompressionMode.Decompress)) {
                            oMemDec.Write(fullRequest, 0, StartOfBody);
                            byte[] gzBuff = new byte[81920];
                            int gzRead;
                            while ((gzRead = oGZ.Read(gzBuff, 0, gzBuff.Length)) > 0) {
                                if (oMemDec.Length + gzRead > this.MaxContentLength) {
                                    LogWriteLine("Maximum content length exceeded " + ri.RemoteEndPoint?.ToString(), 70);
                                    // The 413 header is stored and null is returned, so
                                    // ProcessClientRequest sends just that header.
                                    ri.ResponseHeader = "HTTP/1.1 413 Payload Too Large\r\n\r\n";
                                    return null;
                                }
                                oMemDec.Write(gzBuff, 0, gzRead);
                            }
                        }
                    }
                    fullRequest = oMemDec.ToArray();
                    ri.FullRequest = fullRequest;
                }
            }

            //decode headers parameters...
            string cIfModSince = GetHeaderValue("If-Modified-Since", ri.Header);
            if (cIfModSince != null) {
                // DateTime.Parse throws on a malformed date, which ends the request in
                // ProcessRequest's handler.
                ri.IfModifiedSince = DateTime.Parse(cIfModSince).ToLocalTime();
            }

            //Start line of the HTTP request
            i = ri.Header.IndexOf(" HTTP", 1);
            cProtocol = ri.Header.Substring(i + 1, 8);

            header = ri.Header.Substring(0, i);
            // The whole header is split on spaces, so headParts[0] is the method and headParts[1]
            // is the target. "GET /a%20b?x=1 HTTP/1.1" gives url "/a%20b?x=1".
            string[] headParts = ri.Header.Split(new char[] { ' ' });
            if (headParts.Length >= 2) {
                url = headParts[1];
            }

            // The query is split off before URL decoding, so an encoded "%3F" stays in the path.
            // Query parameters are added before any body parameters, so lookups find them first.
            i = url.IndexOf("?");
            if (i >= 0) {
                //parameters
                string cQuery = url.Substring(i + 1);
                url = url.Substring(0, i);
                LoadBodyParams(ri, cQuery);
            }

            //look for MIME content..
            string cContentType = GetHeaderValue("Content-Type", ri.Header);
            if ((cContentType != null) && cContentType.StartsWith("multipart/form-data;")) {
                //MULTI PART
                string cBoundary = "\r\n\r\n-------\r\n";
                i = cContentType.IndexOf("boundary=");
                if (i >= 0) {
                    cBoundary = "--" + cContentType.Substring(i + 9);
                }

                // The leading CRLF can match because the header's own final CRLF comes right
                // before a body that starts with the delimiter. "\r\n--XYZ\r\n" is therefore found
                // at StartOfBody - 2.
                i = IndexOf(fullRequest, "\r\n" + cBoundary + "\r\n", 0);
                while ((i >= 0) && (i < fullRequest.Length)) {
                    int t, tmpEnd;
                    TParam fp = new TParam();

                    int maxHeader = 0;
                    // maxHeader confines the name, filename and Content-Type searches to this
                    // part's header lines so they do not match inside its data.
                    tmpEnd = IndexOf(fullRequest, "\r\n\r\n", i);
                    if (tmpEnd >= 0) {
                        maxHeader = tmpEnd - i + 1;
                    }

                    // "; name=" is 7 bytes, so +8 also skips the opening quote. That quote byte (t
                    // - 1) is then used as the closing delimiter. A missing name gives t = 7 and
                    // ends the loop.
                    t = IndexOf(fullRequest, "; name=", i, maxHeader) + 8;
                    //ParName
                    if (t >= 8) {
                        tmpEnd = IndexOf(fullRequest, System.Text.UTF8Encoding.UTF8.GetString(fullRequest, t - 1, 1), t);
                        fp.name = System.Text.UTF8Encoding.UTF8.GetString(fullRequest, t, tmpEnd - t);
                    } else {
                        break;
                    }

                    // "; filename=" is 11 bytes, so +12 skips it and its opening quote, which
                    // again serves as the closing delimiter.
                    t = IndexOf(fullRequest, "; filename=", i, maxHeader) + 12;
                    //ParFileName
                    if (t >= 12) {
                        tmpEnd = IndexOf(fullRequest, System.Text.UTF8Encoding.UTF8.GetString(fullRequest, t - 1, 1), t);
                        fp.filename = System.Text.UTF8Encoding.UTF8.GetString(fullRequest, t, tmpEnd - t);
                    }

                    // "\r\nContent-Type: " is 16 bytes. The value is unquoted and runs to the next
                    // CR.
                    t = IndexOf(fullRequest, "\r\nContent-Type: ", i, maxHeader) + 16;
                    //Par_Content_Type
                    if (t >= 16) {
                        tmpEnd = IndexOf(fullRequest, "\r", t);
                        fp.content_type = System.Text.UTF8Encoding.UTF8.GetString(fullRequest, t, tmpEnd - t);
                    }

                    // tmpEnd holds the end of whichever field was parsed last, so the blank line
                    // that ends this part's headers is found after it and the data starts 4 bytes
                    // later.
                    i = IndexOf(fullRequest, "\r\n\r\n", tmpEnd);
                    t = i + 4;

                    // A part ends at the next CRLF-delimiter-CRLF or, for the last part, at
                    // CRLF-delimiter followed by "--".
                    tmpEnd = IndexOf(fullRequest, "\r\n" + cBoundary + "\r\n", t);
                    if (tmpEnd < 0) {
                        tmpEnd = IndexOf(fullRequest, "\r\n" + cBoundary + "--", t);
                    }

                    // val always holds the data decoded as UTF-8. A raw copy in bin is kept only
                    // when the part declared a Content-Type, as file uploads do.
                    fp.val = System.Text.UTF8Encoding.UTF8.GetString(fullRequest, t, tmpEnd - t);
                    if (string.IsNullOrEmpty(fp.content_type)) {
                        fp.bin = null;
                    } else {
                        fp.bin = new byte[tmpEnd - t];
                        Array.Copy(fullRequest, t, fp.bin, 0, fp.bin.Length);
                    }

                    ri.Params.Add(fp);

                    // Skips the CRLF, the delimiter and two more bytes, landing on the next part's
                    // header lines.
                    i = tmpEnd + 4 + cBoundary.Length;
                }
            } else if ((cContentType != null) && cContentType.StartsWith("application/json")) {
                //Json
                ri.JsonBody = ASCIIEncoding.UTF8.GetString(fullRequest, StartOfBody, fullRequest.Length - StartOfBody);
            } else if ((cContentType != null) && cContentType.StartsWith("application/xml")) {
                //xml
                ri.XmlBody = ASCIIEncoding.UTF8.GetString(fullRequest, StartOfBody, fullRequest.Length - StartOfBody);
            } else if ((cContentType != null) && (cContentType == "application/octet-stream")) {
                //Binary
                TParam fp = new TParam();
                // The unnamed parameter holding the whole body. GetParamValueBin(null) finds it.
                fp.content_type = cContentType;
                fp.bin = new byte[fullRequest.Length - StartOfBody];
                Array.Copy(fullRequest, StartOfBody, fp.bin, 0, fp.bin.Length);
                ri.Params.Add(fp);
            } else if ((cContentType != null) && cContentType.StartsWith("application/x-www-form-urlencoded")) {
                //In the request body
                LoadBodyParams(ri, null);
            } else {
                //May be implemented in the derived class
                ParseContentType(ri, cContentType, StartOfBody);
            }

            // Decoding happens before the check, so an encoded "/..%2Fx" becomes "/../x" and is
            // rejected. A rejected path is replaced by "/", which ProcessRequestedPage maps to
            // DefaultFile.
            url = System.Web.HttpUtility.UrlDecode(url);
            if (!IsValidUrl(url)) {
                url = "/";
            }

            ri.File = url;
            // The default status; handlers overwrite it for other outcomes.
            ri.Status = "200 OK";

            string cHeader = "";
            byte[] fullOutArray = null;

            if (headParts.Length >= 1) {
                ri.RequestMethod = headParts[0];
            }

            if (EnableCommLog) {
                this.LogWriteLine("Processing request " + ri.RequestMethod + " " + ri.File, 71);
            }

            // These five methods reach the handler; any other method gets a 400 with a small HTML
            // body.
            if (ri.RequestMethod == "GET" || ri.RequestMethod == "POST" || ri.RequestMethod == "OPTIONS" || ri.RequestMethod == "HEAD" || ri.RequestMethod == "PUT") {
                fullOutArray = ProcessRequestedPage(ri);
            } else {
                LogWriteLine("Only GET and POST methods are supported. " + header, 50);
                ri.File = "";
                ri.Status = "400 Bad Request";
                ri.Mime = "text/html";
                fullOutArray = System.Text.ASCIIEncoding.ASCII.GetBytes("<html><head><title>400 Bad Request</title></head><body><h1>Bad Request</h1><p>The request can not be handled.</p></body></html>");
            }

            // The handler's body is discarded after it runs, so these responses carry
            // Content-Length: 0.
            if (ri.RequestMethod == "OPTIONS" || ri.RequestMethod == "HEAD") {
                fullOutArray = new byte[0];
            }

            // First line of the response, for example "HTTP/1.1 200 OK".
            cHeader = cHeader + cProtocol + " " + ri.Status + "\r\n";
            cHeader = cHeader + "Server: " + this.ServerName + "\r\n";
            if (this.DisableBrowserCache) {
                cHeader += "Expires: 0\r\n";
            }

            for (int im = 0; im < ri.Cookies.Count; im++) {
                cHeader = cHeader + "Set-Cookie: " + ri.Cookies[im].ToString() + "\r\n";
            }

            if (ri.Mime != null) {
                cHeader = cHeader + "Content-Type: " + ri.Mime + "\r\n";
            }

            string cEncoding = ri.GetHeaderKeyValue("Accept-Encoding");
            // Compresses only when default headers are on, the body has at least 300 bytes,
            // Accept-Encoding mentions gzip, and the base media type is listed. This runs before
            // Content-Length is written, so the length reflects the compressed size.
            if (!ri.DisableDefaultHeader && fullOutArray != null && fullOutArray.Length >= MinSizeToCompress && cEncoding != null && cEncoding.Contains("gzip") && CompressMimeTypes.IndexOf(GetBasicContentType(ri.Mime)) >= 0) {
                //compress
                using (MemoryStream oMemCompressed = new MemoryStream()) {
                    using (GZipStream oGZ = new GZipStream(oMemCompressed, CompressionMode.Compress)) {
                        using (MemoryStream oMem = new MemoryStream(fullOutArray)) {
                            oMem.CopyTo(oGZ);
                        }
                    }
                    fullOutArray = oMemCompressed.ToArray();
                }
                cHeader += "Content-Encoding: gzip\r\n";
            }

            if (ri.AccessControlAllowOrigin != null) {
                cHeader = cHeader + "Access-Control-Allow-Origin: " + ri.AccessControlAllowOrigin + "\r\n";
            }

            // Year 1 is the default DateTime, meaning the handler set no date.
            if (ri.LastModified.Year > 1) {
                // Written in UTC with invariant culture so day and month names are English. The
                // backslash stops M in "GMT" from being read as a month specifier.
                cHeader = cHeader + "Last-Modified: " + ri.LastModified.ToUniversalTime().ToString("ddd, dd MMM yyyy HH:mm:ss G\\MT", CultureInfo.InvariantCulture) + "\r\n";
                cHeader += "Cache-Control: max-age=0\r\n";
            }

            // A null body, as in a 304 response, gets no Content-Length header.
            if (fullOutArray != null) {
                cHeader = cHeader + "Content-Length: " + fullOutArray.Length + "\r\n";
            }

            // One request per connection; the worker closes the socket after sending.
            cHeader += "Connection: Close\r\n";

            // Echoes the client's requested CORS headers back verbatim.
            string cACRH = GetHeaderValue("Access-Control-Request-Headers", ri.Header);
            if (!String.IsNullOrEmpty(cACRH)) {
                cHeader = cHeader + "Access-Control-Allow-Headers: " + cACRH + "\r\n";
            }

            // Lines the handler placed in ResponseHeader come after the defaults and must each end
            // with CRLF.
            if (!string.IsNullOrEmpty(ri.ResponseHeader)) {
                cHeader += ri.ResponseHeader;
            }

            cHeader += "\r\n";

            // With default headers disabled nothing precedes the body; the response header is an
            // empty string.
            if (!ri.DisableDefaultHeader) {
                ri.ResponseHeader = cHeader;
            } else {
                ri.ResponseHeader = "";
            }

            return fullOutArray;
        }

        /// <summary>
        /// Hook for content types the parser does not handle, and also for a missing Content-Type.
        /// The caller ignores the return value.
        /// </summary>
        protected virtual bool ParseContentType(TRequestInfo ri, string ContentType, int EndOfHeader) {
            return false;
        }

        /// <summary>
        /// Searches a byte array for an ASCII pattern by comparing each byte with the pattern's
        /// character codes. Only positions from iStartPos to iStartPos + iCount are considered, and
        /// a match must fit entirely inside that window. An empty pattern returns iStartPos.
        /// Example: the bytes of "ab\r\n\r\nc" with "\r\n\r\n" give 2.
        /// </summary>
        public static int IndexOf(byte[] buff, string cPattern, int iStartPos = 0, int iCount = -1) {
            if (String.IsNullOrEmpty(cPattern)) {
                return iStartPos;
            }

            if (buff == null) {
                return -1;
            }

            if (iCount < 0) {
                iCount = buff.Length - iStartPos;
            }

            int end = iStartPos + iCount;

            for (int iPos = iStartPos; iPos < end; iPos++) {
                //first match?
                if (buff[iPos] == cPattern[0]) {
                    int n = 1;
                    int pos = iPos + 1;
                    int match = 1;

                    // Extends the match while bytes keep agreeing and the window has room. A
                    // partial match falls through to try the next start position.
                    while ((n < cPattern.Length) && (pos < end) && (buff[pos] == cPattern[n])) {
                        pos++;
                        n++;
                        match++;
                    }

                    if (match == cPattern.Length) {
                        return iPos;
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// Case-insensitive header lookup. Requiring a newline before the name means the request
        /// line is never matched, and the name must be followed by exactly ": ". The value runs to
        /// the next CR. "\r\nContent-Length: 12\r\n" gives "12" for "content-length". Returns the
        /// first occurrence, or null when absent.
        /// </summary>
        protected static string GetHeaderValue(string cName, string cHeader) {
            int p1, p2;

            string cValue = null;
            p1 = cHeader.ToLower().IndexOf("\n" + cName.ToLower() + ": ");
            if (p1 >= 0) {
                // The skip uses the original name's length, which equals the lowercased one.
                p1 += ("\n" + cName + ": ").Length;
                p2 = cHeader.IndexOf("\r", p1);
                cValue = cHeader.Substring(p1, p2 - p1);
            }

            return cValue;
        }

        /// <summary>
        /// Default static-file handler. "/" becomes "/" + DefaultFile, and slashes become the
        /// platform separator before BaseDir is prefixed: "/css/a.css" gives "www/css/a.css" on
        /// Linux and "www\css\a.css" on Windows. An override returns the body bytes, or null for
        /// none.
        /// </summary>
        protected virtual byte[] ProcessRequestedPage(TRequestInfo ri) {
            if (ri.File == "/") {
                ri.File += DefaultFile;
            }

            string cPathName = BaseDir + ri.File.Replace('/', System.IO.Path.DirectorySeparatorChar);

            return ReturnFile(ri, cPathName);
        }

        /// <summary>
        /// Serves a file, or a 404 HTML page when it does not exist. The conditional check
        /// truncates the time difference to whole seconds. A file written 0.4 s after the
        /// If-Modified-Since time counts as unchanged and gets a 304 with no body.
        /// </summary>
        protected byte[] ReturnFile(TRequestInfo ri, string cPathName) {
            byte[] fullOutArray;

            if (!File.Exists(cPathName)) {
                ri.Status = "404 Not Found";
                this.LogWriteLine("  File not found: " + ri.File + (ri.RemoteEndPoint != null ? " requested by " + ri.RemoteEndPoint.ToString() : ""), 50);
                ri.Mime = "text/html";
                fullOutArray = System.Text.ASCIIEncoding.ASCII.GetBytes("<html><head><title>404 Not Found</title></head><body><h1>Not Found</h1><p>The requested URL was not found on this server.</p></body></html>");
            } else {
                ri.LastModified = File.GetLastWriteTime(cPathName);

                if ((int)(ri.LastModified - ri.IfModifiedSince).TotalSeconds != 0) {
                    LogWriteLine("  Sending file: " + ri.File, 70);
                    fullOutArray = File.ReadAllBytes(cPathName);
                    // A Mime the handler set beforehand takes precedence over the extension
                    // lookup.
                    if (ri.Mime == null) {
                        ri.Mime = GetMimeType(cPathName);
                    }
                } else {
                    ri.Status = "304 Not Modified";
                    fullOutArray = null;
                }
            }

            return fullOutArray;
        }

        /// <summary>
        /// Builds the status from the code, for example 307 gives "307 Temporary Redirect", and
        /// appends a Location line to ResponseHeader. Returns an empty body, so the response
        /// carries Content-Length: 0.
        /// </summary>
        protected byte[] RedirectTo(TRequestInfo ri, string cLocation, int StatusCode = 307 /*Temporary Redirect*/ ) {
            ri.Status = StatusCode.ToString("000") + " " + System.Web.HttpWorkerRequest.GetStatusDescription(StatusCode);
            ri.ResponseHeader += "Location: " + cLocation + "\r\n";
            return new byte[0];
        }

        /// <summary>
        /// Collects every value whose item starts with "name=", URL-decoded. Items "a=1" and "a=2"
        /// give ["1", "2"].
        /// </summary>
        protected string[] GetParamValueArray(string[] items, string cName) {
            List<string> values = new List<string>();

            cName = cName + "=";

            for (int i = 0; i < items.Length; i++) {
                if (items[i].StartsWith(cName)) {
                    values.Add(System.Web.HttpUtility.UrlDecode(items[i].Substring(cName.Length)));
                }
            }

            return values.ToArray();
        }

        /// <summary>
        /// Parses the query when one is given, otherwise a urlencoded body. Names stay raw while
        /// values are URL-decoded: "x=1&amp;y&amp;z=a%20b" gives x = "1", y = "", z = "a b". Empty
        /// segments from "&amp;&amp;" are dropped. With no query and a JSON content type, it loads
        /// JsonBody into parameters instead and then clears JsonBody.
        /// </summary>
        protected void LoadBodyParams(TRequestInfo ri, string query) {
            if (ri.ContentType == "application/x-www-form-urlencoded" || query != null) {
                //load application/x-www-form-urlencoded
                if (query == null) {
                    query = System.Text.ASCIIEncoding.UTF8.GetString(ri.FullRequest, ri.StartOfBody, ri.FullRequest.Length - ri.StartOfBody);
                }
                string cReqNameValPair = query;
                string[] items;

                if (cReqNameValPair.Length > 0) {
                    items = cReqNameValPair.Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries);
                } else {
                    items = new string[0];
                }

                for (int i = 0; i < items.Length; i++) {
                    int keywordIdx = items[i].IndexOf("=");
                    TParam p = new TParam();
                    if (keywordIdx < 0) {
                        p.name = items[i];
                        p.val = "";
                    } else {
                        p.name = items[i].Substring(0, keywordIdx);
                        p.val = System.Web.HttpUtility.UrlDecode(items[i].Substring(keywordIdx + 1));
                    }
                    ri.Params.Add(p);
                }
            } else if (ri.ContentType == "application/json") {
                var pars = JSerializer.LoadJsonParamsFromString<Dictionary<string, object>>(ri.JsonBody, new Dictionary<string, object>());
                ri.JsonBody = null;
                //convert Hash to params
                foreach (var par in pars) {
                    TParam p = new TParam();
                    p.name = par.Key;
                    // Each JSON value is stored through its ToString text.
                    p.val = par.Value.ToString();
                    ri.Params.Add(p);
                }
            }
        }

        /// <summary>
        /// JSON bodies are not turned into Params during parsing; a handler calls this when it
        /// wants them.
        /// </summary>
        protected void LoadJsonParams(TRequestInfo ri) {
            if (ri.ContentType == "application/json") {
                LoadBodyParams(ri, null);
            }
        }

        /// <summary>
        /// Override point for the extension-to-type mapping that ReturnFile uses.
        /// </summary>
        public virtual string GetMimeType(string cFile) {
            return GetDefaultMimeType(cFile);
        }

        /// <summary>
        /// Case-insensitive extension lookup. Unknown extensions and files with no extension map to
        /// "text/html".
        /// </summary>
        public static string GetDefaultMimeType(string cFile) {
            FileInfo fi = new FileInfo(cFile);
            switch (fi.Extension.ToLower()) {
                case ".jpg":
                case ".jpeg": return "image/jpeg";
                case ".bmp": return "image/bmp";
                case ".gif": return "image/gif";
                case ".tif":
                case ".tiff": return "image/tiff";
                case ".txt": return "text/plain";
                case ".png": return "image/png";
                case ".zip": return "application/zip";
                case ".ico": return "image/icon";
                case ".mid": return "audio/mid";
                case ".mp3": return "audio/mpeg";
                case ".avi": return "video/x-msvideo";
                case ".qt": return "video/quicktime";
                case ".swf": return "application/x-shockwave-flash";
                case ".pdf": return "application/pdf";
                case ".js": return "application/javascript";
                case ".css": return "text/css";
                case ".html":
                case ".htm": return "text/html";
                case ".json": return "application/json";
                case ".svg": return "image/svg+xml";
                case ".wasm": return "application/wasm";
                default: return "text/html";
            }
        }

        /// <summary>
        /// Drops the parameters: "text/html; charset=utf-8" gives "text/html". Null or empty gives
        /// "".
        /// </summary>
        public static string GetBasicContentType(string cMimeType) {
            if (String.IsNullOrEmpty(cMimeType)) return "";
            int i = cMimeType.IndexOf(';');
            if (i < 0) { return cMimeType; }
            return cMimeType.Substring(0, i);
        }

        /// <summary>
        /// Matches a path against a '/'-separated template, segment by segment. Literal segments
        /// must be equal (case-sensitive). {I} and {L} must parse as int or long, and {S} takes any
        /// segment. "/api/item/{I}" matches "/api/item/42" and yields [42]. A path with more
        /// segments than the template fails.
        /// </summary>
        public virtual bool MatchTemplate(string cTemplate, string cPath, out List<object> Params) {
            Params = new List<object>();
            string[] tem = cTemplate.Split(new char[] { '/' });
            string[] pat = cPath.Split(new char[] { '/' });
            for (int i = 0; i < tem.Length || i < pat.Length; i++) {
                if (i >= tem.Length) return false;
                // Only {S*} may line up with a missing path segment. "/files/{S*}" against
                // "/files" captures "", while {S+} needs at least one segment, even an empty one.
                if ((tem[i] != "{S*}") && (i >= pat.Length)) return false;
                if (tem[i] == "{I}") {
                    int iValue = 0;
                    if (!int.TryParse(pat[i], out iValue)) return false;
                    Params.Add(iValue);
                } else if (tem[i] == "{L}") {
                    long iValue = 0;
                    if (!long.TryParse(pat[i], out iValue)) return false;
                    Params.Add(iValue);
                } else if (tem[i] == "{S}") {
                    Params.Add(pat[i]);
                } else if (tem[i] == "{S*}") {
                    Params.Add(String.Join("/", pat, i, pat.Length - i));
                    // The captured remainder is joined back with "/", so "/f/{S*}" against
                    // "/f/a/b" yields "a/b".
                    i = pat.Length; //skip all other params
                } else if (tem[i] == "{S+}") {
                    Params.Add(String.Join("/", pat, i, pat.Length - i));
                    i = pat.Length; //skip all other params
                } else if (tem[i] != pat[i]) return false;
            }

            return true; //matched
        }

        //get local address
        public static IPAddress GetLocalIPv4() {
            // Connecting a UDP socket sends no packet but makes the OS choose the outgoing
            // interface, whose address becomes the local endpoint. The remote address is used only
            // as a routing target. Loopback is returned when no route exists.
            IPAddress ip = IPAddress.Loopback;
            using (Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.IP)) {
                // google dns is 8.8.8.8 we connect with the dns on 65530 to have a result even without the internet
                try {
                    socket.Connect("8.8.8.8", 65530);
                    IPEndPoint endPoint = socket.LocalEndPoint as IPEndPoint;
                    ip = endPoint.Address;
                } catch {
                    //no connection found - local ip
                }
            }
            return ip;
        }

        /// <summary>
        /// Returns null when no adapter matches.
        /// </summary>
        public static PhysicalAddress GetMACAddress(string AdapterNameOrIP) {
            NetworkInterface adapter = TWebServer.GetAdapter(AdapterNameOrIP);
            if (adapter != null) {
                return adapter.GetPhysicalAddress();
            }

            return null;
        }

        /// <summary>
        /// Matches an adapter by exact name or by the text of any of its unicast addresses,
        /// checking adapters in OS order. Null or empty input returns the first adapter. Exceptions
        /// during the search are logged and give null.
        /// </summary>
        public static NetworkInterface GetAdapter(string AdapterNameOrIP) {
            NetworkInterface[] iFaces = NetworkInterface.GetAllNetworkInterfaces();
            if ((iFaces == null) || (iFaces.Length < 1)) return null;

            if (String.IsNullOrEmpty(AdapterNameOrIP)) {
                return iFaces[0];
            }

            try {
                foreach (NetworkInterface adapter in iFaces) {
                    //check device name part
                    if (adapter.Name == AdapterNameOrIP) {
                        return adapter;
                    }

                    //search if any adapter has name
                    IPInterfaceProperties IPConfig = adapter.GetIPProperties();
                    if (IPConfig != null && IPConfig.UnicastAddresses != null) {
                        foreach (UnicastIPAddressInformation ip in IPConfig.UnicastAddresses) {
                            if (ip.Address.ToString() == AdapterNameOrIP) {
                                return adapter;
                            }
                        }
                    }
                }
            } catch (System.Exception ex) {
                TLog.Log.WriteLine("GetMACAddress: " + ex.ToString(), 50);
            }

            return null;
        }

        /// <summary>
        /// Passes ":" as the byte separator. A null address gives an empty string.
        /// </summary>
        public static string MacAddressToString(PhysicalAddress address) {
            if (address != null) {
                return Utils.ByteArrayToHex(address.GetAddressBytes(), 0, -1, ":");
            } else
                return "";
        }

        /// <summary>
        /// TRUE if a connection to the port on the loopback address succeeds.
        /// </summary>
        /// <param name="iPort">Port to check</param>
        /// <returns>True if a service accepts the connection</returns>
        public static bool IsTCPPortInUse(int iPort) {
            try {
                // Any failure, such as a refused connection, returns false. ReceiveTimeout does
                // not shorten the Connect attempt.
                System.Net.Sockets.TcpClient cTest = new System.Net.Sockets.TcpClient();
                cTest.ReceiveTimeout = 100;
                cTest.Connect(IPAddress.Loopback, iPort);
                if (cTest.Connected) {
                    cTest.Close();
                    return true;
                } else {
                    return false;
                }
            } catch (System.Exception) {
                return false;
            }
        }

        public static bool SplitHostAndPort(string cUrl, out string host, ref int port) {
            host = null;
            if (String.IsNullOrEmpty(cUrl)) { return false; }

            //remove header
            int x = cUrl.IndexOf("://");
            if (x >= 0) {
                cUrl = cUrl.Substring(x + 3);
            }

            int portPos = cUrl.IndexOf(':');
            int pathPos = cUrl.IndexOfAny(new char[] { '/', '?' });
            if (pathPos < 0) {
                pathPos = cUrl.Length;
            }

            if (portPos > pathPos) {
                // A colon after the path start belongs to the path, as in "h/a:b".
                portPos = -1; //port part is in the path URL position
            }

            if (portPos >= 0) {
                host = cUrl.Substring(0, portPos);
            } else if (pathPos >= 0) {
                host = cUrl.Substring(0, pathPos);
            }

            if (portPos >= 0) {
                if (Int32.TryParse(cUrl.Substring(portPos + 1, pathPos - portPos - 1), out port)) {
                    return true;
                } else {
                    return false; //port is wrong
                }
            }

            return true;
        }

        /// <summary>
        /// Rejects any path containing ".." anywhere, including names like "a..b", or a backslash.
        /// </summary>
        public static bool IsValidUrl(string cUrl) {
            if ((cUrl.IndexOf("..") >= 0) || (cUrl.IndexOf("\\") >= 0)) {
                return false; //hack
            }

            return true;
        }
    }
}
