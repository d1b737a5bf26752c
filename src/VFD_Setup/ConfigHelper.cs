/*
 * Converts between device reply bytes, text and numbers, maps display model names, code pages and
 * property indexes to labels, and drives firmware upload and device identification over a serial
 * link. ToInt and ReadByte2Str are the shared parsers: the serial routines turn each reply into
 * text with ReadByte2Str and into numbers with ToInt. The lookup methods are switch tables that
 * return an empty string, 0 or the number's own text for unknown input. Each Update method runs a
 * connect stage, an erase stage and a block-write stage, and reports progress through its ref
 * argument (-2, then -1, then a percentage). Each Update method also closes the port in a finally
 * block. CKBaud_Firmware probes baud rates and fills a six-slot settings array, and the contents
 * of that array decide the family code it returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using System.Text;
namespace VFD_Setup
{
    /// <summary>
    /// Static so that ToInt, ToByteArray, ReadByte2Str and Text2Unicode can be called as extension
    /// methods on string and byte[]. It has no fields, so its methods can be called in any order.
    /// </summary>
    static class ConfigHelper
    {
        /**********************************************/
        /*             return Integer                 */
        /* ToInt(".21-25")           return 2125      */
        /* ToInt("23.123\n")         return 23123     */
        /* ToInt("23 12fdf4"         return 23124     */
        /* ToInt("FA1.2&63-23@132x") return 126323132 */
        /**********************************************/
        static public int ToInt(this string T)
        {
            // Digits are appended in reading order and every other character is skipped, including
            // '-' and '.'. So "-5" gives 5, and an empty string or one without digits gives 0.
            int iTemp = 0;

            for (int i = 0; i < T.Length; i++)
            {
                if (Char.IsNumber(T[i]))
                    iTemp = iTemp * 10 + (T[i] - '0');
            }

            return iTemp;


        }

        /******************************************/
        /*             return Integer             */
        /******************************************/
        static public int ToInt(byte[] T)
        {
            // Decodes the bytes as ASCII first. Bytes above 0x7F become '?', which the digit
            // filter then skips like any other non-digit.
            return ToInt(System.Text.Encoding.ASCII.GetString(T));
        }

        /******************************************/
        /*   return Byte[], F32415 => F3 24 15    */
        /******************************************/
        static public byte[] ToByteArray(this string HexString)
        {
            // Spaces are removed, so "F3 24 15" and "F32415" both give {0xF3, 0x24, 0x15}.
            HexString = HexString.Replace(" ", "");
            // The length is halved with integer division, so an odd trailing character is ignored:
            // "ABC" yields only {0xAB}.
            byte[] retval = new byte[HexString.Length / 2];

            for (int i = 0; i < retval.Length; i++)
                retval[i] = System.Convert.ToByte(HexString.Substring(i * 2, 2), 16);
            return retval;
        }

        /******************************************/
        /*    return string, int[] => 123 456 789 */
        /******************************************/
        static public string aInt2String(string spr, int[] iArr)
        {
            string Temp = "";

            for (int i = 0; i < iArr.Length; i++)
                Temp = Temp + iArr[i].ToString() + spr;

            return Temp;
        }

        static public int[] SplitToInts(string sIn, string[] spr)
        {


            // Any of the separators splits the input and empty pieces are dropped, so "1,,2" with
            // {","} gives two entries, not three.
            string[] Temp = sIn.Split(spr, StringSplitOptions.RemoveEmptyEntries);
            int[] iTemp = new int[Temp.Length];

            for (int i = 0; i < Temp.Length; i++)
                iTemp[i] = ToInt(Temp[i]);

            return iTemp;
        }





        /******************************************/
        /*        read the byte to string         */
        /******************************************/
        static public string ReadByte2Str(this byte[] T, bool show = false, int start = 0)
        {
            string Temp = "";

            byte[] chr = new byte[1];
            // Apart from the line feed and carriage return cases, only bytes from 0x20 up, except
            // 0xAA, are kept. Convert.ToChar maps each byte to the code point of the same value,
            // so 0xE9 becomes 'é'.
            for (int read = start; read < T.Length; read++)
            {
                // A line feed anywhere but index 0 emits a newline and also skips the byte after
                // it (read += 1 plus the loop increment). CBsetting reads that skipped byte as a
                // value. A line feed at index 0 falls through and is dropped as a control byte.
                if (T[read] == 0x0a && read != 0x0)
                {
                    Temp += "\n";
                    read += 1;
                }
                else if (show && T[read] == 0x0d && read != 0x0)
                {
                    // With show set, a carriage return appends the hex of the byte before it. If
                    // that byte is printable it was already appended as a character too, so 'A'
                    // followed by 0x0D gives "A41-". Without show, a carriage return is below 0x20
                    // and is dropped.
                    chr[0] = T[read - 1];
                    Temp += BitConverter.ToString(chr) + "-";
                }
                else if (T[read] >= 0x20 && T[read] != 0xAA)
                    Temp += Convert.ToChar(T[read]);
            }


            // Doubled newlines collapse in one non-overlapping pass, so "\n\n\n\n" becomes "\n\n".
            // Each remaining newline then becomes CRLF.
            return Temp.Replace("\n\n", "\n").Replace("\n", "\r\n");
        }

        /******************************************/
        /*    unicode to enlargement unicode      */
        /******************************************/
        static public string Text2Unicode(this string InS)
        {
            string O = "";
            // Reads the input as four-character groups and swaps their two halves, so "4100"
            // becomes "0041". A length that is not a multiple of four makes Substring throw
            // ArgumentOutOfRangeException on the last group.
            for (int I = 0; I < InS.Length; I += 4)
            {
                string T = InS.Substring(I, 4);
                O += T.Substring(2, 2) + T.Substring(0, 2);
            }

            return O;
        }

        /******************************************/
        /*    check the DeviceName is available   */
        /******************************************/
        static public string CheckDeviceModel(string strDeviceName)
        {
            // Exact, case-sensitive match of a name or underscore-joined code onto one family key.
            // Any unlisted value returns an empty string.
            switch (strDeviceName)
            {
                case "LD220":
                case "LD230":
                case "LD240":
                case "LD720":
                case "LD280":
                case "LM200":
                case "HP POS Pole Display":
                case "HP POS POLE DISPLAY":
                case "03f0_3524":
                case "03f0_4349":
                    return "LD220";
                case "LCM220":
                case "03f0_3139":
                    return "LCM220";
                case "LD960":
                case "LD901":
                case "HPPOSCCPoleDisplay":
                case "HPPOSCCPOLEDISPLAY":
                case "HP LCM960 Display":
                case "03f0_0b39":
                case "03f0_4439":
                    return "LD960";
                case "LM900":
                case "LCM960":
                case "LCM760":
                case "LM960":
                case "LM760":
                case "03f0_3239":
                case "LM940":
                case "LCM940":
                case "03f0_5039":
                    return "LCM960";
                case "LD380":
                    return "LD380";
                case "LM300":
                case "TD777":
                case "TD650":
                    return "TD650";
                default:
                    return "";
            }
        }

        static public string ReCheckDeviceModel(string sName)
        {
            // Substring matching, so names with surrounding text still resolve. The groups are
            // tested in order and the first hit wins: a name containing both "LD220" and "LD960"
            // returns "LD220". Unlike CheckDeviceModel, it has no entries for the
            // underscore-joined codes or the long descriptive names.
            if (sName.Contains("LD220") || sName.Contains("LD230") || sName.Contains("LD240") || sName.Contains("LD720") || sName.Contains("LD280") || sName.Contains("LM200"))
                return "LD220";
            else if (sName.Contains("LCM220"))
                return "LCM220";
            else if (sName.Contains("LD960") || sName.Contains("LD901"))
                return "LD960";
            else if (sName.Contains("LCM960") || sName.Contains("LCM760") || sName.Contains("LM960") || sName.Contains("LM760") || sName.Contains("LM940") || sName.Contains("LCM940") || sName.Contains("LM900"))
                return "LCM960";
            else if (sName.Contains("LD380"))
                return "LD380";
            else if (sName.Contains("LM300") || sName.Contains("TD777") || sName.Contains("TD650"))
                return "TD650";
            else
                return "";
        }


        /******************************************/
        /*             Country List               */
        /******************************************/
        static public string CheckCountry(int CP)
        {

            // Several labels repeat (Greek for 737 and 1253, and likewise Baltic, Turkish and
            // Hebrew). Passing such a label back through Country2Acp gives the 125x page, so
            // "Greek" returns 1253, not 737.
            switch (CP)
            {
                case 437:
                    return "US English";

                case 737:
                    return "Greek";

                case 775:
                    return "Baltic";

                case 850:
                    return "Multilingual Latin 1/Western European";

                case 852:
                    return "Latin 2/Central European";

                case 855:
                    return "Cyrilic";

                case 857:
                    return "Turkish";

                case 858:
                    return "CP850 + Euro symbol";

                case 860:
                    return "Portuguese";

                case 861:
                    return "Icelandic";

                case 862:
                    return "Hebrew";

                case 863:
                    return "French Canadian";

                case 864:
                    return "Arabic/Midedle East";

                case 865:
                    return "Nordic";

                case 866:
                    return "Russian";

                case 874:
                    return "Thai";

                case 932:
                    return "Japanese";

                case 936:
                    return "Simplified Chinese";

                case 949:
                    return "Korean";

                case 950:
                    return "Traditional Chinese";

                case 997:
                    return "Unicode";

                case 1250:
                    return "Central European";

                case 1251:
                    return "Cyrillic";

                case 1252:
                    return "Latin 1/Western European";

                case 1253:
                    return "Greek";

                case 1254:
                    return "Turkish";

                case 1255:
                    return "Hebrew";

                case 1256:
                    return "Arabic";

                case 1257:
                    return "Baltic";

                case 1258:
                    return "Vietnamese";

                case 9320:
                    return "Katakana";
            }

            return "";
        }
        /******************************************/
        /*             Country to ACP             */
        /******************************************/
        static public int Country2Acp(string Country)
        {
            // Lowercasing makes the match case-insensitive, so every label CheckCountry returns is
            // accepted here, along with the extra language and country names. An unknown name
            // returns 0, and a null argument throws.
            Country = Country.ToLower();

            switch (Country)
            {
                case "us english":
                    return 437;

                case "multilingual latin 1/western european":
                    return 850;

                // Language and country names are grouped under the code page that covers them;
                // here several Central European languages share 852.
                case "bosnia":
                case "croatian":
                case "hungarian":
                case "polish":
                case "romanian":
                case "slovene":
                case "slovak":
                case "latin 2/central european":
                    return 852;

                case "cyrilic":
                    return 855;

                case "850+euro sign":
                case "cp850 + euro symbol":
                    return 858;

                case "fr canadian":
                case "french canadian":
                    return 863;

                case "arabic/midedle east":
                    return 864;

                case "nordic":
                    return 865;

                case "russia":
                case "slavonic/russia":
                case "russian":
                    return 866;

                case "thai":
                    return 874;

                case "japan":
                case "japanese":
                    return 932;

                case "simplified chinese":
                    return 936;

                case "korean":
                    return 949;

                case "traditional chinese":
                    return 950;

                case "unicode":
                    return 997;

                case "central european":
                    return 1250;

                case "cyrillic":
                    return 1251;

                case "int'l english":
                case "bulgaria":
                case "czech":
                case "denmark i":
                case "denmark ii":
                case "danish":
                case "dutch":
                case "faroese":
                case "finnish":
                case "flemish":
                case "france":
                case "french":
                case "germany":
                case "german":
                case "icelandic":
                case "indonesian":
                case "irish":
                case "italian":
                case "norway":
                case "norwegian":
                case "portuguese":
                case "spain":
                case "spanish":
                case "sweden":
                case "swedish":
                case "latin 1/western european":
                    return 1252;

                case "greek":
                    return 1253;

                case "turkish":
                    return 1254;

                case "hebrew":
                    return 1255;

                case "arabic":
                    return 1256;

                case "estonian":
                case "latvian":
                case "lithuanian":
                case "baltic":
                    return 1257;

                case "vietnamese":
                    return 1258;

                case "katakana":
                    return 9320;

                default:
                    return 0;
            }
        }
        /******************************************/
        /*      Code table index to name          */
        /******************************************/
        static public string CodeTable2Str(int CP)
       {
           // Maps a device code-table index, not a code page number, to a label. The indexes are
           // sparse (6–10, 15, 20 and 22–31 are among the absent ones), and an unlisted index
           // comes back as its decimal text, so 6 gives "6".
           switch(CP)
           {
               case 0: return "CP437";
               case 1: return "Katakana";
               case 2: return "CP850";
               case 3: return "CP860";
               case 4: return "CP863";
               case 5: return "CP865";
               case 11:return "CP851";
               case 12:return "CP853";
               case 13:return "CP857";
               case 14:return "CP737";
               case 16:return "CP1252";
               case 17:return "CP866";
               case 18:return "CP852";
               case 19:return "CP858";
               case 21:return "CP874";
               case 32:return "CP720";
               case 33:return "CP775";
               case 34:return "CP855";
               case 35:return "CP861";
               case 36:return "CP862";
               case 37:return "CP864";
               case 38:return "CP869";
               case 45:return "CP1250";
               case 46:return "CP1251";
               case 47:return "CP1253";
               case 48:return "CP1254";
               case 49:return "CP1255";
               case 50:return "CP1256";
               case 51:return "CP1257";
               case 52:return "CP1258";               
               case 241:return"CP950";
               case 242:return"CP936";
               case 243:return"CP949";
               case 244:return"CP932";
               case 255:return"CP997";
           }
           return CP.ToString();
       }

        /******************************************/
        /*               protect                  */
        /******************************************/
        static public string ProtectString(string str)
        {
            // Decodes Base64, then reads the bytes as UTF-16 little-endian, so "QQA=" gives "A".
            // Input that is not valid Base64 throws FormatException.
            byte[] outputb = Convert.FromBase64String(str); //传入需要解密的字符串
            string outpbtStr = Encoding.Unicode.GetString(outputb, 0, outputb.Length);

            return outpbtStr;
        }

        /******************************************/
        /*            Check RightLeft             */
        /******************************************/
        static public bool IsRightToLeft(int c)
        {


            // Takes a code point as an int so that ranges above 0xFFFF, from 0x10800 and 0x1EE00
            // up, can match. The ranges cover the Hebrew, Arabic and other right-to-left blocks,
            // plus U+200F. For example, 0x5D0 returns true and 0x41 returns false.
            if ((c) == 0x5BE || (c) == 0x5C0 || (c) == 0x5C3 || (c) == 0x5C6
                || ((c) >= 0x5D0 && (c) <= 0x5F4) || (c) == 0x608 || (c) == 0x60B || (c) == 0x60D
                || ((c) >= 0x61B && (c) <= 0x64A) || ((c) >= 0x66D && (c) <= 0x66F)
                || ((c) >= 0x671 && (c) <= 0x6D5) || ((c) >= 0x6E5 && (c) <= 0x6E6)
                || ((c) >= 0x6EE && (c) <= 0x6EF) || ((c) >= 0x6FA && (c) <= 0x710)
                || ((c) >= 0x712 && (c) <= 0x72F) || ((c) >= 0x74D && (c) <= 0x7A5)
                || ((c) >= 0x7B1 && (c) <= 0x7EA) || ((c) >= 0x7F4 && (c) <= 0x7F5)
                || ((c) >= 0x7FA && (c) <= 0x815) || (c) == 0x81A || (c) == 0x824 || (c) == 0x828
                || ((c) >= 0x830 && (c) <= 0x858) || ((c) >= 0x85E && (c) <= 0x8AC)
                || (c) == 0x200F || (c) == 0xFB1D || ((c) >= 0xFB1F && (c) <= 0xFB28)
                || ((c) >= 0xFB2A && (c) <= 0xFD3D) || ((c) >= 0xFD50 && (c) <= 0xFDFC)
                || ((c) >= 0xFE70 && (c) <= 0xFEFC) || ((c) >= 0x10800 && (c) <= 0x1091B)
                || ((c) >= 0x10920 && (c) <= 0x10A00) || ((c) >= 0x10A10 && (c) <= 0x10A33)
                || ((c) >= 0x10A40 && (c) <= 0x10B35) || ((c) >= 0x10B40 && (c) <= 0x10C48)
                || ((c) >= 0x1EE00 && (c) <= 0x1EEBB))
            {
                return true;
            }
            else
                return false;
        }


        static public bool CheckCombineWord(int c)
        {
            // True for the Thai code points 0x0E31, 0x0E34–0x0E3A and 0x0E47–0x0E4E, and for the
            // Hebrew points 0x05B0–0x05BD and 0x05BF–0x05C1. Note that 0x05C0 is also reported as
            // right-to-left by IsRightToLeft.
            if ((((c == 0x0e31) || (c >= 0x0e34 && c <= 0x0e3a) || (c >= 0x0e47 && c <= 0x0e4e)
                                   || c == 0x05b0 || c == 0x05b1 || c == 0x05b2 || (c >= 0x05b3 && c <= 0x05ba)
                                   || c == 0x05bb || c == 0x05bc || c == 0x05bd || c == 0x05bf || c == 0x05c0
                                   || c == 0x05c1)))
                return true;
            return false;
        }

        /**************************************/
        /*            Check Vitenam           */
        /* Return value :                     */
        /*          0 : inorge                */
        /*          1 : Single(up character)  */
        /*          2 : single(don character) */
        /*          3 : Double(up and don)    */
        /**************************************/
        static public int CheckVietnam(int B0, int B1)
        {
            // Dispatches on B1 first and only looks at B0 when B1 is 0x01 or 0x00. Traced values:
            // (B0 0x28, B1 0x01) gives 2, (0x41, 0x01) gives 1, (0xC3, 0x00) gives 3 and (0x41,
            // 0x00) gives 0. Any B1 other than 0x1E, 0x01, 0x00 or 0xEE gives 0.
            switch (B1)
            {
                case 0x1E:      //First Class
                    return 2;

                case 0x01:     //Second Class
                    switch (B0)
                    {
                        case 0x28:
                        case 0x29:
                        case 0x68:
                        case 0x69:
                            return 2;
                        default:
                            return 1;
                    }

                case 0x00:     //Third Class
                    switch (B0)
                    {
                        case 0xC3:
                        case 0xCC:
                        case 0xD2:
                        case 0xD5:
                        case 0xDD:
                        case 0xE3:
                        case 0xEC:
                        case 0xF2:
                        case 0xF5:
                        case 0xFD:
                            return 3;
                        default:
                            return 0;
                    }
                case 0xEE:
                    return 3;
            }
            return 0;
        }

        static public string TraceProperty(int PropIndex)
        {
            // The index bands do not overlap, so each index has exactly one name. An unlisted
            // index, such as 15 or 5026, comes back as its decimal text.
            switch (PropIndex)
            {
                //UPOS Prop index..001~500..............................................
                case 1: return "PIDX_Claimed";
                case 2: return "PIDX_DataEventEnabled";
                case 3: return "PIDX_DeviceEnabled";
                case 4: return "PIDX_FreezeEvents";
                case 5: return "PIDX_OutputID";
                case 6: return "PIDX_ResultCode";
                case 7: return "PIDX_ResultCodeExtended";
                case 8: return "PIDX_ServiceObjectVersion";
                case 9: return "PIDX_State";

                case 10: return "PIDX_AutoDisable";
                case 11: return "PIDX_BinaryConversion";
                case 12: return "PIDX_DataCount";
                case 13: return "PIDX_PowerNotify";
                case 14: return "PIDX_PowerState";

                    //UPOS Power Prop Index................................501~..........
                case 501: return "PIDX_CapPowerReporting";
                case 502: return "PIDX_CapStatisticsReporting";
                case 503: return "PIDX_CapUpdateStatistics";
                case 504: return "PIDX_CapCompareFirmwareVersion";
                case 505: return "PIDX_CapUpdateFirmware";

                //Device Prop Index................................5001~..........
                case 5001: return "CharacterSet";
                case 5002: return "Columns";
                case 5003: return "CurrentWindow";
                case 5004: return "CursorColumn";
                case 5005: return "CursorRow";
                case 5006: return "CursorUpdate";
                case 5007: return "DeviceBrightness";
                case 5008: return "DeviceColumns";
                case 5009: return "DeviceDescriptors";
                case 5010: return "DeviceRows";
                case 5011: return "DeviceWindows";
                case 5012: return "InterCharacterWait";
                case 5013: return "MarqueeRepeatWait";
                case 5014: return "MarqueeType";
                case 5015: return "MarqueeUnitWait";
                case 5016: return "Rows";

                case 5017: return "MarqueeFormat";
                case 5018: return "BlinkRate";
                case 5019: return "CursorType";
                case 5020: return "GlyphHeight";
                case 5021: return "GlyphWidth";
                case 5022: return "MapCharacterSet";
                case 5023: return "MaximumX";
                case 5024: return "MaximumY";
                case 5025: return "ScreenMode";

                //Capability Prop Index................................5501~..........
                case 5501: return "CapBlink";
                case 5502: return "CapBrightness";
                case 5503: return "CapCharacterSet";
                case 5504: return "CapDescriptors";
                case 5505: return "CapHMarquee";
                case 5506: return "CapICharWait";
                case 5507: return "CapVMarquee";

                case 5508: return "CapBlinkRate";
                case 5509: return "CapCursorType";
                case 5510: return "CapCustomGlyph";
                case 5511: return "CapReadBack";
                case 5512: return "CapReverse";
                case 5513: return "CapBitmap";
                case 5514: return "CapMapCharacterSet";
                case 5515: return "CapScreenMode";


                //Service Check Text Index..............................1000001~........
                case 1000001: return "CheckHealthText";
                case 1000002: return "DeviceDescription";
                case 1000003: return "DeviceName";
                case 1000004: return "ServiceObjectDescription";

                //Array List Index......................................1005001~........
                case 1005001: return "CharacterSetList";
                case 1005002: return "CustomGlyphList";
                case 1005003: return "ScreenModeList";

            }
            return PropIndex.ToString();
        }

        /// <summary>
        /// Writes Bin to the device in 256-byte blocks, from the highest address down. Returns
        /// false if any stage fails, and true only if the final End command is acknowledged.
        /// </summary>
        static public bool UpdateLCM960(byte[] Bin, CSerial serial, int iPort, int iBaud, ref int iProgress)
        {
            byte[] GetVer = { 0x02, 0x55, 0xAA };

            byte[] Erase = { 0x00, 0x55, 0xAA };
            byte[] End = { 0x05, 0x55, 0xAA };
            byte[] ChangeBaudRate = { 0x1D, 0x49, 0x80, 0x4C, 0x41, 0x42, 0x41, 0x55, 0x4C, 0x41, 0x42, 0x41, 0x55 };
            try
            {
                // -2 marks the connect stage and -1 the erase stage. The block loop then writes
                // 0–99, and the finally block resets the value to 0, so a caller polling this ref
                // value can tell the stages apart.
                iProgress = -2;
                bool Result = true;
                // The first attempt expects the device to answer GetVer at 115200. If Open fails
                // the method returns false, and the finally block still runs.
                if (!serial.Open(iPort, 115200)) return false;
                serial.ClearComPortBuff();

                // If there is no answer at 115200, the port is reopened at the caller's baud, four
                // zero bytes are sent, and then ChangeBaudRate is sent. Only if that is
                // acknowledged is the port reopened at 115200 and GetVer retried after a 2-second
                // wait.
                if (!serial.Check_return(GetVer, 0xAA, 1))
                {
                    serial.Close();
                    serial.Open(iPort, iBaud);
                    serial.SendData(ToByteArray("00000000"), false); //reset univelsal port
                    serial.ClearComPortBuff();
                    // If ChangeBaudRate is not acknowledged, Result stays false and the erase step
                    // below is skipped by short-circuit evaluation.
                    if ((Result = serial.Check_return(ChangeBaudRate, 0xAA, 1)) == true)
                    {
                        serial.Close();
                        serial.Open(iPort, 115200);

                        System.Threading.Thread.Sleep(2000);

                        Result = serial.Check_return(GetVer, 0xAA, 1);
                    }
                }

                iProgress = -1;
                // Erase is the only command here called with 5 instead of 1. The method stops here
                // if either the connect stage or the erase stage failed.
                Result = Result && serial.Check_return(Erase, 0xAA, 5);
                if (!Result) return false;

                // Packet layout: three fixed header bytes, a 24-bit big-endian address in bytes
                // 3–5, then 256 data bytes, 262 bytes in all.
                byte[] Temp = new byte[262];
                Temp[0] = 0x01;
                Temp[1] = 0x55;
                Temp[2] = 0xAA;

                // Writes 1984 blocks downward from 524288. I = 0 sends address 524032 (bytes 07 FF
                // 00) and I = 1983 sends 16384 (bytes 00 40 00), so Bin must hold at least 524288
                // bytes and its first 16384 bytes are not sent.
                for (int I = 0; I < 1984; I++)
                {
                    // Each block is sent up to three times (L = 0, 1, 2), and a third failure
                    // aborts the whole upload with false.
                    for (int L = 0; ; L++)
                    {
                        Temp[3] = (byte)((524288 - ((I + 1) * 256)) >> 16);
                        Temp[4] = (byte)((524288 - ((I + 1) * 256)) >> 8);
                        Temp[5] = (byte)(524288 - ((I + 1) * 256));

                        for (int J = 0; J < 256; J++)
                            Temp[J + 6] = Bin[524288 - ((I + 1) * 256) + J];

                        if (serial.Check_return(Temp, 0xAA, 1))
                            break;
                        else if (L == 2)
                            return false;
                    }
                    // Integer percent, which peaks at 99 on the last block. DoEvents lets the UI
                    // process pending messages between blocks, since the upload runs synchronously
                    // on the caller's thread.
                    iProgress = (I * 100 / 1984);
                    System.Windows.Forms.Application.DoEvents();
                }

                // The overall result depends only on whether the End command is acknowledged after
                // the last block.
                return serial.Check_return(End, 0xAA, 1);
            }
            finally
            {
                // Runs on every exit, including the early returns and exceptions, so the port is
                // closed and progress reset to 0 each time.
                serial.Close();
                iProgress = 0;

            }
        }

        /// <summary>
        /// Uses the same header, erase and End commands as UpdateLCM960, but stays at the caller's
        /// baud rate and writes 240 blocks with 16-bit addresses.
        /// </summary>
        static public bool UpdateLD960(byte[] Bin, CSerial serial, int iPort, int iBaud, ref int iProgress)
        {
            byte[] Erase = { 0x00, 0x55, 0xAA };

            byte[] GetVer = { 0x02, 0x55, 0xAA };
            byte[] End = { 0x05, 0x55, 0xAA };
            byte[] UartISP = { 0x1B, 0xEA, 0x4C, 0x41, 0x42, 0x41, 0x55, 0x4C, 0x41, 0x42, 0x41, 0x55 };

            try
            {
                iProgress = -2;
                bool Result = true;
                if (!serial.Open(iPort, iBaud)) return false;
                serial.ClearComPortBuff();

                // If GetVer is not acknowledged, UartISP is sent at the same baud rate and GetVer
                // is retried after 1 second; the port is not reopened.
                if (!serial.Check_return(GetVer, 0xAA, 1))
                {
                    serial.SendData(UartISP, false);
                    System.Threading.Thread.Sleep(1000);
                    Result = serial.Check_return(GetVer, 0xAA, 1);
                }

                iProgress = -1;
                Result = Result && serial.Check_return(Erase, 0xAA, 1);
                if (!Result) return false;

                // Same 262-byte layout as UpdateLCM960, except that byte 3 is fixed at 0, so only
                // the 16-bit address in bytes 4–5 changes.
                byte[] Temp = new byte[262];
                Temp[0] = 0x01;
                Temp[1] = 0x55;
                Temp[2] = 0xAA;
                Temp[3] = 0x00;

                // Writes 240 blocks downward from 65536. I = 0 sends address 65280 (0xFF00) and I
                // = 239 sends 4096 (0x1000), so Bin must hold at least 65536 bytes.
                for (int I = 0; I < 240; I++)
                {
                    Temp[4] = (byte)((65536 - ((I + 1) * 256)) >> 8);
                    Temp[5] = (byte)(65536 - ((I + 1) * 256));

                    // The block is filled once, before the retry loop, because its content does
                    // not change between attempts.
                    for (int J = 0; J < 256; J++)
                        Temp[J + 6] = Bin[65536 - ((I + 1) * 256) + J];

                    for (int L = 0; ; L++)
                    {
                        if (serial.Check_return(Temp, 0xAA, 1))
                            break;
                        else if (L == 2)
                            return false;
                    }
                    iProgress = (I * 100 / 240);
                    System.Windows.Forms.Application.DoEvents();

                }

                return serial.Check_return(End, 0xAA, 1);
            }
            finally
            {
                serial.Close();
                iProgress = 0;
            }
        }

        /// <summary>
        /// Switches the device into its loader if needed, erases, then writes 126 blocks of 512
        /// bytes at 19200 baud. Returns true after the last block without sending a closing
        /// command.
        /// </summary>
        static public bool UpdateLD220(byte[] Bin, CSerial serial, int iPort, int iBaud, ref int iProgress)
        {
            byte[] EnterLoader = { 0x1B, 0xCC, 0xDD, 0x4C, 0x41, 0x42, 0x41, 0x55, 0x4C, 0x41, 0x42, 0x41, 0x55, 0x05, 0x06, 0x07, 0x08 };

            byte[] Buff = new byte[1];

            try
            {
                iProgress = -2;
                if (!serial.Open(iPort, 19200)) return false;

                // Only a 0x55 reply to this probe skips the loader switch below; any other byte
                // triggers it.
                serial.SendData((new byte[] { 0x55, 0xAA }), false);
                serial.ReadData(ref Buff, 1, 500);
                if (Buff[0] != 0x55)
                {
                    // The switch sequence reopens the port at the caller's baud and sends
                    // EnterLoader, which must be answered with 0x09. It then sends 0xAA, closes
                    // the port and waits 3 seconds. Finally it reopens at 19200 and empties the
                    // receive buffer.
                    serial.Close();
                    if (!serial.Open(iPort, iBaud)) return false;
                    if (!serial.Check_return(EnterLoader, 0x09, 1)) return false;

                    serial.SendData(ToByteArray("AA"), false); //reset univelsal port
                    serial.Close();
                    System.Threading.Thread.Sleep(3000);

                    if (!serial.Open(iPort, 19200)) return false;
                    serial.ClearComPortBuff();
                }

                iProgress = -1;
                // Buff is primed with 0x55 so that the first pass sends the erase command. At most
                // two erase commands go out, and the loop stops early once the reply is 0xAA. Any
                // final byte other than 0xAA fails the update.
                Buff[0] = 0x55;
                for (int I = 0; I < 2; I++)
                    if (Buff[0] == 0x55)
                    {
                        serial.SendData((new byte[] { 0x00, 0x55, 0xAA }), false);
                        serial.CheckComPortBuffSize(1, 5000);
                        serial.ReadData(ref Buff, 1, 500);
                    }
                    else if (Buff[0] == 0xAA)
                        break;

                if (Buff[0] != 0xAA) return false;

                //write the new firmware
                int D = 64000;
                // Bytes 1–2 hold the block's start address and bytes 3–4 its end address, both
                // big-endian. The first block is 0xFA00–0xFBFF, which is offsets 64000–64511 of
                // Bin. Bytes 517–518 are a fixed trailer.
                byte[] Temp = new byte[519];
                Temp[0] = 0x01;
                Temp[1] = 0xfa;
                Temp[2] = 0x00;
                Temp[3] = 0xfb;
                Temp[4] = 0xff;
                Temp[517] = 0x55;
                Temp[518] = 0xAA;
                // Writes 126 blocks from offset 64000 down to 0 (64000 − 125 × 512 = 0), so Bin
                // needs at least 64512 bytes. Subtracting 2 from each high address byte moves both
                // addresses down by 512, ending at 0x0000–0x01FF. The I < 125 guard stops the
                // decrement after the last block, and each block gets only one attempt.
                for (int I = 0; I <= 125; I++)
                {
                    for (int J = 0; J < 512; J++)
                        Temp[J + 5] = Bin[D + J];

                    if (!serial.Check_return(Temp, 0xAA, 1)) return false;
                    if (I < 125)
                    {
                        D -= 512;
                        Temp[1] -= 2;
                        Temp[3] -= 2;
                    }
                    // Percent reaches 100 on the final block, unlike in the other two update
                    // methods.
                    iProgress = I * 100 / 125;
                    System.Windows.Forms.Application.DoEvents();
                }
                return true;
            }
            finally
            {
                serial.Close();
                iProgress = 0;
            }
        }

        /// <summary>
        /// Identifies the display on port ToInt(sCom), so "COM3" opens port 3, and returns a family
        /// code. It returns -1 on failure or any exception. It returns 0 when the description reply
        /// is one byte or shorter, or ends in 0xAA. Otherwise it returns 1–5, chosen from the
        /// dot-matrix and firmware replies.
        /// </summary>
        static public int CKBaud_Firmware(string sCom, string[] sABaud, ref int iBaud, ref string[] sASetting)
        {
            CSerial Serial = new CSerial();
            int iResult = 0;
            try
            {
                Serial.Open(ToInt(sCom), ToInt(sABaud[iBaud]));
                Serial.ClearComPortBuff();

                // Guarantees six slots: 0 VID, 1 PID, 2 description, 3 dot-matrix size, 4 device
                // name, 5 firmware. A longer array is kept as it is; a shorter one is replaced.
                if (sASetting.Length < 6)
                {
                    sASetting = null;
                    GC.Collect();
                    sASetting = new string[] { "", "", "", "", "", "" };
                }

                //Check Vid
                Serial.SendData(CMD.GetVID, false);
                // If the VID query gets no reply, the first three entries of sABaud other than the
                // current index are tried in turn. A hit stores its index in iBaud for the caller.
                // Reaching index 2 without a hit returns -1, so sABaud needs at least three
                // entries.
                if (Serial.CheckComPortBuffSize(1, 500))
                    sASetting[0] = ReadByte2Str(Serial.TransferComplete(0x00, 999));
                else
                {
                    Serial.Close();
                    int OldBaud = iBaud;
                    for (int I = 0; I < 3; I++)
                    {
                        if (I != OldBaud)
                        {
                            Serial.Open(ToInt(sCom), ToInt(sABaud[I]));
                            Serial.SendData(CMD.GetVID, false);
                            if (Serial.CheckComPortBuffSize(1, 300))
                            {
                                sASetting[0] = ReadByte2Str(Serial.TransferComplete(0x00, 999));
                                iBaud = I;
                                break;
                            }
                            Serial.Close();
                        }
                        if (I == 2)
                            return -1;
                    }
                }

                //Pid vendor
                Serial.SendData(CMD.GetPID, false);
                // An empty PID reply is treated as no device and returns -1.
                sASetting[1] = ReadByte2Str(Serial.TransferComplete(0x00, 999));

                if (sASetting[1] == "") return -1;

                //Description
                Serial.SendData(CMD.Getdescription, false);
                byte[] BufferA = Serial.TransferComplete(0x00, 999);
                sASetting[2] = ReadByte2Str(BufferA);

                // A description reply longer than one byte that does not end in 0xAA selects the
                // full query path that sets iResult. Otherwise only the device name is read and
                // the result stays 0.
                if (BufferA.Length > 1 && BufferA[BufferA.Length - 1] != 0xAA)
                {
                    //DeviceName
                    Serial.SendData(CMD.GetDeviceName, false);
                    Serial.SendData(ToByteArray("0000"), false);
                    sASetting[4] = ReadByte2Str(Serial.TransferComplete(0x00, 999));

                    //Dot-matrix
                    Serial.SendData(CMD.GetDotMatrixSize, false);
                    sASetting[3] = ReadByte2Str(Serial.TransferComplete(0x00, 999));

                    // A dot-matrix reply of exactly "13700" gives 2; any other reply starts at 1.
                    iResult = sASetting[3] == "13700" ? 2 : 1;

                    //Get Firmware//Maybe LD220
                    if (ToInt(sASetting[3]) == 0 || (sASetting[3].Length > 2 && sASetting[3].Substring(0, 2) == "LD"))
                    {
                        Serial.SendData(CMD.GetFirmware, false);
                        sASetting[5] = ReadByte2Str(Serial.TransferComplete(0x00, 999));

                        int iV = ToInt(sASetting[5]);
                        // The checks run in order: firmware 7700 gives 3 regardless of the model
                        // text, then LD720 gives 1, LD960 gives 5, and the listed firmware numbers
                        // give 4. Any other firmware leaves the result at 1.
                        if (iV == 7700)
                            iResult = 3;
                        else if (sASetting[3].Contains("LD720"))
                            iResult = 1;
                        else if (sASetting[3].Contains("LD960"))
                            iResult = 5;
                        else
                            switch (iV)
                            {
                                case 117000:
                                case 118000:
                                case 123000:
                                case 127100:
                                case 131000:
                                case 141000:
                                case 627000:
                                case 657300:
                                    iResult = 4; break;
                            }
                    }
                }
                else
                {
                    //DeviceName
                    Serial.SendData(CMD.GetDeviceName, false);
                    Serial.SendData(ToByteArray("0000"), false);
                    sASetting[4] = ReadByte2Str(Serial.TransferComplete(0x00, 999));
                }
                return iResult;
            }
            catch
            {
                // Any exception, such as an index beyond the end of sABaud, becomes -1. The
                // finally block closes the port in every case.
                return -1;
            }
            finally
            {
                Serial.Close();
            }
        }

        /// <summary>
        /// Sends CMD, stores the reply's text lines in saAdd, and returns an array of bytes taken
        /// from the raw reply. Returns null when the port is closed, the reply is empty or no line
        /// remains.
        /// </summary>
        private static int[] CBsetting(CSerial serial, byte[] CMD, ref string[] saAdd, bool RDmode, byte stop = 0x0B, string spr = "\r\n")
        {
            if (!serial.IsOpen)
                return null;

            serial.SendData(CMD, false);
            byte[] Data = serial.TransferComplete(stop, 999);
            if (Data.Length == 0) return null;

            string[] spa = { "\r\n", spr };
            // The text starts at index 1, so the first reply byte never appears in saAdd. With
            // RDmode false, any "CP-997" or "CP997" text is removed before splitting.
            string szData = ReadByte2Str(Data, false, 1);
            if (!RDmode)
            {
                szData = szData.Replace("CP-997", "").Replace("CP997", "");
            }
            saAdd = null;
            GC.Collect();
            saAdd = szData.Split(spa, StringSplitOptions.RemoveEmptyEntries);
            if (saAdd.Length == 0) return null;
            int[] iArray = new int[saAdd.Length];
            // The first value is Data[1] when there are several lines and Data[0] otherwise. Each
            // later slot takes the byte that follows a line feed, which ReadByte2Str left out of
            // the text. Example: Data {0x05, 'A', 0x0A, 0x07, 'B'} gives saAdd {"A", "B"} and the
            // result {0x41, 0x07}. Slots with no matching line feed stay 0.
            iArray[0] = saAdd.Length > 1 ? Data[1] : Data[0];

            int iVar = Data[0];
            for (int iCnt = 0, iCntArr = 1; iCnt < Data.Length && iCntArr < iArray.Length; iCnt++)
                if (iCnt != 0 && Data[iCnt] == 0x0A)
                    iArray[iCntArr++] = Data[++iCnt];

            return iArray;
        }
    }
}
