namespace EldaNix
{
    /// <summary>
    /// Device descriptions addressed by basic type ID instead of IOType.
    /// </summary>
    public class TMCXDevicesInfo
    {
        public class TDeviceInfo : DeviceSettings
        {
            public bool IsIOTypeSupported(IOCategoryEnum cat, int pin, int biosTypeId)
            {
                return IsIOTypeSupported(cat, pin, new IOType(biosTypeId, null, null));
            }
        }
    }
}
