/*
 * Bridges the base driver and a TVCanDriver so CAN traffic flows both ways: error-free frames
 * received from the virtual driver are written through the base driver, and error-free frames
 * decoded by the base are copied to the virtual driver. Outgoing writes go to each side that is
 * open. VCanConnected gates all forwarding and events.
 */
namespace VelneLin
{
    public class MyKClass_VCAN : MyKClass_ftdi
    {
        public bool VCanConnected
        {
            get => _VCanConnected;
            // Each assignment calls Open or Close, even if the value is unchanged; the field is
            // set first.
            set
            {
                _VCanConnected = value;
                if (value)
                {
                    VCanDriver.Open();
                }
                else
                {
                    VCanDriver.Close();
                }
            }
        }

        private bool _VCanConnected;

        private TVCanDriver VCanDriver = new TVCanDriver();

        public MyKClass_VCAN() : this(true) { }
        public MyKClass_VCAN(bool StartConnectedToVCAN)
        {
            // Handlers are attached before the driver is opened below.
            VCanDriver.OnReceivedCANframe += VCanDriver_OnReceivedCANframe;
            VCanDriver.OnReceivedCOMframe += VCanDriver_OnReceivedCOMframe;

            if (StartConnectedToVCAN)
            {
                VCanConnected = true;
            }
        }

        private void VCanDriver_OnReceivedCOMframe(int Port, int Len, byte[] data)
        {
            if (_VCanConnected)
            {
                Raise_OnReceivedCOMframeEvent(Port, Len, data);
            }
        }

        private void VCanDriver_OnReceivedCANframe(uint CobID, bool Extended, byte Len, byte[] Data, byte Error)
        {
            if (_VCanConnected)
            {
                if (Error == 0)
                {
                    // Calls the base method directly, not the override, so the frame is not echoed
                    // back to the virtual driver.
                    base.CanWrite(CobID, Extended, Len, Data);
                }
                Raise_OnReceivedCANframeEvent(CobID, Extended, Len, Data, Error);
            }
        }

        protected override void DecodeRecordCan(uint valCOBID, bool Extended, byte Len, byte[] data, byte Error)
        {
            if (Error == 0 && _VCanConnected)
            {
                VCanDriver.CanWrite(valCOBID, Extended, Len, data);
            }
            base.DecodeRecordCan(valCOBID, Extended, Len, data, Error);
        }

        public override bool CanWrite(uint CobID, bool Extended, int Len, byte[] Data)
        {
            // Defaults to true so a closed side does not fail the result: both closed gives true,
            // base closed and a failed virtual write gives false.
            bool handledbytheoriginaldriver = true;

            if (IsOpen())
            {
                handledbytheoriginaldriver = base.CanWrite(CobID, Extended, Len, Data);
            }

            bool handledbyvcan = true;

            if (_VCanConnected)
            {
                handledbyvcan = VCanDriver.CanWrite(CobID, Extended, Len, Data);
            }

            return handledbytheoriginaldriver & handledbyvcan;
        }

        public override bool IsCommunicationOpen()
        {
            // Reports open if either side is open.
            return VCanDriver.IsCommunicationOpen() || base.IsCommunicationOpen();
        }
    }
}
