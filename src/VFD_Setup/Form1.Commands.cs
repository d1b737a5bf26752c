/*
 * Drives a serial-attached display from a Windows Forms form, with five jobs: flashing firmware,
 * sending test text and character-table patterns, acting as a raw hex or text command console,
 * writing identity strings, and picking the matching model entry. Each job creates its own
 * CSerial, opens the port number taken from the text of COMselect_CB before the first space, and
 * closes it in a finally block. Display output is built as hex strings by Text_show and Codepage,
 * then turned into bytes by ConfigHelper.ToByteArray inside Send. The fields first and blink carry
 * state between Text_show calls. The caption of GB_Codepage, switched by button4_Click, acts as
 * the mode flag for both Bt_Test_Click and Codepage. All work runs on the UI thread, so
 * Thread.Sleep pauses the form and Application.DoEvents is used to repaint during long loops.
 */
using System;
using System.Data;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Management;

namespace VFD_Setup
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Flashes Bin to the device and returns true only if the handshake, the erase, every
        /// written block and the closing command are all acknowledged. Any exception returns false,
        /// and the port is closed in every case.
        /// </summary>
        private bool UpdateLCM960(Byte[] Bin)
        {
            CSerial mySerial = new CSerial();
            // Every exchange in this method goes through Check_return with 0xAA and an expected
            // count. Only the erase expects more than one acknowledgement byte.
            byte[] cmdLCM960GetVer = { 0x02, 0x55, 0xaa };
            byte[] cmdLCM960Erase = { 0x00, 0x55, 0xaa };
            byte[] cmdLCM960end = { 0x05, 0x55, 0xaa };
            // Change baud rate to 115200 for flashing
            byte[] Change960baudrate = { 0x1d, 0x49, 0x80,
                    0x4C, 0x41, 0x42, 0x41, 0x55, 0x4C, 0x41, 0x42, 0x41, 0x55 };

            try
            {
                // A combo text with no space makes IndexOf return -1, so Substring throws and the
                // outer catch returns false.
                string COM = COMselect_CB.Text.Substring(0, COMselect_CB.Text.IndexOf(' '));
                label10.Text = "Status : Connecting";
                bool ok = true;
                if (!mySerial.Open(ConfigHelper.ToInt(COM), 115200))
                    return false;
                mySerial.ClearComPortBuff();
                // If the device does not answer at 115200, the method reopens port number 0 at the
                // rate chosen in Baudselect_CB. It then sends four zero bytes followed by the
                // rate-change command, and reopens at 115200 only if that command is acknowledged.
                if (!mySerial.Check_return(cmdLCM960GetVer, 0xAA, 1))
                {
                    mySerial.Close();
                    mySerial.Open(0, ConfigHelper.ToInt(Baudselect_CB.Text));
                    mySerial.SendData(ConfigHelper.ToByteArray("00000000"));
                    mySerial.ClearComPortBuff();
                    // ok takes the result of the rate-change check. A refused change leaves ok
                    // false and the method returns false below.
                    if ( ok = mySerial.Check_return(Change960baudrate, 0xAA, 1))
                    {  // UpdateMode Setup to 115200
                        mySerial.Close();
                        mySerial.Open(0, 115200);
                        // Waits two seconds after reopening at the new rate before asking the
                        // device to answer again.
                        Thread.Sleep(2000);
                        ok = mySerial.Check_return(cmdLCM960GetVer, 0xAA, 1);
                    }
                }
                if (!ok) 
                    return false;
                label10.Text = "Status : Erasing";
                // Without five 0xAA bytes for the erase, no block is written.
                if (!mySerial.Check_return(cmdLCM960Erase, 0xAA, 5))
                    return false;

                // Each frame is 262 bytes: a 3-byte header, a 3-byte big-endian address in
                // cmd[3..5], and 256 data bytes from cmd[6] onward. The header stays fixed, while
                // the address and data are rewritten for every block.
                byte[] cmd = new byte[262];
                cmd[0] = 0x01;
                cmd[1] = 0x55;
                cmd[2] = 0xaa;

                // Blocks are sent from the highest address downward, 256 bytes at a time. The loop
                // variable i only counts blocks, and pos tracks the address.
                int pos = 0x07fe00;
                int code = 1;
                int RDcount = 0;
                int barmax = 0;

                // 248*8 = 1984 blocks of 256 bytes, which is 507,904 bytes; the last block written
                // starts at 0x07FE00 - 1983*256 = 0x003F00.
                FUprogressBar.Maximum = 248*8;
                FUprogressBar.Minimum = 0;
                FUprogressBar.Value = 0;
                barmax = FUprogressBar.Maximum - FUprogressBar.Minimum;
                for (int i = 0; i < FUprogressBar.Maximum; i++, pos -= 256)
                {
                    // In RDmode the first three blocks are always sent. After that, a block made
                    // only of zero bytes leaves code at 0 and is not sent. Outside RDmode, RDcount
                    // just keeps rising and every block is sent.
                    if (RDmode && RDcount >= 3)
                    {
                        code = 0;
                        for (int j = 0; j < 256; j++)
                        {
                            cmd[j + 6] = Bin[pos + j];
                            if (cmd[j + 6] != 0)
                                code = 1;
                        }
                    }
                    else
                    {
                        RDcount++;
                        for (int j = 0; j < 256; j++) cmd[j + 6] = Bin[pos + j];
                    }
                    FUprogressBar.Value++;
                    // A skipped block still advances Value but also raises Minimum and lowers
                    // barmax. This way the percentage counts only blocks actually sent. code is
                    // reset to 1 so the next block is judged afresh.
                    if (code == 0)
                    {
                        code = 1;
                        barmax--;
                        FUprogressBar.Minimum++;
                        Application.DoEvents();
                    }
                    else
                    {
                        // The byte casts keep the low 8 bits of each shift. For example, pos
                        // 0x07FE00 gives cmd[3]=0x07, cmd[4]=0xFE and cmd[5]=0x00.
                        cmd[3] = (byte)(pos >> 16);
                        cmd[4] = (byte)(pos >> 8);
                        cmd[5] = (byte)pos;
                        // Tries each block up to three times (j = 0, 1, 2), and gives up the whole
                        // update when the third try is not acknowledged.
                        for (int j = 0; ; j++)
                        {
                            if (mySerial.Check_return(cmd, 0xAA, 1))
                            {
                                break;
                            }
                            if (j == 2) return false;
                        }
                    }
                    // Value minus Minimum is the number of blocks sent so far. For example, after
                    // 10 blocks with 4 skipped, Value is 10, Minimum is 4 and barmax is 1980, so
                    // the display shows 100*6/1980 = 0%.
                    label10.Text = "Status :Update  " + (100 * (FUprogressBar.Value - FUprogressBar.Minimum) / barmax) + "%";

                    Application.DoEvents();
                }
                // After the last block, the update result is whether the device acknowledges
                // cmdLCM960end.
                return mySerial.Check_return(cmdLCM960end, 0xAA, 1);
            }
            catch { return false; }
            finally { mySerial.Close(); }
        }

        /// <summary>
        /// Routes every test button to a hex string for Send. Each Codepage button sends the upper
        /// ranges 0x80–0xE0 when GB_Codepage reads "Codepage", and 0x20–0x60 otherwise. Bt_Text03
        /// sends 60 hex "20" pairs, which is 60 space bytes. Bt_AllText runs the demo sequence,
        /// Send type 2.
        /// </summary>
        private void Bt_Test_Click(object sender, EventArgs e)
        {
            if (sender.Equals(Bt_Text01))
                Send(Text_show(false));
            else if (sender.Equals(Bt_Text02))
                Send(Text_show(true));
            else if (sender.Equals(Bt_Text03))
                Send("".PadRight(60).Replace(" ", "20"));
            else if (sender.Equals(Bt_AllText))
                Send("",2);
            else if (sender.Equals(Bt_Codepage01) && GB_Codepage.Text == "Codepage")
                Send(Codepage(0x80));
            else if (sender.Equals(Bt_Codepage02) && GB_Codepage.Text == "Codepage")
                Send(Codepage(0xA0));
            else if (sender.Equals(Bt_Codepage03) && GB_Codepage.Text == "Codepage")
                Send(Codepage(0xC0));
            else if (sender.Equals(Bt_Codepage04) && GB_Codepage.Text == "Codepage")
                Send(Codepage(0xE0));
            else if (sender.Equals(Bt_Codepage01))
                Send(Codepage(0x20));
            else if (sender.Equals(Bt_Codepage02))
                Send(Codepage(0x40));
            else if (sender.Equals(Bt_Codepage03))
                Send(Codepage(0x60));
        }

        /// <summary>
        /// Builds the hex string for Text_T, adding reverse, blink, cursor-position and first-use
        /// prefixes or suffixes as needed. The method writes the fields blink and first and can
        /// rewrite Text_R and Text_C.
        /// </summary>
        private String Text_show(bool Textat = false)
        {
            string text;
            string encpage = "";
            if (CB_Codepage.SelectedIndex > -1)
                encpage = CB_Codepage.SelectedItem.ToString().ToUpper();
            // Only entries containing "CP-9" or "KATAKANA" use a multibyte encoding. Everything
            // else goes through Encoding.ASCII, which turns non-ASCII characters into '?'. If
            // GetEncoding throws, the text is encoded with 437 instead.
            if (encpage.Contains("CP-9") || encpage.Contains("KATAKANA"))
            {
                Encoding encp;
                int dwCodePage = 0;
                try
                {
                    if (encpage.Contains("KATAKANA"))
                        dwCodePage = 932;
                    else dwCodePage = ConfigHelper.ToInt(encpage);
                    encp = Encoding.GetEncoding(dwCodePage);
                }
                catch
                {
                    encp = Encoding.GetEncoding(437);
                }
                text = BitConverter.ToString(encp.GetBytes(Text_T.Text)).Replace("-", "");
                // The switch tests dwCodePage, not the encoding actually used. If ToInt threw,
                // dwCodePage is still 0 and nothing is wrapped. If only GetEncoding failed, the
                // number is kept, so a wrapper can surround 437 bytes.
                switch (dwCodePage)
                {
                    case 950:
                        text = "1B74F1" + text + "0000";
                        break;
                    case 936:
                        text = "1B74F2" + text + "0000";
                        break;
                    case 932:
                        text = "1B74F4" + text + "0000";
                        break;
                    case 949:
                        text = "1B74F3" + text + "0000";
                        break;
                }
            }
            else
                text = BitConverter.ToString(Encoding.ASCII.GetBytes(Text_T.Text)).Replace("-", "");

            // Reverse mode wraps only the text with on and off sequences, so any position prefix
            // added later stays outside the wrapper.
            if (Ck_R.Checked)
                text = "1F7201" + text + "1F7200";
            // blink remembers that a blink-on sequence was sent. The first call after Ck_B is
            // cleared appends the off sequence once and resets blink, and later calls append
            // nothing.
            if (Ck_B.Checked)
            {
                blink = true;
                text += "1F450A";
            }
            if (!Ck_B.Checked && blink)
            {
                blink = false;
                text += "1F4500";
            }
            // Row must be 1–2 and column 1–20. Any other value, or text that does not parse,
            // becomes 1, and the text box is corrected to "1".
            if (Textat)
            {
                int R = 0, C = 0;
                try
                {
                    R = Convert.ToInt32(Text_R.Text);
                    if (R > 2 || R < 1) throw new Exception("=1");
                }
                catch { R = 1; Text_R.Text = "1"; }
                try
                {
                    C = Convert.ToInt32(Text_C.Text);
                    if (C > 20 || C < 1) throw new Exception("=1");
                }
                catch { C = 1; Text_C.Text = "1"; }

                // The first model test that matches decides the position format. LD220 sends row
                // then column, while CD5220, LOGIC and the default send column then row. UTC uses
                // a single byte R*20+C; for example, row 2, column 5 gives 45, written as "2D".
                string Model = comboBox5.SelectedItem.ToString().ToUpper();
                if (Model.Contains("LD220"))
                    text = "1B43" + string.Format("{0:X2}{1:X2}", R, C) + text;
                else if (Model.Contains("UTC"))
                    text = "10" + string.Format("{0:X2}", R * 20 + C) + text;
                else if (Model.Contains("CD5220"))
                    text = "1B6C" + string.Format("{0:X2}{1:X2}", C, R) + text;
                else if (Model.Contains("LOGIC"))
                    text = "1B6C" + string.Format("{0:X2}{1:X2}", C, R) + text;
                else
                    text = "1F24" + string.Format("{0:X2}{1:X2}", C, R) + text;
            }
            // Only the first call after first is set to true gets the extra prefix. Send type 2
            // sets first so its demo starts with it.
            if (first)
            {
                first = false;
                text = "1B40" + text;
            }
            return text;
        }

        /// <summary>
        /// Builds two 20-character display lines of consecutive character codes starting at Start.
        /// The command prefix depends on the GB_Codepage mode and the selected model.
        /// </summary>
        private String Codepage(Byte Start)
        {
            Byte[] cp = new Byte[40];
            for (int i = 0; i < cp.Length; i++)
                cp[i] = 0x20;
            // The first 16 bytes get Start to Start+15, and bytes 20–35 get Start+16 to Start+31.
            // The rest stay 0x20. For example, Start 0x80 fills 80–8F on line one and 90–9F on
            // line two. Start is a byte, so 0xE0+31 still fits.
            for (int i = 0; i < 16; i++)
            {
                cp[i] = Start;
                cp[i + 20] = (Byte)(Start + 16);
                Start++;
            }

            string encpage;
            try
            {
                // Takes the device code for the selected entry as two hex digits. With nothing
                // selected, index -1 throws and "00" is used.
                if (GB_Codepage.Text == "Codepage")
                    encpage = string.Format("{0:X2}", iCodePageList[CB_Codepage.SelectedIndex]);
                else
                    encpage = string.Format("{0:X2}", iInterCharList[CB_InterChar.SelectedIndex]);
            }
            catch { encpage = "00"; }
            string temp = BitConverter.ToString(cp).Replace("-", "");

            string Model = comboBox5.SelectedItem.ToString().ToUpper();
            string cmd = "";
            // The table-select sequence is added only when sCodePageList has more than one entry.
            string cmd1 = sCodePageList.Length > 1 ? "1B74" + encpage : "";
            if (GB_Codepage.Text == "Codepage")
            {
                // The listed models receive the 80 hex characters back to back. Others get a 1F24
                // cursor move before each 40-character half, column 1 row 1 and then column 1 row
                // 2, matching Text_show's default position format.
                if (Model.Contains("LD220") || Model.Contains("UTC") || Model.Contains("CD5220") || Model.Contains("LOGIC"))
                    cmd = "0B" + cmd1 + temp.Substring(0, 40) + temp.Substring(40, 40);
                else
                    cmd = "0B" + cmd1 + "1F240101" + temp.Substring(0, 40) + "1F240102" + temp.Substring(40, 40);
            }
            else
            {
                // InterChar mode always uses the 1B52 sequence with the selected code and ignores
                // the model.
                cmd = "0B1B52" + encpage + temp.Substring(0, 40) + temp.Substring(40, 40);
            }
            return cmd;
        }

        /// <summary>
        /// Fills the list lazily the first time it is opened while still empty.
        /// </summary>
        private void CB_Codepage_DropDown(object sender, EventArgs e)
        {
            if (CB_Codepage.Items.Count < 1)
                Bt_ReCodepage_Click(null, null);
        }

        /// <summary>
        /// Runs Get_Bt_Click first, then reloads both combo boxes from sCodePageList and
        /// sInterCharList. Each list is cleared first so entries are not duplicated.
        /// </summary>
        private void Bt_ReCodepage_Click(object sender, EventArgs e)
        {
            Get_Bt_Click(null, null);
            CB_Codepage.Items.Clear();
            CB_Codepage.Items.AddRange(sCodePageList);
            CB_InterChar.Items.Clear();
            CB_InterChar.Items.AddRange(sInterCharList);
        }

        /// <summary>
        /// Sends a hex string over a freshly opened port, disabling the form's controls for the
        /// duration. type 0 only sends, type 1 also reads a reply, type 2 runs the display demo,
        /// and type 3 does nothing.
        /// </summary>
        private byte[] Send(string data,int type= 0)
        {
            CSerial mySerial = new CSerial();
            // The default reply is one zero byte. Callers get that array back when the port fails
            // to open, when type is not 1, or after an exception.
            byte[] reply = new byte[] { 0 };
            try
            {
                AllEnabled(false);
                string COM = COMselect_CB.Text.Substring(0, COMselect_CB.Text.IndexOf(' '));
                if (!mySerial.Open(ConfigHelper.ToInt(COM), ConfigHelper.ToInt(Baudselect_CB.Text)))
                {
                    // In repeat mode, a failed open waits half a second, so the loop in
                    // SendCmd_Bt_Click does not retry nonstop.
                    if(CK_Repeatmode.Checked)
                        Thread.Sleep(500);
                    return reply;
                }
                mySerial.ClearComPortBuff();
                if (type == 0) mySerial.SendData(ConfigHelper.ToByteArray(data));
                else if (type == 1)
                {
                    mySerial.SendData(ConfigHelper.ToByteArray(data));
                    // TransferComplete is called with 11 and 999, and its result becomes the
                    // returned reply.
                    reply = mySerial.TransferComplete(11, 999);
                }
                else if (type == 2)
                {
                    // Locks the text and codepage groups and clears reverse and blink so the demo
                    // starts from plain text. Setting first makes the first Text_show output carry
                    // the reset prefix.
                    GB_Text.Enabled = GB_Codepage.Enabled = Ck_R.Checked = Ck_B.Checked = false;
                    first = true;
                    Application.DoEvents();
                    Text_T.Text = "0123456789";
                    mySerial.SendData(ConfigHelper.ToByteArray(Text_show()));
                    Thread.Sleep(1000);
                    // Shows the sample four ways, one second or two apart: plain, reverse, blink,
                    // then reverse plus blink. Text_show reads the checkboxes at each call.
                    Ck_R.Checked = true;
                    mySerial.SendData(ConfigHelper.ToByteArray(Text_show()));
                    Thread.Sleep(1000);
                    Ck_R.Checked = false;
                    Ck_B.Checked = true;
                    mySerial.SendData(ConfigHelper.ToByteArray(Text_show()));
                    Thread.Sleep(2000);
                    Ck_R.Checked = true;
                    mySerial.SendData(ConfigHelper.ToByteArray(Text_show()));
                    Thread.Sleep(2000);
                    mySerial.SendData(ConfigHelper.ToByteArray("".PadRight(40).Replace(" ", "20")));
                    Thread.Sleep(100);
                    // Clearing Ck_B while blink is still true makes the first positioned "O" carry
                    // the blink-off suffix. The loop then places "O" at all 40 positions, row 1–2
                    // by column 1–20, and the screen is blanked with 40 spaces at the end.
                    Text_T.Text = "O";
                    Ck_R.Checked = Ck_B.Checked = false;
                    for (int r = 1; r < 3; r++)
                        for (int c = 1; c < 21; c++)
                        {
                            Text_R.Text = Convert.ToString(r);
                            Text_C.Text = Convert.ToString(c);
                            mySerial.SendData(ConfigHelper.ToByteArray(Text_show(true)));
                            Thread.Sleep(100);
                            Application.DoEvents();
                        }
                    Text_T.Text = "0123456789";
                    Thread.Sleep(1000);
                    mySerial.SendData(ConfigHelper.ToByteArray("".PadRight(40).Replace(" ", "20")));
                    GB_Text.Enabled = GB_Codepage.Enabled = true;
                }
                else if (type == 3)
                {
                }


                return reply;
            }
            catch
            {
                MessageBox.Show("Error");
            }
            finally
            {
                mySerial.Close();
                AllEnabled(true);
            }
            return reply;
        }

        /// <summary>
        /// Switches between Codepage and InterChar mode by rewriting captions. GB_Codepage.Text is
        /// compared literally in Bt_Test_Click and Codepage, so those strings must stay identical.
        /// </summary>
        private void button4_Click(object sender, EventArgs e)
        {
            button4.Enabled = false;
            if (button4.Text == "->InterChar")
            {
                button4.Text = "->Codepage";
                GB_Codepage.Text = "InterChar";
                CB_InterChar.Visible = true;
                CB_Codepage.Visible = false;
                Bt_Codepage01.Text = "InterChar 0x20~0x3F";
                Bt_Codepage02.Text = "InterChar 0x40~0x5F";
                Bt_Codepage03.Text = "InterChar 0x60~0x7F";
                Bt_Codepage04.Visible = false;
            }
            else
            {
                button4.Text = "->InterChar";
                GB_Codepage.Text = "Codepage";
                CB_InterChar.Visible = false;
                CB_Codepage.Visible = true;
                Bt_Codepage01.Text = "Codepage 0x80~0x9F";
                Bt_Codepage02.Text = "Codepage 0xA0~0xBF";
                Bt_Codepage03.Text = "Codepage 0xC0~0xDF";
                Bt_Codepage04.Text = "Codepage 0xE0~0xFF";
                Bt_Codepage04.Visible = true;
            }
            button4.Enabled = true;
        }

        private void Text_T_KeyDown(object sender, KeyEventArgs e)
        {
            // Key value 13 (Enter) acts like pressing Bt_Text01.
            if (e.KeyValue == 13)
                Bt_Test_Click(Bt_Text01, null);
        }

        private void CK_TEXTmode_CheckedChanged(object sender, EventArgs e)
        {
            Codepage_num.Visible = CK_TEXTmode.Checked;
        }

        private void CK_Repeatmode_CheckedChanged(object sender, EventArgs e)
        {
            RepeatSpeed_num.Visible = CK_Repeatmode.Checked;
        }

        private void checkBox1_CheckedChanged(object sender, EventArgs e)
        {
            this.TX_CMD.RightToLeft = checkBox1.Checked ? System.Windows.Forms.RightToLeft.Yes : System.Windows.Forms.RightToLeft.No;
        }

        /// <summary>
        /// Console send. The do/while repeats the whole send as long as CK_Repeatmode is checked.
        /// The inner catch swallows every exception, so one failed pass does not stop the loop.
        /// </summary>
        private void SendCmd_Bt_Click(object sender, EventArgs e)
        {
            do try
                {
                    if (!CK_TEXTmode.Checked)
                    {
                        // Normalises hex input. For example, "0x1b, 0x40" becomes "1B40" and is
                        // shown back as "1B 40" before sending. Any character that is not a hex
                        // digit is removed one by one, with i stepped back after each removal.
                        string str = TX_CMD.Text.ToUpper().Replace("0X", "").Replace(",", "").Replace(" ", "");
                        for (int i = 0; i < str.Length; i++)
                            if (!Uri.IsHexDigit(str[i]) && str[i] != ' ')
                            {
                                str = str.Substring(0, i) + str.Substring(i + 1);
                                i--;
                            }
                        // Fewer than two hex digits is not a byte. The break leaves the do/while
                        // entirely, even in repeat mode.
                        if (str.Length < 2)
                        {
                            TX_CMD.Text = str;
                            break;
                        }
                        byte[] b = ConfigHelper.ToByteArray(str);
                        TX_CMD.Text = BitConverter.ToString(b).Replace("-", " ");
                        Record_TX.AppendText("Send : " + TX_CMD.Text + "\r\n");
                        var Rec = Send(TX_CMD.Text,1);
                        if (Rec.Length > 0)
                        {
                            string temp = BitConverter.ToString(Rec).Replace("-", " ");
                            Record_TX.AppendText("Reply : " + temp + "\r\n");
                            temp = "";
                            // The ASCII column shows bytes above 32 as characters and everything
                            // else, including space, as '.'.
                            for (int i = 0; i < Rec.Length; i++)
                                temp += Rec[i] > 32 ? Encoding.ASCII.GetString(Rec, i, 1) : ".";
                            Record_TX.AppendText("ASCII : " + temp + "\r\n");
                        }
                        Record_TX.AppendText("----------------\r\n");
                    }
                    else
                    {
                        int CodeP = ConfigHelper.ToInt(Codepage_num.Text);
                        try
                        {
                            // Text mode encodes with the typed code page. 0 or a number
                            // GetEncoding rejects falls back to 437.
                            if (CodeP == 0) CodeP = 437;
                            Encoding.GetEncoding(CodeP);
                        }
                        catch { CodeP = 437; }
                        Encoding encp = Encoding.GetEncoding(CodeP);
                        string temp = BitConverter.ToString(encp.GetBytes(TX_CMD.Text)).Replace("-", " ");
                        Record_TX.AppendText("Send : " + temp + "\r\n");
                        Record_TX.AppendText("ASCII : " + TX_CMD.Text + "\r\n");
                        Send(temp);
                    }
                    // The delay between repeats is RepeatSpeed_num read as milliseconds.
                    if (CK_Repeatmode.Checked)
                        System.Threading.Thread.Sleep(ConfigHelper.ToInt(RepeatSpeed_num.Text));
                }
                catch { }
            while (CK_Repeatmode.Checked);
        }

        private void button3_Click(object sender, EventArgs e)
        {
            Record_TX.Text = "";
        }

        private void TX_CMD_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyValue == 13)
            {
                if (SendCmd_Bt.Enabled)
                {
                    SendCmd_Bt_Click(null, null);
                    e.Handled = true;
                }
            }
        }

        private void TX_CMD_DoubleClick(object sender, EventArgs e)
        {
            TX_CMD.SelectAll();
        }

        /// <summary>
        /// Sends the single hex byte 0B through the console path, then restores the mode checkbox
        /// and text. SendCmd_Bt_Click overwrites TX_CMD.Text, so the restore is needed.
        /// </summary>
        private void button5_Click(object sender, EventArgs e)
        {
            var CK = CK_TEXTmode.Checked;
            var TX = TX_CMD.Text;

            TX_CMD.Text = "0B";
            CK_TEXTmode.Checked = false;
            SendCmd_Bt_Click(null, null);

            CK_TEXTmode.Checked = CK;
            TX_CMD.Text = TX;
        }

        /// <summary>
        /// Same pattern as button5_Click, with the byte 0C.
        /// </summary>
        private void button7_Click(object sender, EventArgs e)
        {
            var CK = CK_TEXTmode.Checked;
            var TX = TX_CMD.Text;
            TX_CMD.Text = "0C";
            CK_TEXTmode.Checked = false;
            SendCmd_Bt_Click(null, null);
            CK_TEXTmode.Checked = CK;
            TX_CMD.Text = TX;
        }

        /// <summary>
        /// Packs five identity fields into one "@@@"-separated string for Down_advSet. An unchecked
        /// field stays an empty slot, so positions still line up with the command order there.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            TextBox[] TextB = { textBox01, textBox02, textBox03, textBox05, textBox08 };
            CheckBox[] CheckB = { checkBox01, checkBox02, checkBox03, checkBox05, checkBox08 };
            AllEnabled(false);
            var WriteAdvSet = "";
            // VID and PID keep only their last four characters; for example, "VID:067B" becomes
            // "067B".
            WriteAdvSet += checkBox01.Checked ? textBox01.Text.Substring(textBox01.Text.Length - 4) : "";
            WriteAdvSet += "@@@";
            WriteAdvSet += checkBox02.Checked ? textBox02.Text.Substring(textBox02.Text.Length - 4) : "";
            WriteAdvSet += "@@@";
            // ignore VID PID 
            for (int i = 2; i < CheckB.Length; i++)
            {
                if (CheckB[i].Checked)
                    WriteAdvSet += TextB[i].Text;
                WriteAdvSet += "@@@";
            }
            // The string ends with "@@@", so the split in Down_advSet gives six parts, and the
            // empty sixth is skipped. A failure is reported only in RDmode.
            if (!Down_advSet(WriteAdvSet))
            {
                if (RDmode)
                    MessageBox.Show("Download RD-setting Error");
            }
            AllEnabled(true);
        }

        /// <summary>
        /// Fills the identity boxes with default values. The description suffix is "VFD" when the
        /// model name contains "LD", otherwise "LCM".
        /// </summary>
        private void button6_Click(object sender, EventArgs e)
        {
            string M = Model_CB.SelectedItem.ToString();
            textBox01.Text = "VID:067B";
            textBox02.Text = "PID:2303";
            textBox03.Text = "DORDELIN POS " + (M.Contains("LD") ? "VFD" : "LCM");
            textBox05.Text = M;
            textBox08.Text = "0000-0000-0000-0000";
        }

        /// <summary>
        /// Writes each non-empty field with the CMD entry at the same index, in order. Returns
        /// false on an open failure, a missing acknowledgement or any exception, and closes the
        /// port in every case.
        /// </summary>
        bool Down_advSet(string sSetting)
        {
            byte[][] cmd = { CMD.SetVID, CMD.SetPID, CMD.Setdescription,
                           CMD.SetDeviceName,CMD.SetSerial};
            CSerial mySerial = new CSerial();
            try
            {
                string[] sp = { "@@@" };
                var data = sSetting.Split(sp, StringSplitOptions.None);
                string COM = COMselect_CB.Text.Substring(0, COMselect_CB.Text.IndexOf(' '));
                if (!mySerial.Open(ConfigHelper.ToInt(COM), ConfigHelper.ToInt(Baudselect_CB.Text)))
                    return false;
                mySerial.ClearComPortBuff();
                // Each field is sent as its command bytes, then the ASCII text, then a zero byte.
                // The device must answer with one 0xAA byte, otherwise an exception ends the whole
                // write.
                if (data[0] != "")
                {
                    mySerial.SendData(cmd[0]);
                    byte[] send = System.Text.Encoding.ASCII.GetBytes(data[0]);
                    mySerial.SendData(send);
                    mySerial.SendData(ConfigHelper.ToByteArray("00"));
                    mySerial.CheckComPortBuffSize(1, 1000);
                    if (mySerial.ReadByte(1, 500)[0] != 0xAA)
                        throw new Exception("Error");
                }
                if (data[1] != "")
                {
                    mySerial.SendData(cmd[1]);
                    byte[] send = System.Text.Encoding.ASCII.GetBytes(data[1]);
                    mySerial.SendData(send);
                    mySerial.SendData(ConfigHelper.ToByteArray("00"));
                    mySerial.CheckComPortBuffSize(1, 1000);
                    if (mySerial.ReadByte(1, 500)[0] != 0xAA)
                        throw new Exception("Error");
                }
                // Index i picks both the field and its command. This works because empty slots
                // were kept, and the trailing empty sixth part never reaches cmd[5].
                for (int i = 2; i < data.Length; i++)
                {
                    if (data[i] != "")
                    {
                        mySerial.SendData(cmd[i]);
                        byte[] send = System.Text.Encoding.ASCII.GetBytes(data[i]);
                        mySerial.SendData(send);
                        mySerial.SendData(ConfigHelper.ToByteArray("00"));
                        mySerial.CheckComPortBuffSize(1, 1000);
                        if (mySerial.ReadByte(1, 500)[0] != 0xAA)
                            throw new Exception("Error");
                    }
                }
                // After all fields are acknowledged, this fixed sequence is sent without waiting
                // for any reply.
                mySerial.SendData(ConfigHelper.ToByteArray("000000001C41"));
                return true;
            }
            catch { return false; }
            finally { mySerial.Close(); }
        }
        /// <summary>
        /// Selects the Model_CB entry that matches a detected device name. An empty name, or one
        /// equal to the current selection, changes nothing.
        /// </summary>
        private void ChangeModel(string name)
        {
            string current = Model_CB.SelectedItem.ToString();
            if (name == "" || name == current)
                return;
            string model = ConfigHelper.CheckDeviceModel(name);
            // Tries CheckDeviceModel first and falls back to ReCheckDeviceModel only when the
            // first returns an empty string.
            model = model == "" ? ConfigHelper.ReCheckDeviceModel(name) : model;
            if (model == current) return;
            // Without a lookup result, the guesses run in a fixed order: "220" in the name, then
            // "220" in the port item text, then 900/940/960. "LD" picks the LD variant. If none
            // match, the method returns without changing the selection.
            if (model != "")
                name = model;
            else
                if (name.Contains("220"))
                name = name.Contains("LD") ? "LD220" : "LCM220";
            else
                if (COMselect_CB.SelectedItem.ToString().Contains("220"))
                name = COMselect_CB.SelectedItem.ToString().Contains("LD") ? "LD220" : "LCM220";
            else
                if (name.Contains("900") || name.Contains("940") || name.Contains("960"))
                name = name.Contains("LD") ? "LD960" : "LCM960";
            else
                return;
            // The first DevicesModel entry contained in name wins, so entry order settles
            // overlapping names. With no match, the selection stays as it was.
            for (int i = 0; i < DevicesModel.Length; i++)
                if (name.Contains(DevicesModel[i]))
                {
                    Model_CB.SelectedIndex = i;
                    return;
                }

        }
        /// <summary>
        /// Disposes the components container only on an explicit dispose, then lets the base form
        /// release its resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
