/*
 * Reads and writes the settings of a serial-connected display through a chosen COM port. On load
 * it builds the grid of hex cells for two message lines, fills the model, baud and port lists and
 * applies defaults. The model choice then sets how many hex digits each cell holds (iMsgL) and
 * whether line text is byte-reversed on write. Get_Bt_Click picks a protocol by Firmware_type and
 * spreads the device's reply over combo boxes, check boxes and cells; Set_Bt_Click builds the
 * matching commands or block from the same controls. For types 0 and 4, writes depend on value
 * lists that a read fills, and each port operation disables the buttons and re-enables them in a
 * finally block.
 */
using System;
using System.IO.Ports;
using System.Windows.Forms;
using System.Threading;
using System.Linq;

namespace VFD_Setup
{
    public partial class Form1 : Form
    {
        #region Fields

        /// <summary>
        /// Cells of message line one (20) and line two (40), filled in Form1_Load; each holds iMsgL
        /// hex digits.
        /// </summary>
        TextBox[] MsgL1, MsgL2;
        /// <summary>
        /// Firmware_type selects the protocol branch in both Get_Bt_Click and Set_Bt_Click; iMsgL
        /// is the hex-digit width of each message cell, 2 or 4, set by
        /// Model_CB_SelectedIndexChanged.
        /// </summary>
        int Firmware_type = 0, codePage = 437, iMsgL = 2, paste = 0, move = 0;
        /// <summary>
        /// bDownload and GetError are cleared at the start of each read, and GetError is set when
        /// the read throws. RDmode enables the advanced bit query, keeps CP-997 entries in list
        /// replies and adds the step after a type 0 write. reverseByteOrder makes the write pass
        /// line text through Text2Unicode.
        /// </summary>
        bool RDmode, bDownload, GetError, reverseByteOrder, bISPJump, blink, first = true;
        /// <summary>
        /// otherSet keeps the hex tail of the block read in the default branch, from hex digit 134
        /// on, so a write in types 1 to 3 sends it back; when empty, 120 zeros take its place.
        /// </summary>
        string otherSet = "", sStatus = "", reMsg1 = "", reMsg2 = "", tVID;
        string[] sBaudRateList, sScreenModeList, sInterCharList, sCodePageList, sCommandModeList, sStandbyMode;
        /// <summary>
        /// Per-item device values for comboBox1 to comboBox5, parallel to their items: a type 0
        /// write sends the value at the selected index. They start empty and are refilled by each
        /// type 0 read.
        /// </summary>
        int[] iBaudRateList = { }, iScreenModeList = { }, iInterCharList = { }, iCodePageList = { }, iCommandModeList = { };
        /// <summary>
        /// Bit i of the first and second reply bytes of the advanced query, as 0 or 1: current
        /// state, and whether the box may be changed.
        /// </summary>
        int[] bAdvSet00 = new int[8], advSupportFlags = new int[8];
        /// <summary>
        /// Baud choices for opening the port; the first is selected on load.
        /// </summary>
        string[] sADBaudList = { "9600", "19200", "115200" };
        /// <summary>
        /// Order matters: Model_CB index 4 gets the longer wait after a write in types 1 to 3.
        /// </summary>
        string[] DevicesModel = { "LD220", "LCM220", "LD960", "LCM960", "LD380", "TD650" };

        // Port entries of a Bluetooth port carry the character with code 7.
        bool bBluetooth { get { return COMselect_CB.Text.IndexOf((char)7) > -1; } }

        public Form1()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Builds the cell grid, fills the lists, selects the first port and model, then applies
        /// defaults through SetDef.
        /// </summary>
        void Form1_Load(object sender, EventArgs e)
        {
            // The first cell of each line is on the form; the others are made beside it, in rows
            // of ten.
            MsgL1 = new TextBox[20];
            MsgL2 = new TextBox[40];
            TextBox[][] lines = { MsgL1, MsgL2 };
            TextBox[] firsts = { MsgL1_01, MsgL2_01 };
            for (int l = 0; l < lines.Length; l++)
            {
                lines[l][0] = firsts[l];
                for (int i = 1; i < lines[l].Length; i++)
                {
                    TextBox cell = new TextBox();
                    cell.Size = firsts[l].Size;
                    // Cell i sits in column i % 10 and row i / 10 with 2 and 4 pixel gaps; cell 13
                    // lands in column 3, row 1.
                    cell.Location = new System.Drawing.Point(firsts[l].Left + (i % 10) * (firsts[l].Width + 2), firsts[l].Top + (i / 10) * (firsts[l].Height + 4));
                    // All 20 line-one cells show; line two shows only its cells 0 to 19 here.
                    cell.Visible = l == 0 || i < 20;
                    // New cells get their line's TextChanged handler and the shared MouseDown
                    // handler.
                    if (l == 0) cell.TextChanged += MsgL1_TextChanged; else cell.TextChanged += MsgL2_TextChanged;
                    cell.MouseDown += Msg_MouseDown;
                    firsts[l].Parent.Controls.Add(cell);
                    lines[l][i] = cell;
                }
            }

            Model_CB.Items.AddRange(DevicesModel);
            Baudselect_CB.Items.AddRange(sADBaudList);
            Baudselect_CB.SelectedIndex = 0;

            // WMI lists the ports where it can; otherwise the registry's serial ports are listed
            // in the same "COM7 : name" form.
            string[] ports = OPOSReg.GetPortName();
            if (ports.Length == 0)
            {
                // Each registry entry is cut at its first colon to get the port name, which then
                // gets its friendly name.
                ports = OPOSReg.GetIDandPort_REG().Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                for (int i = 0; i < ports.Length; i++)
                {
                    string com = ports[i].Substring(0, ports[i].IndexOf(':'));
                    ports[i] = com + " : " + OPOSReg.GetFriendlyName(com);
                }
            }
            COMselect_CB.Items.AddRange(ports);
            if (COMselect_CB.Items.Count > 0) COMselect_CB.SelectedIndex = 0;

            Model_CB.SelectedIndex = 0;
            SetDef();
        }

