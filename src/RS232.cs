using System;
using System.Diagnostics;
using System.IO.Ports;
using System.Text;

namespace Battery_Simulator
{
    /// <summary>
    /// Serial (USB/COM) client for one device, the twin of SocketClient: the same raw Modbus
    /// frames and text commands over a serial port, serialised by thisLock.
    /// </summary>
    internal class RS232
    {
        private SerialPort mPort;
        private readonly byte[] response = new byte[1024];
        private readonly object thisLock = new object();

        public RS232()
        {
        }

        /// <summary>
        /// Opens the port; false, without throwing, when it cannot be opened.
        /// </summary>
        public bool open(string port)
        {
            try
            {
                close();
                mPort = new SerialPort(port, 115200, Parity.None, 8, StopBits.One);
                mPort.Handshake = Handshake.None;
                mPort.ReadTimeout = 1000;
                mPort.WriteTimeout = 1000;
                mPort.Open();
                mPort.DiscardInBuffer();
                return true;
            }
            catch (Exception ex)
            {
                Debug.WriteLine("### RS232 ### open " + port + " exception: " + ex.Message);
                mPort = null;
                return false;
            }
        }

        public void close()
        {
            try
            {
                if (mPort != null && mPort.IsOpen)
                    mPort.Close();
            }
            catch (Exception ex)
            {
                Debug.WriteLine("### RS232 ### close exception: " + ex.Message);
            }
            mPort = null;
        }

        /// <summary>
        /// Appends a newline terminator. Only commands containing '?' read a reply line; all
        /// others, and any failure, return an empty string.
        /// </summary>
        public string RS232sendSCPICommand(string cmd)
        {
            lock (thisLock)
            {
                try
                {
                    cmd += "\n";
                    byte[] data = Encoding.ASCII.GetBytes(cmd);
                    mPort.Write(data, 0, data.Length);
                    if (!cmd.Contains("?"))
                        return "";
                    return mPort.ReadLine() + "\n";
                }
                catch (Exception ex)
                {
                    Debug.WriteLine("### RS232 ### RS232sendSCPICommand exception: " + ex.Message);
                    return "";
                }
            }
        }

        /// <summary>
        /// Sends a Modbus frame and reads the reply: as many bytes as get_device_ack_len expects,
        /// or fewer when the function byte marks an error reply. Null on failure, and for the
        /// update "Stop" frame, which gets no reply.
        /// </summary>
        public byte[] RS232sendMOBUSCommand(byte[] Cmp_TxData)
        {
            lock (thisLock)
            {
                int responseLen = GlobalVar.get_device_ack_len(Cmp_TxData);
                try
                {
                    mPort.DiscardInBuffer();
                    mPort.Write(Cmp_TxData, 0, Cmp_TxData.Length);
                }
                catch (Exception ex)
                {
                    Debug.WriteLine("### RS232 ### RS232sendMOBUSCommand TX exception: " + ex.Message);
                    return null;
                }

                if ((Cmp_TxData[0] == 0x53) && (Cmp_TxData[1] == 0x74) && (Cmp_TxData[2] == 0x6f) && (Cmp_TxData[3] == 0x70))
                    return null;

                int recvPointer = 0;
                try
                {
                    while (true)
                    {
                        int recvCount = mPort.Read(response, recvPointer, response.Length - recvPointer);
                        if (recvCount <= 0)
                            return null;
                        recvPointer += recvCount;
                        if (responseLen != 0 && (recvPointer >= responseLen || (recvPointer > 1 && response[1] > 0x10)))
                            break;
                        if (recvPointer >= response.Length)
                            break;
                    }
                }
                catch (Exception ex)
                {
                    Debug.WriteLine("### RS232 ### RS232sendMOBUSCommand RX exception: " + ex.Message);
                    return null;
                }

                byte[] acknowledge = new byte[recvPointer];
                Array.Copy(response, 0, acknowledge, 0, recvPointer);
                return acknowledge;
            }
        }
    }
}
