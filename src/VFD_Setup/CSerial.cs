/*
 * CSerial wraps a SerialPort and polls with Application.DoEvents, so the form stays responsive while
 * output drains or replies arrive. It also offers send-then-check helpers that expect single reply
 * bytes. Almost every method catches its own exceptions and reports failure as 0, false or a
 * one-byte array instead of throwing.
 */
using System;
using System.Windows.Forms;
using System.IO.Ports;

namespace VFD_Setup
{
    /// <summary>
    /// CSerial class wraps SerialPort
    /// </summary>
    class CSerial
    {
        /// <summary>
        /// serialPort stays null until an Open succeeds, and most members dereference it directly,
        /// so they may only be used after a successful Open.
        /// </summary>
        public SerialPort serialPort;
        /// <summary>
        /// Port and Baud remember the last successful open so Open() and Open(0, baud) can reopen;
        /// a failed open resets them to "" and 0.
        /// </summary>
        public String Port;
        public int Baud;
        #region Serialport function & property wrap
        public int BaudRate
        {
            get { return serialPort.BaudRate; }
            // Changes the speed of the open port and also records it in Baud, so a later Open()
            // reopens at the new rate.
            set { Baud = serialPort.BaudRate = value; }
        }
        public int BytesToRead
        {
            get { return serialPort.BytesToRead; }
        }
        public bool DsrHolding
        {
            get
            {
                try
                {
                    return serialPort.DsrHolding;
                }
                catch
                {
                    return false;
                }
            }
        }
        public bool IsOpen
        {
            // The null test comes first, so IsOpen is safe to read before any Open.
            get { return serialPort != null && serialPort.IsOpen; }
        }
        /// <summary>
        /// Drops bytes already received; ReadString calls it before sending so stale bytes are not
        /// taken as the reply.
        /// </summary>
        public void ClearComPortBuff()
        {
            serialPort.DiscardInBuffer();
        }
        #endregion

        #region Normal method
        public CSerial()
        {
        }

        /// <summary>
        /// The finalizer closes the port when the object is collected; if serialPort was never
        /// created, Close catches the resulting exception and returns false.
        /// </summary>
        ~CSerial()
        {
            Close();
        }

        /// <summary>
        /// nPort 0 with a nonzero baud reopens the remembered Port at that speed; otherwise the
        /// number forms the name, so Open(3, 9600) opens "COM3".
        /// </summary>
        public bool Open(int nPort, int nBaud)
        {
            if (Port != "" && nPort == 0 && nBaud != 0)
                return Open(Port, nBaud);
            else
                return Open("COM" + nPort, nBaud);
        }
        /// <summary>
        /// A new SerialPort is created on every call. Both timeouts are set to 1000 ms after
        /// opening, so blocking Read and Write calls give up after one second. Failure to open,
        /// e.g. the port is in use, returns false.
        /// </summary>
        public bool Open(string sPort, int nBaud)
        {
            try
            {
                serialPort = new SerialPort(sPort, nBaud);
                serialPort.Open();
                serialPort.WriteTimeout = 1000;
                serialPort.ReadTimeout = 1000;
                Port = sPort;
                Baud = nBaud;
                return true;
            }
            catch
            {
                Port = "";
                Baud = 0;
                return false;
            }
        }

        public bool Open()
        {
            if (Port != "" && Baud != 0)
                return Open(Port, Baud);
            else
                return false;
        }