        /// <summary>
        /// Enables or disables every button on the form, those on the pages too.
        /// </summary>
        void AllEnabled(bool bEnabled, Control parent = null)
        {
            // Recurses into every control, not only containers, so buttons on nested panels and
            // tab pages are reached; other controls, such as combo boxes, keep their state.
            foreach (Control c in (parent ?? this).Controls)
            {
                if (c is Button) c.Enabled = bEnabled;
                AllEnabled(bEnabled, c);
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Reads the device's settings into the form. Type 0 sends one query per setting; other
        /// types read whole blocks whose byte offsets mirror the blocks Set_Bt_Click writes. Any
        /// exception ends the read with a message, and the finally block fixes cell widths, closes
        /// the port and re-enables buttons, also after the early return.
        /// </summary>
        void Get_Bt_Click(object sender, EventArgs e)
        {
            // Indexes matter: 3 to 7 take the replies to Get_CMD[3] to Get_CMD[7], and 10 and 11
            // are the first cells of the two lines.
            TextBox[] MsgInput = new TextBox[] { textBox01, textBox02, textBox03, textBox04, textBox05, textBox06, textBox07, textBox08, Msg01, Msg02, MsgL1_01, MsgL2_01 };
            ComboBox[] settingCB = new ComboBox[] { comboBox1, comboBox2, comboBox3, comboBox4, comboBox5 };


            // Positions line up with MsgInput for indexes 3 to 7; index 13 is the message query
            // whose byte 4 picks the line.
            Byte[][] Get_CMD = new Byte[][] {
               CMD.GetVID,
               CMD.GetPID,
               CMD.Getdescription,
               CMD.GetDotMatrixSize,
               CMD.GetDeviceName,
               CMD.GetFirmware,
               CMD.GetManufacture,
               CMD.GetSerial,
               CMD.GetBaudRatelist,
               CMD.GetScreenModelist,
               CMD.GetInterCharlist,
               CMD.GetCodePagelist,
               CMD.GetCommandModelist,
               CMD.GetWelcomemessage1
            };


            CSerial IO = new CSerial();
            #region Get_Setting
            try
            {
                bDownload=GetError = false;

                AllEnabled(false);

                // The early return still passes through finally, which re-enables the buttons.
                if (CKBaud_Firmware(true) == -1)
                {
                    MessageBox.Show("Com port Error\u0001\r\nPlease try again\u0001");
                    return;
                }

                // The port is the text before the first space, e.g. "COM7" from "COM7 : name".
                var COM_id = COMselect_CB.Text.Substring(0, COMselect_CB.Text.IndexOf(' '));
                IO.Open(COM_id.ToInt(),Baudselect_CB.Text.ToInt());
                IO.ClearComPortBuff();
                IO.SendData(CMD.Reset);

                IO.SendData("".PadRight(40).Replace(" ", "20").ToByteArray());
                if (Firmware_type == 0)
                {

                    if (Bt_aSet.Visible)
                    {
                        // With Bt_aSet visible, textBox04 to textBox08 each get one reply;
                        // otherwise only textBox05 is read.
                        for (int i = 3; i < 8; i++)
                        {
                            IO.SendData(Get_CMD[i]);
                            IO.CheckComPortBuffSize(1, 500);
                            MsgInput[i].Text = IO.TransferComplete(0, 999).ReadByte2Str(false);
                        }
                    }
                    else
                    {
                        IO.SendData(Get_CMD[4]);
                        MsgInput[4].Text = IO.TransferComplete(0, 999).ReadByte2Str(false);
                    }

                    iBaudRateList = null;
                    iScreenModeList = null;
                    iInterCharList = null;
                    iCodePageList = null;
                    iCommandModeList = null;
                    // Screen modes are split on commas with stop byte 0; the other four lists use
                    // stop byte 11 and line breaks only.
                    iBaudRateList = CBsetting(IO, CMD.GetBaudRatelist, settingCB[0], 11);
                    iScreenModeList = CBsetting(IO, CMD.GetScreenModelist, settingCB[1], 0, ",");
                    iInterCharList = CBsetting(IO, CMD.GetInterCharlist, settingCB[2], 11);
                    iCodePageList = CBsetting(IO, CMD.GetCodePagelist, settingCB[3], 11);
                    iCommandModeList = CBsetting(IO, CMD.GetCommandModelist, settingCB[4], 11);

                    IO.SendData(CMD.GetStandbyMode);
                    byte[] tempArray = IO.TransferComplete(170, 999);
                    // Bytes 1 and 2 form a little-endian value; e.g. 0x2C and 0x01 give 300.
                    int sdTemp = tempArray[2] * 256 + tempArray[1];

                    // 0 and 60 map to the first two items; up to 2700 the index is value / 300 +
                    // 1, so 300 gives 2 and 2700 gives 10. Larger values leave the selection as it
                    // was.
                    if (sdTemp == 0) comboBox6.SelectedIndex = 0;
                    else if (sdTemp == 60) comboBox6.SelectedIndex = 1;
                    else if (sdTemp <= 2700) { sdTemp = (sdTemp / 300) + 1; comboBox6.SelectedIndex = sdTemp; }

                    // The count is the text before the first X of either case, e.g. 2 from "2x20";
                    // text without an X throws and ends in a read error.
                    int iScreenCounts = Convert.ToInt32(settingCB[1].Text.Substring(0, settingCB[1].Text.ToUpper().IndexOf('X')));
                    CheckBox[] Scroll_CheckBox = new CheckBox[] { Scroll_CK1,Scroll_CK2};

                    // At most two lines are read, one per scroll box and first cell.
                    for (int i = 0; i < iScreenCounts && i < 2; i++)
                    {
                        Get_CMD[13][4] = (Byte)(i + 1);
                        IO.SendData(Get_CMD[13]);
                        byte[] receiveMsg = IO.TransferComplete(170, 999);
                        if (receiveMsg.Length < 1)
                        {
                            break;
                        }
                        // A nonzero second reply byte turns scrolling on for that line.
                        Scroll_CheckBox[i].Checked = receiveMsg[1] > 0;
                        string temp = BitConverter.ToString(receiveMsg).Replace("-", "");
                        // The text starts four hex digits after the first AA, and its length is
                        // the last AA's position minus iMsgL: with AA at 0 and at 40 and iMsgL 2,
                        // 38 digits are taken from position 4. With no later AA, the length is all
                        // but six digits.
                        int iLength = (temp.LastIndexOf("AA") > 0) ? temp.LastIndexOf("AA") - iMsgL : temp.Length - 6;
                        MsgInput[10 + i].Text = temp.Substring(temp.IndexOf("AA") + 4, iLength).PadRight(160, '0');
                    }

                    // Runs the same code as leaving the two text boxes, now that the line cells
                    // are filled.
                    Msg01_Leave(null, null);
                    Msg02_Leave(null, null);

                    CheckBox[] _bAdvance = new CheckBox[] { CK_SP01, CK_SP02, CK_SP03, CK_SP04, CK_SP05, CK_SP06, CK_SP07, CK_SP08 };
                    // Advanced options are queried only in RDmode; otherwise every box is cleared
                    // and disabled.
                    if (RDmode)
                    {
                        IO.SendData("1D49A8F1".ToByteArray());
                        byte[] receiveMsg = IO.TransferComplete();
                        // A reply of two bytes or fewer hides the group. Byte 0 gives current
                        // states and byte 1 the support flags, one bit per box: 0x05 in byte 0
                        // checks the first and third box.
                        if (receiveMsg.Length > 2)
                        {
                            if (!groupBox4.Visible) groupBox4.Visible = true;
                            Byte[] bitvalue = new Byte[] { 0x01, 0x02, 0x04, 0x08, 0x10, 0x20, 0x40, 0x80 };
                            for (int i = 0; i < bAdvSet00.Length; i++)
                            {
                                bAdvSet00[i] = ((receiveMsg[0] & bitvalue[i]) > 0) ? 1 : 0;
                                advSupportFlags[i] = ((receiveMsg[1] & bitvalue[i]) > 0) ? 1 : 0;
                                _bAdvance[i].Checked = (bAdvSet00[i] == 1);
                                _bAdvance[i].Enabled = (advSupportFlags[i] == 1);
                            }
                        }
                        else groupBox4.Visible = false;
                    }
                    else
                    {
                        for (int i = 0; i < bAdvSet00.Length; i++)
                        {
                            bAdvSet00[i] = 0;
                            advSupportFlags[i] = 0;
                            _bAdvance[i].Checked = false;
                            _bAdvance[i].Enabled = false;
                        }
                    }
                }
                else
                {
                    // Non-zero types start from defaults and hide the advanced group, then
                    // overwrite what the device reports.
                    SetDef();
                    groupBox4.Visible = false;
                    #region Get_Codepage From LD/LCM
                    // Types 2, 4 and 5 ask the device for its code page list, which replaces
                    // comboBox4's items and iCodePageList.
                    if (Firmware_type == 2 || Firmware_type == 4 || Firmware_type == 5)
                    {
                        comboBox3.Items.Clear();
                        IO.SendData(CMD.Ask_Codepage);

                        // Stays true until a chunk shows several line feeds at once; while true,
                        // each finished entry with nothing waiting is answered with AA to get the
                        // next one.
                        Boolean Not_FW_CRLF = true;// whether the device is not a new ROM
                        Byte c = 0;
                        String id = "";

                        String name = "";
                        int CRLF_Count = 0;
                        int step = 0;
                        // Ends at step 4 after byte 0x0B, or when CheckComPortBuffSize(1, 2000)
                        // reports false.
                        while (step != 4)
                        {
                            if (!IO.CheckComPortBuffSize(1, 2000))
                            {

                                break;
                            }

                            var receive = IO.TransferComplete();

                            // CRLF_Count never changes here, so the test runs on every chunk until
                            // the flag turns false. A chunk starting with 0x0A needs more than two
                            // line feeds, any other chunk more than one.
                            if (CRLF_Count == 0 && Not_FW_CRLF)
                            {
                                int newLine = 0;
                                for (int i = 0; i < receive.Length; i++) newLine += (receive[i] == 0x0A) ? 1 : 0;

                                if ((receive[0] == 0x0A && newLine > 2) || (receive[0] != 0x0A && newLine > 1)) Not_FW_CRLF = false;
                            }
                            // Each entry is an id byte, a label, 0x0D, a name, then 0x0A for the
                            // next entry or 0x0B for the end. Bytes 05 'A' 'B' 0D 'x' 'y' 0A add
                            // "05," to id and "xy(AB)," to name.
                            string cptemp = "";
                            for (int i = 0; i < receive.Length; i++)
                            {
                                c = receive[i];

                                switch (step)
                                {
                                    case 0:
                                        id += string.Format("{0:X2}", c) + ",";
                                        step = 1;
                                        cptemp = "";
                                        break;

                                    case 1:
                                        if (c == 0x0D)
                                        {
                                            step = 2;
                                            break;
                                        }
                                        if (step == 1) cptemp += Convert.ToChar(c);
                                        break;

                                    case 2:
                                        if (c == 0x0A || c == 0x0B)
                                        {
                                            if (cptemp != "") name += "(" + cptemp + ")";
                                            if (c == 0x0B)
                                            {
                                                // Step 4 matches no case, so bytes left in this
                                                // chunk are skipped and the while loop ends.
                                                step = 4;
                                                break;
                                            }

                                            else
                                            {
                                                step = 0;
                                                name += ",";

                                                if (Not_FW_CRLF && c == 0x0A && IO.BytesToRead < 1) IO.SendData("AA".ToByteArray());
                                            }
                                        }
                                        else
                                        {
                                            name += Convert.ToChar(c);
                                        }

                                        break;
                                }
                            }
                        }

                        sCodePageList = null;
                        iCodePageList = null;
                        string[] Split_Comma = new string[] { "," };
                        // The hex ids go back to bytes; an empty list throws at index 0 and ends
                        // in a read error.
                        var id_temp = id.Replace(",", "").ToByteArray();
                        iCodePageList = new int[id_temp.Length];
                        iCodePageList[0] = id_temp[0];
                        // Zero ids after the first are replaced by their position: ids 00, 00, 05
                        // become 0, 1, 5.
                        for (int i = 1; i < id_temp.Length; i++) iCodePageList[i] = (id_temp[i] == 0) ? i : id_temp[i];
                        // Spaces are removed and empty entries dropped before the names fill
                        // comboBox4.
                        sCodePageList = name.Replace(" ", "").Split(Split_Comma, StringSplitOptions.RemoveEmptyEntries);
                        comboBox4.Items.Clear();
                        comboBox4.Items.AddRange(sCodePageList);
                    }
                    #endregion
                    byte[] sectemp = null;

                    // Type 4 reads a 116-byte block whose fields sit 11 bytes later than in the
                    // type 4 block Set_Bt_Click writes: the byte written first as 0x33 plus the
                    // comboBox1 index is read at byte 11.
                    if (Firmware_type == 4)
                    {
                        IO.SendData("AAAA".ToByteArray());
                        IO.SendData(CMD.GetSetting_LCM);
                        byte[] receiveByte = new byte[116];
                        // Only a full block, more than 0x73 or 116 bytes, counts; anything shorter
                        // throws.
                        if (IO.ReadData(ref receiveByte, receiveByte.Length, 5000) > 0x73)
                        {
                            IO.SendData("AA".ToByteArray());
                            comboBox1.SelectedIndex = (receiveByte[11] == 0x33) ? 0 : 1;
                        }
                        else throw new Exception("Error");
                        // The code page byte is matched against the ids rather than used as an
                        // index; no match leaves the selection unchanged.
                        for (int i = 0; i < 256 && i < iCodePageList.Length; i++)
                        {
                            if (iCodePageList[i] == receiveByte[15])
                            {
                                comboBox4.SelectedIndex = i;
                                break;
                            }
                        }
                        // Bytes 16 and 17 hold 0x30 plus the index, as written.
                        comboBox5.SelectedIndex = receiveByte[16] - 0x30;
                        comboBox6.SelectedIndex = receiveByte[17] - 0x30;

                        // Hex digit 68 is byte 34, where line one's 80 digits begin. For firmware
                        // value 657300 line two starts four digits later, matching the 0000 the
                        // write puts between the lines.
                        string temp = BitConverter.ToString(receiveByte).Replace("-", "").Substring(68);
                        int iFirmware = textBox06.Text.ToInt();
                        MsgL1_01.Text = temp.Substring(0, 80);
                        if (iFirmware == 657300)
                            MsgL2_01.Text = temp.Substring(84, 80);
                        else
                            MsgL2_01.Text = temp.Substring(80, 80);
                    }
                    else if (Firmware_type == 5)
                    {
                        // Type 5 fields sit one byte later than in the written block: comboBox1 at
                        // byte 2, scroll bits at 3, code page at 4, comboBox5 and comboBox6 at 6
                        // and 7.
                        IO.SendData("AA".ToByteArray());
                        IO.TransferComplete();
                        IO.SendData(CMD.GetSetting_LD);
                        // The first wait only needs one byte; the second waits longer for all 157.
                        if (!IO.CheckComPortBuffSize(1, 500))
                            throw new Exception("Error");
                        IO.CheckComPortBuffSize(157, 2000);
                        sectemp = IO.TransferComplete();

                        #region Read Data to hex string

                        comboBox1.SelectedIndex = sectemp[2];
                        comboBox4.SelectedIndex = sectemp[4];
                        comboBox5.SelectedIndex = sectemp[6];
                        comboBox6.SelectedIndex = sectemp[7];

                        string temp = BitConverter.ToString(sectemp).Replace("-", "");

                        // Line one starts at hex digit 74 (byte 37) with 80 digits, line two at
                        // 154 with 160, one byte after the write's 36 bytes before the lines.
                        MsgL1_01.Text = temp.Substring(74, 80);
                        MsgL2_01.Text = temp.Substring(154, 160);

                        // Bit 0 of byte 3 is line one's scroll flag and bit 1 line two's, as
                        // tempInvert builds them on write.
                        Scroll_CK1.Checked = (sectemp[3] == 0x01 || sectemp[3] == 0x03);
                        Scroll_CK2.Checked = (sectemp[3] == 0x02 || sectemp[3] == 0x03);
                        #endregion

                        IO.SendData("0C".ToByteArray());

                    }

                    else
                    {
                        // Other types read a 127-byte block laid out as the type 1 to 3 write
                        // block: byte 0, then comboBox6, comboBox1, scroll code, code page, a
                        // skipped byte and comboBox5.
                        IO.SendData(CMD.GetSetting_HP220);
                        if (!IO.CheckComPortBuffSize(1, 500))
                            throw new Exception("Error");
                        IO.CheckComPortBuffSize(127, 2000);
                        sectemp = IO.TransferComplete();

                        #region Read Data to hex string1
                        IO.SendData("".PadRight(40).Replace(" ", "20").ToByteArray());

                        comboBox6.SelectedIndex = sectemp[1];
                        comboBox1.SelectedIndex = sectemp[2];
                        // Scroll codes: 0 both on, 1 only line two, 2 only line one, 3 neither;
                        // the write computes the same code back.
                        switch (sectemp[3])
                        {
                            case 0:

                                Scroll_CK1.Checked = Scroll_CK2.Checked = true;
                                break;
                            case 1:

                                Scroll_CK1.Checked = false;
                                Scroll_CK2.Checked = true;
                                break;
                            case 2:

                                Scroll_CK1.Checked = true;
                                Scroll_CK2.Checked = false;
                                break;
                            case 3:

                                Scroll_CK1.Checked = Scroll_CK2.Checked = false;
                                break;
                        }

                        // Type 2 keeps code pages in comboBox4, filled from the device list; the
                        // others use comboBox3.
                        if (Firmware_type == 2)
                            comboBox4.SelectedIndex = sectemp[4];
                        else
                            comboBox3.SelectedIndex = sectemp[4];

                        comboBox5.SelectedIndex = sectemp[6];

                        string temp = BitConverter.ToString(sectemp).Replace("-", "");

                        // Line one is hex digits 14 to 53 (bytes 7 to 26), line two 54 to 133
                        // (bytes 27 to 66); the rest goes to otherSet.
                        MsgL1_01.Text = temp.Substring(14, 40);
                        MsgL2_01.Text = temp.Substring(54, 80);
                        otherSet = temp.Substring(134);
                        #endregion
                    }
                }
            }
            catch
            {
                // Any exception, including a short reply indexed past its end, lands here.
                GetError = true;
                MessageBox.Show("Read Error !");
            }
            finally
            {
                #region After Set
                // Cells whose text isn't exactly iMsgL digits are reset, so an empty cell becomes
                // 20 or 0020 and every cell has the width the write concatenates.
                for (int i = 0; i < MsgL1.Length; i++) if (MsgL1[i].Text.Length != iMsgL) MsgL1[i].Text = (iMsgL == 2) ? "20" : "0020";
                for (int i = 0; i < MsgL2.Length; i++) if (MsgL2[i].Text.Length != iMsgL) MsgL2[i].Text = (iMsgL == 2) ? "20" : "0020";
                IO.Close();
                AllEnabled(true);

                #endregion
            }
            #endregion
        }

        /// <summary>
        /// Writes the form's settings with the protocol of Firmware_type. The success message shows
        /// only when the port check passed and nothing threw; types other than 0 also ask for a
        /// restart.
        /// </summary>
        void Set_Bt_Click(object sender, EventArgs e)
        {
            #region Download

            Byte[][] Set_CMD = new Byte[][] {
                CMD.SetBaudRate,
                CMD.SetScreenMode,
                CMD.SetInterChar,
                CMD.SetCodePage,
                CMD.SetCommandMode,
                CMD.SetMsg_L1,
               CMD.SetMsg_L2
            };

            ComboBox[] settingCB = new ComboBox[] { comboBox1, comboBox2, comboBox3, comboBox4, comboBox5 };

            CSerial IO = new CSerial();
            bool bSuccess = true;

            try
            {
                AllEnabled(false);
                // Lets the disabled buttons repaint before the blocking port work.
                Application.DoEvents();
                // Outside RDmode, any tab after the second is left for the first.
                if (!RDmode && tabControl1.SelectedIndex > 1) tabControl1.SelectedIndex = 0;
                if (CKBaud_Firmware(false) == -1)
                {
                    MessageBox.Show("Com port Error\u0001\r\nPlease try again\u0001");
                    bSuccess = false;
                    return;
                }

                var COM_id = COMselect_CB.Text.Substring(0, COMselect_CB.Text.IndexOf(' '));
                IO.Open(COM_id.ToInt(), Baudselect_CB.Text.ToInt());
                IO.ClearComPortBuff();
                IO.SendData(CMD.Reset);
                IO.SendData("".PadRight(40).Replace(" ", "20").ToByteArray());
                Thread.Sleep(500);
                switch (Firmware_type)
                {
                    case 0:
                        {
                            int[][] Setting_CBValue = new int[][] { iBaudRateList, iScreenModeList, iInterCharList, iCodePageList, iCommandModeList };

                            // Baud rate, index 0, is skipped on a Bluetooth port. The value sent
                            // is the list entry at the selected index: index 2 of [3, 4, 5] puts 5
                            // in byte 4, and the device must answer 0xAA.
                            for (int i = ((bBluetooth) ? 1 : 0); i < settingCB.Length; i++)
                            {
                                // Combo boxes whose index lies past their value list are skipped.
                                if (settingCB[i].SelectedIndex < Setting_CBValue[i].Length)
                                {
                                    Set_CMD[i][4] = (Byte)Setting_CBValue[i][settingCB[i].SelectedIndex];
                                    IO.SendData(Set_CMD[i]);
                                    if (IO.ReadByte(1, 1000)[0] != 0xAA) throw new Exception("Error");
                                }
                            }

                            #region now_option
                            byte[] buff = CMD.SetStandbyMode;

                            // Byte 4 is 0 for the first item, else 1; bytes 5 and 6 hold the
                            // item's ToInt value times 60, low byte first: an item reading 5 gives
                            // 300, sent as 0x2C and 0x01, which Get_Bt_Click maps to index 2.
                            buff[4] = (Byte)(comboBox6.SelectedIndex == 0 ? 0 : 1);
                            int temp = comboBox6.SelectedItem.ToString().ToInt() * 60;
                            if (temp > 0)
                            {
                                buff[5] = (Byte)(temp % 256);
                                buff[6] = (Byte)(temp < 256 ? 0 : temp / 256);
                            }
                            if (!IO.Check_return(buff, 0xAA, 1)) throw new Exception("Error");



                            String mss = "";
                            // Each cell is right-padded with zeros to iMsgL digits, so an empty
                            // cell adds 00 or 0000.
                            for (int i = 0; i < MsgL1.Length; i++) mss += MsgL1[i].Text.PadRight(iMsgL, '0');

                            if (reverseByteOrder) mss = mss.Text2Unicode();
                            // Byte 5 of the line command is the scroll flag; the command goes
                            // first, then the text with 0000 appended, checked for 0xAA.
                            Set_CMD[5][5] = (Byte)((Scroll_CK1.Checked) ? 1 : 0);
                            IO.SendData(Set_CMD[5]);

                            if (!IO.Check_return((mss + "0000").ToByteArray(), 0xAA, 2)) throw new Exception("Error");
                            mss = "";
                            for (int i = 0; i < MsgL2.Length; i++) mss += MsgL2[i].Text.PadRight(iMsgL, '0');
                            if (reverseByteOrder) mss = mss.Text2Unicode();
                            Set_CMD[6][5] = (Byte)((Scroll_CK2.Checked) ? 1 : 0);
                            IO.SendData(Set_CMD[6]);
                            if (!IO.Check_return((mss + "0000").ToByteArray(), 0xAA, 2)) throw new Exception("Error");

                            #endregion

                            // Advanced boxes are packed one bit each into one byte: the first and
                            // fourth checked give 0x09, appended as 09.
                            if (groupBox4.Visible || bDownload)
                            {
                                CheckBox[] _bAdvance = new CheckBox[] { CK_SP01, CK_SP02, CK_SP03, CK_SP04, CK_SP05, CK_SP06, CK_SP07, CK_SP08 };
                                Byte[] bitvalue = new Byte[] { 0x01, 0x02, 0x04, 0x08, 0x10, 0x20, 0x40, 0x80 };
                                Byte[] bAdvSet00_set = { 0 };
                                for (int i = 0; i < _bAdvance.Length; i++)
                                    if (_bAdvance[i].Checked) bAdvSet00_set[0] |= bitvalue[i];
                                IO.SendData(("1D49A9F1" + BitConverter.ToString(bAdvSet00_set)).ToByteArray());
                                IO.TransferComplete();
                            }


                            // With any of these five boxes checked in RDmode or after bDownload,
                            // the port is closed around button2_Click and reopened; otherwise the
                            // closing sequence is sent.
                            if ((RDmode || bDownload) && (checkBox01.Checked || checkBox02.Checked || checkBox03.Checked || checkBox05.Checked || checkBox08.Checked))
                            {
                                IO.Close();
                                button2_Click(null, null);
                                IO.Open();
                            }
                            else IO.SendData("00000000000000001C41".ToByteArray());
                        }
                        break;

                    #region Firmware_type_else
                    case 1:
                    case 2:
                    case 3:
                        {
                            // Types 1 to 3 need the reply 0x4B before the block is sent.
                            IO.SendData("1BEF0200010500070203".ToByteArray());
                            if (IO.ReadByte(1, 500)[0] != 0x4B) throw new Exception("Error");

                            int checkbox = Scroll_CK1.Checked ? (Scroll_CK2.Checked ? 0 : 2) : (Scroll_CK2.Checked ? 1 : 3);
                            int codepage = (Firmware_type == 2) ? comboBox4.SelectedIndex : comboBox3.SelectedIndex;
                            // The seven-byte header matches the block read in the default branch,
                            // so line one starts at hex digit 14 on both sides.
                            var block = String.Format("AA{0:X2}{1:X2}{2:X2}{3:X2}00{4:X2}",
                                                        comboBox6.SelectedIndex, comboBox1.SelectedIndex, checkbox, codepage, comboBox5.SelectedIndex);

                            String mss = "";
                            String mss2 = "";

                            for (int i = 0; i < MsgL1.Length; i++) mss += MsgL1[i].Text.PadRight(iMsgL, '0');
                            for (int i = 0; i < MsgL2.Length; i++) mss2 += MsgL2[i].Text.PadRight(iMsgL, '0');

                            // Header, both lines and otherSet or 120 zeros are padded to 254 hex
                            // digits, the 127 bytes that read expects.
                            block = block + mss + mss2 + ((otherSet == "") ? "".PadRight(120, '0') : otherSet);

                            IO.SendData(block.PadRight(254, '0').ToByteArray());

                            // The port stays open for 3500 or 2000 before finally closes it.
                            int delay = (Model_CB.SelectedIndex == 4) ? 3500 : 2000;
                            Thread.Sleep(delay);
                        }
                        break;

                    case 4:
                        {
                            IO.SendData(CMD.SetSetting_LCM);
                            IO.TransferComplete();


                            var cp_selectValue = comboBox4.SelectedItem.ToString();
                            int cp_index = comboBox4.SelectedIndex;
                            
                            // Code pages whose names contain these labels are sent as fixed ids
                            // 0xF1 to 0xF4 instead of their list index.
                            if (cp_selectValue.Contains("CP950")) cp_index = 0xF1;
                            else if (cp_selectValue.Contains("CP936")) cp_index = 0xF2;
                            else if (cp_selectValue.Contains("CP949")) cp_index = 0xF3;
                            else if (cp_selectValue.Contains("CP932")) cp_index = 0xF4;
                            
                            // Header: 0x33 plus the comboBox1 index, 30 30 00, code page, 0x30
                            // plus the comboBox5 and comboBox6 indexes; with 16 bytes of 30 it
                            // makes 23 bytes, which the read finds 11 bytes later.
                            string block = string.Format("{0:X2}303000{1:X2}{2:X2}{3:X2}", 0x33 + comboBox1.SelectedIndex, cp_index,0x30 + comboBox5.SelectedIndex, 0x30 + comboBox6.SelectedIndex);

                            block = block + "30303030303030303030303030303030";


                            String mss = "";
                            String mss2 = "";


                            for (int i = 0; i < MsgL1.Length; i++) mss += MsgL1[i].Text.PadRight(iMsgL, '0');
                            for (int i = 0; i < MsgL1.Length; i++) mss2 += MsgL2[i].Text.PadRight(iMsgL, '0');

                            int iFirmware = textBox06.Text.ToInt();
                            // For firmware value 657300 the lines are split by 0000 and followed
                            // by 286 zeros; otherwise only 00 follows.
                            if (iFirmware == 657300)
                                block = block + mss + "0000" + mss2 + "00".PadRight(286, '0');
                            else
                                block = block + mss + mss2 + "00";

                            IO.SendData(block.ToByteArray());
                            IO.SendData(CMD.LockSetting_LCM);
                        }
                        break;
                    case 5:
                        {
                            // Type 5 runs a fixed handshake; only the last step's 0xAA reply is
                            // checked.
                            IO.SendData("1BED0200010600010007".ToByteArray());
                            IO.TransferComplete();
                            IO.SendData("AA".ToByteArray());
                            IO.TransferComplete();
                            IO.SendData("AABBCCDD".ToByteArray());
                            if (IO.ReadByte(1, 500)[0] != 0xAA) throw new Exception("Error");

                            var tempInvert = (Scroll_CK1.Checked ? 0x01 : 0x00) + (Scroll_CK2.Checked ? 0x02 : 0x00);

                            var cp_index_LD = comboBox4.SelectedIndex;
                            

                            // Eight header bytes: 00, comboBox1, scroll bits, code page, 00,
                            // comboBox5, comboBox6, comboBox2; with the 28 zero bytes they make
                            // the 36 bytes before the lines.
                            string block = String.Format("00{0:X2}{1:X2}{2:X2}00{3:X2}{4:X2}{5:X2}",
                                                        comboBox1.SelectedIndex, tempInvert, cp_index_LD,
                                                        comboBox5.SelectedIndex, comboBox6.SelectedIndex, comboBox2.SelectedIndex);

                            String mss = "";
                            String mss2 = "";
                            for (int i = 0; i < MsgL1.Length; i++) mss += MsgL1[i].Text.PadRight(iMsgL, '0');
                            for (int i = 0; i < MsgL2.Length; i++) mss2 += MsgL2[i].Text.PadRight(iMsgL, '0');

                            block = block + "0".PadRight(56, '0') + mss + mss2;

                            IO.SendData(block.ToByteArray());

                            // The block and the closing sequence must each be answered with 0xAA.
                            if (IO.ReadByte(1, 500)[0] != 0xAA) throw new Exception("Error");
                            IO.SendData("11223355".ToByteArray());
                            if (IO.ReadByte(1, 500)[0] != 0xAA) throw new Exception("Error");
                        }
                        break;
                        #endregion
                }
            }
            catch
            {
                MessageBox.Show("Download Error\u0001");
                bSuccess = false;
            }
            finally
            {
                IO.Close();
                AllEnabled(true);
                // A port-check failure clears bSuccess before its return, so no success message
                // follows.
                if (bSuccess) MessageBox.Show((Firmware_type == 0) ? "Download Success!" : "Download Success!\nPlease Restart");
            }

            #endregion
        }

        #region Method

        /// <summary>
        /// Sends a list query, fills the combo box and returns each item's device value, or null if
        /// the port is closed or nothing came back. Byte 0 of the reply is the current value and
        /// each later item's value is the byte after a line feed: reply 05 03 'x' 0D 0A 05 'y',
        /// yielding two items, gives values 3 and 5, and item 1 is selected as it equals 5.
        /// </summary>
        int[] CBsetting(CSerial serial, Byte[] cmd, ComboBox CB, Byte stop = 0, string spr = "\r\n")
        {
            if (!serial.IsOpen) return null;

            serial.SendData(cmd);
            Byte[] settingNum = serial.TransferComplete(stop);
            if (settingNum.Length == 0) return null;

            string[] stringSeparators = new string[] { "\r\n",spr };

            string _num = settingNum.ReadByte2Str(false,1);
            // Outside RDmode these code page entries are removed from the text before splitting.
            if (!RDmode)
            {
                _num = _num.Replace("CP-997", "").Replace("CP997", "");
            }
            string[] _text = _num.Split(stringSeparators, StringSplitOptions.RemoveEmptyEntries);
            CB.Items.Clear();
            CB.Items.AddRange(_text);
            // Byte 3 of the command decides which string list keeps the items; other values keep
            // none.
            switch (cmd[3])
            {
                case 0x1:
                    sBaudRateList = _text;
                    break;
                case 0x2:
                    sScreenModeList = _text;
                    break;
                case 0x3:
                    sInterCharList = _text;
                    break;
                case 0x4:
                    sCodePageList = _text;
                    break;
                case 0x5:
                    sCommandModeList = _text;
                    break;
            }

            var setValue = new int[CB.Items.Count];
            // The first value is byte 1 when there are several items, else byte 0.
            setValue[0] = CB.Items.Count > 1 ? settingNum[1] : settingNum[0];
            var CR = settingNum[0];
            for (int i = 0, j = 1; i < settingNum.Length && j < setValue.Length; i++)
            {
                // A line feed at index 0 is ignored; ++i moves onto the value byte so it isn't
                // tested as a line feed.
                if (i != 0 && settingNum[i] == 0x0A) setValue[j++] = settingNum[++i];// (for example: 12\r\n13)
            }

            // The first item whose value equals byte 0 is selected; with no match nothing is
            // selected, since Clear left the index at -1.
            for (int i = 0; i < setValue.Length; i++) if (setValue[i] == CR) 
                {
                CB.SelectedIndex = i;
                break;
            }

            return setValue;
        }

        /// <summary>
        /// Sets iMsgL, byte reversal and scroll box visibility from the chosen model; for two
        /// models reverseByteOrder depends on Firmware_type as it is at the moment of selection.
        /// </summary>
        private void Model_CB_SelectedIndexChanged(object sender, EventArgs e)
        {

            if (Model_CB.SelectedIndex > -1)
            {
                string str = Model_CB.SelectedItem.ToString();

                // groupBox2 shows only for the two models compared here, and Bt_ISP's caption
                // follows it.
                groupBox2.Visible = (str == "LCM960" || str == "LD960");
                Bt_ISP.Text = (groupBox2.Visible) ? "ISP / Codepage" : "ISP";
                Application.DoEvents();
                var Oldmode = iMsgL;

                switch (str)
                {
                    case "LCM220":
                        iMsgL = 2;
                        reverseByteOrder = false;
                        Scroll_CK2.Visible = Scroll_CK1.Visible = false;
                        break;

                    case "LCM960":
                        iMsgL = 4;
                        reverseByteOrder = (Firmware_type != 4);
                        Scroll_CK2.Visible = Scroll_CK1.Visible = false;
                        break;

                    case "LD960":
                        iMsgL = 4;
                        reverseByteOrder = (Firmware_type != 5);
                        Scroll_CK2.Visible = Scroll_CK1.Visible = true;
                        break;

                    case "TD650":
                        iMsgL = 4;
                        reverseByteOrder = false;
                        Scroll_CK2.Visible = Scroll_CK1.Visible = true;
                        break;

                    default:
                        iMsgL = 2;
                        reverseByteOrder = false;
                        Scroll_CK2.Visible = Scroll_CK1.Visible = true;
                        break;
                }

                // On a width change the lines are rebuilt: the texts are cleared and applied, the
                // first cells set to 160 zeros, then the saved texts applied again with the new
                // iMsgL.
                if (iMsgL != Oldmode)
                {
                    var Old_MA01 = Msg01.Text;
                    var Old_MA02 = Msg02.Text;
                    Msg01.Text = Msg02.Text = "";
                    Msg01_Leave(null, null);
                    Msg02_Leave(null, null);
                    MsgL1[0].Text = "".PadRight(160, '0');
                    MsgL2[0].Text = "".PadRight(160, '0');
                    Msg01.Text = Old_MA01;
                    Msg02.Text = Old_MA02;
                    Msg01_Leave(null, null);
                    Msg02_Leave(null, null);
                }
            }
        }

        /// <summary>
        /// Buttons stay disabled during the port check and are re-enabled whatever its result.
        /// </summary>
        void SetDef_Bt_Click(object sender, EventArgs e)
        {
            AllEnabled(false);

            if (CKBaud_Firmware(true) == -1)
            {
                MessageBox.Show("Com port Error\u0001\r\nPlease try again\u0001");
            }
            else
            {
                // Defaults are applied only after the port and firmware check succeeds.
                SetDef();
            }
            AllEnabled(true);
        }

        #endregion

        #endregion
    }
}
