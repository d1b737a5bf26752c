/*
 * Builds the option lists and defaults for each display model and firmware type, saves them to a
 * text file and loads them back, and keeps the two message boxes in step with their per-byte hex
 * boxes. SetDef and Load_Bt_Click both end in Text2Set. Text2Set fills six combo boxes from a list
 * string split on "--#--" and "--^--", then applies a comma-separated status line and two message
 * lines. Save_Bt_Click writes the layout Text2Set reads, with "QAZ"-prefixed sections for the
 * lists, the integer tables and, in RDmode, the advanced fields. The handlers share the form
 * fields Firmware_type, codePage, iMsgL, reMsg1/reMsg2, paste and move, and the code page set by
 * the combo handlers decides how Msg01_Leave and Msg02_Leave encode text.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Text;

namespace VFD_Setup
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Rebuilds the defaults for the Model_CB selection under the current Firmware_type: it
        /// assembles the six option lists as one string, builds a default status line and passes
        /// both to Text2Set. Clearing reMsg1 and reMsg2 makes the Leave handlers re-encode the
        /// default messages even when they match the last ones.
        /// </summary>
        private void SetDef()
        {
            string CBtext = "", text = "";
            reMsg1 = reMsg2 = "";
            string model = Model_CB.SelectedItem.ToString();
            int i = 0;
            // Left-pads each hex box with '0' to iMsgL characters, so "4" becomes "04" when iMsgL
            // is 2, and every box then holds a whole unit.
            for (; i < MsgL1.Length; i++) MsgL1[i].Text = MsgL1[i].Text.PadLeft(iMsgL, '0');
            for (i = 0; i < MsgL2.Length; i++) MsgL2[i].Text = MsgL2[i].Text.PadLeft(iMsgL, '0');
            // Baud choices for two- and three-speed models. Each ends in "--#--" so the
            // screen-mode section follows directly, and ToUpper on firmware 0 turns the parity "n"
            // into "N".
            string sBaudList2 = "9600,n,8,1--^--19200,n,8,1--#--";
            string sBaudList3 = "9600,n,8,1--^--19200,n,8,1--^--115200,n,8,1--#--";
            // Each branch appends sections in the order Text2Set expects: baud, screen mode,
            // country, code page and command mode, with standby added later for all models. A
            // single space stands for an unused section, because Text2Set splits with
            // RemoveEmptyEntries and an empty section would vanish and push later lists onto the
            // wrong combo box.
            if (model == "LCM220")
            {
                if (Firmware_type == 0) CBtext += sBaudList2.ToUpper() + "2x20--#--USA--^--France--^--Germany--^--U.K.--^--Denmark I--^--Sweden--^--Italy--^--Spain I--^--Japan--^--Norway--^--Denmark II--^--Spain II--^--L.A.--^--Korea--^--Slovenia--^--China--^--Vietnam--#--CP437--^--Katakana--^--CP850--^--CP860--^--CP863--^--CP865--^--CP1252--^--CP866--^--CP852--^--CP858--^--CP1253--^--CP1255--^--CP1257--^--CP1258--#--LD220--^--EPSON--^--UTCS--^--UTCE--^--AEDEX--^--ADM788--^--DSP800--^--CD5220--^--EMAX--^--Logic";
                else CBtext += sBaudList2 + "2x20--#--US ENGLISH(CP437)--^--INT'L ENGLISH(CP1252)--^--BOSNIA(CP852)--^--BULGARIA(CP1252)--^--CROATIAN(CP852)--^--CZECH(CP1252)--^--DANISH(CP1252)--^--DUTCH(CP1252)--^--ESTONIAN(CP1257)--^--FAROESE(CP1252)--^--FINNISH(CP1252)--^--FLEMISH(CP1252)--^--FRENCH(CP1252)--^--FR CANADIAN(CP863)--^--GERMAN(CP1252)--^--GREEK(CP1253)--^--HEBREW(CP1255)--^--HUNGARIAN(CP852)--^--ICELANDIC(CP1252)--^--INDONESIAN(CP1252)--^--IRISH(CP1252)--^--ITALIAN(CP1252)--^--Katakana(Katakana)--^--LATVIAN(CP1257)--^--LITHUANIAN(CP1257)--^--NORDIC(CP865)--^--NORWEGIAN(CP1252)--^--POLISH(CP852)--^--PORTUGUESE(CP1252)--^--ROMANIA(CP852)--^--RUSSIAN(CP866)--^--SLOVENE(CP852)--^--SLOVAK(CP852)--^--SPANISH(CP1252)--^--SWEDISH(CP1252)--^--850+EURO SIGN(CP858)--#-- --#--LD220--^--ULTIMATE--^--UTCS--^--UTCE--^--AEDEX--^--ADM788--^--DSP800--^--CD5220--^--EMAX--^--Logic";
                // After the model come the comboBox1 to comboBox6 indices and then two scroll
                // flags; here the fifth index, 1, picks the second command mode.
                text = "LCM220,0,0,0,0,1,0,0,0\r\n*** LCM DISPLAY  ***\r\n**HAVE A NICE DAY AND THANK YOU**       ";
            }
            else if (model == "LCM960")
            {
                if (Firmware_type == 0)
                {
                    CBtext += sBaudList3.ToUpper() + "2x20--#--USA--^--France--^--Germany--^--U.K.--^--Denmark I--^--Sweden--^--Italy--^--Spain I--^--Japan--^--Norway--^--Denmark II--^--Spain II--^--L.A.--^--Korea--^--Slavonic--^--China--^--Vietnam--^--Arabia--#--CP-437--^--Katakana--^--CP-850--^--CP-860--^--CP-863--^--CP-865--^--CP-851--^--CP-853--^--CP-857--^--CP-737--^--CP-1252--^--CP-866--^--CP-852--^--CP-858--^--CP-874--^--CP-720--^--CP-775--^--CP-855--^--CP-861--^--CP-862--^--CP-864--^--CP-869--^--CP-1250--^--CP-1251--^--CP-1253--^--CP-1254--^--CP-1255--^--CP-1256--^--CP-1257--^--CP-1258--^--CP-950--^--CP-936--^--CP-949--^--CP-932--#--ULTIMATE--^--EPSON--^--UTCS--^--UTCE--^--AEDEX--^--ADM788--^--DSP800--^--CD5220--^--EMAX--^--LOGIC--^--LD540";
                    text = model + ",0,0,0,0,0,0,0,0\r\n**  LCM  Display  **\r\n**HAVE A NICE DAY **";
                }
                else
                {
                    CBtext += sBaudList3 + "2x20--#-- --#--CP437(USEnglish)--^--CP1252(Int'lEnglish)--^--CP852(Bosnia)--^--CP1251(Bulgaria)--^--CP852(Croatian)--^--CP1252(Czech)--^--CP1252(Danish)--^--CP1252(Dutch)--^--CP1257(Estonian)--^--CP1252(Faroese)--^--CP1252(Finnish)--^--CP1252(Flemish)--^--CP1252(French)--^--CP863(FrCanadian)--^--CP1252(German)--^--CP1253(Greek)--^--CP1255(Hebrew)--^--CP852(Hungarian)--^--CP1252(Icelandic)--^--CP1252(Indonesian)--^--CP1252(Irish)--^--CP1252(Italian)--^--Katakana(Katakana)--^--CP1257(Latvian)--^--CP1257(Lithuanian)--^--CP865(Nordic)--^--CP1252(Norwegian)--^--CP852(Polish)--^--CP1252(Portuguese)--^--CP852(Romanian)--^--CP866(Russian)--^--CP852(Slovene)--^--CP852(Slovak)--^--CP1252(Spanish)--^--CP1252(Swedish)--^--CP858(850+Eurosign)--^--CP950(Chinese(TC))--^--CP936(Chinese(SC))--^--CP949(Korean)--^--CP932(Japanese)--#--LD540--^--EPSON--^--UTCS--^--UTCE--^--AEDEX--^--ADM788--^--DSP800--^--CD5220--^--EMAX--^--LOGIC--^--ULTIMATE";
                    // Index 10 picks the eleventh command mode, ULTIMATE, which sits last in this
                    // list; the firmware 0 list puts ULTIMATE first, so its default uses 0.
                    text = model + ",0,0,0,0,10,0,0,0\r\n**  LCM  Display  **\r\n**HAVE A NICE DAY **";
                }
            }
            else if (model == "LD960")
            {
                if (Firmware_type == 0)
                {
                    CBtext += sBaudList3.ToUpper() + "2x20--#--USA--^--France--^--Germany--^--U.K.--^--Denmark I--^--Sweden--^--Italy--^--Spain I--^--Japan--^--Norway--^--Denmark II--^--Spain II--^--L.A.--^--Korea--^--Slavonic--^--China--^--Vietnam--^--Arabia--#--CP-437--^--Katakana--^--CP-850--^--CP-860--^--CP-863--^--CP-865--^--CP-851--^--CP-853--^--CP-857--^--CP-737--^--CP-1252--^--CP-866--^--CP-852--^--CP-858--^--CP-874--^--CP-720--^--CP-775--^--CP-855--^--CP-861--^--CP-862--^--CP-864--^--CP-869--^--CP-1250--^--CP-1251--^--CP-1253--^--CP-1254--^--CP-1255--^--CP-1256--^--CP-1257--^--CP-1258--^--CP-950--^--CP-936--^--CP-949--^--CP-932--#--LD540--^--EPSON--^--UTC/S--^--UTC/E--^--AEDEX--^--ADM788--^--DSP800--^--CD5220--^--EMAX--^--LOGIC--^--ULTIMATE";
                    // Both scroll flags are 1, so Scroll_CK2 gets checked and the second message
                    // takes 40 characters.
                    text = "LD960,0,0,0,0,10,0,1,1\r\n*** VFD DISPLAY  ***\r\n**HAVE A NICE DAY AND THANK YOU**       ";
                }
                else
                {
                    CBtext += sBaudList3 + "2x20--^--Graphic--^--1x10--#-- --#--CP437(USEnglish)--^--CP1252(Int'lEnglish)--^--CP852(Bosnia)--^--CP1252(Bulgaria)--^--CP852(Croatian)--^--CP1252(Czech)--^--CP1252(Danish)--^--CP1252(Dutch)--^--CP1257(Estonian)--^--CP1252(Faroese)--^--CP1252(Finnish)--^--CP1252(Flemish)--^--CP1252(French)--^--CP863(FrCanadian)--^--CP1252(German)--^--CP1253(Greek)--^--CP1255(Hebrew)--^--CP852(Hungarian)--^--CP1252(Icelandic)--^--CP1252(Indonesian)--^--CP1252(Irish)--^--CP1252(Italian)--^--katakana(Katakana)--^--CP1257(Latvian)--^--CP1257(Lithuanian)--^--CP865(Nordic)--^--CP1252(Norwegian)--^--CP852(Polish)--^--CP1252(Portuguese)--^--CP852(Romanian)--^--CP866(Russian)--^--CP852(Slovene)--^--CP852(Slovak)--^--CP1252(Spanish)--^--CP1252(Swedish)--^--CP858(850+Eurosign)--#--LD540--^--EPSON--^--UTC/S--^--UTC/E--^--AEDEX--^--ADM788--^--DSP800--^--CD5220--^--EMAX--^--LOGIC--^--ULTIMATE";
                    text = "LD960,0,0,0,0,10,0,1,1\r\n*** VFD DISPLAY  ***\r\n**HAVE A NICE DAY AND THANK YOU**       ";
                }
            }
            else
            {
                // Every model not matched above, LD220 included, ends up here, with separate lists
                // for firmware 0, 2 and 3 and one list for any other type.
                if (Firmware_type == 0) CBtext += sBaudList2.ToUpper() + "2x20--#--USA--^--France--^--Germany--^--U.K.--^--Denmark I--^--Sweden--^--Italy--^--Spain I--^--Japan--^--Norway--^--Denmark II--^--Spain II--^--L.A.--^--Korea--^--Slovenia--^--China--^--Vietnam--#--CP437--^--Katakana--^--CP850--^--CP860--^--CP863--^--CP865--^--CP1252--^--CP866--^--CP852--^--CP858--^--CP1253--^--CP1255--^--CP1257--^--CP1258--#--LD220--^--ULTIMATE--^--UTCS--^--UTCE--^--AEDEX--^--ADM788--^--DSP800--^--CD5220--^--EMAX--^--Logic";
                else if(Firmware_type ==2) CBtext += sBaudList2 + "2x20--#-- --#--CP437--^--Katakana--^--CP850--^--CP860--^--CP863--^--CP865--^--CP1252--^--CP866--^--CP852--^--CP858--^--CP1253--^--CP1255--^--CP1257--^--CP1258--#--LD220--^--EPSON--^--UTC/S--^--UTC/P--^--AEDEX--^--ADM788--^--DSP800--^--CD5220--^--EMAX--^--LogicControl";
                else if (Firmware_type == 3) CBtext += sBaudList2 + "2x20--#--US ENGLISH(CP437)--^--INT'L ENGLISH(CP1252)--^--BOSNIA(CP852)--^--BULGARIA(CP1252)--^--CROATIAN(CP852)--^--CZECH(CP1252)--^--DANISH(CP1252)--^--DUTCH(CP1252)--^--ESTONIAN(CP1257)--^--FAROESE(CP1252)--^--FINNISH(CP1252)--^--FLEMISH(CP1252)--^--FRENCH(CP1252)--^--FR CANADIAN(CP863)--^--GERMAN(CP1252)--^--GREEK(CP1253)--^--HEBREW(CP1255)--^--HUNGARIAN(CP852)--^--ICELANDIC(CP1252)--^--INDONESIAN(CP1252)--^--IRISH(CP1252)--^--ITALIAN(CP1252)--^--Katakana(Katakana)--^--LATVIAN(CP1257)--^--LITHUANIAN(CP1257)--^--NORDIC(CP865)--^--NORWEGIAN(CP1252)--^--POLISH(CP852)--^--PORTUGUESE(CP1252)--^--ROMANIA(CP852)--^--RUSSIAN(CP866)--^--SLOVENE(CP852)--^--SLOVAK(CP852)--^--SPANISH(CP1252)--^--SWEDISH(CP1252)--^--850+EURO SIGN(CP858)--#-- --#--LD220--^--EPSON--^--UTC/S--^--UTC/E--^--AEDEX--^--ADM788--^--DSP800--^--CD5220--^--EMAX--^--Logic";
                else CBtext += sBaudList2 + "2x20--#--USA/Eurpope--^--FRANCE--^--GERMANY--^--U.K--^--DENMARK I--^--SWEDEN--^--ITALY--^--SPAIN--^--JAPAN--^--NORWAY--^--DENMARK II--^--SLAVONIC/RUSSIA--^--RUSSIA--^--GREEK--^--CZECH--^--LATIVAIN--#-- --#--LD220--^--EPSON--^--UTC/S--^--UTC/P--^--AEDEX--^--ADM788--^--DSP800--^--CD5220--^--EMAX--^--LogicControl";
                text = model + ",0,0,0,0,1,0,1,1\r\n*** VFD DISPLAY  ***\r\n**HAVE A NICE DAY AND THANK YOU**       ";
            }
            // The leading firmware number gives the default line the same layout as a saved status
            // line, so Text2Set can parse both.
            text = Firmware_type.ToString()+","+text;

            // The standby section comes last as the sixth list. Firmware 4 gets 16 entries, with
            // seconds before minutes; the other types get 11 entries.
            if (Firmware_type == 0) CBtext += "--#--No Stand-by Status--^--1 minute--^--5 minutes--^--10 minutes--^--15 minutes--^--20 minutes--^--25 minutes--^--30 minutes--^--35 minutes--^--40 minutes--^--45 minutes";
            else if (Firmware_type == 4) CBtext += "--#--None--^--5 Second--^--10 Second--^--20 Second--^--30 Second--^--45 Second--^--1 minute--^--2 minutes--^--10 minutes--^--15 minutes--^--20 minutes--^--25 minutes--^--30 minutes--^--35 minutes--^--40 minutes--^--45 minutes";
            else CBtext += "--#--No Stand-by Status--^--1 minute--^--2 minutes--^--3 minutes--^--4 minutes--^--5 minutes--^--6 minutes--^--7 minutes--^--8 minutes--^--9 minutes--^--10 minutes";
            // A non-empty CBtext makes Text2Set skip file parsing, so bDownload and the download
            // tables keep their values.
            Text2Set(text, CBtext);
        }
        private void textBox05_TextChanged(object sender, EventArgs e)//Model change
        {
            // Any change to textBox05 re-runs ChangeModel, including the changes made in code by
            // Save_Bt_Click, Text2Set and CKBaud_Firmware.
            ChangeModel(textBox05.Text);
        }
        private void Bt_Basic_Click(object sender, EventArgs e)//Tabs change
        {
            Button[] bt = new Button[] { Bt_Basic, Bt_Msg, Bt_Text, Bt_ISP, Bt_aSet, Bt_CMD };
            // The tab index equals the button's position in the array, and a sender not in the
            // array leaves the tab as it is. The baud selector is enabled only on the last three
            // tabs.
            for (int z = 0; z < bt.Length; z++) if (sender.Equals(bt[z])) { tabControl1.SelectedIndex = z; }
            Baudselect_CB.Enabled = tabControl1.SelectedIndex >= 3;
        }
        private void Save_Bt_Click(object sender, EventArgs e)//Save .vfd
        {
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.Filter = "vfd setting|*.vfd";
            sfd.Title = "Save a VFD Setting File";
            sfd.ShowDialog();
            // A new dialog starts with an empty FileName, so cancelling writes nothing.
            if (sfd.FileName != "")
            {
                // A blank model box takes the Model_CB selection so the saved status line always
                // has a model, and this assignment also fires textBox05_TextChanged.
                textBox05.Text = textBox05.Text == "" ? Model_CB.SelectedItem.ToString() : textBox05.Text;
                StreamWriter SaveFile = new StreamWriter(sfd.FileName);
                // Text2Set splits the file on CRLF, so the lines end in CRLF on every platform.
                SaveFile.NewLine = "\r\n";
                // The field order matches the parse in Text2Set: firmware, model, six combo
                // indices and two scroll flags, for example "0,LD960,0,0,0,0,10,0,1,1".
                SaveFile.WriteLine(Firmware_type+","+textBox05.Text + "," + comboBox1.SelectedIndex + "," + comboBox2.SelectedIndex + "," + comboBox3.SelectedIndex + "," + comboBox4.SelectedIndex + "," + comboBox5.SelectedIndex + "," + comboBox6.SelectedIndex + "," + (Scroll_CK1.Checked ? "1," : "0,") + (Scroll_CK2.Checked ? "1" : "0"));
                SaveFile.WriteLine(Msg01.Text);
                SaveFile.WriteLine(Msg02.Text);
                // Each section after the two messages starts with "QAZ". Text2Set splits on it and
                // takes the first piece as the status and messages and the second as the option
                // lists.
                SaveFile.WriteLine("QAZ" + String.Join("--^--", sBaudRateList) + "--#--" + String.Join("--^--", sScreenModeList) + "--#--" + String.Join("--^--", sInterCharList) + "--#--" + String.Join("--^--", sCodePageList) + "--#--" + String.Join("--^--", sCommandModeList) + "--#--" + String.Join("--^--", sStandbyMode));
                // Tag 0 holds the integer tables in the "--^--" form that ConfigHelper.SplitToInts
                // reads back.
                SaveFile.WriteLine("QAZ0--#--" + ConfigHelper.aInt2String("--^--", iBaudRateList) + "--#--" + ConfigHelper.aInt2String("--^--", iScreenModeList) + "--#--" + ConfigHelper.aInt2String("--^--", iInterCharList) + "--#--" + ConfigHelper.aInt2String("--^--", iCodePageList) + "--#--" + ConfigHelper.aInt2String("--^--", iCommandModeList));
                if (RDmode)
                {
                    // Each field is a flag digit, a comma and the text box value, and Text2Set
                    // drops the first two characters to get the text back.
                    SaveFile.WriteLine("QAZA--#--" + (checkBox01.Checked ? "1," : "0,") + textBox01.Text + "--#--" + (checkBox02.Checked ? "1," : "0,") + textBox02.Text + "--#--" + (checkBox03.Checked ? "1," : "0,") + textBox03.Text + "--#--" + (checkBox05.Checked ? "1," : "0,") + textBox05.Text + "--#--" + (checkBox08.Checked ? "1," : "0,") + textBox08.Text);
                    // Tag B holds the support flags and the advanced settings, and Text2Set reads
                    // the first eight entries of each.
                    SaveFile.WriteLine("QAZB--#--" + ConfigHelper.aInt2String("--^--", advSupportFlags) + "--#--" + ConfigHelper.aInt2String("--^--", bAdvSet00));
                }
                SaveFile.Close();
            }

        }
        private void Load_Bt_Click(object sender, EventArgs e)//Load .vfd
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = "vfd setting|*.vfd";
            ofd.Title = "Load a VFD Setting File";
            ofd.ShowDialog();
            if (ofd.FileName != "")
            {
                // Controls stay disabled while the file is applied. bDownload is cleared so that
                // only a file with tagged sections sets it again.
                AllEnabled(false);
                bDownload = false;
                // Text2Set returns false on any exception, and whatever it applied before the
                // failure stays in the controls.
                if (!Text2Set(File.ReadAllText(ofd.FileName))) MessageBox.Show("File Error\u0001");
                AllEnabled(true);
            }
        }
        /// <summary>
        /// When CBtext is empty, text is treated as a whole file and split into status, lists and
        /// tagged sections. Otherwise CBtext is the list string and text holds only the status and
        /// messages. Any exception makes it return false.
        /// </summary>
        private bool Text2Set(string text, string CBtext = "")
        {
            try
            {
                string[] st0 = new string[] { "--#--" }, st1 = new string[] { "--^--" };
                if (CBtext == "")
                {
                    string[] stn = new string[] { "QAZ" };
                    // Splitting on "QAZ" gives the status-and-messages block, then the list
                    // section, then any tagged sections. With no "QAZ" the combo boxes keep their
                    // current items and only the status and messages are applied.
                    string[] ss = text.Split(stn, StringSplitOptions.RemoveEmptyEntries);
                    // The list section ends with the CRLF written by WriteLine, and it is removed
                    // so the last standby entry carries no line break.
                    if (ss.Length > 1) { text = ss[0]; CBtext = ss[1].Replace("\r\n", ""); }

                    // The advanced group starts hidden and is shown again only by a tag B section.
                    groupBox4.Visible = false;
                    if (ss.Length > 2)
                    {
                        bDownload = true;
                        for (int i = 2; i < ss.Length; i++)
                        {
                            // The first field is the tag, and a section with any other tag is
                            // ignored.
                            string[] s = ss[i].Replace("\r\n", "").Split(st0, StringSplitOptions.None);
                            switch (s[0])
                            {
                                case "0":
                                    // All tables are cleared first, so if a later split throws,
                                    // the tables not yet parsed are null rather than holding old
                                    // values.
                                    iBaudRateList = iScreenModeList = iInterCharList = iCodePageList = iCommandModeList = null;
                                    iBaudRateList = ConfigHelper.SplitToInts(s[1], st1);
                                    iScreenModeList = ConfigHelper.SplitToInts(s[2], st1);
                                    iInterCharList = ConfigHelper.SplitToInts(s[3], st1);
                                    iCodePageList = ConfigHelper.SplitToInts(s[4], st1);
                                    iCommandModeList = ConfigHelper.SplitToInts(s[5], st1);
                                    break;
                                case "A":
                                    // Substring(2) drops the flag digit and comma, so "1,ABC"
                                    // gives "ABC" and checks checkBox01.
                                    textBox01.Text = s[1].Substring(2);
                                    textBox02.Text = s[2].Substring(2);
                                    textBox03.Text = s[3].Substring(2);
                                    textBox05.Text = s[4].Substring(2);
                                    textBox08.Text = s[5].Substring(2);
                                    checkBox01.Checked = s[1][0] == '1';
                                    checkBox02.Checked = s[2][0] == '1';
                                    checkBox03.Checked = s[3][0] == '1';
                                    checkBox05.Checked = s[4][0] == '1';
                                    checkBox08.Checked = s[5][0] == '1';
                                    break;
                                case "B":
                                    advSupportFlags = bAdvSet00 = null;
                                    advSupportFlags = ConfigHelper.SplitToInts(s[1], st1);
                                    bAdvSet00 = ConfigHelper.SplitToInts(s[2], st1);
                                    // Both tables need at least eight entries; fewer make the loop
                                    // throw and Text2Set return false.
                                    CheckBox[] cx = new CheckBox[8] { CK_SP01, CK_SP02, CK_SP03, CK_SP04, CK_SP05, CK_SP06, CK_SP07, CK_SP08 };
                                    int z = 0;
                                    for (int k = 0; k < cx.Length; k++)
                                    {
                                        z += advSupportFlags[k];
                                        cx[k].Enabled = advSupportFlags[k] == 1;
                                        cx[k].Checked = bAdvSet00[k] == 1;
                                    }
                                    // The group shows only in RDmode and when at least one support
                                    // flag is set; for example, flags 0,0,1,0,0,0,0,0 add up to 1.
                                    if (RDmode && z > 0) groupBox4.Visible = true; else groupBox4.Visible = false;
                                    break;
                            }
                        }
                    }
                }
                if (CBtext != "")
                {
                    // RemoveEmptyEntries drops empty sections, which is why the default lists use
                    // a space for an unused one.
                    string[] sb = CBtext.Split(st0, StringSplitOptions.RemoveEmptyEntries);
                    comboBox1.Items.Clear(); comboBox2.Items.Clear(); comboBox3.Items.Clear();
                    comboBox4.Items.Clear(); comboBox5.Items.Clear(); comboBox6.Items.Clear();
                    // All six lists must exist in order: baud, screen mode, country, code page,
                    // command mode, standby. A missing section throws, and Text2Set then returns
                    // false.
                    sBaudRateList = sScreenModeList = sInterCharList = sCodePageList = sCommandModeList = sStandbyMode = null;
                    sBaudRateList = sb[0].Split(st1, StringSplitOptions.RemoveEmptyEntries);
                    sScreenModeList = sb[1].Split(st1, StringSplitOptions.RemoveEmptyEntries);
                    sInterCharList = sb[2].Split(st1, StringSplitOptions.RemoveEmptyEntries);
                    sCodePageList = sb[3].Split(st1, StringSplitOptions.RemoveEmptyEntries);
                    sCommandModeList = sb[4].Split(st1, StringSplitOptions.RemoveEmptyEntries);
                    sStandbyMode = sb[5].Split(st1, StringSplitOptions.RemoveEmptyEntries);
                    comboBox1.Items.AddRange(sBaudRateList);
                    comboBox2.Items.AddRange(sScreenModeList);
                    comboBox3.Items.AddRange(sInterCharList);
                    comboBox4.Items.AddRange(sCodePageList);
                    comboBox5.Items.AddRange(sCommandModeList);
                    comboBox6.Items.AddRange(sStandbyMode);
                }
                string[] st2 = new string[] { "\r\n" };
                // The first line is the status and the next two are the messages; a text with
                // fewer lines throws.
                string[] sst = text.Split(st2, StringSplitOptions.None);
                // Field 0 replaces Firmware_type and field 1 goes to ChangeModel. Fields 2 to 7
                // index the lists just loaded, and an index past the end of a list throws.
                string[] ss2 = sst[0].Split(',');
                Firmware_type=Convert.ToInt32(ss2[0]);
                ChangeModel(ss2[1]);
                comboBox1.SelectedIndex = Convert.ToInt32(ss2[2]);
                comboBox2.SelectedIndex = Convert.ToInt32(ss2[3]);
                comboBox3.SelectedIndex = Convert.ToInt32(ss2[4]);
                comboBox4.SelectedIndex = Convert.ToInt32(ss2[5]);
                comboBox5.SelectedIndex = Convert.ToInt32(ss2[6]);
                comboBox6.SelectedIndex = Convert.ToInt32(ss2[7]);
                Scroll_CK1.Checked = ss2[8] == "1";
                Scroll_CK2.Checked = ss2[9] == "1";
                // Blanking the messages and running the Leave handlers resets reMsg1 and reMsg2.
                // The second pair of Leave calls then re-encodes the loaded text even if it
                // matches the previous text.
                Msg01.Text = Msg02.Text = "";
                Msg01_Leave(null, null);
                Msg02_Leave(null, null);
                // Puts 160 zero digits in the first hex box of each line before the loaded
                // messages are encoded.
                MsgL1[0].Text = "".PadRight(160, '0');
                MsgL2[0].Text = "".PadRight(160, '0');
                Msg01.Text = sst[1];
                Msg02.Text = sst[2];
                Msg01_Leave(null, null);
                Msg02_Leave(null, null);
            }
            catch
            {
                return false;
            }
            return true;
        }
        private int CKBaud_Firmware(bool bShow = true)
        {
            // The port name is the text before the first space, so "COM3 (USB)" gives "COM3"; a
            // text with no space throws.
            string sCom = COMselect_CB.Text.Substring(0, COMselect_CB.Text.IndexOf(' '));
            string[] sASetting = new string[] { "", "", "", "", "", "" };
            TextBox[] tBox = new TextBox[] { textBox01, textBox02, textBox03, textBox04, textBox05, textBox06, textBox07, textBox08 };
            int iBaud=Baudselect_CB.SelectedIndex;
            // Returns the firmware type and may update the baud index and the settings array
            // through the ref arguments.
            Firmware_type = ConfigHelper.CKBaud_Firmware(sCom, sADBaudList, ref iBaud, ref sASetting);
            Baudselect_CB.SelectedIndex = iBaud;
            if (bShow)
            {
                Model_CB.SelectedIndex = 0;
                // Each box is blanked before it is set so its TextChanged fires even when the
                // value is unchanged; for textBox05 that re-runs ChangeModel.
                for (int i = 0; i < sASetting.Length; i++) { tBox[i].Text = ""; tBox[i].Text = sASetting[i]; }
            }
            else tVID = sASetting[0];
            // A model name containing "LD" in sASetting[3] takes priority. Otherwise only firmware 0
            // takes the model from sASetting[4].
            if (sASetting[3].Contains("LD"))
            {
                ChangeModel(sASetting[3]);
            }
            else if (Firmware_type == 0)
            {
                ChangeModel(sASetting[4]);
            }
            return Firmware_type;
        }
        //Country Code
        private void comboBox3_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Acts only when the code page combo shows the single-space placeholder, which means
            // the code page comes from the country choice.
            if (comboBox4.Text == " " && comboBox4.SelectedIndex > -1)
            {
                try
                {
                    // Tries the country-to-code-page table first, then a number in the country
                    // text, then falls back to 437.
                    codePage = ConfigHelper.Country2Acp(comboBox3.Text);
                    if (codePage == 0) codePage = ConfigHelper.ToInt(comboBox3.Text);
                    if (codePage == 0) codePage = 437;
                    // LD220 on any firmware above 0 always uses 437.
                    if (Model_CB.SelectedItem.ToString() == "LD220" && Firmware_type > 0) codePage = 437;
                    // GetEncoding throws for a code page the runtime can't supply, and the catch
                    // then falls back to 437.
                    Encoding.GetEncoding(codePage);
                }
                catch
                {
                    codePage = 437;
                }
                // Acp_TB shows the page that Msg01_Leave and Msg02_Leave will encode with.
                Acp_TB.Text = codePage.ToString();
            }
        }
        private void comboBox4_SelectedIndexChanged(object sender, EventArgs e)//Code
        {
            if (comboBox4.SelectedIndex > -1)
            {
                try
                {
                    // Katakana entries map to 932. Other entries use the number ToInt finds in the
                    // code page text, then the country text, then the country table, then 437.
                    if (comboBox4.Text.ToLower().Contains("katakana")) codePage = 932;
                    else codePage = ConfigHelper.ToInt(comboBox4.Text);
                    if (codePage == 0) codePage = ConfigHelper.ToInt(comboBox3.Text);
                    if (codePage == 0) codePage = ConfigHelper.Country2Acp(comboBox3.Text);
                    if (codePage == 0) codePage = 437;
                    Encoding.GetEncoding(codePage);
                }
                catch
                {
                    codePage = 437;
                }
                Acp_TB.Text = codePage.ToString();
            }
        }
        //Messages
        private void MsgL1_TextChanged(object sender, EventArgs e)
        {
            // The exact text "MITATOR_Setting" toggles RDmode, and any text containing
            // "MITATOR_Firmware_type" sets Firmware_type from what ToInt returns for it.
            if (MsgL1[0].Text == "MITATOR_Setting") { RDmode = !RDmode; }
            else if (MsgL1[0].Text.Contains("MITATOR_Firmware_type")) { Firmware_type =ConfigHelper.ToInt(MsgL1[0].Text) ; }
            int i = 0;
            // If the sender isn't in MsgL1, i ends at MsgL1.Length.
            for (i = 0; i < MsgL1.Length; i++) { if (sender.Equals(MsgL1[i])) { Text_Change(MsgL1, i); break; } }
            // While paste is non-zero, each change only counts it down and focus stays put.
            // Otherwise focus moves to box i + move and move is reset.
            if (paste != 0) paste--;
            else if (i + move < MsgL1.Length)
            {
                // Msg01 is rebuilt from the hex only when the target box holds a full iMsgL-digit
                // unit, and the first message is never decoded as scrolling.
                if (MsgL1[i + move].Text.Length == iMsgL) { Msg01.Text = Hex2String(MsgL1, false); }
                MsgL1[i + move].Focus();
                MsgL1[i + move].Select(MsgL1[i + move].Text.Length, 0);
                move = 0;
            }
        }
        private void MsgL2_TextChanged(object sender, EventArgs e)
        {
            int i = 0;
            for (i = 0; i < MsgL2.Length; i++) { if (sender.Equals(MsgL2[i])) { Text_Change(MsgL2, i); break; } }
            if (paste != 0) paste--;
            else if (i + move < MsgL2.Length)
            {
                // The second message is decoded with the Scroll_CK2 state, matching the
                // 40-character form Msg02_Leave writes when scrolling.
                if (MsgL2[i + move].Text.Length == iMsgL) { Msg02.Text = Hex2String(MsgL2, Scroll_CK2.Checked); }
                MsgL2[i + move].Focus();
                MsgL2[i + move].Select(MsgL2[i + move].Text.Length, 0);
                move = 0;
            }
        }
        private void Msg01_Leave(object sender, EventArgs e)
        {
            // reMsg1 holds the last encoded text, so leaving the box without an edit doesn't
            // rewrite the hex.
            if (reMsg1 != Msg01.Text)
            {
                reMsg1 = Msg01.Text;
                // With iMsgL at 2, each character becomes bytes of the selected code page.
                // Otherwise the text is UTF-16, little-endian when reverseByteOrder is set. "HI"
                // under 437 pads to 20 characters and gives 40 hex digits, "4849" followed by "20"
                // eighteen times; big-endian UTF-16 gives 80 digits starting "00480049".
                Encoding enc = iMsgL == 2 ? Encoding.GetEncoding(codePage) : reverseByteOrder ? Encoding.Unicode : Encoding.BigEndianUnicode;
                // BitConverter.ToString writes the bytes as "48-49-20" and so on, and removing the
                // dashes leaves the continuous hex the boxes hold. Text longer than 20 characters
                // is not cut here.
                MsgL1[0].Text = BitConverter.ToString(enc.GetBytes(Msg01.Text.PadRight(20))).Replace("-", "");
            }
        }
        private void Msg02_Leave(object sender, EventArgs e)
        {
            if (reMsg2 != Msg02.Text)
            {
                reMsg2 = Msg02.Text;
                // Scrolling allows 40 characters and otherwise 20. PadRight and Substring make the
                // text exactly n long, so 25 characters without scrolling keep only the first 20.
                int n = Scroll_CK2.Checked ? 40 : 20;
                Encoding enc = iMsgL == 2 ? Encoding.GetEncoding(codePage) : reverseByteOrder ? Encoding.Unicode : Encoding.BigEndianUnicode;
                MsgL2[0].Text = BitConverter.ToString(enc.GetBytes(Msg02.Text.PadRight(n).Substring(0, n))).Replace("-", "");
            }
        }
        private void Scroll_CK2_CheckedChanged(object sender, EventArgs e)
        {
            // Boxes from index 20 up hold the extra scrolling part, so they are visible only while
            // Scroll_CK2 is checked.
            for (int i = 20; i < MsgL2.Length; i++) MsgL2[i].Visible = Scroll_CK2.Checked;
        }
        /// <summary>
        /// Selecting all text on mouse down lets one click and a typed value replace the box's
        /// whole content.
        /// </summary>
        private void Msg_MouseDown(object sender, MouseEventArgs e)
        {
            ((TextBox)sender).SelectAll();
        }
    }
}
