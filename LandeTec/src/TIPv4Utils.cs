using System;
using System.Net;

namespace LandeTec {
    /// <summary>
    /// Manage IPv4 address
    /// </summary>
    public class TIPv4Utils {
        /// <summary>
        /// Get prefix len from a netmask
        /// </summary>
        /// <param name="NetMask"></param>
        /// <returns></returns>
        public static int GetIPv4PrefixLen( IPAddress NetMask ) {
            // Only IPv4 masks are handled; any other address family is rejected before the bytes
            // are read as a 32-bit value.
            if( NetMask.AddressFamily != System.Net.Sockets.AddressFamily.InterNetwork ) {
                throw new Exception( "IPAddress family not supported" );
            } else {
                byte[]  data = NetMask.GetAddressBytes();
                UInt32   m;

                // Si estás usando una máquina con BigEndian, tu problema!
                Array.Reverse( data ); // Dejamos el formato Little Endian
                m = BitConverter.ToUInt32( data, 0 );

                // Scans from the low bit upward; the first set bit gives the length. For
                // 0xFFFFFF00 eight zero bits are shifted out, so 24 is returned.
                for( int i = 32; i > 0; --i ) {
                    if( ( m & 1 ) != 0 ) {
                        return i;
                    }
                    m >>= 1;
                }
            }
            return 0;
        }
        /// <summary>
        /// Get network from an ip address and a netmask
        /// </summary>
        /// <param name="Address"></param>
        /// <param name="NetworkMask"></param>
        /// <returns></returns>
        public static IPAddress GetIPv4Network( IPAddress Address, IPAddress NetworkMask ) {
            if(
                Address.AddressFamily != System.Net.Sockets.AddressFamily.InterNetwork ||
                NetworkMask.AddressFamily != System.Net.Sockets.AddressFamily.InterNetwork
            ) {
                throw new Exception( "IPAddress family not supported" );
            }

            return new IPAddress( BitConverter.ToUInt32( Address.GetAddressBytes(), 0 ) & BitConverter.ToUInt32( NetworkMask.GetAddressBytes(), 0 ) );
        }
        /// <summary>
        /// Get network from an ip address and a netmask lenght
        /// </summary>
        /// <param name="Address"></param>
        /// <param name="iPrefixLen"></param>
        /// <returns></returns>
        public static IPAddress GetIPv4Network( IPAddress Address, int iPrefixLen ) {
            return GetIPv4Network( Address, GetIPv4NetMask( iPrefixLen ) );
        }
        /// <summary>
        /// Get netmask from a netmask lenght
        /// </summary>
        /// <param name="iPrefixLen"></param>
        /// <returns></returns>
        public static IPAddress GetIPv4NetMask( int iPrefixLen ) {
            // Handled apart because a 32-bit shift by 32 uses only the low five bits, so
            // 0xFFFFFFFF >> 32 leaves the value unchanged and the complement would yield 0.0.0.0.
            if( iPrefixLen == 32 ) {
                return new IPAddress( 0xFFFFFFFFL );
            } else {
                // For length 24, 0xFFFFFFFF >> 24 is 0xFF and its complement 0xFFFFFF00; the bytes
                // come out low first and must be reversed before use.
                byte[] data = BitConverter.GetBytes( ~( 0xFFFFFFFF >> iPrefixLen ) );
                Array.Reverse( data ); // Dejamos el formato Little Endian
                return new IPAddress( BitConverter.ToUInt32( data, 0 ) );
            }
        }
    }
}
