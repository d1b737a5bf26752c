/*
 * Checks the rules that the setup jobs rest on: ConfigHelper's string and byte conversions, model
 * and code-page lookups, CSerial's one-byte reply check, and Form1's list filling and error
 * messages. The device tests start a VirtualDisplay Display on COM7 and stop it in finally, so the
 * port is free again for the next test. The form tests go through Ui.WithForm, which runs them on
 * one UI thread, answers message boxes and records their texts in Ui.Shown.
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
    /// <summary>The rules and error paths that the jobs rest on.</summary>
    public class RuleTests
    {
        [Fact]
        public void ConfigHelper_Conversions()
        {
            // ToInt keeps only the digits and drops everything else, so ".21-25" becomes 2125.
            Assert.Equal(2125, ".21-25".ToInt());
            // Letters are dropped too, hex ones included: only 1,2,6,3,2,3,1,3,2 survive, giving
            // 126323132.
            Assert.Equal(126323132, "FA1.2&63-23@132x".ToInt());
            // The byte overload reads ASCII digits the same way, so a version string "1.31.000"
            // becomes 131000.
            Assert.Equal(131000, ConfigHelper.ToInt(Encoding.ASCII.GetBytes("1.31.000")));
            Assert.Equal(new byte[] { 0xF3, 0x24, 0x15 }, "F3 24 15".ToByteArray());
            // Each four-digit group has its two bytes swapped: "0041" becomes "4100" and "0042"
            // becomes "4200".
            Assert.Equal("41004200", "00410042".Text2Unicode());
            // Joining with a separator and splitting on that same separator must give back the
            // original ints.
            Assert.Equal(new[] { 1, 22, 333 }, ConfigHelper.SplitToInts(ConfigHelper.aInt2String("--^--", new[] { 1, 22, 333 }), new[] { "--^--" }));
            // List replies: byte 0 and the value byte after each line feed are not text; 0xAA is dropped.
            Assert.Equal("A\r\nB", new byte[] { 0x01, 0x00, 0x41, 0x0D, 0x0A, 0x05, 0x42, 0xAA, 0x0B }.ReadByte2Str(false, 1));
            Assert.Equal("A41-", new byte[] { 0x41, 0x0D }.ReadByte2Str(true));
        }

        /// <summary>
        /// An unknown name maps to an empty string, not null.
        /// </summary>
        [Theory]
        [InlineData("03f0_3139", "LCM220")]
        [InlineData("HP LCM960 Display", "LD960")]
        [InlineData("LM300", "TD650")]
        [InlineData("Unknown", "")]
        public void ConfigHelper_CheckDeviceModel(string name, string model)
        {
            // The result need not occur in the name: "LM300" maps to "TD650".
            Assert.Equal(model, ConfigHelper.CheckDeviceModel(name));
        }

        [Theory]
        [InlineData("_LCM940 rev B", "LCM960")]
        [InlineData("POS LD901", "LD960")]
        [InlineData("Unknown", "")]
        public void ConfigHelper_ReCheckDeviceModel(string name, string model)
        {
            // ReCheck maps a similar model to the model named in the result, so "_LCM940 rev B"
            // gives "LCM960".
            Assert.Equal(model, ConfigHelper.ReCheckDeviceModel(name));
        }

        [Theory]
        [InlineData("Slavonic/Russia", 866)]
        [InlineData("FR CANADIAN", 863)]
        [InlineData("Atlantis", 0)]
        public void ConfigHelper_Country2Acp(string country, int acp)
        {
            // An unknown country gives 0, not an exception.
            Assert.Equal(acp, ConfigHelper.Country2Acp(country));
        }

        /// <summary>
        /// Family 0 is reported as "LD220" with no prefix, and every other family gets a leading
        /// underscore.
        /// </summary>
        [Theory]
        [InlineData(0, "LD220")]
        [InlineData(1, "_LD220")]
        [InlineData(2, "_LD220")]
        [InlineData(3, "_LD220")]
        [InlineData(4, "_LCM960")]
        [InlineData(5, "_LD960")]
        public void CKBaudFirmware_DecidesTheFamilyFromTheIdentity(int family, string name)
        {
            var display = new Display("COM7", family);
            display.Start();
            try
            {
                // Both baud and identity are passed by ref, so the probe can write its findings
                // back into them.
                int baud = 2;
                string[] identity = new string[6];
                // The return value is the family, and identity[4] holds the name that shows which
                // family it is.
                Assert.Equal(family, ConfigHelper.CKBaud_Firmware("COM7", new[] { "9600", "19200", "115200" }, ref baud, ref identity));
                Assert.Equal("VID:067B", identity[0]);
                Assert.Equal(name, identity[4]);
            }
            finally { display.Stop(); }
        }

        [Fact]
        public void CKBaudFirmware_NoDisplay()
        {
            int baud = 0;
            string[] identity = new string[6];
            // With no display listening, the probe gives up and returns -1.
            Assert.Equal(-1, ConfigHelper.CKBaud_Firmware("COM7", new[] { "9600", "19200", "115200" }, ref baud, ref identity));
        }

        [Fact]
        public void CheckReturn2_ComparesTheOneByteAnswer()
        {
            var display = new Display("COM7");
            display.Start();
            var serial = new CSerial();
            try
            {
                Assert.True(serial.Open(7, 9600));
                Assert.True(serial.Check_return2(new byte[] { 0x1D, 0x49, 0xA9, 0xF1, 0x01 }));
                // The same command passes with the default expected byte and fails when 0x55 is
                // expected, so the reply byte is actually compared.
                Assert.False(serial.Check_return2(new byte[] { 0x1D, 0x49, 0xA9, 0xF1, 0x01 }, 0x55));
            }
            finally { serial.Close(); display.Stop(); }
        }

        [Fact]
        public void CBsetting_GivesDeviceValuesAndSelectsTheCurrentOne()
        {
            Ui.WithForm((form, display) =>
            {
                display.Settings[4] = 18;
                var serial = new CSerial();
                Assert.True(serial.Open(7, 9600));
                try
                {
                    var combo = form.Get<ComboBox>("comboBox4");
                    // CBsetting is private and is reached by reflection. Settings[4] = 18 is the
                    // ninth value in the list, and the combo box shows CP852 for it.
                    var values = (int[])form.Call("CBsetting", serial, CMD.GetCodePagelist, combo, (byte)11, "\r\n");
                    Assert.Equal(new[] { 0, 1, 2, 3, 4, 5, 16, 17, 18, 19 }, values);
                    Assert.Equal("CP852", combo.Text);
                    // A list of one entry takes its value from the current-value byte.
                    display.Settings[2] = 7;
                    // With "," as separator and a one-entry list, the result is the current value
                    // 7.
                    Assert.Equal(new[] { 7 }, (int[])form.Call("CBsetting", serial, CMD.GetScreenModelist, form.Get<ComboBox>("comboBox2"), (byte)0, ","));
                }
                finally { serial.Close(); }
            });
        }

        [Fact]
        public void Load_BrokenFile_SaysFileError()
        {
            Ui.WithForm((form, display) =>
            {
                // A fresh GUID keeps the file name from clashing with files from other runs.
                string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".vfd");
                File.WriteAllText(file, "not a settings file\r\n");
                Ui.Answer(file);
                form.Press("Load_Bt");
                // After the error, Get_Bt must still be enabled so the user can go on.
                Assert.Equal(new[] { "File Error\u0001" }, Ui.Shown);
                Assert.True(form.Get<Button>("Get_Bt").Enabled);
            });
        }

        [Fact]
        public void ReadAndDefaults_NoDisplay_SayComPortError()
        {
            Ui.WithForm((form, display) =>
            {
                // The display is stopped so that the port gets no answer.
                display.Stop();
                form.Press("Get_Bt");
                Assert.Equal(new[] { "Com port Error\u0001\r\nPlease try again\u0001" }, Ui.Shown);
                Assert.True(form.Get<Button>("Get_Bt").Enabled);
                form.Press("SetDef_Bt");
                // The defaults button shows its own message, making two in all.
                Assert.Equal(2, Ui.Shown.Count);
                Assert.True(form.Get<Button>("Get_Bt").Enabled);
            });
        }

        [Fact]
        public void Read_ShortBlock_SaysReadError()
        {
            Ui.WithForm((form, display) =>
            {
                // This block is only ten bytes long, which is too short for the family-1 read.
                display.Block = new byte[] { 0xAA, 0, 0, 0, 0, 0, 0, 0x20, 0x20, 0x20 };
                form.Press("Get_Bt");
                Assert.Equal(new[] { "Read Error !" }, Ui.Shown);
                Assert.True(form.Get<Button>("Set_Bt").Enabled);
            }, firmware: 1);
        }

        [Fact]
        public void Download_UnknownCodePage_SaysDownloadError()
        {
            Ui.WithForm((form, display) =>
            {
                // 0x77 is a code page that is not in the list, so no combo item is selected.
                display.Block[4] = 0x77;
                form.Press("Get_Bt");
                Assert.Equal(-1, form.Get<ComboBox>("comboBox4").SelectedIndex);
                form.Press("Set_Bt");
                Assert.Equal(new[] { "Download Error\u0001" }, Ui.Shown);
                // The download fails before anything is written, so the display's byte stays 0x77.
                Assert.Equal(0x77, display.Block[4]);
            }, firmware: 4);
        }
    }
}
