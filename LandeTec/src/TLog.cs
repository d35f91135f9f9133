using System;
using System.Diagnostics;

namespace LandeTec
{
   /// <summary>
   /// Shared levelled logger: 50 = errors and main events, higher levels = more detail. Lines go
   /// to the Trace listeners; logging never throws.
   /// </summary>
   public class TLog
   {
      public enum LogLevels
      {
         Debug = 80,
         SuperDebug = 90,
      }

      public static TLog Log = new TLog();

      public void WriteLine(string cMsg, int DetailLevel)
      {
         try
         {
            Trace.WriteLine(DateTime.Now.ToString("HH:mm:ss.fff") + " [" + DetailLevel + "] " + cMsg);
         }
         catch (Exception)
         {
         }
      }
   }
}
