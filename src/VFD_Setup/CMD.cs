namespace VFD_Setup
{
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
        public static byte[] TempCodepage;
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


            // These short sequences sit outside the 0x1D, 'I' family; TempCodepage and
            // TempInterChar each end in a zero byte after their two-byte prefix.
            baud115200 = new byte[] { 0x1c, 0x3e, 0x03 };
            TempCodepage = new byte[] { 0x1B, (byte)'t', 0x00 };
            TempInterChar= new byte[] { 0x1B, (byte)'R', 0 };
            T_1C2E = new byte[] { 0x1C, (byte)'.' };
            T_1C37 = new byte[] { 0x1C, (byte)'7' };

        }
    }
}
