// Stand-in for the power supply device: the CRC-16 of the raw Modbus-RTU frames
// (init 0xFFFF, polynomial 0xA001, low byte first), as the program computes it.
namespace PowerSupplyStandIn
{
    public static class ModbusCrc
    {
        public static ushort Compute(byte[] data, int offset, int count)
        {
            ushort crc = 0xFFFF;
            for (int i = offset; i < offset + count; i++)
            {
                crc ^= data[i];
                for (int b = 0; b < 8; b++)
                {
                    if ((crc & 1) != 0)
                        crc = (ushort)((crc >> 1) ^ 0xA001);
                    else
                        crc >>= 1;
                }
            }
            return crc;
        }

        /// <summary>True when the last two bytes of the first <paramref name="length"/> bytes hold the CRC.</summary>
        public static bool Check(byte[] frame, int length)
        {
            if (length < 3) return false;
            ushort crc = Compute(frame, 0, length - 2);
            return frame[length - 2] == (byte)(crc & 0xFF) && frame[length - 1] == (byte)(crc >> 8);
        }

        /// <summary>Returns a copy of body with the CRC appended (low byte first).</summary>
        public static byte[] Append(byte[] body, int count)
        {
            byte[] frame = new byte[count + 2];
            System.Array.Copy(body, frame, count);
            ushort crc = Compute(body, 0, count);
            frame[count] = (byte)(crc & 0xFF);
            frame[count + 1] = (byte)(crc >> 8);
            return frame;
        }
    }
}
