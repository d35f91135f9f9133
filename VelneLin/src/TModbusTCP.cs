/*
 * Carries Modbus over TCP in two roles. As slave, a nested one-connection server takes each
 * request, strips the 6-byte TCP header, appends two zero bytes where a CRC would sit and calls
 * HandleIncomingModbusPacket. The reply comes back through ComWrite and WriteData, reusing the
 * stored transaction id and unit id. As master, Connect opens a TcpClient, ComWrite prefixes each
 * frame with a header and a rising transaction id, and ReceiveCallback feeds each received frame
 * to the same handler. The private driver reports the link as open from the socket or server state
 * of the current role.
 */
using System;
using LandeTec;
using System.Net.Sockets;

/*
  Modbus TCP as slave of a Modbus master.
  Master over TCP can connect to other Modbus servers
*/
namespace VelneLin
{
  public class TModbusTCP : TModbusEKC
  {
    /// <summary>
    /// Created along with the instance; its mb back reference stays null until StartSlave.
    /// </summary>
    protected TModbusTCPServer ModbusServer = new TModbusTCPServer();
    public int ServerPort { get { return ModbusServer.ServerPort; } set { ModbusServer.ServerPort = value; } }
    public bool PublicServer { get { return ModbusServer.PublicServer; } set { ModbusServer.PublicServer = value; } }
    /// <summary>
    /// Idle limit in seconds for a slave connection, compared against the seconds since the last
    /// received data.
    /// </summary>
    public int ServerTimeout = 300;

    public TModbusTCP() : base(null)
    {
      // The base constructor got null, so the driver is attached here; it only reports whether the
      // socket side is open.
      SetDriver(new TDummyDriver() { mb = this });
      DelayBetweenReq = 0;
    }
    
    /// <summary>
    /// Stops the server, closes the master socket and unlinks the driver's back reference so it
    /// reports closed, before the base shuts down.
    /// </summary>
    public override void Quit()
    {
      StopSlave();
      Disconnect();
      if(Driver is TDummyDriver)
        ((TDummyDriver) Driver).mb = null;
      SetDriver(null);
      base.Quit();
    }

    /// <summary>
    /// Does nothing in master mode; mb is set before listening so that accepted connections can
    /// dispatch packets.
    /// </summary>
    public void StartSlave()
    {
      if (MasterMode)
        return;
      ModbusServer.mb = this;
      ModbusServer.StartListening();
    }

    public void StopSlave()
    {
      ModbusServer.mb = null;
      ModbusServer.StopListening();
    }

    private TcpClient MasterSocket;
    /// <summary>
    /// Incremented before each master request and wraps from 65535 to 0; replies are compared
    /// against it.
    /// </summary>
    private ushort MasterTransactionID;

    /// <summary>
    /// Keeps one connection at a time, and its socket, transaction id bytes and unit id live in
    /// fields, so a reply always goes to the latest request.
    /// </summary>
    protected class TModbusTCPServer : TWebServer
    {
      public TModbusTCP mb;
      private Socket CurrentSocket;
      private byte TransactionID0, TransactionID1;
      private byte OriginalUID;

      /// <summary>
      /// This empty override discards the server's log messages, including the inactivity and
      /// send-failure lines.
      /// </summary>
      protected override void LogWriteLine(string cMsg, int DetailLevel = 50)
      {
      }

      public TModbusTCPServer()
      {
        // 502 is the registered Modbus TCP port.
        ServerPort = 502;
        MaxActiveConnectionAllowed = 1;
      }

