using LandeTec;

namespace VelneLin
{
  /// <summary>
  /// Leading colon and trailing CRLF for ASCII coding
  /// </summary>
  public class TModbusASCII : TModbusEKC
  {
    public TModbusASCII(TCommDriver drv) : base(drv)
    {
    }

    /// <summary>
    /// ASCII frames have an odd length: ':' plus pairs of hex digits plus CR LF.
    /// </summary>
    public override void ReceivedCOMframe(int Port, int Len, byte[] data)
    {
      if (Len < 5 || (Len & 1) == 0)
      {
        ErrPackets++;
        return;
      }

      if (data[0] != (byte) ':')
      {
        ErrPackets++;
        return;
      }

      if (data[Len - 2] != '\r' || data[Len - 1] != '\n')
      {
        ErrPackets++;
        return;
      }

      // convert to binary and test LRC
      byte lrc = 0;
      // Each pair of hex digits gives one byte; two extra slots hold the RTU CRC added below. E.g.
      // Len 11 gives 3 data bytes plus 2.
      byte[] newData = new byte[(Len - 4)/2 + 2];
      // The last decoded byte is the LRC; a pair that is not hex leaves a zero in its slot.
      for (int i = 0; i < newData.Length - 1; i++)
      {
        byte b;
        if (
          byte.TryParse(((char) data[1 + i*2]).ToString() + ((char) data[2 + i*2]).ToString(),
            System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out b))
        {
          newData[i] = b;
          lrc += b;
        }
      }
      // Data bytes plus LRC sum to 0 mod 256 in a valid frame.
      if (lrc != 0)
      {
        ErrPackets++;
        return;
      }
      // create Modbus CRC
      data = newData;
      Len = data.Length;
      // The LRC slot is overwritten by the CRC so the RTU base code sees a normal frame.
      ushort crc = CRCModbus(data, data.Length - 2);
      data[Len - 2] = (byte) crc;
      data[Len - 1] = (byte) (crc >> 8);
      // process Modbus packet
      base.ReceivedCOMframe(Port, Len, data);
    }

    //send converted and validated ASCII encoded frame
    public override bool ComWrite(int Len, byte[] data)
    {
      //calculate LRC
      byte lrc = 0;
      for (int i = 0; i < Len - 2; i++)
        lrc += data[i];
      // Two's complement, so adding all data bytes and the LRC gives 0.
      lrc = (byte) -lrc;
      data[Len - 2] = lrc;
      // Two CRC bytes become one LRC byte, so the frame shrinks by one.
      Len--; // remove Modbus CRC, CRC is calculated internally
      //ASCII conversion
      string cFrame = ":";
      for (int i = 0; i < Len; i++)
        cFrame += data[i].ToString("X2");
      cFrame += "\r\n";
      Len = cFrame.Length;
      data = new byte[Len];
      for (int i = 0; i < cFrame.Length; i++)
        data[i] = (byte) cFrame[i];
          
      return base.ComWrite(Len, data);
    }
  }
}
