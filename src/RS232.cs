using System;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Runtime.InteropServices;
using System.Text;

namespace Battery_Simulator
{
    /// <summary>
    /// Serial (USB/COM) client for one device, the twin of SocketClient: the same raw Modbus
    /// frames and text commands over a serial port, serialised by thisLock. A port whose modem
    /// lines cannot be set (Mono's SerialPort.Open then fails, e.g. on a pty) is opened as a
    /// plain terminal file and read with poll().
    /// </summary>
    internal class RS232
    {
        private SerialPort mPort;
        private FileStream mFile;
        private readonly byte[] response = new byte[1024];
        private readonly object thisLock = new object();
        private const int TIMEOUT_MS = 1000;

        [StructLayout(LayoutKind.Sequential)]
        private struct PollFd
        {
            public int fd;
            public short events;
            public short revents;
        }

        [DllImport("libc", SetLastError = true)]
        private static extern int poll([In, Out] PollFd[] fds, uint nfds, int timeout);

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
                mPort.ReadTimeout = TIMEOUT_MS;
                mPort.WriteTimeout = TIMEOUT_MS;
                mPort.Open();
                mPort.DiscardInBuffer();
                return true;
            }
            catch (Exception ex)
            {
                Debug.WriteLine("### RS232 ### open " + port + " exception: " + ex.Message);
                mPort = null;
            }
            try
            {
                if (Environment.OSVersion.Platform != PlatformID.Unix || !File.Exists(port))
                    return false;
                mFile = new FileStream(port, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite, 1);
                discard();
                return true;
            }
            catch (Exception ex)
            {
                Debug.WriteLine("### RS232 ### open " + port + " as file exception: " + ex.Message);
                close();
                return false;
            }
        }

        private void discard()
        {
            if (mPort != null)
                mPort.DiscardInBuffer();
            else
                while (wait_readable(0) && mFile.Read(response, 0, response.Length) > 0)
                    ;
        }

        private bool wait_readable(int timeout)
        {
            PollFd[] fds = new PollFd[] { new PollFd { fd = (int)mFile.SafeFileHandle.DangerousGetHandle(), events = 1 } };
            return poll(fds, 1, timeout) > 0;
        }

        private void write(byte[] data)
        {
            if (mPort != null)
                mPort.Write(data, 0, data.Length);
            else
            {
                mFile.Write(data, 0, data.Length);
                mFile.Flush();
            }
        }

        /// <summary>Reads what has arrived, waiting up to the timeout; throws TimeoutException.</summary>
        private int read(byte[] buffer, int offset, int count)
        {
            if (mPort != null)
                return mPort.Read(buffer, offset, count);
            if (!wait_readable(TIMEOUT_MS))
                throw new TimeoutException();
            return mFile.Read(buffer, offset, count);
        }

        public void close()
        {
            try
            {
                if (mPort != null && mPort.IsOpen)
                    mPort.Close();
                if (mFile != null)
                    mFile.Close();
            }
            catch (Exception ex)
            {
                Debug.WriteLine("### RS232 ### close exception: " + ex.Message);
            }
            mPort = null;
            mFile = null;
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
                    write(data);
                    if (!cmd.Contains("?"))
                        return "";
                    StringBuilder line = new StringBuilder();
                    while (true)
                    {
                        int n = read(response, 0, 1);
                        if (n <= 0)
                            return "";
                        line.Append((char)response[0]);
                        if (response[0] == '\n')
                            return line.ToString();
                    }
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
                    discard();
                    write(Cmp_TxData);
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
                        int recvCount = read(response, recvPointer, response.Length - recvPointer);
                        if (recvCount <= 0)
                            return null;
                        recvPointer += recvCount;
                        if (responseLen != 0 && (recvPointer >= responseLen || (recvPointer > 1 && response[GlobalVar.MB_RET_Error_code_index] > 0x10)))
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