      /// <summary>
      /// Polls every 10 ms and returns when the master closes, when idle time exceeds
      /// ServerTimeout, on ServerCloseReq or on disconnect.
      /// </summary>
      protected override void ProcessClientRequest(Socket sk)
      {
        DateTime LastTime = DateTime.Now;
        CurrentSocket = sk;
        // Receive and send both time out after one second.
        sk.ReceiveTimeout = 1000;
        sk.SendTimeout = sk.ReceiveTimeout;
        while (sk.Connected && !ServerCloseReq)
        {
          if (sk.Available == 0)
          {
            // Readable with nothing to read: the master has closed the connection.
            if (sk.Poll(0, SelectMode.SelectRead) && sk.Available == 0)
              return;
            // timeout
            if (Math.Abs((DateTime.Now - LastTime).TotalSeconds) > mb.ServerTimeout)
            {
              LogWriteLine("TModbusTCP closing connection due to inactivity (" + (DateTime.Now - LastTime).TotalSeconds + "s)",50);
              return;
            }
            System.Threading.Thread.Sleep(10);
            continue;
          }
          LastTime = DateTime.Now;
          // here data is available
          var inData = new byte[sk.Available];
          if (inData.Length == 0)
            continue;
          sk.Receive(inData);
          // Fewer than 9 bytes counts as an error packet and is dropped.
          if (inData.Length < 6 + 3) // header + unitID + FC + CRC
          {
            mb.ErrPackets++;
            continue;
          }
          // this handles a single transaction sequentially
          var data = new byte[inData.Length - 6 + 2];
          // Bytes 0 and 1 are kept for the reply, while bytes 2 and 3 are not kept and go back as
          // zero.
          TransactionID0 = inData[0];
          TransactionID1 = inData[1];
          Array.Copy(inData, 6, data, 0, data.Length - 2);
          // Kept so the reply carries the unit id the master used, since WriteData overwrites
          // data[0] with it.
          OriginalUID = data[0];
          // process Modbus packet
          mb.HandleIncomingModbusPacket(data.Length, data);
        }

      }

      /// <summary>
      /// Len includes 2 CRC bytes, which are dropped. Len 8 gives cmdLen 6 and a 12-byte frame with
      /// 0x0006 in bytes 4 and 5. This also changes the caller's data[0], and it returns false if
      /// there is no socket or Send throws.
      /// </summary>
      public bool WriteData(int Len, byte[] data)
      {
        if (CurrentSocket != null && CurrentSocket.Connected)
        {
          try
          {
            //Modbus TCP overhead
            int cmdLen = Len - 2;
            var outData = new byte[cmdLen + 6];
            outData[0] = TransactionID0;
            outData[1] = TransactionID1;
            outData[4] = (byte) (cmdLen >> 8);
            outData[5] = (byte) cmdLen;
            data[0] = OriginalUID;
            Array.Copy(data, 0, outData, 6, cmdLen);
            CurrentSocket.Send(outData);
            return true;
          }
          catch (Exception e)
          {
            LogWriteLine("TModbusTCP.WriteData " + e.ToString());
          }
        }
        return false;
      }
    }

    /// <summary>
    /// In master mode Len - 2 drops the CRC and a new transaction id is stamped. In slave mode the
    /// result of base.ComWrite is ignored and WriteData decides the return value.
    /// </summary>
    public override bool ComWrite(int Len, byte[] data)
    {
      if (MasterMode)
      {
        if (MasterSocket == null || !MasterSocket.Connected)
          return false; // not connected
        MasterTransactionID++;
        //Modbus TCP overhead
        int cmdLen = Len - 2;
        var outData = new byte[cmdLen + 6];
        outData[0] = (byte) (MasterTransactionID >> 8);
        outData[1] = (byte) MasterTransactionID;
        outData[4] = (byte) (cmdLen >> 8);
        outData[5] = (byte) cmdLen;
        Array.Copy(data, 0, outData, 6, cmdLen);
        TLog.Log.WriteLine("ModbusTCP: Start transaction "+MasterTransactionID, 80);
        MasterSocket.Client.Send(outData, outData.Length, SocketFlags.None);
        return true;
      }
      base.ComWrite(Len, data);
      return ModbusServer.WriteData(Len, data);
    }

    /// <summary>
    /// Reports open for a connected master socket in master mode or an active server in slave mode,
    /// and reports closed once mb is null.
    /// </summary>
    private class TDummyDriver : TCommDriver
    {
      public TModbusTCP mb;

      public override bool IsCommunicationOpen()
      {
        if (mb == null)
          return false;
        if (mb.MasterMode && mb.MasterSocket != null && mb.MasterSocket.Connected)
          return true;
        if (!mb.MasterMode && mb.ModbusServer.IsServerActive)
          return true;
        return false;
      }

      public override void Close()
      {
        mb = null;
        base.Close();
      }
    }