        public bool Close()
        {
            try
            {
                if (serialPort.IsOpen && serialPort != null)
                    serialPort.Close();
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Writes and then pumps UI messages until the driver's output buffer is empty, so the call
        /// returns only once every byte has left the buffer; event handlers may run re-entrantly
        /// during this wait. A write error is not caught here and reaches the caller.
        /// </summary>
        public bool ComPortWrite(byte[] Buff, int Offset, int BuffSize)
        {
            serialPort.Write(Buff, Offset, BuffSize);
            do
            {
                Application.DoEvents();
            } while (serialPort.BytesToWrite !=0);
            return true;
        }

        /// <summary>
        /// Writes without waiting for the output to drain; sendByte has no effect here.
        /// </summary>
        public bool Send(byte[] Data, bool sendByte = false)
        {
            serialPort.Write(Data, 0, Data.Length);
            return true;
        }

        /// <summary>
        /// Waits for pending output to drain both before and after writing, so this command is not
        /// mixed with earlier ones. With sendByte set, each byte goes out as its own Write call.
        /// Any exception, including a write timeout, gives false.
        /// </summary>
        public bool SendData(byte[] Data, bool sendByte = false)
        {
            try
            {
                while (serialPort.BytesToWrite != 0) Application.DoEvents();
                if (sendByte)
                {
                    for (int i = 0; i < Data.Length; i++)
                        serialPort.Write(Data, i, 1);
                }
                else
                    serialPort.Write(Data, 0, Data.Length);
                while (serialPort.BytesToWrite != 0) Application.DoEvents();
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Passes straight to SerialPort.Read, which blocks until at least one byte arrives or
        /// ReadTimeout (1000 ms from Open) expires; the timeout argument isn't used, and Buffsize
        /// is returned as given rather than the count Read reports.
        /// </summary>
        public int Read(ref byte[] buffer, int Buffsize, int timeout = 500)
        {
            serialPort.Read(buffer,0, Buffsize);
            return Buffsize;
        }

        /// <summary>
        /// Reads only when Buffsize bytes are already buffered or arrive within timeout ms, so the
        /// Read gets the whole count at once; otherwise it returns 0 and leaves buffer untouched.
        /// </summary>
        public int ReadData(ref byte[] buffer, int Buffsize, int timeout = 500)
        {
            try
            {
                if (serialPort.BytesToRead >= Buffsize || CheckComPortBuffSize(Buffsize, timeout))
                {
                    serialPort.Read(buffer, 0, Buffsize);
                    return Buffsize;
                }
                else
                    return 0;
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// Same wait as ReadData, but the buffer is allocated here. On timeout or error the
        /// one-byte array {0} comes back, which a caller can tell apart by length only when
        /// Buffsize is greater than 1.
        /// </summary>
        public byte[] ReadByte(int Buffsize, int TimeOut = 500)
        {
            byte[] buffer = new byte[Buffsize];
            byte[] str = { 0 };
            try
            {
                if (serialPort.BytesToRead >= Buffsize || CheckComPortBuffSize(Buffsize, TimeOut))
                {
                    serialPort.Read(buffer, 0, Buffsize);
                    return buffer;
                }
                else
                    return str;
            }
            catch
            {
                return str;
            }
        }

        /// <summary>
        /// Polls every 2 ms, pumping UI messages, until BytesToRead reaches BuffSize; the deadline
        /// is checked before each sleep, so TimeOut 500 allows about 500 ms. A closed or null port
        /// throws inside and gives false.
        /// </summary>
        public bool CheckComPortBuffSize(int BuffSize, int TimeOut)
        {
            try
            {
                DateTime TimerBase = DateTime.Now.AddMilliseconds(TimeOut);
                do
                {
                    if (DateTime.Now > TimerBase)
                        return false;

                    System.Threading.Thread.Sleep(2);
                    Application.DoEvents();
                } while (serialPort.BytesToRead < BuffSize);

                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Reads a reply of unknown length. It waits up to 500 ms for a first byte, then samples
        /// BytesToRead every 20 ms until two samples agree, the line having gone quiet. Sampling
        /// also stops after 250 rounds (about 5 s) or once limit bytes are buffered. For example,
        /// counts of 3, 10, 16, 16 stop the loop and 16 bytes are read.
        /// </summary>
        public byte[] TransferComplete(byte stop = 0, int limit = 999)
        {
            // Starting values 0 and 1 only make the loop condition true on the first pass.
            int rd_old = 0, rd = 1;
            try
            {
                if (serialPort.BytesToRead < 1)
                    CheckComPortBuffSize(1, 500);

                for (int i = 0; i < 250 && rd_old != rd && rd_old < limit; i++)
                {
                    rd_old = serialPort.BytesToRead;
                    System.Threading.Thread.Sleep(20);
                    rd = serialPort.BytesToRead;
                }

                // When limit was reached, exactly limit bytes are read and the rest stay buffered
                // for a later call.
                int count = (rd_old < limit ? serialPort.BytesToRead : limit);
                byte[] read_bf = new byte[count];
                Read(ref read_bf, read_bf.Length, 500);
                // With a nonzero stop byte, a reply whose last byte isn't stop counts as
                // incomplete. The method calls itself for the rest, with the default limit, and
                // joins the parts. The recursion ends when a part ends in stop or comes back
                // empty.
                if (stop != 0 && count > 0 && read_bf[count - 1] != stop)
                {
                    byte[] read_next_bf = TransferComplete(stop);
                    byte[] sum_bf = new byte[read_bf.Length + read_next_bf.Length];
                    Array.Copy(read_bf, 0, sum_bf, 0, read_bf.Length);
                    Array.Copy(read_next_bf, 0, sum_bf, read_bf.Length, read_next_bf.Length);
                    return sum_bf;
                }
                else
                    return read_bf;
            }
            catch
            {
                // Any exception returns the one-byte array {0} instead of the bytes read.
                byte[] read = { 0 };
                return read;
            }
        }

        /// <summary>
        /// Send-and-read for fixed-length text: clears stale input, writes VFDCmd and waits for it
        /// to drain, then needs exactly Buffsize bytes within 500 ms. Each byte becomes the char
        /// with the same code (0-255). A short reply gives an empty string.
        /// </summary>
        public String ReadString(byte[] VFDCmd, int Buffsize)
        {
            String data = "";
            ClearComPortBuff();
            ComPortWrite(VFDCmd, 0, VFDCmd.Length);
            byte[] recvbuff = new byte[Buffsize];
            if (ReadData(ref recvbuff, Buffsize, 500) == Buffsize)
            {
                for (int i = 0; i < Buffsize; i++)
                    data = data + Convert.ToChar(recvbuff[i]);
            }

            return data;
        }

        /// <summary>
        /// Sends CMD, then expects times reply bytes in a row, each equal to bReturn and each
        /// allowed up to 3 s to arrive. Any mismatch, a timeout or an exception gives false.
        /// </summary>
        public bool Check_return(byte[] CMD, byte bReturn = 0xAA, int times = 1)
        {
            // no is a value guaranteed to differ from bReturn: 0xFF when bReturn is 0, else 0.
            byte no = (byte)(bReturn == 0x00 ? 0xFF : 0x00);
            try
            {
                byte[] recv = { 0 };
                SendData(CMD);
                int len = 0;
                for (int i=0;i<times;i++)
                {
                    len = ReadData(ref recv, 1, 3000);
                    if (recv[0] != bReturn || len == 0)
                        return false;
                    // After each match the buffer is overwritten with no, so a leftover byte from
                    // the previous round can never count as the next reply.
                    recv[0] = no;
                }

                return true;
            }
            catch
            {
                return false;
            }
        }
        
        public bool Check_return2(byte[] CMD,byte bReturn=0xAA)
        {
            byte[] recv = {0};
            Send(CMD);
            Read( ref recv, 1);
            if (recv[0] != bReturn)
            {
                return false;
            }
            return true;
        }
        #endregion
    }
}
