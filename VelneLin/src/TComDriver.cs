/*
 * Declares the delegate signatures for handlers of received CAN and serial frames, variable reads
 * that carry an error byte, and connection or device status changes.
 */
using System;

namespace VelneLin
{
  public delegate void DllEventHandlerCANframeReceived(uint CobID, bool Extended, byte Len, byte[] data, byte Error);
  public delegate void DllEventHandlerCOMframeReceived(byte[] data, byte Error);
  public delegate void DllEventHandlerReadVar(byte NodeID, UInt16 Index, byte SubIndex, UInt32 VarValue, bool Type,
    byte Error);
  public delegate void DllEventHandlerMyKStatusChanged(bool Connected);
  public delegate void DllEventHandlerDeviceStatusChanged();
}
