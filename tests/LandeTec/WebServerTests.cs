/*
 * Tests an embedded web server end to end over loopback sockets: raw HTTP requests go in and the
 * full response text comes back. A subclass routes three paths to its own handlers before falling
 * back to files under a temporary folder. xUnit builds a new instance per test, so each test gets
 * its own server, port and folder.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using LandeTec;
using Xunit;

namespace LandeTecTests
{
   /// <summary>
   /// Loopback helpers for the network tests: a free port, and one HTTP exchange read until the
   /// server closes (bounded by a 10 s timeout).
   /// </summary>
   static class Loopback
   {
      public static int FreePort()
      {
         // Port 0 lets the system pick a free port, which is read back and released for the server
         // to bind.
         TcpListener l = new TcpListener(IPAddress.Loopback, 0);
         l.Start();
         int iPort = ((IPEndPoint)l.LocalEndpoint).Port;
         l.Stop();
         return iPort;
      }

      public static TcpClient Connect(int iPort)
      {
         // Retries for up to 51 attempts, 100 ms apart, since the server's listener may not be
         // accepting yet.
         for (int i = 0; ; i++)
         {
            try
            {
               TcpClient c = new TcpClient();
               c.Connect(IPAddress.Loopback, iPort);
               c.ReceiveTimeout = 10000;
               return c;
            }
            catch (SocketException)
            {
               if (i >= 50) throw;
               Thread.Sleep(100);
            }
         }
      }

      public static string Http(int iPort, string cRequest)
      {
         using (TcpClient c = Connect(iPort))
         {
            NetworkStream ns = c.GetStream();
            byte[] req = Encoding.UTF8.GetBytes(cRequest);
            ns.Write(req, 0, req.Length);
            MemoryStream ms = new MemoryStream();
            ns.CopyTo(ms);
            return Encoding.UTF8.GetString(ms.ToArray());
         }
      }

      public static bool WaitFor(Func<bool> Condition, int iTimeout = 5000)
      {
         DateTime End = DateTime.UtcNow.AddMilliseconds(iTimeout);
         // Polls every 10 ms; the last call decides, so a condition that turns true at the
         // deadline still passes.
         while (!Condition() && DateTime.UtcNow < End)
            Thread.Sleep(10);
         return Condition();
      }
   }

   public class WebServerTests : IDisposable
   {
      class TTestServer : TWebServer
      {
         public TWebSessionManager<TWebSession> Sessions = new TWebSessionManager<TWebSession>();

         /// <summary>
         /// Handles /login, /echo and /session itself and hands every other path to the base class,
         /// which serves files.
         /// </summary>
         protected override byte[] ProcessRequestedPage(TRequestInfo ri)
         {
            if (ri.File == "/login")
            {
               string cUser, cPwd;
               // Without Basic credentials, or with a wrong password, the reply is a 401 with an
               // empty body.
               if (!ri.GetAuthorization(out cUser, out cPwd) || cPwd != "secret")
               {
                  ri.Status = "401 Unauthorized";
                  return new byte[0];
               }
               // On success the user name goes into a cookie and the client is sent on with a 301.
               ri.SetCookie("user", cUser);
               return RedirectTo(ri, "/index.html", 301);
            }
            if (ri.File == "/echo")
               return Encoding.UTF8.GetBytes(ri.RequestMethod + " a=" + ri.GetParamValue("a", "") + " b=" + ri.GetParamValue("b", "") + " user=" + ri.GetCookieValue("user"));
            if (ri.File == "/session")
               return Encoding.UTF8.GetBytes("session " + Sessions.GetSession(ri).SessionID);
            return base.ProcessRequestedPage(ri);
         }
      }

      TTestServer Server = new TTestServer();
      string BaseDir = Path.Combine(Path.GetTempPath(), "wstest_" + Guid.NewGuid().ToString("N"));

      public WebServerTests()
      {
         Directory.CreateDirectory(BaseDir);
         File.WriteAllText(Path.Combine(BaseDir, "index.html"), "<p>hello</p>");
         Server.BaseDir = BaseDir;
         Server.PublicServer = false;
         Server.ServerPort = Loopback.FreePort();
         Server.StartListening();
      }

      public void Dispose()
      {
         Server.StopListening();
         Directory.Delete(BaseDir, true);
      }

      [Fact]
      public void ServesFilesFromBaseDir()
      {
         // GET / is answered with index.html; the body follows the blank line that ends the
         // headers.
         string cResp = Loopback.Http(Server.ServerPort, "GET / HTTP/1.1\r\nHost: x\r\n\r\n");
         Assert.StartsWith("HTTP/1.1 200 OK\r\n", cResp);
         Assert.Contains("Content-Type: text/html\r\n", cResp);
         Assert.EndsWith("\r\n\r\n<p>hello</p>", cResp);

         Assert.StartsWith("HTTP/1.1 404 Not Found", Loopback.Http(Server.ServerPort, "GET /none.html HTTP/1.1\r\n\r\n"));
      }

      static string Basic(string cUserPwd)
      {
         return "Authorization: Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(cUserPwd)) + "\r\n";
      }

      [Fact]
      public void HandlerGetsParamsCookiesAuthAndRedirects()
      {
         // %20 decodes to a space; no cookie was sent, so user is empty.
         Assert.EndsWith("GET a=1 2 b=x user=", Loopback.Http(Server.ServerPort, "GET /echo?a=1%202&b=x HTTP/1.1\r\n\r\n"));
         string cBody = "a=p&b=q%26r";
         // %26 decodes to '&' only after the body is split on '&', so b is "q&r"; cBody.Length
         // equals its byte count because the body is ASCII.
         Assert.EndsWith("POST a=p b=q&r user=bob", Loopback.Http(Server.ServerPort, "POST /echo HTTP/1.1\r\nCookie: user=bob\r\nContent-Type: application/x-www-form-urlencoded\r\nContent-Length: " + cBody.Length + "\r\n\r\n" + cBody));

         Assert.StartsWith("HTTP/1.1 401", Loopback.Http(Server.ServerPort, "GET /login HTTP/1.1\r\n" + Basic("bob:wrong") + "\r\n"));
         string cResp = Loopback.Http(Server.ServerPort, "GET /login HTTP/1.1\r\n" + Basic("bob:secret") + "\r\n");
         Assert.StartsWith("HTTP/1.1 301 Moved Permanently\r\n", cResp);
         Assert.Contains("\r\nLocation: /index.html\r\n", cResp);
         Assert.Contains("\r\nSet-Cookie: user=bob; path=/\r\n", cResp);
      }

      [Fact]
      public void SessionFollowsItsCookie()
      {
         string cFirst = Loopback.Http(Server.ServerPort, "GET /session HTTP/1.1\r\n\r\n");
         // The ID is the text after the last space, at the end of the body "session <id>".
         string cId = cFirst.Substring(cFirst.LastIndexOf(' ') + 1);
         Assert.Contains("Set-Cookie: WS_session_id=" + cId + "; HttpOnly; path=/", cFirst);
         Assert.EndsWith("session " + cId, Loopback.Http(Server.ServerPort, "GET /session HTTP/1.1\r\nCookie: WS_session_id=" + cId + "\r\n\r\n"));
         // An ID the manager never issued gets a different session.
         Assert.DoesNotContain("session " + cId, Loopback.Http(Server.ServerPort, "GET /session HTTP/1.1\r\nCookie: WS_session_id=5\r\n\r\n"));
      }

      [Fact]
      public void RedirectorRelaysToTheServer()
      {
         TRedirectorWebServer Relay = new TRedirectorWebServer() { PublicServer = false, ServerPort = Loopback.FreePort(), RedirectedHost = "127.0.0.1", RedirectedPort = Server.ServerPort };
         Relay.StartListening();
         try
         {
            // The relay forwards the request to Server and passes its file back.
            Assert.EndsWith("\r\n\r\n<p>hello</p>", Loopback.Http(Relay.ServerPort, "GET /index.html HTTP/1.1\r\n\r\n"));
         }
         finally
         {
            Relay.StopListening();
         }
      }
   }
}
