using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace VFD_Setup.Tests
{
    public class JobTests
    {
        [Fact]
        public void Start_ShowsTheFormWithModelsAndDefaultLists()
        {
            var display = new VirtualDisplay.Display();
            display.Start();
            try
            {
                Ui.Run(() =>
                {
                    Form1 form = null;
                    var timer = new Timer { Interval = 300 };
                    timer.Tick += (s, e) =>
                    {
                        timer.Stop();
                        form = Application.OpenForms.OfType<Form1>().Single();
                        form.Close();
                    };
                    timer.Start();
                    typeof(Form1).Assembly.GetType("VFD_Setup.Program").Call("Main");
                    Assert.Equal(new[] { "LD220", "LCM220", "LD960", "LCM960", "LD380", "TD650" }, form.Get<ComboBox>("Model_CB").Items.Cast<string>());
                    Assert.Equal("COM7 : Virtual display ", form.Get<ComboBox>("COMselect_CB").Text);
                    Assert.Equal(new[] { "9600,N,8,1", "19200,N,8,1" }, form.Get<ComboBox>("comboBox1").Items.Cast<string>());
                    Assert.Equal("CP437", form.Get<ComboBox>("comboBox4").Text);
                    Assert.Equal(11, form.Get<ComboBox>("comboBox6").Items.Count);
                });
            }
            finally { display.Stop(); }
        }

        [Fact]
        public void Read_Family0_FillsListsAndMessages()
        {
            Ui.WithForm((form, display) =>
            {
                display.Settings[4] = 16;
                form.Press("Get_Bt");
                Assert.Equal("CP1252", form.Get<ComboBox>("comboBox4").Text);
                Assert.Equal("*** VFD DISPLAY  ***", form.Get<TextBox>("Msg01").Text);
                Assert.Empty(Ui.Shown);
            });
        }
    }
}
