/*
 * Drives a native DLL's virtual CAN and virtual COM functions as a TCommDriver. Open checks the
 * BIOS version, initialises the DLL and starts a background thread. The thread polls CAN and, when
 * ComPort is above 0, the COM port, raising receive events. Writes take the same lock as the
 * polling reads, so native calls never overlap. Close stops the thread and calls Done, and the
 * finalizer calls Close.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;
using LandeTec;

namespace VelneLin
{
  public class TVCanDriver : TCommDriver
  {
    /// <summary>
    /// Zero or less turns COM polling off, and the value is cast to byte for the DLL.
    /// </summary>
    public int ComPort;
    /// <summary>
    /// Works as both the loop condition of the polling thread and the state reported by
    /// IsCommunicationOpen.
    /// </summary>
    private bool m_AcqIsRunning;
    private Thread t;
    /// <summary>
    /// Serialises every native read and write between the polling thread and callers.
    /// </summary>
    private object LockWrite = new object();
    #region DLL function declarations

    [DllImport("NVMDebugDLL.dll", CallingConvention = CallingConvention.Cdecl)]
    private static extern int GetBiosVer();
    [DllImport("NVMDebugDLL.dll", CallingConvention = CallingConvention.Cdecl)]
    private static extern void Init(int callbackForUpdateAppStatus, int iSessionID, byte bCommOnly);
    [DllImport("NVMDebugDLL.dll", CallingConvention = CallingConvention.Cdecl)]
    private static extern void SetLog(int callbackForLogWrite, string LogFile, short iDetailsLevel);
    [DllImport("NVMDebugDLL.dll", CallingConvention = CallingConvention.Cdecl)]
    private static extern void Reset();
    [DllImport("NVMDebugDLL.dll", CallingConvention = CallingConvention.Cdecl)]
    private static extern void Done();
    [DllImport("NVMDebugDLL.dll", CallingConvention = CallingConvention.Cdecl)]
    private static extern int ReadFromVCAN(out UInt32 iCobID, out byte Ext, out byte Len,
      [Out] byte[] buff);
    [DllImport("NVMDebugDLL.dll", CallingConvention = CallingConvention.Cdecl)]
    private static extern int WriteToVCAN(UInt32 iCobID, byte Ext, byte Len, byte[] buff);
    [DllImport("NVMDebugDLL.dll", CallingConvention = CallingConvention.Cdecl)]
    public static extern int ReadFromVCom(byte iPort, int MaxLen, [Out] byte[] buff);
    [DllImport("NVMDebugDLL.dll", CallingConvention = CallingConvention.Cdecl)]
    public static extern int WriteToVCom(byte iPort, int Len, byte[] buff);
    [DllImport("NVMDebugDLL.dll", CallingConvention = CallingConvention.Cdecl)]
    private static extern void SetVComSpeed(byte iPort, UInt32 iBaoud, UInt32 iFlags);

    #endregion

    /// <summary>
    /// Does nothing when already running. It returns without starting if GetBiosVer is below 520 or
    /// if Init or the version call throws, for example DllNotFoundException when the DLL can't be
    /// loaded.
    /// </summary>
    public void Open()
    {
      if (m_AcqIsRunning)
        return;

      try
      {
        if (GetBiosVer() < 520)
        {
          TLog.Log.WriteLine("TVCanDriver.Open: exception NVMDbgDll.dll is obsolete", 50);
          return;
        }
        byte bCommOnly = (byte) (DisableEcho ? 0x01 : 0x03);
        Init(0, 0, bCommOnly);
      }
      catch (Exception e)
      {
        TLog.Log.WriteLine("TVCanDriver.Open: exception " + e.ToString(), 50);
        return;
      }

      // These calls are outside the try, so a failure here reaches the caller.
      SetLog(0, "", 80);
      Reset();
      t = new Thread(ThreadProc);
      t.Name = "TVCanDriver_ThreadProc";
      t.IsBackground = true;
      // Set before Start so that the loop's first check sees it.
      m_AcqIsRunning = true;
      t.Start();
    }

    /// <summary>
    /// Returns if never opened; otherwise it waits up to one second and then interrupts. Done is
    /// called even if the thread is still alive.
    /// </summary>
    public override void Close()
    {
      if (t == null)
        return;
      m_AcqIsRunning = false;
      if (t.IsAlive)
      {
        t.Join(1000);
        if (t != null && t.IsAlive)
          t.Interrupt();
      }
      t = null;
      Done();
    }

    /// <summary>
    /// Runs Close, and so Done, on the finalizer thread when the driver is not closed explicitly.
    /// </summary>
    ~TVCanDriver()
    {
      Close();
    }

    public override bool IsCommunicationOpen()
    {
      return m_AcqIsRunning;
    }

    /// <summary>
    /// Each pass reads one CAN frame and up to 1024 COM bytes, and sleeps 1 ms only when neither
    /// returned data. Exceptions are swallowed and the loop continues.
    /// </summary>
    private void ThreadProc()
    {
      while (m_AcqIsRunning)
      {
        bool boolIdle = true;
        try
        {
          uint iCobID;
          byte Ext, Len;
          // A new array on each pass means handlers that keep the reference are not overwritten by
          // the next frame.
          byte[] Data = new byte[8];
          int Result;
          lock (LockWrite)
          {
            Result = ReadFromVCAN(out iCobID, out Ext, out Len, Data);
          }
          if (Result > 0)
          {
            Raise_OnReceivedCANframeEvent(iCobID, Ext != 0, Len, Data, 0);
            boolIdle = false;
          }
          if (ComPort > 0)
          {
            int MaxLen = 1024;
            byte[] Buff = new byte[MaxLen];
            int res;
            lock (LockWrite)
            {
              res = ReadFromVCom((byte) ComPort, Buff.Length, Buff);
            }
            if (res > 0)
            {
              // The full 1024-byte buffer is passed, with res as the valid length.
              Raise_OnReceivedCOMframeEvent(ComPort, res, Buff);
              boolIdle = false;
            }
          }
        }
        catch (Exception e)
        {
        }
        if (boolIdle)
          Thread.Sleep(1);
      }
    }

    /// <summary>
    /// Returns false when not running. A non-negative native result counts as success, and the sent
    /// event is raised even when the write failed.
    /// </summary>
    public override bool CanWrite(UInt32 CobID, bool Extended, int Len, byte[] Data)
    {
      if (!m_AcqIsRunning)
        return false;

      bool success;
      lock (LockWrite)
      {
        success = WriteToVCAN(CobID, (byte) (Extended ? 1 : 0), (byte) Len, Data) >= 0;
      }
      Raise_OnSentCANframeEvent(CobID, Extended, (byte) Len, Data);
      return success;
    }

    /// <summary>
    /// Unlike CanWrite, this does not check whether the driver is running.
    /// </summary>
    public override bool ComWrite(int Port, int Len, byte[] data)
    {
      bool success;
      lock (LockWrite)
      {
        success = WriteToVCom((byte) Port, Len, data) >= 0;
      }
      Raise_OnSentCOMframeEvent(Port, Len, data);
      return success;
    }

    /// <summary>
    /// Needs BIOS version 540 or later. Baud and Flags go to the DLL unchanged, and true only means
    /// the call was made.
    /// </summary>
    public bool SetBaud(int Port, int Baud, int Flags)
    {
      if (GetBiosVer() < 540)
        return false;
      SetVComSpeed((byte) Port, (uint) Baud, (uint) Flags);
      return true;
    }
  }
}
