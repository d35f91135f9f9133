/*
 * Extends Modbus handling with two file-record exchanges. In slave mode HandleIncomingModbusPacket
 * filters by unit address and answers a device-identification read and a clock write itself. Every
 * other packet goes to the base class, and after either record is handled it calls
 * SendModbusExceptionCode with the result. A clock write sets IsSM800Master and LastTimeSync, then
 * asks OnReceivedRTCEvent whether to accept the time. In master mode HandlePendingRequest sends
 * the matching alarm read for domain addresses 0x14xxxx, and HandleSlaveResponse completes the
 * request from the 23-byte reply.
 */
using System;
using LandeTec;

namespace VelneLin
{
  public class TModbusEKC : TModbus
  {
    /// <summary>
    /// Set to true when the clock-write record arrives, and nothing in this class clears it.
    /// </summary>
    public bool IsSM800Master { get; protected set; }
    /// <summary>
    /// UTC time from the latest clock write, stored before the handler decides whether to accept
    /// it.
    /// </summary>
    public DateTime LastTimeSync;
    public event ReceivedRTCEvent OnReceivedRTCEvent;
    public TModbusEKC(TCommDriver drv) : base(drv)
    {
    }

    /// <summary>
    /// Expects the unit id in data[0] and the function code in data[1], with Len counting the two
    /// trailing CRC bytes.
    /// </summary>
    protected override void HandleIncomingModbusPacket(int Len, byte[] data)
    {
      if (MasterMode)
      {
        base.HandleIncomingModbusPacket(Len, data);
        return;
      }
      // handle incoming frames on slave mode
      TCANopenMng.ReturnCodes rc = TCANopenMng.ReturnCodes.Ok;
      // Address 0 is a broadcast: only function codes 6, 16 and 21 pass, and the replies below are
      // never sent to address 0.
      if (data[0] == 0)
      {
        // accept any functioncode 6,16,21 addressed to 0
        if (data[1] != 6 && data[1] != 16 && data[1] != 21)
          return;
      }
      else
      {
        // addressed to this unit
        if (!AcceptPacketForNode(Len, data))
          return;
      }

      // Matches only the 12-byte request, which is 10 bytes plus CRC: function 20, byte count 7,
      // reference type 7, file 0x7DF, record 0, length 8.
      if (Len == 12 && data[1] == 20 &&
          data[2] == 7 && data[3] == 7 &&  //readfilerecord & refrence typ = 7                 
          (data[4] * 256 + data[5]) == 0x7DF && // file no = 0x7DF
          (data[6] * 256 + data[7]) == 0 && // record number = 0
          (data[8] * 256 + data[9]) == 8) // record length = 8
      {
        string answer = GetDeviceIdentification(data[0],1) + " EKC2/3";
        byte[] answerBA = System.Text.Encoding.UTF8.GetBytes(answer);
        rc = TCANopenMng.ReturnCodes.Ok;
        TLog.Log.WriteLine("TModbus: Answering to device info for " + data[0] + ": " + answer, 50);

        if (data[0] != 0)
        {
          // Reply is 5 header bytes, the text, one alarm byte and 2 CRC bytes. A 10-byte text
          // gives 18 bytes and byte count 13 (3 + 10).
          byte[] sendArray = new byte[8 + answerBA.Length];
          sendArray[0] = data[0];
          sendArray[1] = data[1];
          sendArray[2] = (byte) (3 + answerBA.Length); // byte count
          sendArray[3] = 0x11; // SM 800
          sendArray[4] = data[3];
          Array.Copy(answerBA, 0, sendArray, 5, answerBA.Length);
          sendArray[5 + answerBA.Length] = 0; // no active alarms
          // The CRC goes low byte first, then high byte, and the same order is used for every
          // frame built here.
          ushort crc = CRCModbus(sendArray, sendArray.Length - 2);
          sendArray[sendArray.Length - 2] = (byte) crc;
          sendArray[sendArray.Length - 1] = (byte) (crc >> 8);
          ComWrite(sendArray.Length, sendArray);
        }
      }
      else  // master writes RTC
      if (Len == 18 && data[1] == 21 &&
           data[2] == 13 && data[3] == 9 && //writefilerecord & refrence typ = 9                 
           (data[4] * 256 + data[5]) == 0xFA36 && // file no = 0xFA36
           (data[6] * 256 + data[7]) == 0 && // record number = 0
           (data[8] * 256 + data[9]) == 3) // record length = 3
      {
        // Reached for the 18-byte function-21 request with reference type 9, file 0xFA36, record
        // 0, length 3; bytes 10 to 15 carry the clock.
        IsSM800Master = true;
        // Bytes 10 to 13 give the seconds that are added to the 1970 UTC epoch below. For example,
        // 86400 gives 1970-01-02 00:00 UTC.
        UInt32 UTCtime = BitConverterBE.ToUInt32(data, 10);
        // Only a value of 1 in byte 14 means daylight saving is on, and byte 15 is passed on
        // unchanged as 0 to 255.
        int DaylightOn = data[14];
        int TimeZone = data[15];
        var rcvDT = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(UTCtime);
        LastTimeSync = rcvDT;
        bool DLsave = DaylightOn == 1;
        // With no subscriber ReceivedRTC returns false, so the time is rejected with GeneralError.
        if (ReceivedRTC(rcvDT, DLsave, TimeZone))
          rc = TCANopenMng.ReturnCodes.Ok;
        else
        {
          rc = TCANopenMng.ReturnCodes.GeneralError; // reject time because not suitable for setting
        }
        // The acknowledgement echoes the whole request with a fresh CRC, and only for an
        // addressed, accepted write.
        if (data[0] != 0 && rc == TCANopenMng.ReturnCodes.Ok)
        {
          byte[] sendArray = new byte[Len];
          Array.Copy(data, 0, sendArray, 0, sendArray.Length);
          ushort crc = CRCModbus(sendArray, sendArray.Length - 2);
          sendArray[sendArray.Length - 2] = (byte) crc;
          sendArray[sendArray.Length - 1] = (byte) (crc >> 8);
          ComWrite(sendArray.Length, sendArray);
        }
      }
      else
      {
        // The early return skips the exception-code call, which is left to the base class.
        base.HandleIncomingModbusPacket(Len, data);
        return;
      }
      // Reached after either record was handled, including broadcasts and rejected times, with rc
      // set to Ok or GeneralError.
      SendModbusExceptionCode(data, rc);
    }

