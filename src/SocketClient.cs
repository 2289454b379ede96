/*
 * Talks to one instrument over a single TCP socket, sending either newline-terminated text
 * commands or binary Modbus-style frames. Connect creates the socket and starts an asynchronous
 * connect. It then pumps the UI message loop until either the completion callback or a 500 ms
 * watchdog timer marks the attempt finished. The send methods and Disconnect all use the socket
 * that Connect created. Both send methods hold one lock, so a request and its reply are not
 * interleaved with another caller's. In demo mode, Connect, Disconnect and both send methods
 * return at once without network access.
 */
using System;
using System.IO;
using System.Data;
using System.Text;
using System.Diagnostics;
using System.Security.Cryptography;
using System.Net;
using System.Net.Sockets;


namespace Battery_Simulator
{
internal class SocketClient
{
    private SocketAsyncEventArgs connectArgs = new SocketAsyncEventArgs();
    /// <summary>
    /// A 1024-byte buffer shared by every Receive call; a single Receive never returns more than
    /// this.
    /// </summary>
    private byte[] response = new byte[1024];
    /// <summary>
    /// Holds the last complete Modbus reply; sendMOBUSCommand returns this field.
    /// </summary>
    private byte[] acknowledge = null;
    private string socket_ip="";
    private int socket_port = 0;

    private System.Net.IPAddress ipAddress;
    private System.Net.IPEndPoint remoteEP;
    private System.Net.Sockets.Socket mSocket;

    private object thisLock = new Object();
    private System.Timers.Timer timer_connection;
    private bool waittingConnectDone;
    private bool boolConnected;

    public bool Connect(string IP, int Port)
    {
        socket_ip = IP;
        socket_port = Port;
        bool result = true;
        if (GlobalVar.boolDemoMode) return true;

        try
        {

            ipAddress = System.Net.IPAddress.Parse(IP);
            remoteEP = new System.Net.IPEndPoint(ipAddress, Port);

            mSocket = new Socket(AddressFamily.InterNetwork,
                SocketType.Stream, ProtocolType.Tcp);

            // A Receive that waits 1000 ms without data throws, and both send methods turn that
            // into an empty or null result.
            mSocket.ReceiveTimeout = 1000;

            // Nagle's algorithm is turned off and a 1000 ms send timeout is set only when the
            // update flag is clear.
            if (!GlobalVar.update_is_open)
            {
                mSocket.NoDelay = true;
                mSocket.SendTimeout = 1000;
            }

        }
        catch
        {
            Debug.WriteLine("### Socket ### Connect setup exception! " + IP);
            result = false;
            return result;
        }


        try
        {
            waittingConnectDone = false;
            connectArgs.RemoteEndPoint = remoteEP;
            connectArgs.UserToken = mSocket;
            connectArgs.Completed += new EventHandler<SocketAsyncEventArgs>(e_Completed);
            // ConnectAsync returns false when it completes synchronously, and in that case the
            // Completed event is not raised, so the callback is called directly.
            bool pending = mSocket.ConnectAsync(connectArgs);
            if (!pending) e_Completed(mSocket, connectArgs);

            if (timer_connection != null)
            {
                timer_connection.Dispose();
                timer_connection = new System.Timers.Timer();
            }
            else
            {
                timer_connection = new System.Timers.Timer();
            }

            // The watchdog fires 500 ms after start; if the socket is still not connected by then,
            // it ends the wait as failed.
            timer_connection.Interval = 500;
            timer_connection.Elapsed += new System.Timers.ElapsedEventHandler(timer_connection_Tick);
            timer_connection.Start();

            // This busy loop pumps Windows messages, so the UI stays responsive until the callback
            // or the watchdog sets waittingConnectDone.
            while (true)
            {
                if (waittingConnectDone)
                {
                    break;
                }
                System.Windows.Forms.Application.DoEvents();
            }
            result = boolConnected;

        }
        catch
        {
            Debug.WriteLine("### Socket ### Connect exception! " + socket_ip);
            result = false;
        }


        return result;
    }

    void e_Completed(object sender, System.Net.Sockets.SocketAsyncEventArgs e)
    {
        // The connect counts as a success only when the operation finished with
        // SocketError.Success.
        boolConnected = (e.SocketError == SocketError.Success);
        waittingConnectDone = true;
    }

    private void timer_connection_Tick(object sender, EventArgs e)
    {
        if (!mSocket.Connected)
        {
            timer_connection.Stop();
            boolConnected = false;
            waittingConnectDone = true;
        }       
    }

    public void Disconnect()
    {
        if (GlobalVar.boolDemoMode) return;

        try
        {
            mSocket.Shutdown(SocketShutdown.Both);
            mSocket.Close();

        }
        catch
        {
            Debug.WriteLine("### Socket ### Disconnect() exception!" + socket_ip);
        }
    }

