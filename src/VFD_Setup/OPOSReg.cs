/*
 * Reads and writes string settings under the OPOS LineDisplay registry key for a named device, and
 * maps COM ports to USB vendor/product IDs and friendly names by scanning WMI Win32_PnPEntity and
 * the registry's Enum and SERIALCOMM trees. Almost every method catches its own exceptions and
 * reports failure as 0, false or an empty string instead of throwing.
 */
using System;
using Microsoft.Win32;
using System.Management;

namespace VFD_Setup
{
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
            // Appending ')' makes "COM1" match only names ending in "COM1)", not "COM10)".
            Port = Port + ')';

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
}
