/*
 * Base driver that gives CAN and serial (COM) access through virtual methods whose defaults report
 * failure or no data, plus helpers that pass frames on to subscribers. A derived driver overrides
 * CanWrite, ComWrite, ComRead, Close and IsCommunicationOpen, and calls the Raise_ helpers after
 * sending or receiving. Each CAN frame, in either direction, goes first to OnLogCANframe and then
 * to the event for its direction.
 */
using FTD2XX_NET;
using System;
using System.IO.Ports;
using System.Timers;

namespace VelneLin
{
    public class TCommDriver
    {
        public bool MasterMode = false;

        /* events */
        //Received CAN Frame
        public delegate void ReceivedCANframeEventHandler(UInt32 CobID, bool Extended, byte Len, byte[] Data, byte Error);

        public event ReceivedCANframeEventHandler OnReceivedCANframe;

        //Sent CAN Frame
        public event ReceivedCANframeEventHandler OnSentCANframe;

        //LOG CAN Frame
        public event ReceivedCANframeEventHandler OnLogCANframe;

        // CAN
        public virtual bool CanWrite(UInt32 CobID, bool Extended, int Len, byte[] Data)
        {
            // Returning false means a driver that does not override this reports every write as
            // failed.
            return false;
        }

        public virtual void Close()
        {
        }

        protected void Raise_OnSentCANframeEvent(UInt32 CobID, bool Extended, byte Len, byte[] Data)
        {
            //Frame is visible on the Bus because we are the sender !
            if (OnLogCANframe != null)
            {
                // Sent frames are logged with error code 0, since the sender supplies no error
                // value.
                OnLogCANframe(CobID, Extended, Len, Data, 0);
            }
            if (OnSentCANframe != null)
            {
                OnSentCANframe(CobID, Extended, Len, Data, 0);
            }
        }

        public void Raise_OnReceivedCANframeEvent(UInt32 CobID, bool Extended, byte Len, byte[] Data, byte Error)
        {
            //Frame is visible on the Bus because you received it !
            if (OnLogCANframe != null)
            {
                // The received Error byte is passed unchanged to both the log and receive
                // subscribers.
                OnLogCANframe(CobID, Extended, Len, Data, Error);
            }
            if (OnReceivedCANframe != null)
            {
                OnReceivedCANframe(CobID, Extended, Len, Data, Error);
            }
        }

        public virtual bool IsCommunicationOpen()
        {
            // A driver without an override is always reported as closed.
            return false;
        }

        //Received COM Frame
        public delegate void ReceivedCOMframeEventHandler(int Port, int Len, byte[] data);
        public event ReceivedCOMframeEventHandler OnReceivedCOMframe;

        //Sent COM Frame
        public event ReceivedCOMframeEventHandler OnSentCOMframe;

        // Com
        public virtual bool ComWrite(int Port, int Len, byte[] data)
        {
            return false;
        }
        public virtual byte[] ComRead()
        {
            // An empty array instead of null lets callers check Length without a null test.
            return new byte[0]; ;
        }

        /// <summary>
        /// COM frames have no log event, unlike CAN frames, so only OnSentCOMframe subscribers see
        /// them.
        /// </summary>
        protected void Raise_OnSentCOMframeEvent(int Port, int Len, byte[] data)
        {
            if (OnSentCOMframe != null)
            {
                OnSentCOMframe(Port, Len, data);
            }
        }

        public void Raise_OnReceivedCOMframeEvent(int Port, int Len, byte[] data)
        {
            if (OnReceivedCOMframe != null)
            {
                OnReceivedCOMframe(Port, Len, data);
            }
        }
        public bool DisableEcho = true;
    }

}