    /// <summary>
    /// Appends a newline and sends the command as ASCII. Only a command containing '?' then waits
    /// for a reply, and that reply is taken from one Receive call of at most 1024 bytes. Send
    /// failures, commands without '?' and receive failures or timeouts all return an empty string.
    /// </summary>
    public string sendSCPICommand(string cmd)
    {
        if (GlobalVar.boolDemoMode) return "";

        lock (thisLock)
        {
            try
            {
                cmd += "\n";
                byte[] data = Encoding.ASCII.GetBytes(cmd);
                int sentSize = mSocket.Send(data);
                System.Diagnostics.Debug.WriteLine("### Socket ### sendSCPICommand : " + cmd);
            }
            catch
            {
                Debug.WriteLine("### Socket ### sendSCPICommand : mSocket.Send exception!");
                return "";
            }

            if (cmd.Contains("?") == false)
            {
                System.Diagnostics.Debug.WriteLine("### Socket ### sendSCPICommand : no reply CMD!");
                return "";
            }

            try
            {
                int resCount = mSocket.Receive(response);
                byte[] ack = new byte[resCount];
                for (int i = 0; i < resCount; i++) ack[i] = response[i];
                return GlobalVar.ASCII8ToString(ack);
            }
            catch (Exception ex)
            {
                Debug.WriteLine("### Socket ### sendSCPICommand : mSocket.Receive exception!");
                Debug.WriteLine(ex.ToString());
                return "";
            }
        }
    }

    /// <summary>
    /// Sends a binary frame and gathers the reply in rxData across as many Receive calls as needed.
    /// The expected reply length comes from GlobalVar.get_device_ack_len. It returns null in demo
    /// mode, on a send or receive exception (including the 1 s receive timeout), or when Receive
    /// returns 0.
    /// </summary>
    public byte[] sendMOBUSCommand(byte[] Cmp_TxData)
    {
        int sendCount = 0;
        int recvPointer = 0;
        bool keepReceiving = true;
        int recvCount = 0;
        byte[] rxData = new byte[1024];

        if (GlobalVar.boolDemoMode) return null;

        lock (thisLock)
        {
            int responseLen = GlobalVar.get_device_ack_len(Cmp_TxData);
            try
            {
                sendCount = mSocket.Send(Cmp_TxData);
            }
            catch (Exception ex)
            {
                Debug.WriteLine("### Socket ### sendMOBUSCommand() TX Exception! bytesSent = {0}, " 
                    + socket_ip, sendCount); 
                Debug.WriteLine(ex.ToString());
                return null;
            }

            // update process stop command gets no reply
            if ((Cmp_TxData[0] == 0x53) && (Cmp_TxData[1] == 0x74) && (Cmp_TxData[2] == 0x6f) && (Cmp_TxData[3] == 0x70))
            {
                Debug.WriteLine("### Socket ### Update STOP CMD, ignore read!");
                return null;
            }


            while (keepReceiving)
            {
                try
                {
                    recvCount = mSocket.Receive(response);
                }
                catch (Exception ex)
                {
                    Debug.WriteLine("### Socket ### Modbus RX Exception! recvd = {0}",recvCount);
                    Debug.WriteLine(ex.ToString());
                    return null;
                }



                if (recvCount > 0)
                {
                    System.Array.Copy(response, 0, rxData, recvPointer, recvCount);
                    recvPointer += recvCount;

                    // With an expected length of 0, no reply is ever accepted as complete, so the
                    // loop ends only through a receive exception, a timeout or a zero-byte read,
                    // each of which returns null.
                    if (responseLen != 0)
                    {
                      
                        // Example: with responseLen 8, chunks of 5 and then 3 bytes bring
                        // recvPointer to 5 and then 8, and the 8-byte reply is returned. rxData
                        // starts zero-filled, so an error-code index not yet received reads as 0
                        // and does not stop the loop early.
                        if ((recvPointer == responseLen) || (rxData[GlobalVar.MB_RET_Error_code_index] > 0x10))
                        {
                            keepReceiving = false;
                            acknowledge = new byte[recvPointer];
                            System.Array.Copy(rxData, 0, acknowledge, 0, recvPointer);
                        }
                    }
                
               
                }
                else
                {
                    Debug.WriteLine("### Socket ### Modbus RX receives nothing!");
                    return null;
                }
            }
        }

        return acknowledge;
 
    }

    public bool IsSocketConnected()
    {
        // Poll waits 1000 microseconds. A socket that is readable with 0 bytes available means the
        // peer closed the connection, so the method returns true only when that is not the case
        // and Connected is still true.
        return !((mSocket.Poll(1000, SelectMode.SelectRead) && (mSocket.Available == 0)) || !mSocket.Connected);
    }
}
}
