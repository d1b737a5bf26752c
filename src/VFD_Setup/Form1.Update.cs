/*
 * Edits hex message boxes and sends firmware images, code page tables and font images to a display
 * over a serial port, driving the progress bar and the status label as it goes. Text_Change
 * spreads text that is too long for one box across the next boxes, using the shared paste and move
 * counters. Hex2String cleans those boxes and decodes them into a string. The ISP handler picks an
 * update routine from the image size and the detected firmware type, and it can fall back once
 * from the LD960 path to the LD220 path or back again, using the bISPJump field. Every download
 * routine disables the controls while it runs and restores them in a finally block.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Threading;
using System.Diagnostics;
using System.Management;
using System.Drawing;

namespace VFD_Setup
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Moves any text beyond iMsgL characters in box num into box num + 1. Setting that box's
        /// text can then carry the rest on down the array, one box at a time.
        /// </summary>
        private void Text_Change(TextBox[] Msg, int num)
        {
            // Does nothing until the box holds more than one cell's worth (2 or 4 hex characters).
            if (Msg[num].Text.Length > iMsgL)
            {
                // paste is only computed at the start of a paste, when it is still 0, so the boxes
                // after it keep the first count. It is reset to 0 once the last box is reached.
                if (paste == 0)
                {
                    // Example with iMsgL 4 and 12 characters: 12 / 4 * 2 - 2 = 4, so move becomes
                    // 2. With 13 characters the remainder is not zero, so paste is 6.
                    paste = Msg[num].Text.Length / iMsgL * 2 - (Msg[num].Text.Length % iMsgL == 0 ? 2 : 0);
                    // Caps the count at twice the number of boxes minus one, so a very long paste
                    // cannot push move past the end of the array.
                    paste = paste > Msg.Length * 2 - 1 ? Msg.Length * 2 - 1 : paste;
                    move = paste / 2;
                }
                // Only the first iMsgL characters are checked. The box is kept only if all of them
                // are hex digits.
                bool pasCHK = true;
                for (int i = 0; i < iMsgL; i++)
                {
                    if (!Uri.IsHexDigit(Msg[num].Text[i]))
                        pasCHK = false;
                }
                // In 4-character mode, each box holds one 16-bit code unit.
                if (iMsgL == 4)
                {
                    string paste_s = Msg[num].Text;
                    // If reverseByteOrder is set and at least 8 characters were pasted, the two
                    // bytes of the first unit are swapped, so "41004200" gives "0041". Invalid
                    // input becomes "0020".
                    if (pasCHK)
                        Msg[num].Text = (paste_s.Length >= 8 && reverseByteOrder) ? paste_s.Substring(2, 2) + paste_s.Substring(0, 2) : paste_s.Substring(0, 4);
                    else
                        Msg[num].Text = "0020";
                    // The remainder is handed to the next box only if one exists. On the last box
                    // the overflow is dropped.
                    if (num + 1 < Msg.Length)
                    {
                        // Byte swapping of the remainder happens only when exactly 8 characters
                        // were pasted. Otherwise everything after the first 4 characters is passed
                        // on unchanged.
                        string paste_ss = (paste_s.Length == 8 && reverseByteOrder) ? paste_s.Substring(6, 2) + paste_s.Substring(4, 2) : paste_s.Substring(4, paste_s.Length - 4);
                        // If the next box already holds exactly the remainder, its text is left
                        // alone and paste is decremented instead.
                        if (Msg[num + 1].Text == paste_ss)
                            paste--;
                        else
                            Msg[num + 1].Text = paste_ss;
                    }
                    else
                    {
                        // Clearing both counters lets the next paste compute fresh values.
                        paste = 0; // set 0 when last msg
                        move = 0;
                    }
                }
                else if (iMsgL == 2)
                {
                    // In 2-character mode each box holds one byte. For example, "414243" leaves
                    // "41" here and passes "4243" on. Non-hex input becomes "20".
                    string paste_s = Msg[num].Text;
                    Msg[num].Text = pasCHK ? paste_s.Substring(0, 2) : "20";
                    if (num + 1 < Msg.Length)
                    {
                        string paste_ss = paste_s.Substring(2, paste_s.Length - 2);
                        if (Msg[num + 1].Text == paste_ss)
                            paste--;
                        else
                            Msg[num + 1].Text = paste_ss;
                    }
                    else
                    {
                        paste = 0;
                        move = 0;
                    }
                }
            }
        }
        /// <summary>
        /// Builds the message text from the first 20 boxes, or 40 when scroll is set. Each box is
        /// normalised in place before it is joined. Msg must hold at least that many boxes.
        /// </summary>
        private string Hex2String(TextBox[] Msg, bool scroll = false)
        {
            string temp = "";
            // Scrolling text uses twice the box count of a fixed message.
            int len = scroll ? 40 : 20;
            for (int i = 0; i < len; i++)
            {
                bool hexCHK = true;
                // An empty box passes this check and is then padded to all zeros.
                for (int k = 0; k < Msg[i].Text.Length; k++)
                    if (!Uri.IsHexDigit(Msg[i].Text[k]))
                        hexCHK = false;
                if (hexCHK)
                {
                    // Short hex values are padded on the left, so "A" becomes "0A" or "000A"
                    // depending on iMsgL.
                    Msg[i].Text = Msg[i].Text.PadLeft(iMsgL, '0');
                }
                else
                    Msg[i].Text = iMsgL == 2 ? "20" : "0020";
                // The boxes are joined in order, so box i supplies bytes i*iMsgL/2 onward of the
                // result.
                temp = temp + Msg[i].Text;
            }
            // 2-character cells are decoded with the configured code page, and 4-character cells
            // as big-endian UTF-16.
            Encoding enc = iMsgL == 2 ? Encoding.GetEncoding(codePage) : Encoding.BigEndianUnicode;
            return enc.GetString(ConfigHelper.ToByteArray(temp));
        }
        /// <summary>
        /// Lets the user pick an ISP image and stores the chosen path in textBox9 for
        /// DownISP_Bt_Click.
        /// </summary>
        private void LoadISP_Bt_Click(object sender, EventArgs e)
        {
            OpenFileDialog openFileDialog1 = new OpenFileDialog();
            openFileDialog1.Filter = "ISP File|*.bin;*.gfirm";
            openFileDialog1.Title = "Load a bin File";
            if (Directory.Exists(Application.StartupPath + "\\Firmware"))
            {
                // The start folder is Firmware\LD720 when textBox05 reports LD720, and otherwise
                // the folder named after the selected model. If that folder is missing, Firmware
                // itself is used.
                string fwM = textBox05.Text == "LD720" ? "LD720" : Model_CB.SelectedItem.ToString();
                if (Directory.Exists(Application.StartupPath + "\\Firmware\\" + fwM))
                    openFileDialog1.InitialDirectory = Application.StartupPath + "\\Firmware\\" + fwM;
                else
                    openFileDialog1.InitialDirectory = Application.StartupPath + "\\Firmware";
            }
            openFileDialog1.ShowDialog();
            // A cancelled dialog leaves FileName empty, so the path already in textBox9 is kept.
            if (openFileDialog1.FileName != "")
                textBox9.Text = openFileDialog1.FileName;
        }
        /// <summary>
        /// Reads the image named in textBox9, chooses an update routine and reports the result.
        /// Controls are disabled for the whole run. Exceptions are not caught here, but the finally
        /// block still restores the UI.
        /// </summary>
        private void DownISP_Bt_Click(object sender, EventArgs e)
        {
            byte[] ISPbuff;
            try
            {
                if (System.IO.File.Exists(textBox9.Text))
                {
                    if (MessageBox.Show("Update?", "", MessageBoxButtons.YesNo) == DialogResult.Yes)
                    {
                        FUprogressBar.Value = 0;
                        AllEnabled(false);
                        // The whole image is held in memory. Its size is what picks the model
                        // below.
                        FileStream stmISPBIN = new FileStream(textBox9.Text, FileMode.Open);
                        ISPbuff = new byte[stmISPBIN.Length];
                        stmISPBIN.Read(ISPbuff, 0, (int)stmISPBIN.Length);
                        stmISPBIN.Close();

                        string modelStr = "";
                        // A 524288-byte (512 KiB) image is treated as LCM960 firmware, whatever
                        // model is selected.
                        if (ISPbuff.Length == 524288) // LCM
                        {
                            if (modelStr != "LCM960")
                            {
                                modelStr = "LCM960";
                                ChangeModel("LCM960");
                            }
                        }
                        else if (CKBaud_Firmware(true) == -1) // POS
                        {
                            // modelStr is still empty here, so this branch leaves the switch on
                            // its default LD220 path, with Firmware_type forced to 0.
                            if (ISPbuff.Length != 524288 && modelStr == "LCM960")
                            {
                                modelStr = "LD960";
                                ChangeModel("LD960");
                            }
                            Firmware_type = 0;
                        }
                        else
                        {
                            // When CKBaud_Firmware(true) does not return -1, the model selected in
                            // the combo box decides the route.
                            if (ISPbuff.Length != 524288 && modelStr == "LCM960")
                            {
                                modelStr = "LD220";
                                ChangeModel("LD220");
                            }
                            else
                                modelStr = Model_CB.SelectedItem.ToString();
                        }

                        // stt is 0 unless the LCM960 case changes it. A case reached by goto
                        // therefore sees 0.
                        bool result = true;
                        byte[] temp = new byte[10];
                        int stt = 0;
                        switch (modelStr)
                        {
                            case "LCM960":
                                result = UpdateLCM960(ISPbuff);
                                bool comChk = false;
                                // Scans the first half of the image for the three-byte marker 80,
                                // 73, 68. Up to 80 bytes after each match, it looks for a run of
                                // three ASCII digits.
                                for (int cnt = 0; cnt < ISPbuff.Length / 2; cnt++)
                                {
                                    if (ISPbuff[cnt] == 80 && ISPbuff[cnt + 1] == 73 &&
                                        ISPbuff[cnt + 2] == 68)
                                    {

                                        for (int space = 8; space < 80; space++)
                                        {
                                            if (ISPbuff[cnt + space] >= 48 && ISPbuff[cnt + space] <= 57 &&
                                                ISPbuff[cnt + space + 1] >= 48 && ISPbuff[cnt + space + 1] <= 57
                                                    && ISPbuff[cnt + space + 2] >= 48 && ISPbuff[cnt + space + 2] <= 57)
                                            {
                                                // Copies 10 bytes starting at the digit run, which
                                                // ConfigHelper.ToInt turns into a number. The search
                                                // stops at the first match.
                                                for (int pid = 0; pid < 10; pid++)
                                                    temp[pid] = ISPbuff[cnt + space + pid];
                                                comChk = true;
                                                break;
                                            }
                                        }
                                    }
                                    if (comChk)
                                        break;
                                }
                                // stt stays 4 unless the number found lies strictly between 15800
                                // and 117000. If no marker was found, temp is still zeroed.
                                stt = 4;
                                int pid_int = ConfigHelper.ToInt(temp);
                                if (pid_int > 15800 && pid_int < 117000)
                                    stt = 0;
                                // After a successful flash with an accepted number, waits 5 s for
                                // the device to restart before probing it again.
                                if (result && stt == 0)
                                {
                                    System.Threading.Thread.Sleep(5000);
                                    if (CKBaud_Firmware(false) != -1 && (Firmware_type == 0 && tVID != "VID:067B" && tVID != "VID:03F0"))
                                    {
                                        // The @@@-separated settings string carries modelStr. It
                                        // is sent only to type-0 firmware whose reported VID
                                        // differs from both listed values.
                                        string msg = "067B@@@2303@@@DORDELIN POS LCM@@@" + modelStr + "@@@0000-0000-0000-0000";
                                        Down_advSet(msg); //set pid to default
                                    }
                                }
                                break;
                            case "LD960":
                                // Type-0 devices are flashed directly. If that fails before erase
                                // starts, bISPJump is still false, so the route switches once to
                                // LD220.
                                if (Firmware_type == 0)
                                {
                                    result = UpdateLD960(ISPbuff);
                                    if (!result && !bISPJump)
                                    {
                                        bISPJump = true;
                                        ChangeModel("LD220");
                                        goto case "LD220";
                                    }
                                }
                                else if (Firmware_type == 5 && stt == 0)
                                {
                                    // Type 5 first needs the three-stage jump: a helper image,
                                    // then a bootloader, then this image at step 3/3.
                                    result = JumpToLD960_V3();
                                    if (result)
                                    {
                                        sStatus = "(Upgrade Firmware Process 3/3. Please Wait...)";
                                        label10.Text = "Status : Connecting" + sStatus;
                                        FUprogressBar.Value = 0;
                                        Application.DoEvents();
                                        System.Threading.Thread.Sleep(1500);
                                        result = UpdateLD960(ISPbuff);
                                    }
                                    sStatus = "";
                                }
                                else if (Firmware_type == 5)
                                    result = UpdateLD960_V2(ISPbuff);
                                // Reads 10 bytes at offset 0xE5EC of the image. Only when that
                                // value is at most 100 are default settings written afterwards.
                                for (int i = 0; i < 10; i++)
                                    temp[i] = ISPbuff[0xE5EC + i];
                                stt = ConfigHelper.ToInt(temp) > 100 ? 5 : 0;
                                if (result && stt == 0)
                                {
                                    System.Threading.Thread.Sleep(5000);
                                    if (CKBaud_Firmware(false) != -1 && (Firmware_type == 0 && tVID != "VID:067B" && tVID != "VID:03F0"))
                                    {
                                        string msg = "067B@@@2303@@@DORDELIN POS VFD@@@" + modelStr + "@@@0000-0000-0000-0000";
                                        Down_advSet(msg); //set pid to default
                                    }
                                }
                                break;
                            case "LD220":
                            default:
                                // Also used for LD220, for any other model name, and for the empty
                                // modelStr.
                                result = UpdateLD220(ISPbuff);
                                // bISPJump stops the LD220 and LD960 cases from jumping to each
                                // other more than once. The update routines also set it after
                                // erase, so a failure after erasing does not switch models.
                                if (!result && !bISPJump)
                                {
                                    bISPJump = true;
                                    ChangeModel("LD960");
                                    goto case "LD960";
                                }
                                break;
                        }
                        if (result)
                            MessageBox.Show("Success！\nThe firmware updated has completed, the device needs to be restarted.");
                        else
                            MessageBox.Show("Error！！！\nThere was a connection error with the VFD.  Once the device has been restarted, please retry the upgrade process.");
                    }
                }
                else
                    MessageBox.Show("Please Check File\u0001");
            }
            finally
            {
                // Drops the image reference and restores the progress bar, the status label and
                // the controls, whether the update succeeded, failed or threw.
                ISPbuff = null;
                GC.Collect();
                FUprogressBar.Value = FUprogressBar.Minimum = 0;
                label10.Text = "Status :";
                AllEnabled(true);
                Application.DoEvents();
            }
        }
        /// <summary>
        /// Sends code page tables in blocks of 256 bytes. Each block must be acknowledged with
        /// 0xAA. The first failed step sets er, leaves the loop, and shows "Download Error" from
        /// the finally block.
        /// </summary>
        private void DownCW_Bt_Click(object sender, EventArgs e)
        {
            bool er = false;
            byte[] CPbuff = null;
            CSerial CPcom = new CSerial();
            try
            {
                AllEnabled(false);

                // Slot 0 holds the base code page, and slots 1 to 4 hold the 950, 936, 949 and 932
                // tables. An empty slot uses the built-in resource.
                string[] path = new string[5] { "", "", "", "", "" };
                // The user is asked for a choice only when a Codepage folder or a .LM9CPW file
                // sits beside the program. Otherwise the built-in tables are sent without a
                // prompt.
                if (Directory.Exists(Application.StartupPath + "\\Codepage") ||
                    Directory.GetFiles(Application.StartupPath, "*.LM9CPW").Length > 0)
                {
                    // Yes keeps every slot empty, so the built-in resources are used. No opens a
                    // file picker. Cancel returns before anything is sent.
                    DialogResult result = MessageBox.Show("[YES]\tDefault(v105)\r\n[No]\tSelect File\r\n[Cancel]\tCancel Download", "", MessageBoxButtons.YesNoCancel);
                    if (result == DialogResult.No)
                    {
                        OpenFileDialog openFileDialog1 = new OpenFileDialog();
                        openFileDialog1.InitialDirectory = Application.StartupPath;
                        openFileDialog1.Filter = "Codepage File|*.LM9CPW;"; ;
                        openFileDialog1.Title = "Load a Font File";
                        openFileDialog1.ShowDialog();

                        if (openFileDialog1.FileName != "")
                        {
                            path[0] = openFileDialog1.FileName;
                            // The folder of the chosen file is found by cutting its file name off
                            // the full path.
                            string filePath = openFileDialog1.FileName.Substring(0, openFileDialog1.FileName.LastIndexOf(openFileDialog1.SafeFileName));
                            string[] files = Directory.GetFiles(filePath, "*.LM9CPW");
                            // Every .LM9CPW file in that folder is placed by the first of 950,
                            // 936, 932 or 949 found in its name. A later match overwrites an
                            // earlier one in the same slot.
                            for (int i = 0; i < files.Length; i++)
                            {
                                if (files[i].Contains("950"))
                                    path[1] = files[i];
                                else if (files[i].Contains("936"))
                                    path[2] = files[i];
                                else if (files[i].Contains("932"))
                                    path[4] = files[i];
                                else if (files[i].Contains("949"))
                                    path[3] = files[i];
                            }
                        }
                        else
                            return;
                    }
                    else if (result == DialogResult.Cancel)
                        return;
                }
                // Block counts are in 256-byte units. Each extra table is 192 blocks (49152
                // bytes), and the base table is 62 blocks, or 108 blocks when a custom file is
                // used.
                int dLength = 192;
                double progressPercent = 0;
                int defaultLength = path[0] != "" ? 108 : 62;
                // Example: with the built-in base table and all five tables, the maximum is 192 *
                // 4 + 62 = 830 blocks. When DownCW_CK is checked, only the base table is counted.
                FUprogressBar.Maximum = DownCW_CK.Checked ? defaultLength : 192 * 4 + defaultLength;
                FUprogressBar.Value = 0;

                // Slot 0 uses the two-byte command 1C BC. Slots 1 to 4 use 1C BD followed by F1 to
                // F4.
                byte[] tableCmd = new byte[3] { 0x1C, 0xBD, 0xF1 };
                byte[] setCMD = new byte[1] { 0xAA };
                label10.Text = "Status : Connecting";
                for (int i = 0; i < 5; i++)
                {
                    // The port number is the text before the first space in the COM selector.
                    string com = COMselect_CB.Text.Substring(0, COMselect_CB.Text.IndexOf(' '));
                    Application.DoEvents();
                    switch (i)
                    {
                        case 0:
                            dLength = defaultLength;
                            tableCmd = new byte[2] { 0x1C, 0xBC };
                            sStatus = "(1/5 Codepage)       ";
                            // A slot with a file path is read from disk below, so the resource is
                            // skipped here.
                            CPbuff = path[i] != "" ? null : Properties.Resources.Codepage_105;
                            break;
                        case 1:
                            dLength = 192;
                            tableCmd = new byte[3] { 0x1C, 0xBD, 0xF1 };
                            sStatus = "(2/5 Chinese(TC))";
                            CPbuff = path[i] != "" ? null : Properties.Resources.CP950;
                            break;
                        case 2:
                            dLength = 192;
                            tableCmd = new byte[3] { 0x1C, 0xBD, 0xF2 };
                            sStatus = "(3/5 Chinese(SC))";
                            CPbuff = path[i] != "" ? null : Properties.Resources.CP936;
                            break;
                        case 3:
                            dLength = 192;
                            tableCmd = new byte[3] { 0x1C, 0xBD, 0xF3 };
                            sStatus = "(4/5 Korean)     ";
                            CPbuff = path[i] != "" ? null : Properties.Resources.CP949;
                            break;
                        case 4:
                            dLength = 192;
                            tableCmd = new byte[3] { 0x1C, 0xBD, 0xF4 };
                            sStatus = "(5/5 Japanese)   ";
                            CPbuff = path[i] != "" ? null : Properties.Resources.CP932;
                            break;
                        default:
                            break;
                    }
                    // A custom file must hold at least dLength * 256 bytes for the block loop.
                    if (path[i] != "")
                    {
                        FileStream stmISPBIN = new FileStream(path[i], FileMode.Open);
                        CPbuff = new byte[stmISPBIN.Length];
                        stmISPBIN.Read(CPbuff, 0, (int)stmISPBIN.Length);
                        stmISPBIN.Close();
                    }
                    CPcom.Open(ConfigHelper.ToInt(com), ConfigHelper.ToInt(Baudselect_CB.Text));
                    // Type-0 firmware takes the table command at the selected baud rate, then
                    // continues at 115200 and must answer 0xAA to 0xAA.
                    if (Firmware_type == 0)
                    {
                        CPcom.SendData(tableCmd, false);
                        CPcom.Close();
                        System.Threading.Thread.Sleep(500);
                        CPcom.Open(ConfigHelper.ToInt(com), 115200);
                        if (!CPcom.Check_return(setCMD, 0xAA, 1))
                        {
                            er = true;
                            return;
                        }
                    }
                    else
                    {
                        // Other firmware must first answer '_' to the 1D 49 12 query. The port is
                        // then reopened before the table command is sent.
                        if (!CPcom.Check_return(ConfigHelper.ToByteArray("1D4912"), (byte)'_', 1))
                        {
                            er = true;
                            return;
                        }
                        CPcom.Close();
                        System.Threading.Thread.Sleep(150);
                        CPcom.Open();
                        CPcom.SendData(tableCmd, false);
                    }
                    // The device has 5 s to signal, with 0xAA, that it is ready for data.
                    if (CPcom.ReadByte(1, 5000)[0] != 0xAA)
                    {
                        er = true;
                        return;
                    }
                    // Sends blocks in order from offset 0. Each block gets 1 s for its 0xAA.
                    for (int index = 0; index < dLength; index++)
                    {
                        CPcom.ComPortWrite(CPbuff, 256 * index, 256);
                        if (CPcom.ReadByte(1, 1000)[0] != 0xAA)
                        {
                            er = true;
                            return;
                        }
                        FUprogressBar.Value += 1;
                        // The division is done in integers before the conversion, so the label
                        // shows whole percents, such as 415 * 100 / 830 = 50.
                        progressPercent = FUprogressBar.Value * 100 / FUprogressBar.Maximum;
                        label10.Text = "Status : Update  " + progressPercent.ToString() + "%" + sStatus;
                        Application.DoEvents();
                    }
                    CPcom.Close();
                    System.Threading.Thread.Sleep(200);
                    CPbuff = null;
                    GC.Collect();
                    Application.DoEvents();
                    // When DownCW_CK is checked, the loop stops after the base table.
                    if (DownCW_CK.Checked) break;
                }
            }
            finally
            {
                CPbuff = null;
                GC.Collect();
                CPcom.Close();
                FUprogressBar.Value = 0;
                label10.Text = "Status :";
                sStatus = "";
                AllEnabled(true);
                Application.DoEvents();
                if (er)
                    MessageBox.Show("Download Error");
            }
        }
        /// <summary>
        /// Sends a font image of 0x2000 blocks of 256 bytes (2 MiB) to an LCM device. Each block
        /// must be acknowledged with 0xAA.
        /// </summary>
        private void DownFont_Bt_Click(object sender, EventArgs e)
        {
            bool er = false;
            byte[] FONTbuff = null;
            CSerial FONTcom = new CSerial();
            FUprogressBar.Value = 0;
            // The maximum is fixed at 0x2000 blocks, so the progress bar does not depend on the
            // file size.
            FUprogressBar.Maximum = 0x2000;
            try
            {
                label10.Text = "Status : Connecting";
                Application.DoEvents();
                // Reads the device settings first, which fills textBox06 with the firmware version
                // used below.
                GetError = true; Get_Bt_Click(null, null);
                AllEnabled(false);
                double progressPercent = 0;
                int iFirmware = ConfigHelper.ToInt(textBox06.Text);
                // As for code pages, the prompt appears only when a Font folder or a font file is
                // next to the program.
                if (Directory.Exists(Application.StartupPath + "\\Font") ||
                    Directory.GetFiles(Application.StartupPath, "*.LM9IMG").Length > 0 ||
                    Directory.GetFiles(Application.StartupPath, "*.unic").Length > 0)
                {
                    DialogResult result = MessageBox.Show("[YES]\tDefault(v105)\r\n[No]\tSelect File\r\n[Cancel]\tCancel Download", "", MessageBoxButtons.YesNoCancel);
                    if (result == DialogResult.No)
                    {
                        OpenFileDialog openFileDialog1 = new OpenFileDialog();
                        openFileDialog1.InitialDirectory = Application.StartupPath;
                        openFileDialog1.Filter = "Font File|*.LM9IMG;*.unic"; ;
                        openFileDialog1.Title = "Load a Font File";
                        openFileDialog1.ShowDialog();
                        if (openFileDialog1.FileName != "")
                        {
                            FileStream stmISPBIN = new FileStream(openFileDialog1.FileName, FileMode.Open);
                            FONTbuff = new byte[stmISPBIN.Length];
                            stmISPBIN.Read(FONTbuff, 0, (int)stmISPBIN.Length);
                            stmISPBIN.Close();
                        }
                        else
                            return;
                    }
                    else if (result == DialogResult.Cancel)
                        return;
                }
                // With no file chosen, the built-in 16x16 Unicode font is sent. A chosen file must
                // cover all 0x2000 blocks.
                if (FONTbuff == null) FONTbuff = Properties.Resources.Unicode_16x16_105;
                Thread.Sleep(500);
                Application.DoEvents();
                string com = COMselect_CB.Text.Substring(0, COMselect_CB.Text.IndexOf(' '));
                FONTcom.Open(ConfigHelper.ToInt(com), ConfigHelper.ToInt(Baudselect_CB.Text));
                // A settings command, a 1 s pause and then the font download command put the
                // device into font-receive mode.
                FONTcom.SendData(CMD.sSetSetting_LCM, false);
                System.Threading.Thread.Sleep(1000);
                FONTcom.SendData(CMD.DownloadFont_LCM, false);
                label10.Text = "Status : Erasing";
                // Type 0 devices, and those whose firmware version is over 130000 or exactly
                // 657300, switch to 115200 and need an extra 0xAA handshake. That handshake waits
                // up to 40 s for the erase.
                if (Firmware_type == 0 || iFirmware > 1300 * 100 || iFirmware == 657300)
                {
                    FONTcom.Close();
                    System.Threading.Thread.Sleep(300);
                    FONTcom.Open(ConfigHelper.ToInt(com), 115200);
                    FONTcom.SendData(ConfigHelper.ToByteArray("AA"), false);
                    FONTcom.ReadByte(1, 40000);
                }
                // The result of this read is not checked. It only gives the erase up to 40 s to
                // finish before data is sent.
                FONTcom.ReadByte(1, 40000);
                // Unlike the code page loop, a failed block breaks out here and the finally block
                // reports the error.
                for (int index = 0; index < 0x2000; index++)
                {
                    FONTcom.ComPortWrite(FONTbuff, 256 * index, 256);
                    if (FONTcom.ReadByte(1, 1000)[0] != 0xAA)
                    {
                        er = true;
                        break;
                    }
                    FUprogressBar.Value += 1;
                    // Computed in double and shown to two decimals, so 4096 of 8192 blocks reads
                    // 50.00%.
                    progressPercent = ((double)FUprogressBar.Value * 100 / FUprogressBar.Maximum);
                    label10.Text = "Status : Update  " + progressPercent.ToString("F2") + "%";
                    Application.DoEvents();
                }
                Application.DoEvents();
            }
            finally
            {
                FONTbuff = null;
                GC.Collect();
                FONTcom.Close();
                FUprogressBar.Value = 0;
                label10.Text = "Status :";
                AllEnabled(true);
                Application.DoEvents();
                if (er)
                    MessageBox.Show("Download Error");
            }
        }
        /// <summary>
        /// Flashes the range from 0x1BFC to 0xFFFF of Bin in descending address order, through the
        /// type-5 ISP protocol. Bin must hold at least 0x10000 bytes. Any failed reply or exception
        /// returns false, and the port is always closed.
        /// </summary>
        private bool UpdateLD960_V2(byte[] Bin)
        {
            CSerial ldCOM = new CSerial();
            //Begin 
            byte[] ISP_CMD = new byte[3] { 0x1C, 0x3E, 0x03 };
            //Platform
            byte[] Platform = new byte[12] { 0x1B, 0xEA, 0x4C, 0x41, 0x42, 0x41, 0x55, 0x4C,
                                                    0x41, 0x42, 0x41, 0x55 };
            byte[] ISP_Info_Sector = new byte[3] { 0x00, 0x09, 0x06 };
            //Reset
            byte[] Reset_Device_Command = new byte[3] { 0x01, 0x0A, 0x07 };
            string com;
            byte[] T_buf;
            byte[] T_buf_tmp;
            byte[] lastBytes;
            int st;
            try
            {
                com = COMselect_CB.Text.Substring(0, COMselect_CB.Text.IndexOf(' '));
                //Start Update
                label10.Text = "Status : Connecting" + sStatus;
                // Entry needs a 0xAA reply at the selected rate. The loader then continues at
                // 115200 and must greet with 0xBB within 2 s.
                if (!ldCOM.Open(ConfigHelper.ToInt(com), ConfigHelper.ToInt(Baudselect_CB.Text))) return false;
                ldCOM.ClearComPortBuff();
                if (!ldCOM.Check_return(ISP_CMD, 0xAA, 1))
                {
                    return false;
                }
                ldCOM.Close();
                if (!ldCOM.Open(ConfigHelper.ToInt(com), 115200)) return false;
                T_buf = ldCOM.ReadByte(1, 2000);
                if (T_buf[0] != 0xBB)
                {
                    return false;
                }
                ldCOM.SendData(Platform, false);
                ldCOM.SendData(ISP_Info_Sector, false);
                // The two-byte answer to the info-sector request is waited for and read, but its
                // value is not checked.
                ldCOM.CheckComPortBuffSize(2, 2000);
                ldCOM.ReadByte(2, 500);
                //Erasing
                label10.Text = "Status : Erasing" + sStatus;
                // The reset command must be answered with 0xAA before any data is sent.
                if (!ldCOM.Check_return(Reset_Device_Command, 0xAA, 1))
                {
                    return false;
                }
                // (0x10000 - 0x1C00) / 4 + 1 = 14593 steps. The bar starts at 1.
                FUprogressBar.Maximum = (0x10000 - 0x1C00) / 4 + 1;
                FUprogressBar.Value = 1;
                T_buf = new byte[4];
                T_buf_tmp = new byte[1];
                // Walks words from 0xFFFC down to 0x1C04, sending the bytes of each word highest
                // address first. The stream is therefore Bin[0xFFFF], Bin[0xFFFE] and so on. Each
                // word needs 0xAA within 500 ms.
                for (int k = 0xFFFF - 3; k >= 0x1C04; k -= 4)
                {
                    T_buf[0] = Bin[k + 3];
                    T_buf[1] = Bin[k + 2];
                    T_buf[2] = Bin[k + 1];
                    T_buf[3] = Bin[k];
                    ldCOM.SendData(T_buf, false);
                    ldCOM.Read(ref T_buf_tmp, 1, 500);
                    if (T_buf_tmp[0] != 0xAA)
                    {
                        return false;
                    }
                    FUprogressBar.Value += 1;
                    label10.Text = "Status :Update  " + (FUprogressBar.Value * 100 / FUprogressBar.Maximum).ToString() + "%" + sStatus;
                    Application.DoEvents();
                }
                // The final 8 bytes, from Bin[0x1C03] down to Bin[0x1BFC], are sent with no
                // acknowledgement, and success is returned.
                lastBytes = new byte[8];
                for (st = 0; st < 8; st++)
                    lastBytes[st] = Bin[0x1C04 - 1 - st];
                ldCOM.SendData(lastBytes, false);
                return true;
            }
            catch
            {
                return false;
            }
            finally
            {
                ldCOM.Close();
            }
        }
        /// <summary>
        /// Upgrades a type-5 device in two of its three stages: a helper image through
        /// UpdateLD960_V2, then the bundled bootloader. The caller then sends the real image with
        /// UpdateLD960.
        /// </summary>
        private bool JumpToLD960_V3()
        {
            sStatus = "(Upgrade Firmware Process 1/3. Please Wait...)";
            // The result of the helper image is ignored. The 7.5 s pause that follows lets the
            // device restart before the bootloader stage.
            UpdateLD960_V2(Properties.Resources.HP_v288);
            sStatus = "(Upgrade Firmware Process 2/3. Please Wait...)";
            label10.Text = "Status : Connecting" + sStatus;
            FUprogressBar.Value = 0;
            Application.DoEvents();
            Thread.Sleep(7500);
            CSerial ldCOM = new CSerial();
            byte[] ISP_CMD = new byte[12] { 0x1B, 0xEF, 0x4C, 0x41, 0x42, 0x41, 0x55, 0x4C,
                                                    0x41, 0x42, 0x41, 0x55 };
            byte[] ISP_Info_Sector = new byte[3] { 0x00, 0x09, 0x06 };
            byte[] Reset_Device_Command = new byte[3] { 0x01, 0x0A, 0x07 };
            byte[] Update = new byte[3] { 0x05, 0x55, 0xAA };
            string com;
            int st;
            try
            {
                com = COMselect_CB.Text.Substring(0, COMselect_CB.Text.IndexOf(' '));
                if (!ldCOM.Open(ConfigHelper.ToInt(com), ConfigHelper.ToInt(Baudselect_CB.Text))) return false;
                ldCOM.ClearComPortBuff();
                // This 12-byte entry command differs from the one used by UpdateLD960_V2 only in
                // its second byte (0xEF rather than 0xEA), and no reply is read.
                ldCOM.SendData(ISP_CMD, false);
                label10.Text = "Status : Erasing" + sStatus;
                Application.DoEvents();
                Thread.Sleep(500);
                st = 0;
                // Tries the handshake and the full bootloader transfer up to 100 times. Only a
                // pass in which every word was acknowledged ends the loop early.
                while (st < 100)
                {
                    // Needs 0xAA for the info-sector request, a second 0xAA within 10 s, and 0xAA
                    // for the reset command. If any of these fails, this attempt is skipped.
                    if (ldCOM.Check_return(ISP_Info_Sector, 0xAA, 1) &&
                        ldCOM.ReadByte(1, 10000)[0] == 0xAA &&
                        ldCOM.Check_return(Reset_Device_Command, 0xAA, 1))
                    {
                        //update firmware......
                        byte[] Bin = Properties.Resources.LD960_BootLoader_103;
                        byte[] T_buf = new byte[4];
                        byte[] T_buf_tmp = new byte[1];
                        bool returnOK = true;
                        FUprogressBar.Maximum = Bin.Length / 4;
                        FUprogressBar.Value = 0;
                        // Sends the bootloader in 4-byte words in file order. Its length must be a
                        // multiple of 4, or indexing throws and the method returns false.
                        for (int i = 0; i < Bin.Length; i += 4)
                        {
                            T_buf[0] = Bin[i];
                            T_buf[1] = Bin[i + 1];
                            T_buf[2] = Bin[i + 2];
                            T_buf[3] = Bin[i + 3];
                            ldCOM.SendData(T_buf, false);
                            // A missing acknowledgement does not stop the transfer. It only marks
                            // this attempt as failed.
                            ldCOM.Read(ref T_buf_tmp, 1, 500);
                            if (T_buf_tmp[0] != 0xAA)
                                returnOK = false;
                            FUprogressBar.Value += 1;
                            label10.Text = "Status :Update  " + (FUprogressBar.Value * 100 / FUprogressBar.Maximum).ToString() + "%" + sStatus;
                            Application.DoEvents();
                        }
                        if (returnOK)
                        {
                            break;
                        }
                    }
                    st++;
                }
                if (st >= 100)
                {
                    MessageBox.Show("Error 100 times\nplease try again");
                    return false;
                }
                // The final update command must be acknowledged with 0xAA for the jump to count as
                // successful.
                return ldCOM.Check_return(Update, 0xAA, 1);
            }
            catch
            {
                return false;
            }
            finally
            {
                ldCOM.Close();
            }
        }
        /// <summary>
        /// Sends 240 blocks of 256 bytes, covering 0x1000 to 0xFFFF of Bin, from the top block
        /// down. Each block carries a 6-byte header. Returns whether the final update command was
        /// acknowledged.
        /// </summary>
        private bool UpdateLD960(byte[] Bin)
        {
            CSerial ldCOM = new CSerial();
            byte[] req = new byte[3] { 0x00, 0x55, 0xAA };
            byte[] reqRD = new byte[3] { 0x02, 0x55, 0xAA };
            byte[] update = new byte[3] { 0x05, 0x55, 0xAA };
            byte[] UartISP_CMD = new byte[12] { 0x1B, 0xEA, 0x4C, 0x41, 0x42, 0x41, 0x55, 0x4C,
                                                    0x41, 0x42, 0x41, 0x55 };
            string com;
            byte[] T_buf;
            int RDcount, i;
            int pos, code, block, barmax;
            try
            {
                com = COMselect_CB.Text.Substring(0, COMselect_CB.Text.IndexOf(' '));
                //Start Update
                label10.Text = "Status : Connecting" + sStatus;
                if (!ldCOM.Open(ConfigHelper.ToInt(com), ConfigHelper.ToInt(Baudselect_CB.Text))) return false;
                ldCOM.ClearComPortBuff();
                // If the read request gets no 0xAA, the device is assumed to be running normal
                // firmware. It is sent the UART ISP command and given 1 s before one more try.
                if (!ldCOM.Check_return(reqRD, 0xAA, 1))
                {

                    ldCOM.SendData(UartISP_CMD, false);
                    System.Threading.Thread.Sleep(1000);
                    if (!ldCOM.Check_return(reqRD, 0xAA, 1))
                    {
                        return false;
                    }
                }
                label10.Text = "Status : Erasing" + sStatus;
                // The erase request may take up to 10 s to answer.
                ldCOM.SendData(req, false);
                if (ldCOM.ReadByte(1, 10000)[0] != 0xAA)
                {
                    return false;
                }
                // Frame layout: 01 55 AA, then 00 with the high and low bytes of the block
                // address, then 256 data bytes.
                T_buf = new byte[262];
                T_buf[0] = 1;
                T_buf[1] = 0x55;
                T_buf[2] = 0xAA;
                // Set once erase has succeeded, so a later failure in DownISP_Bt_Click does not
                // switch to the LD220 route.
                bISPJump = true;
                // The first block starts at 0xFF00. After 239 steps of 0x100, the last block
                // starts at 0x1000.
                pos = 0xFF00; code = 0x01;
                RDcount = 0;
                FUprogressBar.Maximum = 240;
                FUprogressBar.Value = FUprogressBar.Minimum = 0;
                barmax = FUprogressBar.Maximum - FUprogressBar.Minimum;
                for (block = 0; block < FUprogressBar.Maximum; block++,
                                    pos = pos - 0x100)
                {
                    // While RDmode is set, RDcount is never increased here. Every block that is
                    // entirely zero is therefore skipped, and every block is sent when RDmode is
                    // clear.
                    if (RDmode && RDcount < 3)
                    {
                        code = 0;
                        for (i = 0; i < 256; i++)
                        {
                            T_buf[i + 6] = Bin[pos + i];
                            if (T_buf[i + 6] != 0)
                                code = 1;
                        }
                    }
                    else
                    {
                        RDcount++;
                        for (i = 0; i < 256; i++)
                            T_buf[i + 6] = Bin[pos + i];
                    }
                    FUprogressBar.Value += 1;
                    // A skipped block raises both Minimum and Value and shrinks barmax, so the
                    // percentage counts only blocks that are actually sent.
                    if (code == 0)
                    {
                        code = 1;
                        barmax--;
                        FUprogressBar.Minimum += 1;
                        Application.DoEvents();
                    }
                    else
                    {
                        T_buf[3] = 0;
                        T_buf[4] = (byte)(pos >> 8);
                        T_buf[5] = (byte)(pos & 0xFF);
                        // Each block gets up to three tries for a 0xAA reply. The third failure
                        // aborts the update.
                        for (int sd = 0; sd < 3; sd++)
                        {
                            if (ldCOM.Check_return(T_buf, 0xAA, 1))
                                break;
                            if (sd == 2)
                            {
                                return false;
                            }
                        }
                    }
                    // Example: after 100 blocks with 10 of them skipped, (100 - 10) * 100 / 230 =
                    // 39%.
                    label10.Text = "Status :Update  " + (((FUprogressBar.Value - FUprogressBar.Minimum) *
                    100) / barmax).ToString() + "%" + sStatus;
                    Application.DoEvents();
                }
                Thread.Sleep(10);
                // The short pause comes before the update command, which tells the device to take
                // the new image.
                return ldCOM.Check_return(update, 0xAA, 1);
            }
            catch
            {
                return false;
            }
            finally
            {
                ldCOM.Close();
            }
        }
        /// <summary>
        /// Flashes 126 blocks of 512 bytes, covering offsets 0 to 64511 of Bin, from the top block
        /// down at 19200 baud. It enters the loader first if the device is not already in it.
        /// </summary>
        private bool UpdateLD220(byte[] Bin)
        {
            CSerial ldCOM = new CSerial();
            byte[] updCMD = new byte[17] { 0x1B, 0xCC, 0xDD, 0x4C, 0x41, 0x42, 0x41, 0x55, 0x4C, 0x41,
            0x42, 0x41, 0x55, 0x01 , 0x01 , 0x01 , 0x01 };
            byte[] reply = new byte[1];
            byte[] probe = new byte[2] { 0x55, 0xAA };
            byte[] erase = new byte[3] { 0x00, 0x55, 0xAA };
            // Frame layout: 01, two page bytes separated by 00, FF, 512 data bytes and the trailer
            // 55 AA.
            byte[] send_buf = new byte[519];
            send_buf[0] = 1;
            send_buf[1] = 250;
            send_buf[2] = 0;
            send_buf[3] = 251;
            send_buf[4] = 255;
            send_buf[517] = 0x55;
            send_buf[518] = 0xAA;
            string com;
            try
            {
                com = COMselect_CB.Text.Substring(0, COMselect_CB.Text.IndexOf(' '));
                //Start Update
                label10.Text = "Status : Connecting";
                // A device already in its loader answers 0x55 to the 55 AA probe within 500 ms.
                if (!ldCOM.Open(ConfigHelper.ToInt(com), 19200)) return false;
                ldCOM.SendData(probe, false);
                ldCOM.ReadData(ref reply, 1, 500);
                if (reply[0] != 0x55)
                {
                    ldCOM.Close();
                    // Otherwise the entry command is sent at the selected rate and must be
                    // answered with 0x02. The code then confirms with AA, waits 3 s for the
                    // restart and reopens at 19200. Both opens pass port 0.
                    if (!ldCOM.Open(0, ConfigHelper.ToInt(Baudselect_CB.Text))) return false;
                    if (!ldCOM.Check_return(updCMD, 0x02, 1))
                    {
                        return false;
                    }
                    ldCOM.SendData(ConfigHelper.ToByteArray("AA"), false);
                    ldCOM.Close();
                    Thread.Sleep(3000);
                    if (!ldCOM.Open(0, 19200)) return false;
                    ldCOM.ClearComPortBuff();
                }
                label10.Text = "Status : Erasing";
                // Seeding reply with 0x55 makes the first pass send the erase command. A second
                // 0x55 reply sends it once more.
                reply[0] = 0x55;
                for (int i = 0; i < 2; i++)
                {
                    if (reply[0] == 0x55)
                    {
                        ldCOM.SendData(erase, false);
                        ldCOM.CheckComPortBuffSize(1, 5000);
                        ldCOM.ReadData(ref reply, 1, 500);
                    }
                    else if (reply[0] == 0xAA)
                    {
                        break;
                    }
                }
                // Erase must end with 0xAA, or nothing is written.
                if (reply[0] != 0xAA)
                {
                    return false;
                }
                bISPJump = true;
                int pos = 64000, code = 1, RDcount = 0, barmax = 0;
                // The page bytes are raised by 2 here because each pass lowers them by 2 before
                // sending. The first block then carries 250 and 251, which is 64000 / 256 and that
                // plus one.
                send_buf[1] += 2; send_buf[3] += 2;
                FUprogressBar.Maximum = 126;
                FUprogressBar.Value = FUprogressBar.Minimum = 0;
                barmax = FUprogressBar.Maximum - FUprogressBar.Minimum;
                // pos falls by 0x200 from 64000, so after 125 steps the last block starts at 0.
                // The page bytes fall to 0 and 1 along with it.
                for (int k = 0; k < FUprogressBar.Maximum; k++, pos = pos - 0x200)
                {
                    // As in UpdateLD960, all-zero blocks are skipped whenever RDmode is set.
                    if (RDmode && RDcount < 3)
                    {
                        code = 0;
                        for (int i = 0; i < 512; i++)
                        {
                            send_buf[i + 5] = Bin[pos + i];
                            if (send_buf[i + 5] != 0)
                                code = 1;
                        }
                    }
                    else
                    {
                        RDcount++;
                        for (int i = 0; i < 512; i++)
                            send_buf[i + 5] = Bin[pos + i];
                    }
                    FUprogressBar.Value += 1;
                    // The page bytes are lowered even for skipped blocks, so they stay matched to
                    // pos.
                    send_buf[1] -= 2;
                    send_buf[3] -= 2;
                    // Unlike UpdateLD960, each block gets a single try for its 0xAA.
                    if (code == 0)
                    {
                        code = 1;
                        barmax--;
                        FUprogressBar.Minimum += 1;
                        Application.DoEvents();
                    }
                    else if (!ldCOM.Check_return(send_buf, 0xAA, 1))
                    {
                        return false;
                    }
                    // The percentage is based on the blocks that are not skipped, as in
                    // UpdateLD960.
                    label10.Text = "Status :Update  " + (((FUprogressBar.Value - FUprogressBar.Minimum) *
                    100) / barmax).ToString() + "%";
                    Application.DoEvents();
                }
                // No closing command is sent. Success means only that every block sent was
                // acknowledged.
                return true;
            }
            catch
            {
                return false;
            }
            finally
            {
                ldCOM.Close();
            }
        }
    }
}