    /// <summary>
    /// Always drops any existing link first, even when not in master mode, where it then returns.
    /// Connect failures are swallowed and leave MasterSocket null.
    /// </summary>
    public void Connect(string cHostName, int iPort = 502)
    {
      Disconnect();
      if (!MasterMode)
        return;
      try
      {
        MasterSocket = new TcpClient();
        IAsyncResult result = MasterSocket.BeginConnect(cHostName, iPort, null, null);

        // Waits at most 5 s; on failure the exception is swallowed and MasterSocket is dropped, so
        // a connect that completes later can't leave a link whose replies nothing reads.
        bool success = result.AsyncWaitHandle.WaitOne(5000); //timeout 5 sec
        if (!success)
        {
          throw new Exception("Failed to connect.");
        }

        // done connecting!
        MasterSocket.EndConnect(result);

        // Handle incoming data required
        object[] argsRead = new object[3];
        // The buffer holds 1024 bytes, and the socket, buffer and offset travel to ReceiveCallback
        // in this array, which is reused for every receive.
        byte[] IOBuffer = new byte[1024];
        argsRead[0] = MasterSocket.Client;
        argsRead[1] = IOBuffer;
        argsRead[2] = 0;
        MasterSocket.Client.BeginReceive(IOBuffer, 0, IOBuffer.Length, 0, ReceiveCallback, argsRead);
      }
      catch (Exception e)
      {
        MasterSocket.Close();
        MasterSocket = null;
      }
    }

    /// <summary>
    /// Checks MasterSocket for null before reading its Client.
    /// </summary>
    public bool IsConnectedToSlave
    {
      get { return MasterMode && MasterSocket != null && MasterSocket.Client.Connected; }
    }

    /// <summary>
    /// Treats each completed receive as one whole response, because the offset is reset to 0 and
    /// nothing accumulates across reads. It stops re-arming once master mode is off, and any
    /// exception disconnects.
    /// </summary>
    private void ReceiveCallback(IAsyncResult ar)
    {
      if (!MasterMode)
        return;
      try
      {
        if (MasterSocket != null && MasterSocket.Connected)
        {
          var arr = (object[]) ar.AsyncState;
          var sock = (Socket) arr[0];
          var IOBuffer = (byte[]) arr[1];
          int offset = (int) arr[2];


          int read = sock.EndReceive(ar);
          // 0 bytes: the device hung up.
          if (read == 0)
          {
            Disconnect();
            return;
          }
          offset += read;
          // got header, now receive data                
          int cmdLen = offset >= 6 ? (IOBuffer[4] << 8 | IOBuffer[5]) : 0;
          if (offset > 0 && (offset < 6 + 2 || cmdLen < 2 || cmdLen > offset - 6)) // header + unitID + FC
          {
            ErrPackets++;
          }
          else if (offset > 0)
          {
            int transID = IOBuffer[0] << 8 | IOBuffer[1];
            // 12 bytes read with length 6 gives an 8-byte array holding 6 copied bytes and 2
            // trailing zeros.
            var data = new byte[cmdLen + 2];
            Array.Copy(IOBuffer, 6, data, 0, cmdLen);
            // A mismatched transaction is only logged, and its response is still processed.
            if (transID != MasterTransactionID)
            {
              TLog.Log.WriteLine("ModbusTCP: Response for an outdated transaction " + transID + ". Current transaction is " + MasterTransactionID, 60);
            }
            else
              TLog.Log.WriteLine("ModbusTCP: End transaction " + transID, 80);
            //Handle slave response
            HandleIncomingModbusPacket(data.Length, data);
          }
          // start new async receive
          offset = 0;
          arr[2] = offset;
          sock.BeginReceive(IOBuffer, offset, IOBuffer.Length - offset, 0, ReceiveCallback, arr);
        }
      }
      catch (Exception e)
      {
        if (MasterSocket != null)
          Disconnect();
      }
    }

    /// <summary>
    /// Closes only a connected socket, ignores errors and always clears the reference.
    /// </summary>
    public void Disconnect()
    {
      try
      {
        if (MasterSocket != null && MasterSocket.Connected)
          MasterSocket.Close();
      }
      catch
      {
      }
      MasterSocket = null;
    }

  }
}
