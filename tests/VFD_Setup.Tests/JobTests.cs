/*
 * Drives each job of the setup program end to end. Most tests get a Form1 already connected to a
 * Display through Ui.WithForm, optionally with a firmware number and a model, and work it by
 * control name: pressing buttons, choosing list items and typing into boxes. Each test then checks
 * both the form's controls and what the Display recorded: settings slots, message bytes, blocks,
 * identity strings, log lines and received byte sequences. Ui.Answer queues the replies the form's
 * dialogs receive, and Ui.Shown collects the message texts it showed, so an empty Shown means no
 * message box appeared. Many tests download, change the form and read again, which proves that the
 * values came back from the display rather than staying in the controls.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using VirtualDisplay;
using Xunit;

namespace VFD_Setup.Tests
{
    /// <summary>One test a job, through Form1 as the program shows it, against the display stand-in.</summary>
    public class JobTests
    {
        /// <summary>
        /// Typed lookups by the exact field name Form1 uses, odd names such as comboBox4 included;
        /// the three helpers differ only in the control type asked of Form1.Get.
        /// </summary>
        static ComboBox Combo(Form1 f, string name) { return f.Get<ComboBox>(name); }
        static TextBox Box(Form1 f, string name) { return f.Get<TextBox>(name); }
        static CheckBox Check(Form1 f, string name) { return f.Get<CheckBox>(name); }
        /// <summary>
        /// Joins the texts of one row of cell boxes, such as MsgL1, into one string; with two-digit
        /// cells a 20-character line gives 40 hex digits, and with four-digit cells it gives 80.
        /// </summary>
        static string Hex(Form1 f, string cells) { return string.Concat(f.Get<TextBox[]>(cells).Select(c => c.Text)); }
        /// <summary>
        /// Setting Text and then raising OnLeave by name reproduces a user leaving the box, so
        /// whatever the form does on Leave runs before the test's next step.
        /// </summary>
        static void Type(Form1 f, string box, string text)
        {
            Box(f, box).Text = text;
            Box(f, box).Call("OnLeave", EventArgs.Empty);
        }
        /// <summary>
        /// Selects the first entry whose text starts with the prefix, so "CP850" matches the entry
        /// "CP850(Multilingual)"; when nothing matches, FindIndex gives -1 and the combo is left
        /// with no selection.
        /// </summary>
        static void Choose(Form1 f, string combo, string item)
        {
            Combo(f, combo).SelectedIndex = Combo(f, combo).Items.Cast<string>().ToList().FindIndex(i => i.StartsWith(item));
        }
        /// <summary>
        /// Builds a unique temp path from a GUID in N format (32 hex digits, no dashes) plus the
        /// extension; the file is written only when data is given, so a save test gets a path where
        /// no file exists yet.
        /// </summary>
        static string TempFile(string extension, byte[] data = null)
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + extension);
            if (data != null) File.WriteAllBytes(path, data);
            return path;
        }

        [Fact]
        public void Start_ShowsTheFormWithModelsAndDefaultLists()
        {
            // The display is started before Main runs and stopped in finally, so it is stopped
            // even when Main or an assertion throws.
            var display = new Display();
            display.Start();
            try
            {
                Ui.Run(() =>
                {
                    Form1 form = null;
                    // The assertions after Main need Main to return only after the form has
                    // closed: the timer fires inside the form's message loop, stops itself so it
                    // fires once, captures the single open Form1 and closes it.
                    var timer = new Timer { Interval = 300 };
                    timer.Tick += (s, e) =>
                    {
                        timer.Stop();
                        // Single throws when no Form1 is open or when more than one is.
                        form = Application.OpenForms.OfType<Form1>().Single();
                        form.Close();
                    };
                    timer.Start();
                    // Main is found by reflection on the form's assembly, so the program starts
                    // exactly as it would outside the test.
                    typeof(Form1).Assembly.GetType("VFD_Setup.Program").Call("Main");
                    // These are the lists a fresh start shows before any read: six models, the
                    // port found on COM7, two baud entries and eleven standby entries.
                    Assert.Equal(new[] { "LD220", "LCM220", "LD960", "LCM960", "LD380", "TD650" }, Combo(form, "Model_CB").Items.Cast<string>());
                    Assert.Equal("COM7 : Virtual display ", Combo(form, "COMselect_CB").Text);
                    Assert.Equal(new[] { "9600,N,8,1", "19200,N,8,1" }, Combo(form, "comboBox1").Items.Cast<string>());
                    Assert.Equal("2x20", Combo(form, "comboBox2").Text);
                    Assert.Equal("USA", Combo(form, "comboBox3").Text);
                    Assert.Equal("CP437", Combo(form, "comboBox4").Text);
                    Assert.Equal("ULTIMATE", Combo(form, "comboBox5").Text);
                    Assert.Equal(11, Combo(form, "comboBox6").Items.Count);
                    Assert.Equal("*** VFD DISPLAY  ***", Box(form, "Msg01").Text);
                });
            }
            finally { display.Stop(); }
        }

        [Fact]
        public void Read_Family0_FillsListsStandbyAndMessages()
        {
            Ui.WithForm((form, display) =>
            {
                // The read maps these slots into the form, as the asserts show: slot 3 at 2 reads
                // as Germany, slot 4 at 16 as CP1252, and a standby of 300 seconds as "5 minutes".
                display.Settings[3] = 2;
                display.Settings[4] = 16;
                display.Standby = 300;
                display.Scroll[2] = true;
                // Message slots hold raw bytes padded with spaces, which is why the boxes are
                // compared after TrimEnd.
                display.Messages[2] = Encoding.ASCII.GetBytes("Second line".PadRight(40));
                form.Press("Get_Bt");
                // A family-0 read replaces the mode list with five entries; SetDef_Bt later brings
                // back the ten-entry list.
                Assert.Equal(new[] { "LD220", "EPSON", "UTC/S", "CD5220", "LOGIC" }, Combo(form, "comboBox5").Items.Cast<string>());
                Assert.Equal("Germany", Combo(form, "comboBox3").Text);
                Assert.Equal("CP1252", Combo(form, "comboBox4").Text);
                Assert.Equal("5 minutes", Combo(form, "comboBox6").Text);
                Assert.True(Check(form, "Scroll_CK2").Checked);
                Assert.Equal("*** VFD DISPLAY  ***", Box(form, "Msg01").Text);
                Assert.Equal("Second line", Box(form, "Msg02").Text.TrimEnd());
                Assert.Equal("1.05", Box(form, "textBox06").Text);
                // A read that works shows no message box at all.
                Assert.Empty(Ui.Shown);
            });
        }

        [Fact]
        public void Read_LegacyBlock_FillsFromThe127Bytes()
        {
            Ui.WithForm((form, display) =>
            {
                // With firmware 2 the read fills the form from the 127-byte block: byte 1 at 3
                // gives standby index 3, byte 2 gives baud index 1, byte 4 gives CP850 and byte 6
                // gives mode index 4.
                display.Block[1] = 3;
                display.Block[2] = 1;
                display.Block[3] = 1;
                display.Block[4] = 2;
                display.Block[6] = 4;
                form.Press("Get_Bt");
                Assert.Equal(3, Combo(form, "comboBox6").SelectedIndex);
                Assert.Equal(1, Combo(form, "comboBox1").SelectedIndex);
                // Byte 3 at 1 scrolls only the second line; the legacy download below stores a
                // first-line-only scroll as 2.
                Assert.False(Check(form, "Scroll_CK1").Checked);
                Assert.True(Check(form, "Scroll_CK2").Checked);
                Assert.Equal("CP850(Multilingual)", Combo(form, "comboBox4").Text);
                Assert.Equal(4, Combo(form, "comboBox5").SelectedIndex);
                Assert.Equal("*** VFD DISPLAY  ***", Box(form, "Msg01").Text);
                Assert.Empty(Ui.Shown);
            }, firmware: 2);
        }

        [Fact]
        public void Read_LcmBlock_FillsFromThe116Bytes()
        {
            Ui.WithForm((form, display) =>
            {
                // Bytes 5 and 6 carry the mode and standby indices as ASCII digits: 0x32 and 0x35
                // read as indices 2 and 5, and the LCM download writes 3 and 7 as 0x33 and 0x37.
                // Code page 0xF2 reads as CP936, the same id whose table receives the CP936 file
                // in the code page table test.
                display.Block[0] = 0x34;
                display.Block[4] = 0xF2;
                display.Block[5] = 0x32;
                display.Block[6] = 0x35;
                form.Press("Get_Bt");
                Assert.Equal("LCM960", Combo(form, "Model_CB").Text);
                Assert.Equal(1, Combo(form, "comboBox1").SelectedIndex);
                Assert.Equal("CP936(Chinese(SC))", Combo(form, "comboBox4").Text);
                Assert.Equal(2, Combo(form, "comboBox5").SelectedIndex);
                Assert.Equal(5, Combo(form, "comboBox6").SelectedIndex);
                Assert.Equal("*** VFD DISPLAY  ***", Box(form, "Msg01").Text);
                // LCM cells hold UTF-16 big-endian code units, so an ASCII first character gives a
                // cell that starts with 00.
                Assert.Equal("00", Hex(form, "MsgL1").Substring(0, 2));
                Assert.Empty(Ui.Shown);
            }, firmware: 4);
        }

        [Fact]
        public void Read_LdBlock_FillsFromThe157Bytes()
        {
            Ui.WithForm((form, display) =>
            {
                // With firmware 5 the 157-byte read picks LD960 and sets baud index 2, Katakana,
                // mode index 2 and standby index 4, with both lines scrolling.
                display.Block[1] = 2;
                display.Block[2] = 3;
                display.Block[3] = 1;
                display.Block[5] = 2;
                display.Block[6] = 4;
                form.Press("Get_Bt");
                Assert.Equal("LD960", Combo(form, "Model_CB").Text);
                Assert.Equal(2, Combo(form, "comboBox1").SelectedIndex);
                Assert.True(Check(form, "Scroll_CK1").Checked && Check(form, "Scroll_CK2").Checked);
                Assert.Equal("Katakana(Japan)", Combo(form, "comboBox4").Text);
                Assert.Equal(2, Combo(form, "comboBox5").SelectedIndex);
                Assert.Equal(4, Combo(form, "comboBox6").SelectedIndex);
                Assert.Equal("HAVE A NICE DAY", Box(form, "Msg02").Text.TrimEnd());
                Assert.Empty(Ui.Shown);
            }, firmware: 5);
        }

        [Fact]
        public void Download_Family0_StoresTheChoicesAndAReadShowsThem()
        {
            Ui.WithForm((form, display) =>
            {
                // A read first puts the form in the mode of this firmware, so Set_Bt writes
                // separate settings instead of a block.
                form.Press("Get_Bt");
                Choose(form, "comboBox4", "CP858");
                Choose(form, "comboBox6", "10 minutes");
                Check(form, "Scroll_CK1").Checked = true;
                Type(form, "Msg01", "Welcome");
                form.Press("Set_Bt");
                Assert.Equal(new[] { "Download Success!" }, Ui.Shown);
                // The download stores CP858 as 19 in slot 4, "10 minutes" as 600 seconds, the
                // first line's scroll flag, and Msg01 padded to 20 ASCII bytes.
                Assert.Equal(19, display.Settings[4]);
                Assert.Equal(600, display.Standby);
                Assert.True(display.Scroll[1]);
                Assert.Equal("Welcome".PadRight(20), Encoding.ASCII.GetString(display.Messages[1]));
                // The baud list is written as index 0; the Bluetooth test checks that this one
                // write is left out.
                Assert.Contains("set list 1 = 0", display.Log);

                // Resetting the controls before the second read shows that CP858 and the text come
                // back from the display.
                Choose(form, "comboBox4", "CP437");
                Type(form, "Msg01", "");
                form.Press("Get_Bt");
                Assert.Equal("CP858", Combo(form, "comboBox4").Text);
                Assert.Equal("Welcome", Box(form, "Msg01").Text.TrimEnd());
            });
        }

        [Fact]
        public void Download_BluetoothPort_LeavesTheBaudRate()
        {
            Ui.WithForm((form, display) =>
            {
                form.Press("Get_Bt");
                // The added port entry has "Bluetooth" in its name and ends in char 7; with it
                // selected, the test expects list 1 (baud, set to index 2 here) not to be written
                // while list 2 still is, so Settings[1] stays 0.
                Combo(form, "COMselect_CB").Items.Add("COM7 : Bluetooth link" + (char)7);
                Combo(form, "COMselect_CB").SelectedIndex = 1;
                Combo(form, "comboBox1").SelectedIndex = 2;
                form.Press("Set_Bt");
                Assert.Equal(new[] { "Download Success!" }, Ui.Shown);
                Assert.DoesNotContain(display.Log, l => l.StartsWith("set list 1"));
                Assert.Contains("set list 2 = 0", display.Log);
                Assert.Equal(0, display.Settings[1]);
            });
        }

        [Fact]
        public void Download_LegacyBlock_WritesThe127Bytes()
        {
            Ui.WithForm((form, display) =>
            {
                form.Press("Get_Bt");
                Combo(form, "comboBox1").SelectedIndex = 1;
                Combo(form, "comboBox3").SelectedIndex = 4;
                Combo(form, "comboBox5").SelectedIndex = 2;
                Check(form, "Scroll_CK1").Checked = true;
                Type(form, "Msg01", "Legacy");
                form.Press("Set_Bt");
                // Block downloads add "Please Restart" to the success message, unlike the family-0
                // download above.
                Assert.Equal(new[] { "Download Success!\nPlease Restart" }, Ui.Shown);
                Assert.Equal(127, display.Block.Length);
                // The block starts with 0xAA, then baud index 1 in byte 2, the first-line scroll
                // as 2 in byte 3, country index 4 in byte 4 and mode index 2 in byte 6; Msg01
                // follows from byte 7 as 20 ASCII bytes.
                Assert.Equal(new byte[] { 0xAA, 0, 1, 2, 4, 0, 2 }, display.Block.Take(7));
                Assert.Equal("Legacy".PadRight(20), Encoding.ASCII.GetString(display.Block, 7, 20));

                // Clearing the country before the read proves that index 4 is read back from the
                // stored block.
                Combo(form, "comboBox3").SelectedIndex = 0;
                form.Press("Get_Bt");
                Assert.Equal(4, Combo(form, "comboBox3").SelectedIndex);
                Assert.Equal("Legacy", Box(form, "Msg01").Text.TrimEnd());
            }, firmware: 1);
        }

        [Fact]
        public void Download_LcmBlock_WritesCodePageIdsAndMessages()
        {
            Ui.WithForm((form, display) =>
            {
                form.Press("Get_Bt");
                Choose(form, "comboBox4", "CP950");
                Combo(form, "comboBox5").SelectedIndex = 3;
                Combo(form, "comboBox6").SelectedIndex = 7;
                Type(form, "Msg02", "Thanks");
                form.Press("Set_Bt");
                Assert.Equal(new[] { "Download Success!\nPlease Restart" }, Ui.Shown);
                // Byte 4 holds 0xF1 for CP950, and bytes 5 and 6 hold mode 3 and standby 7 as the
                // ASCII digits 0x33 and 0x37.
                Assert.Equal(new byte[] { 0x33, 0x30, 0x30, 0, 0xF1, 0x33, 0x37 }, display.Block.Take(7));
                // LCM messages are 20 UTF-16 big-endian characters, 40 bytes each; Msg02 starts at
                // byte 63.
                Assert.Equal("Thanks".PadRight(20), Encoding.BigEndianUnicode.GetString(display.Block, 63, 40));

                Choose(form, "comboBox4", "CP437");
                form.Press("Get_Bt");
                Assert.StartsWith("CP950", Combo(form, "comboBox4").Text);
                Assert.Equal(7, Combo(form, "comboBox6").SelectedIndex);
                Assert.Equal("Thanks", Box(form, "Msg02").Text.TrimEnd());
            }, firmware: 4);
        }

        [Fact]
        public void Download_LdBlock_WritesThe156Bytes()
        {
            Ui.WithForm((form, display) =>
            {
                form.Press("Get_Bt");
                Combo(form, "comboBox1").SelectedIndex = 2;
                Combo(form, "comboBox4").SelectedIndex = 3;
                Combo(form, "comboBox6").SelectedIndex = 2;
                Check(form, "Scroll_CK1").Checked = Check(form, "Scroll_CK2").Checked = true;
                Type(form, "Msg01", "LD block");
                form.Press("Set_Bt");
                Assert.Equal(new[] { "Download Success!\nPlease Restart" }, Ui.Shown);
                // The LD download writes 156 bytes: baud index 2 in byte 1, code page index 3 in
                // byte 2, both scroll flags as 3 in byte 3, standby index 2 in byte 6, and Msg01
                // from byte 36 as 40 bytes of UTF-16 big-endian.
                Assert.Equal(156, display.Block.Length);
                Assert.Equal(new byte[] { 0, 2, 3, 3, 0 }, display.Block.Take(5));
                Assert.Equal(2, display.Block[6]);
                Assert.Equal("LD block".PadRight(20), Encoding.BigEndianUnicode.GetString(display.Block, 36, 40));

                // Changing the code page before the read proves that index 3 comes back from the
                // block.
                Combo(form, "comboBox4").SelectedIndex = 0;
                form.Press("Get_Bt");
                Assert.Equal(3, Combo(form, "comboBox4").SelectedIndex);
                Assert.Equal("LD block", Box(form, "Msg01").Text.TrimEnd());
            }, firmware: 5);
        }

        [Fact]
        public void Defaults_RestoreTheModelsListsAndMessages()
        {
            Ui.WithForm((form, display) =>
            {
                // Slot 5 at 3 makes the read choose CD5220, index 3 of the five-entry family-0
                // mode list, and Messages[1] changes the first line, so SetDef_Bt has something to
                // undo in both.
                display.Settings[5] = 3;
                display.Messages[1] = Encoding.ASCII.GetBytes("Changed".PadRight(20));
                form.Press("Get_Bt");
                Assert.Equal("CD5220", Combo(form, "comboBox5").Text);
                form.Press("SetDef_Bt");
                Assert.Equal(10, Combo(form, "comboBox5").Items.Count);
                Assert.Equal("ULTIMATE", Combo(form, "comboBox5").Text);
                Assert.Equal("*** VFD DISPLAY  ***", Box(form, "Msg01").Text);
                // The read button is still enabled after defaults are restored.
                Assert.True(form.Get<Button>("Get_Bt").Enabled);
            });
        }

        [Fact]
        public void SaveThenLoad_BringsTheSavedSettingsBack()
        {
            Ui.WithForm((form, display) =>
            {
                string file = TempFile(".vfd");
                form.Press("Get_Bt");
                Choose(form, "comboBox4", "CP850");
                Check(form, "Scroll_CK2").Checked = true;
                Type(form, "Msg01", "Saved text");
                // The queued path answers the save dialog, and the file exists only after Save_Bt.
                Ui.Answer(file);
                form.Press("Save_Bt");
                Assert.True(File.Exists(file));

                Choose(form, "comboBox4", "CP437");
                Check(form, "Scroll_CK2").Checked = false;
                Type(form, "Msg01", "Other text");
                Ui.Answer(file);
                form.Press("Load_Bt");
                // Loading restores the chosen values and also the five-entry family-0 mode list
                // that was current when the file was saved.
                Assert.Equal("CP850", Combo(form, "comboBox4").Text);
                Assert.True(Check(form, "Scroll_CK2").Checked);
                Assert.Equal("Saved text", Box(form, "Msg01").Text.TrimEnd());
                Assert.Equal(new[] { "LD220", "EPSON", "UTC/S", "CD5220", "LOGIC" }, Combo(form, "comboBox5").Items.Cast<string>());
                Assert.Empty(Ui.Shown);

                // An empty first message keeps its line.
                file = TempFile(".vfd");
                // Text is set directly, without raising Leave, so the box holds an empty string
                // when it is saved.
                Box(form, "Msg01").Text = "";
                Ui.Answer(file);
                form.Press("Save_Bt");
                Ui.Answer(file);
                form.Press("Load_Bt");
                Assert.Empty(Ui.Shown);
                Assert.Equal("", Box(form, "Msg01").Text.Trim());
                // Msg02 keeping its text shows that the lines after an empty first line keep their
                // places when loaded.
                Assert.Equal("HAVE A NICE DAY", Box(form, "Msg02").Text.TrimEnd());
            });
        }

        [Fact]
        public void SaveThenLoad_LcmFileWithEmptyLists()
        {
            Ui.WithForm((form, display) =>
            {
                string file = TempFile(".vfd");
                form.Press("Get_Bt");
                Choose(form, "comboBox4", "CP950");
                Type(form, "Msg02", "Saved text");
                Ui.Answer(file);
                form.Press("Save_Bt");
                // The saved file is read as text and must contain this exact sequence for the
                // lists an LCM read leaves empty.
                Assert.Contains("QAZ0--#----#--", File.ReadAllText(file));

                // Restoring defaults before the load proves that CP950 and Msg02 come from the
                // file.
                form.Press("SetDef_Bt");
                Ui.Answer(file);
                form.Press("Load_Bt");
                Assert.StartsWith("CP950", Combo(form, "comboBox4").Text);
                Assert.Equal("Saved text", Box(form, "Msg02").Text.TrimEnd());
                Assert.Empty(Ui.Shown);
            }, firmware: 4);
        }

        [Fact]
        public void WelcomeMessages_TwoDigitCells()
        {
            Ui.WithForm((form, display) =>
            {
                // Bt_Msg opens the message page, where each line has a row of hex cells that
                // mirrors its box.
                form.Press("Bt_Msg");
                Type(form, "Msg01", "Hello");
                // "Hello" gives 48 65 6C 6C 6F, and the remaining 15 of the 20 cells hold 20, a
                // space.
                Assert.Equal("48656C6C6F" + string.Concat(Enumerable.Repeat("20", 15)), Hex(form, "MsgL1"));

                // Editing a cell writes back into the box: 4A turns H into J.
                form.Get<TextBox[]>("MsgL1")[0].Text = "4A";
                Assert.Equal("Jello", Box(form, "Msg01").Text.TrimEnd());

                // Six digits typed into one cell spread two by two over cells 5 to 7, so the text
                // gains the characters 0x21, 0x22 and 0x23.
                form.Get<TextBox[]>("MsgL1")[5].Text = "212223";
                Assert.Equal("212223", string.Concat(form.Get<TextBox[]>("MsgL1").Skip(5).Take(3).Select(c => c.Text)));
                Assert.Equal("Jello!\"#", Box(form, "Msg01").Text.TrimEnd());

                // A cell with one digit counts as that byte with a leading zero.
                form.Get<TextBox[]>("MsgL1")[1].Text = "5";
                // The padded 05 in cell 1 is checked only after another cell has changed.
                form.Get<TextBox[]>("MsgL1")[0].Text = "4B";
                Assert.Equal("05", form.Get<TextBox[]>("MsgL1")[1].Text);
                Assert.Equal("K\u0005llo!\"#", Box(form, "Msg01").Text.TrimEnd());

                Check(form, "Scroll_CK2").Checked = false;
                Assert.False(form.Get<TextBox[]>("MsgL2")[30].Visible);
                Check(form, "Scroll_CK2").Checked = true;
                Assert.True(form.Get<TextBox[]>("MsgL2")[30].Visible);
                Type(form, "Msg02", new string('x', 30));
                Assert.Equal(string.Concat(Enumerable.Repeat("78", 30)) + string.Concat(Enumerable.Repeat("20", 10)), Hex(form, "MsgL2"));
            });
        }

        [Theory]
        [InlineData("LCM960", "0041004200200020")]
        [InlineData("TD650", "0041004200200020")]
        public void WelcomeMessages_FourDigitCells(string model, string cells)
        {
            Ui.WithForm((form, display) =>
            {
                // For LCM960 and TD650 each cell holds four hex digits, one UTF-16 code per
                // character: "AB" starts 0041 0042, and 20 cells give 80 digits.
                Choose(form, "Model_CB", model);
                Type(form, "Msg01", "AB");
                Assert.Equal(cells, Hex(form, "MsgL1").Substring(0, 16));
                Assert.Equal(80, Hex(form, "MsgL1").Length);
                Assert.Equal("AB", Box(form, "Msg01").Text.TrimEnd());
            });
        }

        [Fact]
        public void CodePageNumber_FollowsTheCodePageList()
        {
            Ui.WithForm((form, display) =>
            {
                // Acp_TB follows the chosen code page, and Katakana gives 932.
                Choose(form, "comboBox4", "CP866");
                Assert.Equal("866", Box(form, "Acp_TB").Text);
                Choose(form, "comboBox4", "Katakana");
                Assert.Equal("932", Box(form, "Acp_TB").Text);
            });
        }

        [Theory]
        [InlineData("LCM220", "GREEK(CP1253)", "1253")]
        [InlineData("LCM220", "RUSSIAN(CP866)", "866")]
        [InlineData("LD220", "GREEK", "437")]
        public void CodePageNumber_FollowsTheCountryWhereTheListHasNoCodePage(string model, string country, string acp)
        {
            Ui.WithForm((form, display) =>
            {
                // With firmware 1 the read leaves the code page list blank, so the number comes
                // from the country entry: the CP number in its name for LCM220, and 437 for an
                // LD220 entry that names none.
                form.Press("Get_Bt");
                Assert.Equal(" ", Combo(form, "comboBox4").Text);
                Choose(form, "comboBox3", country);
                Assert.Equal(acp, Box(form, "Acp_TB").Text);
            }, firmware: 1, model: model);
        }

        /// <summary>
        /// A Random seeded with the length gives the same bytes on every run for each size; every
        /// 'P' byte is turned into 0, so the image holds no byte 0x50.
        /// </summary>
        static byte[] Image(int length)
        {
            var image = new byte[length];
            new Random(length).NextBytes(image);
            for (int i = 0; i < length; i++) if (image[i] == 'P') image[i] = 0;
            return image;
        }

        /// <summary>
        /// Runs a whole update as a user would: open the update page, answer the file dialog with a
        /// temp .bin holding the image, answer Yes to the question, then expect "Update?" shown
        /// first and a text starting with Success shown last.
        /// </summary>
        static void Update(Form1 form, byte[] image)
        {
            form.Press("Bt_ISP");
            Ui.Answer(TempFile(".bin", image));
            form.Press("LoadISP_Bt");
            Ui.Answer("Yes");
            form.Press("DownISP_Bt");
            Assert.Equal("Update?", Ui.Shown.First());
            Assert.StartsWith("Success", Ui.Shown.Last());
        }

        [Fact]
        public void FirmwareUpdate_LD220_FlashesEveryFrame()
        {
            Ui.WithForm((form, display) =>
            {
                // A 64 KiB image is sent in 126 units; the 64512 bytes compared are 126 × 512, so
                // each unit carries 512 bytes.
                byte[] image = Image(0x10000);
                Update(form, image);
                Assert.Equal(126, display.Units);
                Assert.Equal(image.Take(64512), display.Image.Take(64512));
            });
        }

        [Fact]
        public void FirmwareUpdate_LD960_FlashesAndKeepsTheIdentityOfVid067B()
        {
            Ui.WithForm((form, display) =>
            {
                // Identity slot 3 is set beforehand, and 10 bytes at 0xE5EC are zeroed; with the
                // display's VID left at 067B the update keeps the description.
                display.Identity[0x03] = "Kept description";
                byte[] image = Image(0x10000);
                Array.Clear(image, 0xE5EC, 10);
                Update(form, image);
                // 240 units of 256 bytes are 0xF000, the span compared from 0x1000, while the
                // first 0x1000 bytes stay zero.
                Assert.Equal(240, display.Units);
                Assert.Equal(image.Skip(0x1000), display.Image.Skip(0x1000).Take(0xF000));
                Assert.All(display.Image.Take(0x1000), b => Assert.Equal(0, b));
                Assert.Equal("Kept description", display.Identity[0x03]);
            }, model: "LD960");
        }

        [Fact]
        public void FirmwareUpdate_LD960OfAnotherVid_ResetsTheIdentity()
        {
            Ui.WithForm((form, display) =>
            {
                // With another VID in slot 1, the update writes back the VID and description that
                // a fresh display reports in the identity test.
                display.Identity[0x01] = "1234";
                byte[] image = Image(0x10000);
                Array.Clear(image, 0xE5EC, 10);
                Update(form, image);
                Assert.Equal("067B", display.Identity[0x01]);
                Assert.Equal("DORDELIN POS VFD", display.Identity[0x03]);
            }, model: "LD960");
        }

        [Fact]
        public void FirmwareUpdate_LCM960_FlashesTheImageFromTheTop()
        {
            Ui.WithForm((form, display) =>
            {
                // A 512 KiB image goes out in 1984 units of 256 bytes, which is 0x7C000 and ends
                // at 0x7FF00; everything below 0x3F00 and from 0x7FF00 on stays zero.
                byte[] image = Image(524288);
                Update(form, image);
                Assert.Equal("LCM960", Combo(form, "Model_CB").Text);
                Assert.Equal(1984, display.Units);
                Assert.Equal(image.Skip(0x3F00).Take(0x7C000), display.Image.Skip(0x3F00).Take(0x7C000));
                Assert.All(display.Image.Take(0x3F00).Concat(display.Image.Skip(0x7FF00)), b => Assert.Equal(0, b));
            });
        }

        [Fact]
        public void FirmwareUpdate_LCM960InRdMode_SkipsZeroBlocksAfterTheFirstThree()
        {
            Ui.WithForm((form, display) =>
            {
                // Typing this text into cell 0 puts the form in the mode the test name calls RD.
                // Two 256-byte blocks are zeroed: 0x7FE00 is the last block of the flashed span
                // and 0x7F000 lies lower. Only one unit is left out (1983 against 1984), which the
                // test name puts down to zero blocks being skipped only after the first three.
                form.Get<TextBox[]>("MsgL1")[0].Text = "MITATOR_Setting";
                byte[] image = Image(524288);
                Array.Clear(image, 0x7FE00, 256);
                Array.Clear(image, 0x7F000, 256);
                Update(form, image);
                Assert.Equal(1983, display.Units);
                Assert.Equal(image.Skip(0x3F00).Take(0x7C000), display.Image.Skip(0x3F00).Take(0x7C000));
            });
        }

        [Fact]
        public void FirmwareUpdate_TwoStageLD960_LoadsTheLoaderThenTheImage()
        {
            Ui.WithForm((form, display) =>
            {
                // A read with firmware 5 first sets the model to LD960, as the LD block read
                // shows. The update then goes through a loader, seen in the log line and in 1024
                // boot words, and lands the same span from 0x1000 as the plain LD960 update.
                form.Press("Get_Bt");
                byte[] image = Image(0x10000);
                Update(form, image);
                Assert.Contains("two-stage image done", display.Log);
                Assert.Equal(1024, display.BootWords);
                Assert.Equal(image.Skip(0x1000), display.Image.Skip(0x1000).Take(0xF000));
            }, firmware: 5);
        }

        [Fact]
        public void CodePageTables_AllFiveTables()
        {
            Ui.WithForm((form, display) =>
            {
                // For LCM960 the download fills table 0 with 62 blocks and each of the tables F1
                // to F4 with 192.
                form.Press("Get_Bt");
                form.Press("Bt_ISP");
                form.Press("DownCW_Bt");
                Assert.Empty(Ui.Shown);
                Assert.Equal(62, display.TableBlocks[0]);
                foreach (int table in new[] { 0xF1, 0xF2, 0xF3, 0xF4 }) Assert.Equal(192, display.TableBlocks[table]);
            }, model: "LCM960");
        }

        [Fact]
        public void CodePageTables_FilesBesideTheChosenOneGoToTheirTables()
        {
            // The table files go into a Codepage folder under the program's start folder, and the
            // whole folder is deleted in finally.
            string folder = Path.Combine(Application.StartupPath, "Codepage");
            Directory.CreateDirectory(folder);
            try
            {
                // The base file holds 108 blocks of 256 bytes. Each CP file holds 192 blocks
                // filled with its number minus 900, so the byte after AA shows where it went: F1
                // gets 0x32 (950), F2 0x24 (936), F3 0x31 (949) and F4 0x20 (932).
                File.WriteAllBytes(Path.Combine(folder, "Base.LM9CPW"), Enumerable.Repeat((byte)0x11, 108 * 256).ToArray());
                foreach (int cp in new[] { 950, 936, 949, 932 })
                    File.WriteAllBytes(Path.Combine(folder, "CP" + cp + ".LM9CPW"), Enumerable.Repeat((byte)(cp - 900), 192 * 256).ToArray());
                Ui.WithForm((form, display) =>
                {
                    form.Press("Get_Bt");
                    form.Press("Bt_ISP");
                    // Answering No and then naming the base file picks that file; one message is
                    // shown, and table 0 receives 108 blocks, the size of the chosen file.
                    Ui.Answer("No", Path.Combine(folder, "Base.LM9CPW"));
                    form.Press("DownCW_Bt");
                    Assert.Single(Ui.Shown);
                    Assert.Equal(108, display.TableBlocks[0]);
                    Assert.True(display.Received("1C-BD-F1-AA-32-32-32"));
                    Assert.True(display.Received("1C-BD-F2-AA-24-24-24"));
                    Assert.True(display.Received("1C-BD-F3-AA-31-31-31"));
                    Assert.True(display.Received("1C-BD-F4-AA-20-20-20"));
                }, model: "LCM960");
            }
            finally { Directory.Delete(folder, true); }
        }

        [Fact]
        public void CodePageTables_BaseTableAlone()
        {
            Ui.WithForm((form, display) =>
            {
                form.Press("Get_Bt");
                form.Press("Bt_ISP");
                // Ticking DownCW_CK limits the download to table 0 alone.
                Check(form, "DownCW_CK").Checked = true;
                form.Press("DownCW_Bt");
                Assert.Empty(Ui.Shown);
                Assert.Equal(new[] { 0 }, display.TableBlocks.Keys);
                Assert.Equal(62, display.TableBlocks[0]);
            }, firmware: 4);
        }

        [Fact]
        public void Font_SendsAllBlocks()
        {
            Ui.WithForm((form, display) =>
            {
                form.Press("Get_Bt");
                form.Press("Bt_ISP");
                form.Press("DownFont_Bt");
                Assert.Empty(Ui.Shown);
                // The font download sends 0x2000 blocks in all.
                Assert.Equal(0x2000, display.FontBlocks);
            }, firmware: 4);
        }

        [Fact]
        public void DisplayTest_TextRowColumnClearAndCodePages()
        {
            Ui.WithForm((form, display) =>
            {
                // Bt_Text01 is expected to send 1B 40 and then the typed text, "Hi" as 48 69.
                form.Press("Bt_Text");
                Box(form, "Text_T").Text = "Hi";
                form.Press("Bt_Text01");
                Assert.True(display.Received("1B-40-48-69"));

                Box(form, "Text_R").Text = "2";
                Box(form, "Text_C").Text = "5";
                // Each mode places the text with its own bytes: row 2 and column 5 appear as 02
                // and 05 in an order that varies by mode, and the UTCS sequence carries neither.
                string[][] modes = {
                    new[] { "LD220", "1B-43-02-05-48-69" }, new[] { "UTCS", "10-2D-48-69" },
                    new[] { "CD5220", "1B-6C-05-02-48-69" }, new[] { "Logic", "1B-6C-05-02-48-69" },
                    new[] { "ULTIMATE", "1F-24-05-02-48-69" } };
                foreach (var mode in modes)
                {
                    Choose(form, "comboBox5", mode[0]);
                    // Input is cleared under its lock before each press, so a match can only come
                    // from this mode's bytes.
                    lock (display.Input) display.Input.Clear();
                    form.Press("Bt_Text02");
                    Assert.True(display.Received(mode[1]), mode[0]);
                }
                form.Press("Bt_Text03");
                // Bt_Text03 is expected to send 60 bytes of 20.
                Assert.True(display.Received(string.Join("-", Enumerable.Repeat("20", 60))));

                form.Press("Get_Bt");
                form.Press("Bt_Text");
                // Raising OnDropDown fills CB_Codepage; after the family-0 read it lists the ten
                // code pages shown.
                form.Get<ComboBox>("CB_Codepage").Call("OnDropDown", EventArgs.Empty);
                Assert.Equal(new[] { "CP437", "Katakana", "CP850", "CP860", "CP863", "CP865", "CP1252", "CP866", "CP852", "CP858" }, Combo(form, "CB_Codepage").Items.Cast<string>());
                Choose(form, "CB_Codepage", "CP1252");
                form.Press("Bt_Codepage01");
                // CP1252 is sent as 0x10 after 1B 74.
                Assert.True(display.Received("0B-1B-74-10-80-81"));

                // button4 switches the same group box to the InterChar list, and Japan then sends
                // 04 after 1B 52.
                form.Press("button4");
                Assert.Equal("InterChar", form.Get<GroupBox>("GB_Codepage").Text);
                Choose(form, "CB_InterChar", "Japan");
                form.Press("Bt_Codepage02");
                Assert.True(display.Received("0B-1B-52-04-40-41"));
                Assert.Empty(Ui.Shown);
            });
        }

        [Fact]
        public void DisplayTest_Demo()
        {
            Ui.WithForm((form, display) =>
            {
                form.Press("Bt_Text");
                // The demo's expected sequences include the digits 30 to 39 in more than one
                // framing, and the text group is enabled again when the demo ends.
                form.Press("Bt_AllText");
                Assert.True(display.Received("1B-40-30-31-32-33-34-35-36-37-38-39"));
                Assert.True(display.Received("1F-72-01-30-31-32-33-34-35-36-37-38-39-1F-72-00"));
                Assert.True(display.Received("1F-45-0A"));
                Assert.True(display.Received("1F-24-14-02-4F"));
                Assert.True(form.Get<GroupBox>("GB_Text").Enabled);
            });
        }

        [Fact]
        public void CommandPage_SendsHexAndTextAndLogsTheReply()
        {
            Ui.WithForm((form, display) =>
            {
                form.Press("Bt_CMD");
                // Hex input may use 0x prefixes, commas and spaces, and 49 is taken as hex, as the
                // Send line shows.
                Box(form, "TX_CMD").Text = "0x1d,49 01";
                form.Press("SendCmd_Bt");
                string log = Box(form, "Record_TX").Text;
                Assert.Contains("Send : 1D 49 01\r\n", log);
                // The display's reply is logged both as hex and as ASCII.
                Assert.Contains("Reply : 56 49 44 3A 30 36 37 42", log);
                Assert.Contains("ASCII : VID:067B", log);

                // In text mode the text is encoded with the chosen code page, so under 1252 é
                // becomes E9 and € becomes 80.
                Check(form, "CK_TEXTmode").Checked = true;
                form.Get<NumericUpDown>("Codepage_num").Value = 1252;
                Box(form, "TX_CMD").Text = "é€";
                form.Press("SendCmd_Bt");
                Assert.Contains("Send : E9 80\r\n", Box(form, "Record_TX").Text);
                Assert.True(display.Received("E9-80"));

                // button5 and button7 send the single bytes 0B and 0C and leave text mode and the
                // command text as they were; button3 empties the record box.
                form.Press("button5");
                Assert.True(display.Received("0B"));
                form.Press("button7");
                Assert.True(display.Received("0C"));
                Assert.True(Check(form, "CK_TEXTmode").Checked);
                Assert.Equal("é€", Box(form, "TX_CMD").Text);
                form.Press("button3");
                Assert.Equal("", Box(form, "Record_TX").Text);
            });
        }

        [Fact]
        public void Identity_WriteAndReadBack()
        {
            Ui.WithForm((form, display) =>
            {
                form.Press("Bt_aSet");
                // button6 reads the identity strings that a fresh display reports into the boxes.
                form.Press("button6");
                Assert.Equal("VID:067B", Box(form, "textBox01").Text);
                Assert.Equal("DORDELIN POS VFD", Box(form, "textBox03").Text);
                Assert.Equal("LD220", Box(form, "textBox05").Text);

                Box(form, "textBox01").Text = "VID:1234";
                Box(form, "textBox02").Text = "PID:5678";
                Box(form, "textBox03").Text = "Front desk";
                Box(form, "textBox08").Text = "1111-2222";
                // Box numbers do not match identity slots: boxes 01 to 03 go to slots 1 to 3, box
                // 05 to 0x12 and box 08 to 0x44. The VID: and PID: prefixes are dropped when
                // stored, and textBox05 keeps the model it read.
                foreach (var c in new[] { "checkBox01", "checkBox02", "checkBox03", "checkBox05", "checkBox08" }) Check(form, c).Checked = true;
                form.Press("button2");
                Assert.Empty(Ui.Shown);
                Assert.Equal("1234", display.Identity[0x01]);
                Assert.Equal("5678", display.Identity[0x02]);
                Assert.Equal("Front desk", display.Identity[0x03]);
                Assert.Equal("LD220", display.Identity[0x12]);
                Assert.Equal("1111-2222", display.Identity[0x44]);

                // Get_Bt also refreshes the identity boxes, so textBox03 is filled again after
                // being cleared.
                Box(form, "textBox03").Text = "";
                form.Press("Get_Bt");
                Assert.Equal("VID:1234", Box(form, "textBox01").Text);
                Assert.Equal("Front desk", Box(form, "textBox03").Text);
                Assert.Equal("1111-2222", Box(form, "textBox08").Text);
            });
        }

        [Fact]
        public void RdMode_ReadsAndWritesTheAdvancedBits()
        {
            Ui.WithForm((form, display) =>
            {
                // AdvState holds the bits that are on and AdvSupport the bits that can be set:
                // with 0x01 and 0x03, SP01 reads checked, SP02 can be ticked and SP03 cannot.
                // Ticking SP02 and downloading turns AdvState into 0x03.
                display.AdvState = 0x01;
                display.AdvSupport = 0x03;
                form.Press("Bt_Msg");
                // The cell text is typed before the read, so the read runs in the mode the test
                // name calls RD and the advanced page shows groupBox4.
                form.Get<TextBox[]>("MsgL1")[0].Text = "MITATOR_Setting";
                form.Press("Get_Bt");
                form.Press("Bt_aSet");
                Assert.True(form.Get<GroupBox>("groupBox4").Visible);
                Assert.True(Check(form, "CK_SP01").Checked);
                Assert.True(Check(form, "CK_SP02").Enabled);
                Assert.False(Check(form, "CK_SP03").Enabled);

                Check(form, "CK_SP02").Checked = true;
                form.Press("Set_Bt");
                Assert.Equal(new[] { "Download Success!" }, Ui.Shown);
                Assert.Equal(0x03, display.AdvState);
            });
        }
    }
}
