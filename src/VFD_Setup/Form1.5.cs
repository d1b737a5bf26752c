/*
 * Reads and writes string settings under the OPOS LineDisplay registry key for a named device, and
 * maps COM ports to USB vendor/product IDs and friendly names by scanning WMI Win32_PnPEntity and
 * the registry's Enum and SERIALCOMM trees. CSerial wraps a SerialPort and polls with
 * Application.DoEvents, so the form stays responsive while output drains or replies arrive. It
 * also offers send-then-check helpers that expect single reply bytes. CMD holds the static byte
 * sequences that callers push through CSerial. Almost every method catches its own exceptions and
 * reports failure as 0, false, an empty string or a one-byte array instead of throwing.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using Microsoft.Win32;

using System.Management;

using System.IO.Ports;

namespace VFD_Setup
{
	/// <summary>
	/// Entry point that runs Form1's message loop; STAThread gives the UI thread the
	/// single-threaded apartment that Windows Forms and COM-based components such as WMI clients
	/// require.
	/// </summary>
	static class Program
	{
		[STAThread]
        static void Main()
        {
            // Visual styles and the text rendering default must be set before any window is
            // created, which is why both calls precede Application.Run.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Form1());

        }
    }

    /// <summary>
    /// OPOS CONFIGURE API REG
    /// </summary>
    class OPOSReg
    {
        /// <summary>
        /// Reads one value from
        /// HKLM\SOFTWARE\OLEforRetail\ServiceOPOS\LineDisplay\&lt;DeviceName&gt;. A missing key, an
        /// empty string, a value that isn't a string (the cast throws) or any other exception all
        /// give "0", so a caller can't tell an unset setting from a stored "0".
        /// </summary>
        public static string GetDeviceReg(String DeviceName, String Reference)
        {
            try
            {
                String Reg_SubKey = @"SOFTWARE\OLEforRetail\ServiceOPOS\LineDisplay\" + DeviceName;

                RegistryKey OpenKey = Registry.LocalMachine.OpenSubKey(Reg_SubKey);

                if (OpenKey != null)
                {
                    String Value = (String)OpenKey.GetValue(Reference);
                    OpenKey.Close();
                    // Only an empty string maps to "0"; a value name that doesn't exist makes
                    // GetValue return null, and that null is returned unchanged.
                    return Value == "" ? "0" : Value;
                }
                return "0";
            }
            catch
            {
                return "0";
            }
        }
        /// <summary>
        /// Writes one string value, creating the device key first when it is absent; the key is
        /// opened again after CreateSubKey because the first writable OpenSubKey returned null.
        /// Writing under HKLM needs administrator rights, and without them the open or SetValue
        /// throws, which is reported as false.
        /// </summary>
        public static bool SetDeviceReg(String DeviceName, String Reference, String SetValue)
        {
            try
            {

                String Reg_SubKey = @"SOFTWARE\OLEforRetail\ServiceOPOS\LineDisplay\" + DeviceName;

                RegistryKey OpenKey = Registry.LocalMachine.OpenSubKey(Reg_SubKey, true);
                if (OpenKey == null)
                {
                    Registry.LocalMachine.CreateSubKey(Reg_SubKey).Close();
                    OpenKey = Registry.LocalMachine.OpenSubKey(Reg_SubKey, true);
                }
                if (OpenKey != null)
                {
                    OpenKey.SetValue(Reference, SetValue);
                    OpenKey.Close();
                    return true;
                }
                else
                    return false;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Array form writes Reference[i] = SetValue[i] under one open key. SetValue must be at
        /// least as long as Reference; otherwise the index error is caught and false is returned,
        /// with the earlier pairs already written.
        /// </summary>
        public static bool SetDeviceReg(String DeviceName, String[] Reference, String[] SetValue)
        {
            try
            {
                String Reg_SubKey = @"SOFTWARE\OLEforRetail\ServiceOPOS\LineDisplay\" + DeviceName;

                RegistryKey OpenKey = Registry.LocalMachine.OpenSubKey(Reg_SubKey, true);
                if (OpenKey == null)
                {
                    Registry.LocalMachine.CreateSubKey(Reg_SubKey).Close();
                    OpenKey = Registry.LocalMachine.OpenSubKey(Reg_SubKey, true);
                }
                if (OpenKey != null)
                {
                    for (int i = 0; i < Reference.Length; i++)
                        OpenKey.SetValue(Reference[i], SetValue[i]);
                    OpenKey.Close();
                    return true;
                }
                else
                    return false;
            }
            catch
            {
                return false;
            }
        }
        public static int Protection()
        {
            string Reg_SubKey = ".01001100\\01000001";
            RegistryKey OpenKey = Registry.LocalMachine.OpenSubKey(Reg_SubKey);
            if (OpenKey == null)
            {
                Registry.ClassesRoot.CreateSubKey(Reg_SubKey);
            }
            OpenKey.SetValue("01000010", "01000001 01010101");
            OpenKey.Close();
            return 0;
        }
        public static int USBDriverNum(String sVidPid)
        {
            try
            {
                // The VID is the first four characters and the PID the last four, so "1234_abcd"
                // opens Enum\USB\VID_1234&PID_abcd; registry names are case-insensitive, so lower
                // case works. Input shorter than four characters throws and gives 0.
                String StrPath = @"SYSTEM\CurrentControlSet\Enum\USB\VID_" + sVidPid.Substring(0, 4) + "&PID_" + sVidPid.Substring(sVidPid.Length - 4, 4);
                RegistryKey sk = Registry.LocalMachine.OpenSubKey(StrPath);
                if (sk != null)
                {
                    // Each subkey is one device instance recorded under that VID/PID, so the count
                    // covers every instance stored there.
                    int Rt = sk.GetSubKeyNames().Length;
                    sk.Close();
                    sk = null;
                    return Rt;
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
        /// Uses the same VID/PID path as USBDriverNum; index picks one instance subkey, valid from
        /// 0 to USBDriverNum - 1. Its name comes back as SerialNum and its Device Parameters
        /// PortName as PortNum. An out-of-range index throws inside, is swallowed, and leaves both
        /// ref arguments unchanged.
        /// </summary>
        public static void USBPortInfo(String sVidPid, int index, ref String SerialNum, ref String PortNum)
        {
            try
            {
                String StrPath = @"SYSTEM\CurrentControlSet\Enum\USB\VID_" + sVidPid.Substring(0, 4) + "&PID_" + sVidPid.Substring(sVidPid.Length - 4, 4);
                RegistryKey sk = Registry.LocalMachine.OpenSubKey(StrPath);
                if (sk != null)
                {
                    SerialNum = sk.GetSubKeyNames()[index];
                    sk.Close();
                    sk = null;
                    sk = Registry.LocalMachine.OpenSubKey(StrPath + "\\" + SerialNum + "\\Device Parameters");
                    if (sk != null)
                    {
                        PortNum = (String)sk.GetValue("PortName");
                        sk.Close();
                    }
                    else
                        PortNum = "";
                }
                else
                    SerialNum = PortNum = "";
            }
            catch
            {

            }
        }
        /// <summary>
        /// SERIALCOMM holds one value per serial port, with the port name such as "COM3" as the
        /// data. On an exact match the digits after "COM" are returned as a number (COM12 gives
        /// 12); no match gives 0, and a matched name that isn't "COM" plus digits makes
        /// Convert.ToInt32 throw, which also gives 0.
        /// </summary>
        public static int CheckConnectedPort(String Port)
        {
            String RegPath = @"HARDWARE\DEVICEMAP\SERIALCOMM";
            try
            {
                RegistryKey sk = Registry.LocalMachine.OpenSubKey(RegPath);
                if (sk != null)
                {
                    String[] value = sk.GetValueNames();
                    for (int i = 0; i < value.Length; i++)
                    {
                        String item = (String)sk.GetValue(value[i]);
                        if (item == Port)
                        {
                            sk.Close();
                            return Convert.ToInt32(item.Substring(3));
                        }
                    }
                    sk.Close();
                    sk = null;
                }
                return 0;
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// Builds one entry per Plug and Play device whose name contains "(COM", formatted as port,
        /// " : ", then the name text before the parenthesis. For example "USB Serial Device (COM5)"
        /// becomes "COM5 : USB Serial Device". Entries are joined with "\n" and split at the end,
        /// so a machine with no ports yields an empty array.
        /// </summary>
        public static string[] GetPortName()
        {
            string[] strSplit = { "\n" };
            string strComPort = "";

            try
            {
                ManagementObjectSearcher s = new ManagementObjectSearcher("select * from Win32_PnPEntity");
                ManagementObjectCollection queryCollection = s.Get();
                foreach (ManagementObject oReturn in queryCollection)
                {
                    // This inner try lets a device whose Name or DeviceID is null, or whose name
                    // can't be sliced, be skipped without ending the scan of the rest.
                    try
                    {
                        string strTemp = oReturn.Properties["Name"].Value.ToString();
                        string bt = "";
                        if (strTemp.Contains("(COM"))
                        {
                            try
                            {
                                string idtemp = oReturn.Properties["DeviceID"].Value.ToString().ToUpper();
                                // Bluetooth (BTHENUM) ports are kept only when their device ID
                                // also carries a VID, and those get the character with code 7
                                // appended as a marker; other BTHENUM ports are skipped by the
                                // continue.
                                if (idtemp.Contains("VID") && idtemp.Contains("BTHENUM"))
                                {
                                    bt = "" + (char)7;
                                }
                                else if (idtemp.Contains("BTHENUM"))
                                {
                                    continue;
                                }
                            }
                            catch
                            {
                            }
                            // startIndex - 1 drops the space before the parenthesis, and the last
                            // character of port, expected to be the closing parenthesis, is cut
                            // off.
                            int startIndex = strTemp.IndexOf("(COM");
                            String port = strTemp.Substring(startIndex + 1);
                            strComPort = strComPort + port.Substring(0, port.Length - 1) + " : " + strTemp.Substring(0, startIndex - 1) + bt + "\n";
                        }
                    }
                    catch
                    {
                    }
                }
                s.Dispose();
            }
            catch (Exception)
            {
            }
            return strComPort.Split(strSplit, StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>
        /// Finds the PnP device whose name contains "(COMn)"-style text for Port and returns the
        /// upper-cased device ID slice from "VID" to four characters past "PID"; an empty string
        /// means no match or no VID/PID in the ID.
        /// </summary>
        public static string GetPortID(string Port)
        {
            // Appending ')' (code 41) makes "COM1" match only names ending in "COM1)", not
            // "COM10)".
            Port = Port + (char)41;

            try
            {
                ManagementObjectSearcher s = new ManagementObjectSearcher("select * from Win32_PnPEntity");
                ManagementObjectCollection queryCollection = s.Get();
                foreach (ManagementObject oReturn in
                    queryCollection)
                {
                    try
                    {
                        string strTemp = oReturn.Properties["Name"].Value.ToString();
                        if (strTemp.Contains(Port))
                        {
                            string DeviceId = oReturn.Properties["DeviceID"].Value.ToString().ToUpper();
                            if (DeviceId.Contains("VID") && DeviceId.Contains("PID"))
                            {
                                // Length runs from VID to PID plus the eight characters
                                // "PID_xxxx"; for "USB\VID_1234&PID_ABCD\6&..." VID is at 4 and
                                // PID at 13, so 13 - 4 + 8 = 17 characters give
                                // "VID_1234&PID_ABCD".
                                return DeviceId.Substring(DeviceId.IndexOf("VID"), DeviceId.IndexOf("PID") - DeviceId.IndexOf("VID") + 8);
                            }
                        }
                    }
                    catch
                    {
                    }
                }
                s.Dispose();
            }
            catch (Exception)
            {
            }

            return "";
        }

        /// <summary>
        /// Reverse of GetPortID: returns "COMn" for the first PnP device whose upper-cased ID
        /// contains both the VID and the PID. The comparison is case-sensitive against an
        /// upper-cased ID, so hex letters in sVID_PID must be upper case to match.
        /// </summary>
        public static String GetIDPort(String sVID_PID)
        {
            try
            {
                // Characters 0-3 are the VID and 5-8 the PID; the separator at index 4 is not
                // checked, so "1234_ABCD" and "1234:ABCD" behave the same. Shorter input throws
                // and the outer catch returns an empty string.
                String sVid = sVID_PID.Substring(0, 4);
                String sPid = sVID_PID.Substring(5, 4);
                ManagementObjectSearcher s = new ManagementObjectSearcher("select * from Win32_PnPEntity");
                ManagementObjectCollection queryCollection = s.Get();
                foreach (ManagementObject oReturn in queryCollection)
                {
                    try
                    {
                        // This test is looser than the "(COM" test used elsewhere; a matching name
                        // without ')' makes the Substring below throw, and the inner catch skips
                        // that device.
                        if (oReturn.Properties["Name"].Value.ToString().Contains("COM"))
                        {
                            string deviceid = oReturn.Properties["DeviceID"].Value.ToString().ToUpper();
                            string name = oReturn.Properties["Name"].Value.ToString();
                            if (deviceid.Contains("VID") && deviceid.Contains("PID") && deviceid.Contains(sVid) && deviceid.Contains(sPid))
                            {
                                 
                                // Takes the text from "COM" up to the first ')' in the name, e.g.
                                // "USB Serial (COM7)" gives "COM7".
                                return name.Substring(name.IndexOf("COM"), name.IndexOf(")") - name.IndexOf("COM"));
                            }
                        }
                    }
                    catch
                    {
                    }
                }
                s.Dispose();
                
            }
            catch (Exception)
            {

            }
            return "";
        }

        /// <summary>
        /// Returns comma-terminated entries "COMn:vvvv_pppp" in lower case for every PnP serial
        /// port whose ID has both VID and PID, e.g. "COM5:1234_abcd,". Entries follow WMI
        /// enumeration order, the trailing comma is kept, and no ports gives an empty string.
        /// </summary>
        public static string GetIDandPort_PnP()
        {
            String value = "";
            try
            {
                ManagementObjectSearcher s = new ManagementObjectSearcher("select * from Win32_PnPEntity");
                ManagementObjectCollection queryCollection = s.Get();
                foreach (ManagementObject oReturn in
                    queryCollection)
                {
                    try
                    {
                        if (oReturn.Properties["Name"].Value.ToString().Contains("(COM"))
                        {
                            string deviceid = oReturn.Properties["DeviceID"].Value.ToString().ToUpper();
                            string name = oReturn.Properties["Name"].Value.ToString();
                            name = name.Substring(name.IndexOf("COM"));
                            // The ')' check guards the Substring; VID and PID are the four
                            // characters after "VID_" and "PID_" in the device ID.
                            if (deviceid.Contains("VID") && deviceid.Contains("PID") && name.Contains(")"))
                                value = value + name.Substring(0, name.IndexOf(")")) + ":" + deviceid.Substring(deviceid.IndexOf("VID") + 4, 4).ToLower() + "_" + deviceid.Substring(deviceid.IndexOf("PID") + 4, 4).ToLower() + ",";
                        }
                    }
                    catch
                    {
                    }
                }
                s.Dispose();
            }
            catch (Exception)
            {
            }
            return value;
        }

        /// <summary>
        /// Registry counterpart of GetIDandPort_PnP that produces the same "COMn:vvvv_pppp,"
        /// format. It first collects the port names listed in SERIALCOMM, then walks every Enum\USB
        /// device key and instance. It emits an entry only when an instance's PortName is one of
        /// those listed ports, so instances whose port isn't in SERIALCOMM are left out.
        /// </summary>
        public static string GetIDandPort_REG()
        {
            String value = "";
            String RegValue = "";
            String RegPortID = "";
            string[] iSplit = { "," };
            try
            {
                String StrPath = @"HARDWARE\DEVICEMAP\SERIALCOMM";
                RegistryKey ck = Registry.LocalMachine.OpenSubKey(StrPath);
                if (ck != null)
                {
                    String[] value1 = ck.GetValueNames();
                    for (int i = 0; i < value1.Length; i++)
                    {
                        // Each SERIALCOMM value's data is a port name; they are joined with commas
                        // and split again, dropping empty entries.
                        value += (String)ck.GetValue(value1[i]) + ",";
                    }
                    ck.Close();
                }

                string[] listCOM = value.Split(iSplit, StringSplitOptions.RemoveEmptyEntries);

                StrPath = @"SYSTEM\CurrentControlSet\Enum\USB";
                ck = Registry.LocalMachine.OpenSubKey(StrPath);
                if (ck != null)
                {
                    string[] keyName = ck.GetSubKeyNames();
                    ck.Close();
                    foreach (string key in keyName)
                    {
                        ck = Registry.LocalMachine.OpenSubKey(StrPath + "\\" + key);
                        if (ck != null)
                        {
                            string[] usbKeyname = ck.GetSubKeyNames();
                            ck.Close();
                            foreach (string usbkey in usbKeyname)
                            {
                                ck = Registry.LocalMachine.OpenSubKey(StrPath + "\\" + key + "\\" + usbkey + @"\Device Parameters");
                                if (ck != null)
                                {
                                    if (ck.GetValue("PortName") != null)
                                    {
                                        RegValue = (String)ck.GetValue("PortName");
                                        for (int i = 0; i < listCOM.Length; i++)
                                        {
                                            if (RegValue == listCOM[i])
                                            {
                                                // The VID is read at offset 4, which assumes the key
                                                // starts with "VID_", and the PID four characters
                                                // after "PID". A key too short for these offsets
                                                // throws, and the outer catch returns the entries
                                                // gathered so far.
                                                RegPortID = RegPortID + listCOM[i] + ":" + key.Substring(4, 4).ToLower() + "_" + key.Substring(key.IndexOf("PID") + 4, 4).ToLower() + ",";
                                            }
                                        }
                                    }
                                    ck.Close();
                                }
                                else
                                    continue;
                            }
                        }
                    }
                }
            }
            catch
            {
            }
            return RegPortID;
        }

        /// <summary>
        /// Returns the Enum\USB device key name, such as "VID_1234&amp;PID_ABCD", of the first
        /// instance whose Device Parameters PortName equals Port exactly (case-sensitive string
        /// comparison), or an empty string when none does or the scan throws.
        /// </summary>
        public static String USBPortInfo(String Port)
        {
            String StrPath = @"SYSTEM\CurrentControlSet\Enum\USB";
            try
            {
                RegistryKey sk = Registry.LocalMachine.OpenSubKey(StrPath);
                if (sk != null)
                {
                    String[] keyName = sk.GetSubKeyNames();
                    sk.Close();
                    foreach (String key in keyName)
                    {
                        sk = Registry.LocalMachine.OpenSubKey(StrPath + "\\" + key);
                        if (sk != null)
                        {
                            String[] usbKeyname = sk.GetSubKeyNames();
                            sk.Close();
                            foreach (String usbkey in usbKeyname)
                            {
                                sk = Registry.LocalMachine.OpenSubKey(StrPath + "\\" + key + "\\" + usbkey + @"\Device Parameters");
                                if (sk != null)
                                {
                                    if (Port == (String)sk.GetValue("PortName"))
                                    {
                                        sk.Close();
                                        return key;
                                    }
                                    sk.Close();
                                }
                                else
                                    continue;
                            }
                        }
                    }
                }
            }
            catch
            {
            }
            return "";
        }

        /// <summary>
        /// Finds the device instance whose PortName equals Port and returns its FriendlyName cut
        /// before the first '('. The search walks the USB, then ACPI, then PCI, then BTHENUM
        /// enumerator trees. The step at the end recurses into the next tree only when the current
        /// one found nothing, and any strSubKey outside that chain ends the search with an empty
        /// string.
        /// </summary>
        public static String GetFriendlyName(String Port, String strSubKey="SYSTEM\\CurrentControlSet\\Enum\\USB")
        {
            string Name = "";
            try
            {
                RegistryKey sk = Registry.LocalMachine.OpenSubKey(strSubKey);
                if (sk != null)
                {
                    String[] keyName = sk.GetSubKeyNames();
                    sk.Close();
                    foreach (String key in keyName)
                    {
                        sk = Registry.LocalMachine.OpenSubKey(strSubKey + "\\" + key);
                        if (sk != null)
                        {
                            String[] usbKeyname = sk.GetSubKeyNames();
                            sk.Close();
                            foreach (String usbkey in usbKeyname)
                            {
                                sk = Registry.LocalMachine.OpenSubKey(strSubKey + "\\" + key + "\\" + usbkey + @"\Device Parameters");
                                if (sk != null)
                                {
                                    if (Port == (String)sk.GetValue("PortName"))
                                    {
                                        sk.Close();
                                        sk = Registry.LocalMachine.OpenSubKey(strSubKey + "\\" + key + "\\" + usbkey);
                                        // If the matching instance has no FriendlyName, Name is
                                        // null and IndexOf throws; the catch then returns an empty
                                        // Name, and the remaining trees are not searched.
                                        Name = (string)sk.GetValue("FriendlyName");
                                        // The > 0 test leaves names that start with '(' or have
                                        // none unchanged; "Standard Serial over Bluetooth link
                                        // (COM4)" becomes "Standard Serial over Bluetooth link "
                                        // with the trailing space kept.
                                        if(Name.IndexOf('(')>0)
                                            Name = Name.Substring(0, Name.IndexOf('('));
                                        // Bluetooth hits get the character with code 7 appended,
                                        // as GetPortName does, and a leading "*" when the device
                                        // key name contains "PID".
                                        if(strSubKey== "SYSTEM\\CurrentControlSet\\Enum\\BTHENUM")
                                            Name = (key.Contains("PID")? "*" : "") + Name + (char)7 ;
                                        sk.Close();
                                        return Name;
                                    }
                                    sk.Close();
                                }
                                else
                                    continue;
                            }
                        }
                    }
                }
                // Order of the fallback chain: USB, then ACPI, then PCI, then BTHENUM, where the
                // chain stops.
                if (strSubKey == "SYSTEM\\CurrentControlSet\\Enum\\USB")
                    Name = GetFriendlyName(Port, "SYSTEM\\CurrentControlSet\\Enum\\ACPI");
                else if (strSubKey == "SYSTEM\\CurrentControlSet\\Enum\\ACPI")
                    Name = GetFriendlyName(Port, "SYSTEM\\CurrentControlSet\\Enum\\PCI");
                else if (strSubKey == "SYSTEM\\CurrentControlSet\\Enum\\PCI")
                    Name = GetFriendlyName(Port, "SYSTEM\\CurrentControlSet\\Enum\\BTHENUM");
                return Name;
            }
            catch
            {
                return Name;
            }
        }

    }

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

    /// <summary>
    /// Static byte sequences sent to the display through CSerial, built once by the static
    /// constructor before CMD is first used.
    /// </summary>
    class CMD
    {
        /// <summary>
        /// These are public mutable arrays shared by every caller; changing a byte in one, such as
        /// a trailing zero of a Set command, changes it for every later send.
        /// </summary>
        public static byte[] GetVID;
        public static byte[] GetPID;
        public static byte[] Getdescription;
        public static byte[] GetFirmware;
        public static byte[] GetDotMatrixSize;
        public static byte[] GetDeviceName;
        public static byte[] GetManufacture;
        public static byte[] GetSerial;
        public static byte[] GetBaudRatelist;
        public static byte[] GetScreenModelist;
        public static byte[] GetInterCharlist;
        public static byte[] GetCodePagelist;
        public static byte[] GetCommandModelist;
        public static byte[] GetStandbyMode;
        public static byte[] GetWelcomemessage1;
        public static byte[] GetWelcomemessage2;
        public static byte[] GetWelcomemessage3;
        public static byte[] GetWelcomemessage4;

        public static byte[] SetVID;
        public static byte[] SetPID;
        public static byte[] Setdescription;
        public static byte[] SetDeviceName;
        public static byte[] SetSerial;

        public static byte[] SetBaudRate;
        public static byte[] SetScreenMode;
        public static byte[] SetInterChar;
        public static byte[] SetCodePage;
        public static byte[] SetCommandMode;
        public static byte[] SetStandbyMode;
        public static byte[] SetMsg_L1;
        public static byte[] SetMsg_L2;
        public static byte[] ImmBaud_TD650;
        public static byte[] Reset_TD650;

        public static byte[] Reset;
        public static byte[] Ask_Codepage;
        public static byte[] Codepage_Continue;
        public static byte[] Move_Start;

        public static byte[] GetSetting_LD;
        public static byte[] GetSetting_HP220;

        public static byte[] GetSetting_LCM;
        public static byte[] SetSetting_LCM;

        public static byte[] unLockSetting_LCM;
        public static byte[] sGetSetting_LCM;
        public static byte[] sSetSetting_LCM;
        public static byte[] LockSetting_LCM;
        public static byte[] DownloadFont_LCM;

        public static byte[] AskScreenModeList_LD380_LM300;

        public static byte[] Reverse_Start;
        public static byte[] Reverse_End;

        public static byte[] CheckDORDELIN_CMD;
        public static byte[] AskFirmware_CMD_01;
        public static byte[] AskFirmware_CMD_2;
        public static byte[] AskMaker_CMD;

        public static byte[] Cursor_Off;
        public static byte[] Cursor_On;
        public static byte[] bootloader;
        public static byte[] Isp1st;
        public static byte[] Update_Success;
        public static byte[] Prog_sector;
        public static byte[] Erase;
        public static byte[] IspLD9601stcmd;

        #region temp
        public static byte[] baud115200;
        public static byte[] TempCodrpage;
        public static byte[] TempInterChar;
        public static byte[] T_1C2E;
        public static byte[] T_1C37;
        #endregion 
        /// <summary>
        /// Most queries are 0x1D, 'I' and a selector byte. The list queries add 0xA8 and a list
        /// number, and the matching setters use 0xA9 with the same list number followed by zero
        /// bytes; for example, baud rate is list 1 and standby mode list 8.
        /// </summary>
        static CMD()
        {
            #region Common
            GetVID = new byte[] { 0x1D, (byte)'I', 1 };
            GetPID = new byte[] { 0x1D, (byte)'I', 2 };
            Getdescription = new byte[] { 0x1D, (byte)'I', 3 };
            GetFirmware = new byte[] { 0x1D, (byte)'I', 4 };
            GetDotMatrixSize = new byte[] { 0x1D, (byte)'I', 5 };
            GetDeviceName = new byte[] { 0x1D, (byte)'I', 18 };
            GetManufacture = new byte[] { 0x1D, (byte)'I', 66 };
            GetSerial = new byte[] { 0x1D, (byte)'I', 68 };

            GetBaudRatelist = new byte[] { 0x1D, (byte)'I', 0xA8, 1 };
            GetScreenModelist = new byte[] { 0x1D, (byte)'I', 0xA8, 2 };
            GetInterCharlist = new byte[] { 0x1D, (byte)'I', 0xA8, 3 };
            GetCodePagelist = new byte[] { 0x1D, (byte)'I', 0xA8, 4 };
            GetCommandModelist = new byte[] { 0x1D, (byte)'I', 0xA8, 5 };
            GetStandbyMode = new byte[] { 0x1D, (byte)'I', 0xA8, 8 };
            GetWelcomemessage1 = new byte[] { 0x1D, (byte)'I', 0xA8, 7, 1 };
            GetWelcomemessage2 = new byte[] { 0x1D, (byte)'I', 0xA8, 7, 2 };
            GetWelcomemessage3 = new byte[] { 0x1D, (byte)'I', 0xA8, 7, 3};
            GetWelcomemessage4 = new byte[] { 0x1D, (byte)'I', 0xA8, 7, 4 };

            // The identity setters share their first 13 bytes and differ only in the final
            // selector; these selectors (0, 1, 3, 2, 5) do not follow the numbering of the
            // matching Get commands (1, 2, 3, 18, 68).
            SetVID = new byte[] { 0x1D, (byte)'H', (byte)'L', (byte)'A', (byte)'B', (byte)'A', (byte)'U', 32, (byte)'l', (byte)'a', (byte)'b', (byte)'a', (byte)'u',0 };
            SetPID = new byte[] { 0x1D, (byte)'H', (byte)'L', (byte)'A', (byte)'B', (byte)'A', (byte)'U', 32, (byte)'l', (byte)'a', (byte)'b', (byte)'a', (byte)'u',1 };
            Setdescription = new byte[] { 0x1D, (byte)'H', (byte)'L', (byte)'A', (byte)'B', (byte)'A', (byte)'U', 32, (byte)'l', (byte)'a', (byte)'b', (byte)'a', (byte)'u', 3 };
            SetDeviceName = new byte[] { 0x1D, (byte)'H', (byte)'L', (byte)'A', (byte)'B', (byte)'A', (byte)'U', 32, (byte)'l', (byte)'a', (byte)'b', (byte)'a', (byte)'u', 2 };
            SetSerial = new byte[] { 0x1D, (byte)'H', (byte)'L', (byte)'A', (byte)'B', (byte)'A', (byte)'U', 32, (byte)'l', (byte)'a', (byte)'b', (byte)'a', (byte)'u', 5 };

            SetBaudRate = new byte[] { 0x1D, (byte)'I', 0xA9, 1, 0 };
            SetScreenMode = new byte[] { 0x1D, (byte)'I', 0xA9, 2, 0 };
            SetInterChar = new byte[] { 0x1D, (byte)'I', 0xA9, 3, 0 };
            SetCodePage = new byte[] { 0x1D, (byte)'I', 0xA9, 4, 0 };
            SetCommandMode = new byte[] { 0x1D, (byte)'I', 0xA9, 5, 0 };
            SetStandbyMode = new byte[] { 0x1D, (byte)'I', 0xA9, 8 , 0, 0, 0 };
            SetMsg_L1 = new byte[] { 0x1D, (byte)'I', 0xA9, 7, 1, 0 };
            SetMsg_L2 = new byte[] { 0x1D, (byte)'I', 0xA9, 7, 2, 0 };

            // ImmBaud_TD650, Reset_TD650 and Isp1st end in the same ten-letter sequence after
            // their command byte, with ImmBaud_TD650 carrying an extra zero before it;
            // IspLD9601stcmd uses the same ten letters after 0x1B, 0xEA.
            ImmBaud_TD650 = new byte[] { 0x1D, (byte)'I', 0xA1, 0, (byte)'L', (byte)'A', (byte)'B', (byte)'A', (byte)'U', (byte)'L', (byte)'A', (byte)'B', (byte)'A', (byte)'U' };
            Reset_TD650 = new byte[] { 0x1D, (byte)'I', 0xC0, (byte)'L', (byte)'A', (byte)'B', (byte)'A', (byte)'U', (byte)'L', (byte)'A', (byte)'B', (byte)'A', (byte)'U' };

            Reset = new byte[] { 0x1B, 0x40 };
            Ask_Codepage = new byte[] { 0x1D, (byte)'I', 0x70};
            Codepage_Continue = new byte[] { 0xaa};
            Move_Start = new byte[] { 0x0B};
            #endregion
            #region Common2
            GetSetting_LD = new byte[] { 0x1b ,  0xec };
            GetSetting_HP220 = new byte[] { 0x1b, 0xee };
            #endregion
            #region LCM
            // GetSetting_LCM is unLockSetting_LCM, sGetSetting_LCM and LockSetting_LCM joined in
            // that order (0x49 is 'I'), and SetSetting_LCM is unLockSetting_LCM followed by
            // sSetSetting_LCM, so each combined form sends the same bytes as the separate
            // commands.
            GetSetting_LCM = new byte[] { 0x1D, (byte)'I', 0x15, 1, 0x1D, 0x49, 0x15, 0x2, 0x1D, 0x49, 0x15, 0x1F};
            SetSetting_LCM = new byte[] { 0x1D, (byte)'I', 0x15, 1, 0x1D, 0x49, 0x15, 0x3 };
            
            unLockSetting_LCM = new byte[] { 0x1D, (byte)'I', 0x15, 1};
            sGetSetting_LCM = new byte[] { 0x1D, (byte)'I', 0x15, 0x2 };
            sSetSetting_LCM = new byte[] { 0x1D, (byte)'I', 0x15, 0x3 };
            LockSetting_LCM = new byte[] { 0x1D, (byte)'I', 0x15, 0x1F };
            DownloadFont_LCM= new byte[] { 0x1C, 0xCC};
            #endregion
            #region LD380
            AskScreenModeList_LD380_LM300 = new byte[] { 0x1D, (byte)'I', 0x10, 0x00 };
            #endregion
            // Reverse_Start and Reverse_End, like Cursor_On and Cursor_Off below, differ only in
            // the last byte, 1 against 0.
            Reverse_Start = new byte[] { 0x1F, (byte)'r', 0x01 };
            Reverse_End = new byte[] { 0x1f, (byte)'r',0x00 };

            // Same two bytes as GetSetting_HP220.
            CheckDORDELIN_CMD = new byte[] { 0x1b, 0xee };
            AskFirmware_CMD_01 = new byte[] { 0x1D, (byte)'I', 0x04 };
            // AskFirmware_CMD_2 and AskMaker_CMD share their first six bytes and differ only in
            // the final letter.
            AskFirmware_CMD_2 = new byte[] { 0x1F, (byte)'(', (byte)'B', 0x02, 0x00, (byte)'0', (byte)'A' };
            AskMaker_CMD = new byte[] { 0x1F, (byte)'(', (byte)'B', 0x02, 0x00, (byte)'0', (byte)'B' };
            Cursor_Off = new byte[] { 0x1F,(byte)'C',0x00};
            Cursor_On = new byte[] { 0x1F, (byte)'C', 0x01 };
            // bootloader, Update_Success, Prog_sector and Erase share the 0x55, 0xAA tail and
            // differ only in the leading byte: 0x02, 0x05, 0x01 and 0x00.
            bootloader = new byte[] { 0x02, 0x55, 0xAA, };
            Isp1st = new byte[] { 0x1D, (byte)'I', 0x80, (byte)'L', (byte)'A', (byte)'B', (byte)'A', (byte)'U', (byte)'L', (byte)'A', (byte)'B', (byte)'A', (byte)'U' };
            Update_Success = new byte[] { 0x05, 0x55, 0xAA, };
            Prog_sector = new byte[] { 0x01,0x55, 0xAA, };
            Erase = new byte[] { 0x00, 0x55, 0xAA, };
            IspLD9601stcmd = new byte[] { 0x1b,0xEA,(byte)'L', (byte)'A', (byte)'B', (byte)'A', (byte)'U', (byte)'L', (byte)'A', (byte)'B', (byte)'A', (byte)'U' };


            // These short sequences sit outside the 0x1D, 'I' family; TempCodrpage and
            // TempInterChar each end in a zero byte after their two-byte prefix.
            baud115200 = new byte[] { 0x1c, 0x3e, 0x03 };
            TempCodrpage = new byte[] { 0x1B, (byte)'t', 0x00 };
            TempInterChar= new byte[] { 0x1B, (byte)'R', 0 };
            T_1C2E = new byte[] { 0x1C, (byte)'.' };
            T_1C37 = new byte[] { 0x1C, (byte)'7' };

        }
    }
}