    /// <summary>
    /// Takes only idle requests (Status 0) that are outgoing domain reads whose VarAddress bits 16
    /// to 23 equal 0x14. Only the low 16 bits become the file number, so 0x1407DF asks for file
    /// 0x07DF.
    /// </summary>
    protected override bool HandlePendingRequest(TCANopenMng.TCANrequest req)
    {
      if (req.Status == 0 && req.RequestType == TCANopenMng.RequestTypes.OutgoingRead && req.IsDomain && ((req.VarAddress & 0xFF0000) == 0x140000))
      {
        // read device alarms
        byte[] sendArray = new byte[12];
        sendArray[0] = (byte) req.RemoteNode;
        sendArray[1] = 0x14;
        sendArray[2] = 7; // byte count
        sendArray[3] = 7; // reference type
        sendArray[4] = (byte) (req.VarAddress>>8);
        sendArray[5] = (byte) (req.VarAddress>>0);
        sendArray[6] = 0; // record number high byte
        sendArray[7] = 0; // record number low byte
        sendArray[8] = 0; // record length high byte
        sendArray[9] = 8; // record length low byte
        ushort crc = CRCModbus(sendArray, sendArray.Length - 2);
        sendArray[sendArray.Length - 2] = (byte) crc;
        sendArray[sendArray.Length - 1] = (byte) (crc >> 8);
        req.NextDataPointer = 300;
        req.LastReqTime = DateTime.Now;
        req.CommStartTime = DateTime.Now;
        // State is updated before ComWrite, and true is returned whatever the write reports.
        req.Status = 1;
        ComWrite(sendArray.Length, sendArray);
        return true;
      }
      return base.HandlePendingRequest(req);
    }

    /// <summary>
    /// Accepts the 23-byte reply: 5 header bytes, 15 data bytes at 5 to 19, byte 20 (not copied),
    /// then the CRC. The identification reply built above with a 15-byte text has exactly this
    /// shape.
    /// </summary>
    protected override void HandleSlaveResponse(TCANopenMng.TCANrequest req, int Len, byte[] data)
    {
      if (Len == 23 && data[1] == 0x14 &&
           data[2] == 18 && data[3] == 17 && // refrence typ = 17                 
           data[4] == 7 && //byte count 7
           !req.IsIncoming && req.IsRead)
      {
        req.Data = new byte[15];
        Array.Copy(data, 5, req.Data, 0, req.Data.Length);
        req.ReturnCodeE = TCANopenMng.ReturnCodes.Ok;
        req.Status = 0x7F;
        RequestCompleted(req);
        return;
      }

      base.HandleSlaveResponse(req, Len, data);
    }

    public delegate bool ReceivedRTCEvent(DateTime Time, bool bDaylightOn, int iTimeZone);
    /// <summary>
    /// The default forwards to the event. When several handlers are attached, C# returns the last
    /// handler's result.
    /// </summary>
    protected virtual bool ReceivedRTC(DateTime Time, bool bDaylightOn, int iTimeZone)
    {
      if (OnReceivedRTCEvent != null)
        return OnReceivedRTCEvent(Time, bDaylightOn, iTimeZone);
      return false;
    }

    /// <summary>
    /// Returns the bare epoch for null or fewer than 6 bytes. Otherwise bytes 0 to 3 are seconds
    /// and byte 4 is a daylight flag; one hour is added only if DecodeDS is set and the flag is 1.
    /// Seconds 3600 with the flag set and DecodeDS gives 1970-01-01 02:00 UTC.
    /// </summary>
    public static DateTime DecodeRTCTimeFromSM(byte[] data, bool DecodeDS = false)
    {
      var TimeEKC = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
      if (data == null || data.Length < 6)
        return TimeEKC;
      UInt32 iTime = BitConverterBE.ToUInt32(data, 0);
      int iDS = data[4];
      TimeEKC = TimeEKC.AddSeconds(iTime);
      if (DecodeDS && iDS == 1)
        TimeEKC = TimeEKC.AddSeconds(3600);
      return TimeEKC;
    }

  }
}
