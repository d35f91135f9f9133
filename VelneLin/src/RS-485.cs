/*
 * Declares the serial line settings and baud rate choices as int-backed enums, numbered from zero
 * in listed order.
 */
namespace VelneLin
{
  public enum RS_485_Settings : int
  {
    Set_8_N_1,
    Set_8_E_1,
    Set_8_O_1,
    Set_8_N_2
  };

  public enum RS_485_Baudrate : int
  {
    baud_1200,
    baud_2400,
    baud_4800,
    baud_9600,
    baud_14400,
    baud_19200,
    baud_28800,
    baud_38400,
    baud_57600,
    baud_115200
  };
}
