namespace VFD_Setup
{
    partial class Form1
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.COMselect_CB = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.Baudselect_CB = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.Model_CB = new System.Windows.Forms.ComboBox();
            this.Get_Bt = new System.Windows.Forms.Button();
            this.Set_Bt = new System.Windows.Forms.Button();
            this.SetDef_Bt = new System.Windows.Forms.Button();
            this.Save_Bt = new System.Windows.Forms.Button();
            this.Load_Bt = new System.Windows.Forms.Button();
            this.Bt_Basic = new System.Windows.Forms.Button();
            this.Bt_Msg = new System.Windows.Forms.Button();
            this.Bt_Text = new System.Windows.Forms.Button();
            this.Bt_ISP = new System.Windows.Forms.Button();
            this.Bt_aSet = new System.Windows.Forms.Button();
            this.Bt_CMD = new System.Windows.Forms.Button();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.label10 = new System.Windows.Forms.Label();
            this.FUprogressBar = new System.Windows.Forms.ProgressBar();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.tabPage4 = new System.Windows.Forms.TabPage();
            this.tabPage5 = new System.Windows.Forms.TabPage();
            this.tabPage6 = new System.Windows.Forms.TabPage();
            this.label4 = new System.Windows.Forms.Label();
            this.comboBox1 = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.comboBox2 = new System.Windows.Forms.ComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.comboBox3 = new System.Windows.Forms.ComboBox();
            this.label7 = new System.Windows.Forms.Label();
            this.comboBox4 = new System.Windows.Forms.ComboBox();
            this.label8 = new System.Windows.Forms.Label();
            this.comboBox5 = new System.Windows.Forms.ComboBox();
            this.label9 = new System.Windows.Forms.Label();
            this.comboBox6 = new System.Windows.Forms.ComboBox();
            this.label11 = new System.Windows.Forms.Label();
            this.Acp_TB = new System.Windows.Forms.TextBox();
            this.Msg01 = new System.Windows.Forms.TextBox();
            this.Scroll_CK1 = new System.Windows.Forms.CheckBox();
            this.MsgL1_01 = new System.Windows.Forms.TextBox();
            this.Msg02 = new System.Windows.Forms.TextBox();
            this.Scroll_CK2 = new System.Windows.Forms.CheckBox();
            this.MsgL2_01 = new System.Windows.Forms.TextBox();
            this.GB_Text = new System.Windows.Forms.GroupBox();
            this.Text_T = new System.Windows.Forms.TextBox();
            this.label12 = new System.Windows.Forms.Label();
            this.Text_R = new System.Windows.Forms.TextBox();
            this.label13 = new System.Windows.Forms.Label();
            this.Text_C = new System.Windows.Forms.TextBox();
            this.Ck_R = new System.Windows.Forms.CheckBox();
            this.Ck_B = new System.Windows.Forms.CheckBox();
            this.Bt_Text01 = new System.Windows.Forms.Button();
            this.Bt_Text02 = new System.Windows.Forms.Button();
            this.Bt_Text03 = new System.Windows.Forms.Button();
            this.Bt_AllText = new System.Windows.Forms.Button();
            this.GB_Codepage = new System.Windows.Forms.GroupBox();
            this.CB_Codepage = new System.Windows.Forms.ComboBox();
            this.CB_InterChar = new System.Windows.Forms.ComboBox();
            this.Bt_ReCodepage = new System.Windows.Forms.Button();
            this.Bt_Codepage01 = new System.Windows.Forms.Button();
            this.Bt_Codepage02 = new System.Windows.Forms.Button();
            this.Bt_Codepage03 = new System.Windows.Forms.Button();
            this.Bt_Codepage04 = new System.Windows.Forms.Button();
            this.button4 = new System.Windows.Forms.Button();
            this.label14 = new System.Windows.Forms.Label();
            this.textBox9 = new System.Windows.Forms.TextBox();
            this.LoadISP_Bt = new System.Windows.Forms.Button();
            this.DownISP_Bt = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.DownCW_Bt = new System.Windows.Forms.Button();
            this.DownCW_CK = new System.Windows.Forms.CheckBox();
            this.DownFont_Bt = new System.Windows.Forms.Button();
            this.label15 = new System.Windows.Forms.Label();
            this.textBox01 = new System.Windows.Forms.TextBox();
            this.checkBox01 = new System.Windows.Forms.CheckBox();
            this.label16 = new System.Windows.Forms.Label();
            this.textBox02 = new System.Windows.Forms.TextBox();
            this.checkBox02 = new System.Windows.Forms.CheckBox();
            this.label17 = new System.Windows.Forms.Label();
            this.textBox03 = new System.Windows.Forms.TextBox();
            this.checkBox03 = new System.Windows.Forms.CheckBox();
            this.label18 = new System.Windows.Forms.Label();
            this.textBox04 = new System.Windows.Forms.TextBox();
            this.label19 = new System.Windows.Forms.Label();
            this.textBox05 = new System.Windows.Forms.TextBox();
            this.checkBox05 = new System.Windows.Forms.CheckBox();
            this.label20 = new System.Windows.Forms.Label();
            this.textBox06 = new System.Windows.Forms.TextBox();
            this.label21 = new System.Windows.Forms.Label();
            this.textBox07 = new System.Windows.Forms.TextBox();
            this.label22 = new System.Windows.Forms.Label();
            this.textBox08 = new System.Windows.Forms.TextBox();
            this.checkBox08 = new System.Windows.Forms.CheckBox();
            this.button2 = new System.Windows.Forms.Button();
            this.button6 = new System.Windows.Forms.Button();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.CK_SP01 = new System.Windows.Forms.CheckBox();
            this.CK_SP02 = new System.Windows.Forms.CheckBox();
            this.CK_SP03 = new System.Windows.Forms.CheckBox();
            this.CK_SP04 = new System.Windows.Forms.CheckBox();
            this.CK_SP05 = new System.Windows.Forms.CheckBox();
            this.CK_SP06 = new System.Windows.Forms.CheckBox();
            this.CK_SP07 = new System.Windows.Forms.CheckBox();
            this.CK_SP08 = new System.Windows.Forms.CheckBox();
            this.TX_CMD = new System.Windows.Forms.TextBox();
            this.SendCmd_Bt = new System.Windows.Forms.Button();
            this.CK_TEXTmode = new System.Windows.Forms.CheckBox();
            this.Codepage_num = new System.Windows.Forms.NumericUpDown();
            this.CK_Repeatmode = new System.Windows.Forms.CheckBox();
            this.RepeatSpeed_num = new System.Windows.Forms.NumericUpDown();
            this.checkBox1 = new System.Windows.Forms.CheckBox();
            this.Record_TX = new System.Windows.Forms.TextBox();
            this.button3 = new System.Windows.Forms.Button();
            this.button5 = new System.Windows.Forms.Button();
            this.button7 = new System.Windows.Forms.Button();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.tabPage4.SuspendLayout();
            this.tabPage5.SuspendLayout();
            this.tabPage6.SuspendLayout();
            this.GB_Text.SuspendLayout();
            this.GB_Codepage.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Codepage_num)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.RepeatSpeed_num)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(110, 20);
            this.label1.TabIndex = 0;
            this.label1.Text = "Port";
            // 
            // COMselect_CB
            // 
            this.COMselect_CB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.COMselect_CB.FormattingEnabled = true;
            this.COMselect_CB.Location = new System.Drawing.Point(50, 12);
            this.COMselect_CB.Name = "COMselect_CB";
            this.COMselect_CB.Size = new System.Drawing.Size(250, 24);
            this.COMselect_CB.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(310, 15);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(110, 20);
            this.label2.TabIndex = 2;
            this.label2.Text = "Baud";
            // 
            // Baudselect_CB
            // 
            this.Baudselect_CB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Baudselect_CB.Enabled = false;
            this.Baudselect_CB.FormattingEnabled = true;
            this.Baudselect_CB.Location = new System.Drawing.Point(350, 12);
            this.Baudselect_CB.Name = "Baudselect_CB";
            this.Baudselect_CB.Size = new System.Drawing.Size(80, 24);
            this.Baudselect_CB.TabIndex = 3;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(440, 15);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(110, 20);
            this.label3.TabIndex = 4;
            this.label3.Text = "Model";
            // 
            // Model_CB
            // 
            this.Model_CB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Model_CB.FormattingEnabled = true;
            this.Model_CB.Location = new System.Drawing.Point(490, 12);
            this.Model_CB.Name = "Model_CB";
            this.Model_CB.Size = new System.Drawing.Size(100, 24);
            this.Model_CB.TabIndex = 5;
            this.Model_CB.SelectedIndexChanged += new System.EventHandler(this.Model_CB_SelectedIndexChanged);
            // 
            // Get_Bt
            // 
            this.Get_Bt.Location = new System.Drawing.Point(12, 44);
            this.Get_Bt.Name = "Get_Bt";
            this.Get_Bt.Size = new System.Drawing.Size(84, 28);
            this.Get_Bt.TabIndex = 6;
            this.Get_Bt.Text = "Read";
            this.Get_Bt.UseVisualStyleBackColor = true;
            this.Get_Bt.Click += new System.EventHandler(this.Get_Bt_Click);
            // 
            // Set_Bt
            // 
            this.Set_Bt.Location = new System.Drawing.Point(102, 44);
            this.Set_Bt.Name = "Set_Bt";
            this.Set_Bt.Size = new System.Drawing.Size(84, 28);
            this.Set_Bt.TabIndex = 7;
            this.Set_Bt.Text = "Download";
            this.Set_Bt.UseVisualStyleBackColor = true;
            this.Set_Bt.Click += new System.EventHandler(this.Set_Bt_Click);
            // 
            // SetDef_Bt
            // 
            this.SetDef_Bt.Location = new System.Drawing.Point(192, 44);
            this.SetDef_Bt.Name = "SetDef_Bt";
            this.SetDef_Bt.Size = new System.Drawing.Size(84, 28);
            this.SetDef_Bt.TabIndex = 8;
            this.SetDef_Bt.Text = "Default";
            this.SetDef_Bt.UseVisualStyleBackColor = true;
            this.SetDef_Bt.Click += new System.EventHandler(this.SetDef_Bt_Click);
            // 
            // Save_Bt
            // 
            this.Save_Bt.Location = new System.Drawing.Point(282, 44);
            this.Save_Bt.Name = "Save_Bt";
            this.Save_Bt.Size = new System.Drawing.Size(84, 28);
            this.Save_Bt.TabIndex = 9;
            this.Save_Bt.Text = "Save";
            this.Save_Bt.UseVisualStyleBackColor = true;
            this.Save_Bt.Click += new System.EventHandler(this.Save_Bt_Click);
            // 
            // Load_Bt
            // 
            this.Load_Bt.Location = new System.Drawing.Point(372, 44);
            this.Load_Bt.Name = "Load_Bt";
            this.Load_Bt.Size = new System.Drawing.Size(84, 28);
            this.Load_Bt.TabIndex = 10;
            this.Load_Bt.Text = "Load";
            this.Load_Bt.UseVisualStyleBackColor = true;
            this.Load_Bt.Click += new System.EventHandler(this.Load_Bt_Click);
            // 
            // Bt_Basic
            // 
            this.Bt_Basic.Location = new System.Drawing.Point(12, 84);
            this.Bt_Basic.Name = "Bt_Basic";
            this.Bt_Basic.Size = new System.Drawing.Size(110, 34);
            this.Bt_Basic.TabIndex = 11;
            this.Bt_Basic.Text = "Basic";
            this.Bt_Basic.UseVisualStyleBackColor = true;
            this.Bt_Basic.Click += new System.EventHandler(this.Bt_Basic_Click);
            // 
            // Bt_Msg
            // 
            this.Bt_Msg.Location = new System.Drawing.Point(12, 124);
            this.Bt_Msg.Name = "Bt_Msg";
            this.Bt_Msg.Size = new System.Drawing.Size(110, 34);
            this.Bt_Msg.TabIndex = 12;
            this.Bt_Msg.Text = "Message";
            this.Bt_Msg.UseVisualStyleBackColor = true;
            this.Bt_Msg.Click += new System.EventHandler(this.Bt_Basic_Click);
            // 
            // Bt_Text
            // 
            this.Bt_Text.Location = new System.Drawing.Point(12, 164);
            this.Bt_Text.Name = "Bt_Text";
            this.Bt_Text.Size = new System.Drawing.Size(110, 34);
            this.Bt_Text.TabIndex = 13;
            this.Bt_Text.Text = "Text";
            this.Bt_Text.UseVisualStyleBackColor = true;
            this.Bt_Text.Click += new System.EventHandler(this.Bt_Basic_Click);
            // 
            // Bt_ISP
            // 
            this.Bt_ISP.Location = new System.Drawing.Point(12, 204);
            this.Bt_ISP.Name = "Bt_ISP";
            this.Bt_ISP.Size = new System.Drawing.Size(110, 34);
            this.Bt_ISP.TabIndex = 14;
            this.Bt_ISP.Text = "ISP";
            this.Bt_ISP.UseVisualStyleBackColor = true;
            this.Bt_ISP.Click += new System.EventHandler(this.Bt_Basic_Click);
            // 
            // Bt_aSet
            // 
            this.Bt_aSet.Location = new System.Drawing.Point(12, 244);
            this.Bt_aSet.Name = "Bt_aSet";
            this.Bt_aSet.Size = new System.Drawing.Size(110, 34);
            this.Bt_aSet.TabIndex = 15;
            this.Bt_aSet.Text = "Advanced";
            this.Bt_aSet.UseVisualStyleBackColor = true;
            this.Bt_aSet.Click += new System.EventHandler(this.Bt_Basic_Click);
            // 
            // Bt_CMD
            // 
            this.Bt_CMD.Location = new System.Drawing.Point(12, 284);
            this.Bt_CMD.Name = "Bt_CMD";
            this.Bt_CMD.Size = new System.Drawing.Size(110, 34);
            this.Bt_CMD.TabIndex = 16;
            this.Bt_CMD.Text = "Command";
            this.Bt_CMD.UseVisualStyleBackColor = true;
            this.Bt_CMD.Click += new System.EventHandler(this.Bt_Basic_Click);
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Controls.Add(this.tabPage3);
            this.tabControl1.Controls.Add(this.tabPage4);
            this.tabControl1.Controls.Add(this.tabPage5);
            this.tabControl1.Controls.Add(this.tabPage6);
            this.tabControl1.Location = new System.Drawing.Point(130, 80);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(640, 430);
            this.tabControl1.TabIndex = 17;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(12, 522);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(300, 20);
            this.label10.TabIndex = 18;
            this.label10.Text = "Status :";
            // 
            // FUprogressBar
            // 
            this.FUprogressBar.Location = new System.Drawing.Point(330, 518);
            this.FUprogressBar.Name = "FUprogressBar";
            this.FUprogressBar.Size = new System.Drawing.Size(440, 20);
            this.FUprogressBar.TabIndex = 19;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.label4);
            this.tabPage1.Controls.Add(this.comboBox1);
            this.tabPage1.Controls.Add(this.label5);
            this.tabPage1.Controls.Add(this.comboBox2);
            this.tabPage1.Controls.Add(this.label6);
            this.tabPage1.Controls.Add(this.comboBox3);
            this.tabPage1.Controls.Add(this.label7);
            this.tabPage1.Controls.Add(this.comboBox4);
            this.tabPage1.Controls.Add(this.label8);
            this.tabPage1.Controls.Add(this.comboBox5);
            this.tabPage1.Controls.Add(this.label9);
            this.tabPage1.Controls.Add(this.comboBox6);
            this.tabPage1.Controls.Add(this.label11);
            this.tabPage1.Controls.Add(this.Acp_TB);
            this.tabPage1.Location = new System.Drawing.Point(4, 25);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(632, 401);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Basic";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.Msg01);
            this.tabPage2.Controls.Add(this.Scroll_CK1);
            this.tabPage2.Controls.Add(this.MsgL1_01);
            this.tabPage2.Controls.Add(this.Msg02);
            this.tabPage2.Controls.Add(this.Scroll_CK2);
            this.tabPage2.Controls.Add(this.MsgL2_01);
            this.tabPage2.Location = new System.Drawing.Point(4, 25);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(632, 401);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Message";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.Add(this.GB_Text);
            this.tabPage3.Controls.Add(this.GB_Codepage);
            this.tabPage3.Location = new System.Drawing.Point(4, 25);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage3.Size = new System.Drawing.Size(632, 401);
            this.tabPage3.TabIndex = 2;
            this.tabPage3.Text = "Text";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // tabPage4
            // 
            this.tabPage4.Controls.Add(this.label14);
            this.tabPage4.Controls.Add(this.textBox9);
            this.tabPage4.Controls.Add(this.LoadISP_Bt);
            this.tabPage4.Controls.Add(this.DownISP_Bt);
            this.tabPage4.Controls.Add(this.groupBox2);
            this.tabPage4.Location = new System.Drawing.Point(4, 25);
            this.tabPage4.Name = "tabPage4";
            this.tabPage4.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage4.Size = new System.Drawing.Size(632, 401);
            this.tabPage4.TabIndex = 3;
            this.tabPage4.Text = "ISP";
            this.tabPage4.UseVisualStyleBackColor = true;
            // 
            // tabPage5
            // 
            this.tabPage5.Controls.Add(this.label15);
            this.tabPage5.Controls.Add(this.textBox01);
            this.tabPage5.Controls.Add(this.checkBox01);
            this.tabPage5.Controls.Add(this.label16);
            this.tabPage5.Controls.Add(this.textBox02);
            this.tabPage5.Controls.Add(this.checkBox02);
            this.tabPage5.Controls.Add(this.label17);
            this.tabPage5.Controls.Add(this.textBox03);
            this.tabPage5.Controls.Add(this.checkBox03);
            this.tabPage5.Controls.Add(this.label18);
            this.tabPage5.Controls.Add(this.textBox04);
            this.tabPage5.Controls.Add(this.label19);
            this.tabPage5.Controls.Add(this.textBox05);
            this.tabPage5.Controls.Add(this.checkBox05);
            this.tabPage5.Controls.Add(this.label20);
            this.tabPage5.Controls.Add(this.textBox06);
            this.tabPage5.Controls.Add(this.label21);
            this.tabPage5.Controls.Add(this.textBox07);
            this.tabPage5.Controls.Add(this.label22);
            this.tabPage5.Controls.Add(this.textBox08);
            this.tabPage5.Controls.Add(this.checkBox08);
            this.tabPage5.Controls.Add(this.button2);
            this.tabPage5.Controls.Add(this.button6);
            this.tabPage5.Controls.Add(this.groupBox4);
            this.tabPage5.Location = new System.Drawing.Point(4, 25);
            this.tabPage5.Name = "tabPage5";
            this.tabPage5.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage5.Size = new System.Drawing.Size(632, 401);
            this.tabPage5.TabIndex = 4;
            this.tabPage5.Text = "Advanced";
            this.tabPage5.UseVisualStyleBackColor = true;
            // 
            // tabPage6
            // 
            this.tabPage6.Controls.Add(this.TX_CMD);
            this.tabPage6.Controls.Add(this.SendCmd_Bt);
            this.tabPage6.Controls.Add(this.CK_TEXTmode);
            this.tabPage6.Controls.Add(this.Codepage_num);
            this.tabPage6.Controls.Add(this.CK_Repeatmode);
            this.tabPage6.Controls.Add(this.RepeatSpeed_num);
            this.tabPage6.Controls.Add(this.checkBox1);
            this.tabPage6.Controls.Add(this.Record_TX);
            this.tabPage6.Controls.Add(this.button3);
            this.tabPage6.Controls.Add(this.button5);
            this.tabPage6.Controls.Add(this.button7);
            this.tabPage6.Location = new System.Drawing.Point(4, 25);
            this.tabPage6.Name = "tabPage6";
            this.tabPage6.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage6.Size = new System.Drawing.Size(632, 401);
            this.tabPage6.TabIndex = 5;
            this.tabPage6.Text = "Command";
            this.tabPage6.UseVisualStyleBackColor = true;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(16, 19);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(110, 20);
            this.label4.TabIndex = 0;
            this.label4.Text = "Baud rate";
            // 
            // comboBox1
            // 
            this.comboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox1.FormattingEnabled = true;
            this.comboBox1.Location = new System.Drawing.Point(150, 16);
            this.comboBox1.Name = "comboBox1";
            this.comboBox1.Size = new System.Drawing.Size(300, 24);
            this.comboBox1.TabIndex = 1;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(16, 53);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(110, 20);
            this.label5.TabIndex = 2;
            this.label5.Text = "Screen mode";
            // 
            // comboBox2
            // 
            this.comboBox2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox2.FormattingEnabled = true;
            this.comboBox2.Location = new System.Drawing.Point(150, 50);
            this.comboBox2.Name = "comboBox2";
            this.comboBox2.Size = new System.Drawing.Size(300, 24);
            this.comboBox2.TabIndex = 3;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(16, 87);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(110, 20);
            this.label6.TabIndex = 4;
            this.label6.Text = "Country";
            // 
            // comboBox3
            // 
            this.comboBox3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox3.FormattingEnabled = true;
            this.comboBox3.Location = new System.Drawing.Point(150, 84);
            this.comboBox3.Name = "comboBox3";
            this.comboBox3.Size = new System.Drawing.Size(300, 24);
            this.comboBox3.TabIndex = 5;
            this.comboBox3.SelectedIndexChanged += new System.EventHandler(this.comboBox3_SelectedIndexChanged);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(16, 121);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(110, 20);
            this.label7.TabIndex = 6;
            this.label7.Text = "Code page";
            // 
            // comboBox4
            // 
            this.comboBox4.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox4.FormattingEnabled = true;
            this.comboBox4.Location = new System.Drawing.Point(150, 118);
            this.comboBox4.Name = "comboBox4";
            this.comboBox4.Size = new System.Drawing.Size(300, 24);
            this.comboBox4.TabIndex = 7;
            this.comboBox4.SelectedIndexChanged += new System.EventHandler(this.comboBox4_SelectedIndexChanged);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(16, 155);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(110, 20);
            this.label8.TabIndex = 8;
            this.label8.Text = "Command mode";
            // 
            // comboBox5
            // 
            this.comboBox5.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox5.FormattingEnabled = true;
            this.comboBox5.Location = new System.Drawing.Point(150, 152);
            this.comboBox5.Name = "comboBox5";
            this.comboBox5.Size = new System.Drawing.Size(300, 24);
            this.comboBox5.TabIndex = 9;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(16, 189);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(110, 20);
            this.label9.TabIndex = 10;
            this.label9.Text = "Stand-by";
            // 
            // comboBox6
            // 
            this.comboBox6.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox6.FormattingEnabled = true;
            this.comboBox6.Location = new System.Drawing.Point(150, 186);
            this.comboBox6.Name = "comboBox6";
            this.comboBox6.Size = new System.Drawing.Size(300, 24);
            this.comboBox6.TabIndex = 11;
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(16, 223);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(110, 20);
            this.label11.TabIndex = 12;
            this.label11.Text = "Code page no.";
            // 
            // Acp_TB
            // 
            this.Acp_TB.Location = new System.Drawing.Point(150, 220);
            this.Acp_TB.Name = "Acp_TB";
            this.Acp_TB.ReadOnly = true;
            this.Acp_TB.Size = new System.Drawing.Size(80, 22);
            this.Acp_TB.TabIndex = 13;
            // 
            // Msg01
            // 
            this.Msg01.Location = new System.Drawing.Point(16, 12);
            this.Msg01.Name = "Msg01";
            this.Msg01.Size = new System.Drawing.Size(400, 22);
            this.Msg01.TabIndex = 0;
            this.Msg01.Leave += new System.EventHandler(this.Msg01_Leave);
            // 
            // Scroll_CK1
            // 
            this.Scroll_CK1.AutoSize = true;
            this.Scroll_CK1.Location = new System.Drawing.Point(430, 14);
            this.Scroll_CK1.Name = "Scroll_CK1";
            this.Scroll_CK1.Size = new System.Drawing.Size(80, 20);
            this.Scroll_CK1.TabIndex = 1;
            this.Scroll_CK1.Text = "Scroll";
            this.Scroll_CK1.UseVisualStyleBackColor = true;
            // 
            // MsgL1_01
            // 
            this.MsgL1_01.Location = new System.Drawing.Point(16, 42);
            this.MsgL1_01.Name = "MsgL1_01";
            this.MsgL1_01.Size = new System.Drawing.Size(56, 22);
            this.MsgL1_01.TabIndex = 2;
            this.MsgL1_01.TextChanged += new System.EventHandler(this.MsgL1_TextChanged);
            this.MsgL1_01.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Msg_MouseDown);
            // 
            // Msg02
            // 
            this.Msg02.Location = new System.Drawing.Point(16, 110);
            this.Msg02.Name = "Msg02";
            this.Msg02.Size = new System.Drawing.Size(400, 22);
            this.Msg02.TabIndex = 3;
            this.Msg02.Leave += new System.EventHandler(this.Msg02_Leave);
            // 
            // Scroll_CK2
            // 
            this.Scroll_CK2.AutoSize = true;
            this.Scroll_CK2.Location = new System.Drawing.Point(430, 112);
            this.Scroll_CK2.Name = "Scroll_CK2";
            this.Scroll_CK2.Size = new System.Drawing.Size(80, 20);
            this.Scroll_CK2.TabIndex = 4;
            this.Scroll_CK2.Text = "Scroll";
            this.Scroll_CK2.UseVisualStyleBackColor = true;
            this.Scroll_CK2.CheckedChanged += new System.EventHandler(this.Scroll_CK2_CheckedChanged);
            // 
            // MsgL2_01
            // 
            this.MsgL2_01.Location = new System.Drawing.Point(16, 140);
            this.MsgL2_01.Name = "MsgL2_01";
            this.MsgL2_01.Size = new System.Drawing.Size(56, 22);
            this.MsgL2_01.TabIndex = 5;
            this.MsgL2_01.TextChanged += new System.EventHandler(this.MsgL2_TextChanged);
            this.MsgL2_01.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Msg_MouseDown);
            // 
            // GB_Text
            // 
            this.GB_Text.Controls.Add(this.Text_T);
            this.GB_Text.Controls.Add(this.label12);
            this.GB_Text.Controls.Add(this.Text_R);
            this.GB_Text.Controls.Add(this.label13);
            this.GB_Text.Controls.Add(this.Text_C);
            this.GB_Text.Controls.Add(this.Ck_R);
            this.GB_Text.Controls.Add(this.Ck_B);
            this.GB_Text.Controls.Add(this.Bt_Text01);
            this.GB_Text.Controls.Add(this.Bt_Text02);
            this.GB_Text.Controls.Add(this.Bt_Text03);
            this.GB_Text.Controls.Add(this.Bt_AllText);
            this.GB_Text.Location = new System.Drawing.Point(8, 8);
            this.GB_Text.Name = "GB_Text";
            this.GB_Text.Size = new System.Drawing.Size(300, 230);
            this.GB_Text.TabIndex = 0;
            this.GB_Text.Text = "Text";
            // 
            // Text_T
            // 
            this.Text_T.Location = new System.Drawing.Point(10, 24);
            this.Text_T.Name = "Text_T";
            this.Text_T.Size = new System.Drawing.Size(280, 22);
            this.Text_T.TabIndex = 0;
            this.Text_T.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Text_T_KeyDown);
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(10, 57);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(110, 20);
            this.label12.TabIndex = 1;
            this.label12.Text = "Row";
            // 
            // Text_R
            // 
            this.Text_R.Location = new System.Drawing.Point(50, 54);
            this.Text_R.Name = "Text_R";
            this.Text_R.Size = new System.Drawing.Size(40, 22);
            this.Text_R.TabIndex = 2;
            this.Text_R.Text = "1";
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(100, 57);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(110, 20);
            this.label13.TabIndex = 3;
            this.label13.Text = "Column";
            // 
            // Text_C
            // 
            this.Text_C.Location = new System.Drawing.Point(160, 54);
            this.Text_C.Name = "Text_C";
            this.Text_C.Size = new System.Drawing.Size(40, 22);
            this.Text_C.TabIndex = 4;
            this.Text_C.Text = "1";
            // 
            // Ck_R
            // 
            this.Ck_R.AutoSize = true;
            this.Ck_R.Location = new System.Drawing.Point(10, 86);
            this.Ck_R.Name = "Ck_R";
            this.Ck_R.Size = new System.Drawing.Size(90, 20);
            this.Ck_R.TabIndex = 5;
            this.Ck_R.Text = "Reverse";
            this.Ck_R.UseVisualStyleBackColor = true;
            // 
            // Ck_B
            // 
            this.Ck_B.AutoSize = true;
            this.Ck_B.Location = new System.Drawing.Point(120, 86);
            this.Ck_B.Name = "Ck_B";
            this.Ck_B.Size = new System.Drawing.Size(90, 20);
            this.Ck_B.TabIndex = 6;
            this.Ck_B.Text = "Blink";
            this.Ck_B.UseVisualStyleBackColor = true;
            // 
            // Bt_Text01
            // 
            this.Bt_Text01.Location = new System.Drawing.Point(10, 116);
            this.Bt_Text01.Name = "Bt_Text01";
            this.Bt_Text01.Size = new System.Drawing.Size(130, 30);
            this.Bt_Text01.TabIndex = 7;
            this.Bt_Text01.Text = "Send text";
            this.Bt_Text01.UseVisualStyleBackColor = true;
            this.Bt_Text01.Click += new System.EventHandler(this.Bt_Test_Click);
            // 
            // Bt_Text02
            // 
            this.Bt_Text02.Location = new System.Drawing.Point(150, 116);
            this.Bt_Text02.Name = "Bt_Text02";
            this.Bt_Text02.Size = new System.Drawing.Size(130, 30);
            this.Bt_Text02.TabIndex = 8;
            this.Bt_Text02.Text = "Send at row/column";
            this.Bt_Text02.UseVisualStyleBackColor = true;
            this.Bt_Text02.Click += new System.EventHandler(this.Bt_Test_Click);
            // 
            // Bt_Text03
            // 
            this.Bt_Text03.Location = new System.Drawing.Point(10, 152);
            this.Bt_Text03.Name = "Bt_Text03";
            this.Bt_Text03.Size = new System.Drawing.Size(130, 30);
            this.Bt_Text03.TabIndex = 9;
            this.Bt_Text03.Text = "Clear";
            this.Bt_Text03.UseVisualStyleBackColor = true;
            this.Bt_Text03.Click += new System.EventHandler(this.Bt_Test_Click);
            // 
            // Bt_AllText
            // 
            this.Bt_AllText.Location = new System.Drawing.Point(150, 152);
            this.Bt_AllText.Name = "Bt_AllText";
            this.Bt_AllText.Size = new System.Drawing.Size(130, 30);
            this.Bt_AllText.TabIndex = 10;
            this.Bt_AllText.Text = "Demo";
            this.Bt_AllText.UseVisualStyleBackColor = true;
            this.Bt_AllText.Click += new System.EventHandler(this.Bt_Test_Click);
            // 
            // GB_Codepage
            // 
            this.GB_Codepage.Controls.Add(this.CB_Codepage);
            this.GB_Codepage.Controls.Add(this.CB_InterChar);
            this.GB_Codepage.Controls.Add(this.Bt_ReCodepage);
            this.GB_Codepage.Controls.Add(this.Bt_Codepage01);
            this.GB_Codepage.Controls.Add(this.Bt_Codepage02);
            this.GB_Codepage.Controls.Add(this.Bt_Codepage03);
            this.GB_Codepage.Controls.Add(this.Bt_Codepage04);
            this.GB_Codepage.Controls.Add(this.button4);
            this.GB_Codepage.Location = new System.Drawing.Point(316, 8);
            this.GB_Codepage.Name = "GB_Codepage";
            this.GB_Codepage.Size = new System.Drawing.Size(310, 230);
            this.GB_Codepage.TabIndex = 1;
            this.GB_Codepage.Text = "Codepage";
            // 
            // CB_Codepage
            // 
            this.CB_Codepage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.CB_Codepage.FormattingEnabled = true;
            this.CB_Codepage.Location = new System.Drawing.Point(10, 24);
            this.CB_Codepage.Name = "CB_Codepage";
            this.CB_Codepage.Size = new System.Drawing.Size(200, 24);
            this.CB_Codepage.TabIndex = 0;
            this.CB_Codepage.DropDown += new System.EventHandler(this.CB_Codepage_DropDown);
            // 
            // CB_InterChar
            // 
            this.CB_InterChar.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.CB_InterChar.FormattingEnabled = true;
            this.CB_InterChar.Location = new System.Drawing.Point(10, 24);
            this.CB_InterChar.Name = "CB_InterChar";
            this.CB_InterChar.Size = new System.Drawing.Size(200, 24);
            this.CB_InterChar.TabIndex = 1;
            this.CB_InterChar.Visible = false;
            // 
            // Bt_ReCodepage
            // 
            this.Bt_ReCodepage.Location = new System.Drawing.Point(220, 23);
            this.Bt_ReCodepage.Name = "Bt_ReCodepage";
            this.Bt_ReCodepage.Size = new System.Drawing.Size(80, 26);
            this.Bt_ReCodepage.TabIndex = 2;
            this.Bt_ReCodepage.Text = "Refresh";
            this.Bt_ReCodepage.UseVisualStyleBackColor = true;
            this.Bt_ReCodepage.Click += new System.EventHandler(this.Bt_ReCodepage_Click);
            // 
            // Bt_Codepage01
            // 
            this.Bt_Codepage01.Location = new System.Drawing.Point(10, 58);
            this.Bt_Codepage01.Name = "Bt_Codepage01";
            this.Bt_Codepage01.Size = new System.Drawing.Size(200, 28);
            this.Bt_Codepage01.TabIndex = 3;
            this.Bt_Codepage01.Text = "Codepage 0x80~0x9F";
            this.Bt_Codepage01.UseVisualStyleBackColor = true;
            this.Bt_Codepage01.Click += new System.EventHandler(this.Bt_Test_Click);
            // 
            // Bt_Codepage02
            // 
            this.Bt_Codepage02.Location = new System.Drawing.Point(10, 92);
            this.Bt_Codepage02.Name = "Bt_Codepage02";
            this.Bt_Codepage02.Size = new System.Drawing.Size(200, 28);
            this.Bt_Codepage02.TabIndex = 4;
            this.Bt_Codepage02.Text = "Codepage 0xA0~0xBF";
            this.Bt_Codepage02.UseVisualStyleBackColor = true;
            this.Bt_Codepage02.Click += new System.EventHandler(this.Bt_Test_Click);
            // 
            // Bt_Codepage03
            // 
            this.Bt_Codepage03.Location = new System.Drawing.Point(10, 126);
            this.Bt_Codepage03.Name = "Bt_Codepage03";
            this.Bt_Codepage03.Size = new System.Drawing.Size(200, 28);
            this.Bt_Codepage03.TabIndex = 5;
            this.Bt_Codepage03.Text = "Codepage 0xC0~0xDF";
            this.Bt_Codepage03.UseVisualStyleBackColor = true;
            this.Bt_Codepage03.Click += new System.EventHandler(this.Bt_Test_Click);
            // 
            // Bt_Codepage04
            // 
            this.Bt_Codepage04.Location = new System.Drawing.Point(10, 160);
            this.Bt_Codepage04.Name = "Bt_Codepage04";
            this.Bt_Codepage04.Size = new System.Drawing.Size(200, 28);
            this.Bt_Codepage04.TabIndex = 6;
            this.Bt_Codepage04.Text = "Codepage 0xE0~0xFF";
            this.Bt_Codepage04.UseVisualStyleBackColor = true;
            this.Bt_Codepage04.Click += new System.EventHandler(this.Bt_Test_Click);
            // 
            // button4
            // 
            this.button4.Location = new System.Drawing.Point(220, 58);
            this.button4.Name = "button4";
            this.button4.Size = new System.Drawing.Size(80, 28);
            this.button4.TabIndex = 7;
            this.button4.Text = "->InterChar";
            this.button4.UseVisualStyleBackColor = true;
            this.button4.Click += new System.EventHandler(this.button4_Click);
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(16, 16);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(110, 20);
            this.label14.TabIndex = 0;
            this.label14.Text = "File";
            // 
            // textBox9
            // 
            this.textBox9.Location = new System.Drawing.Point(60, 14);
            this.textBox9.Name = "textBox9";
            this.textBox9.Size = new System.Drawing.Size(400, 22);
            this.textBox9.TabIndex = 1;
            // 
            // LoadISP_Bt
            // 
            this.LoadISP_Bt.Location = new System.Drawing.Point(470, 12);
            this.LoadISP_Bt.Name = "LoadISP_Bt";
            this.LoadISP_Bt.Size = new System.Drawing.Size(90, 26);
            this.LoadISP_Bt.TabIndex = 2;
            this.LoadISP_Bt.Text = "Browse";
            this.LoadISP_Bt.UseVisualStyleBackColor = true;
            this.LoadISP_Bt.Click += new System.EventHandler(this.LoadISP_Bt_Click);
            // 
            // DownISP_Bt
            // 
            this.DownISP_Bt.Location = new System.Drawing.Point(60, 48);
            this.DownISP_Bt.Name = "DownISP_Bt";
            this.DownISP_Bt.Size = new System.Drawing.Size(160, 30);
            this.DownISP_Bt.TabIndex = 3;
            this.DownISP_Bt.Text = "Update firmware";
            this.DownISP_Bt.UseVisualStyleBackColor = true;
            this.DownISP_Bt.Click += new System.EventHandler(this.DownISP_Bt_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.DownCW_Bt);
            this.groupBox2.Controls.Add(this.DownCW_CK);
            this.groupBox2.Controls.Add(this.DownFont_Bt);
            this.groupBox2.Location = new System.Drawing.Point(16, 90);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(460, 110);
            this.groupBox2.TabIndex = 4;
            this.groupBox2.Text = "Code page / font";
            // 
            // DownCW_Bt
            // 
            this.DownCW_Bt.Location = new System.Drawing.Point(10, 24);
            this.DownCW_Bt.Name = "DownCW_Bt";
            this.DownCW_Bt.Size = new System.Drawing.Size(180, 30);
            this.DownCW_Bt.TabIndex = 0;
            this.DownCW_Bt.Text = "Download code pages";
            this.DownCW_Bt.UseVisualStyleBackColor = true;
            this.DownCW_Bt.Click += new System.EventHandler(this.DownCW_Bt_Click);
            // 
            // DownCW_CK
            // 
            this.DownCW_CK.AutoSize = true;
            this.DownCW_CK.Location = new System.Drawing.Point(200, 30);
            this.DownCW_CK.Name = "DownCW_CK";
            this.DownCW_CK.Size = new System.Drawing.Size(150, 20);
            this.DownCW_CK.TabIndex = 1;
            this.DownCW_CK.Text = "Base table only";
            this.DownCW_CK.UseVisualStyleBackColor = true;
            // 
            // DownFont_Bt
            // 
            this.DownFont_Bt.Location = new System.Drawing.Point(10, 62);
            this.DownFont_Bt.Name = "DownFont_Bt";
            this.DownFont_Bt.Size = new System.Drawing.Size(180, 30);
            this.DownFont_Bt.TabIndex = 2;
            this.DownFont_Bt.Text = "Download font";
            this.DownFont_Bt.UseVisualStyleBackColor = true;
            this.DownFont_Bt.Click += new System.EventHandler(this.DownFont_Bt_Click);
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(16, 15);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(110, 20);
            this.label15.TabIndex = 0;
            this.label15.Text = "VID";
            // 
            // textBox01
            // 
            this.textBox01.Location = new System.Drawing.Point(130, 12);
            this.textBox01.Name = "textBox01";
            this.textBox01.Size = new System.Drawing.Size(300, 22);
            this.textBox01.TabIndex = 1;
            // 
            // checkBox01
            // 
            this.checkBox01.AutoSize = true;
            this.checkBox01.Location = new System.Drawing.Point(440, 14);
            this.checkBox01.Name = "checkBox01";
            this.checkBox01.Size = new System.Drawing.Size(60, 20);
            this.checkBox01.TabIndex = 2;
            this.checkBox01.Text = "Write";
            this.checkBox01.UseVisualStyleBackColor = true;
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(16, 45);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(110, 20);
            this.label16.TabIndex = 3;
            this.label16.Text = "PID";
            // 
            // textBox02
            // 
            this.textBox02.Location = new System.Drawing.Point(130, 42);
            this.textBox02.Name = "textBox02";
            this.textBox02.Size = new System.Drawing.Size(300, 22);
            this.textBox02.TabIndex = 4;
            // 
            // checkBox02
            // 
            this.checkBox02.AutoSize = true;
            this.checkBox02.Location = new System.Drawing.Point(440, 44);
            this.checkBox02.Name = "checkBox02";
            this.checkBox02.Size = new System.Drawing.Size(60, 20);
            this.checkBox02.TabIndex = 5;
            this.checkBox02.Text = "Write";
            this.checkBox02.UseVisualStyleBackColor = true;
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Location = new System.Drawing.Point(16, 75);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(110, 20);
            this.label17.TabIndex = 6;
            this.label17.Text = "Description";
            // 
            // textBox03
            // 
            this.textBox03.Location = new System.Drawing.Point(130, 72);
            this.textBox03.Name = "textBox03";
            this.textBox03.Size = new System.Drawing.Size(300, 22);
            this.textBox03.TabIndex = 7;
            // 
            // checkBox03
            // 
            this.checkBox03.AutoSize = true;
            this.checkBox03.Location = new System.Drawing.Point(440, 74);
            this.checkBox03.Name = "checkBox03";
            this.checkBox03.Size = new System.Drawing.Size(60, 20);
            this.checkBox03.TabIndex = 8;
            this.checkBox03.Text = "Write";
            this.checkBox03.UseVisualStyleBackColor = true;
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Location = new System.Drawing.Point(16, 105);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(110, 20);
            this.label18.TabIndex = 9;
            this.label18.Text = "Dot-matrix";
            // 
            // textBox04
            // 
            this.textBox04.Location = new System.Drawing.Point(130, 102);
            this.textBox04.Name = "textBox04";
            this.textBox04.Size = new System.Drawing.Size(300, 22);
            this.textBox04.TabIndex = 10;
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.Location = new System.Drawing.Point(16, 135);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(110, 20);
            this.label19.TabIndex = 11;
            this.label19.Text = "Device name";
            // 
            // textBox05
            // 
            this.textBox05.Location = new System.Drawing.Point(130, 132);
            this.textBox05.Name = "textBox05";
            this.textBox05.Size = new System.Drawing.Size(300, 22);
            this.textBox05.TabIndex = 12;
            this.textBox05.TextChanged += new System.EventHandler(this.textBox05_TextChanged);
            // 
            // checkBox05
            // 
            this.checkBox05.AutoSize = true;
            this.checkBox05.Location = new System.Drawing.Point(440, 134);
            this.checkBox05.Name = "checkBox05";
            this.checkBox05.Size = new System.Drawing.Size(60, 20);
            this.checkBox05.TabIndex = 13;
            this.checkBox05.Text = "Write";
            this.checkBox05.UseVisualStyleBackColor = true;
            // 
            // label20
            // 
            this.label20.AutoSize = true;
            this.label20.Location = new System.Drawing.Point(16, 165);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(110, 20);
            this.label20.TabIndex = 14;
            this.label20.Text = "Firmware";
            // 
            // textBox06
            // 
            this.textBox06.Location = new System.Drawing.Point(130, 162);
            this.textBox06.Name = "textBox06";
            this.textBox06.Size = new System.Drawing.Size(300, 22);
            this.textBox06.TabIndex = 15;
            // 
            // label21
            // 
            this.label21.AutoSize = true;
            this.label21.Location = new System.Drawing.Point(16, 195);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(110, 20);
            this.label21.TabIndex = 16;
            this.label21.Text = "Maker";
            // 
            // textBox07
            // 
            this.textBox07.Location = new System.Drawing.Point(130, 192);
            this.textBox07.Name = "textBox07";
            this.textBox07.Size = new System.Drawing.Size(300, 22);
            this.textBox07.TabIndex = 17;
            // 
            // label22
            // 
            this.label22.AutoSize = true;
            this.label22.Location = new System.Drawing.Point(16, 225);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(110, 20);
            this.label22.TabIndex = 18;
            this.label22.Text = "Serial";
            // 
            // textBox08
            // 
            this.textBox08.Location = new System.Drawing.Point(130, 222);
            this.textBox08.Name = "textBox08";
            this.textBox08.Size = new System.Drawing.Size(300, 22);
            this.textBox08.TabIndex = 19;
            // 
            // checkBox08
            // 
            this.checkBox08.AutoSize = true;
            this.checkBox08.Location = new System.Drawing.Point(440, 224);
            this.checkBox08.Name = "checkBox08";
            this.checkBox08.Size = new System.Drawing.Size(60, 20);
            this.checkBox08.TabIndex = 20;
            this.checkBox08.Text = "Write";
            this.checkBox08.UseVisualStyleBackColor = true;
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(16, 260);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(130, 30);
            this.button2.TabIndex = 21;
            this.button2.Text = "Write identity";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // button6
            // 
            this.button6.Location = new System.Drawing.Point(156, 260);
            this.button6.Name = "button6";
            this.button6.Size = new System.Drawing.Size(130, 30);
            this.button6.TabIndex = 22;
            this.button6.Text = "Defaults";
            this.button6.UseVisualStyleBackColor = true;
            this.button6.Click += new System.EventHandler(this.button6_Click);
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.CK_SP01);
            this.groupBox4.Controls.Add(this.CK_SP02);
            this.groupBox4.Controls.Add(this.CK_SP03);
            this.groupBox4.Controls.Add(this.CK_SP04);
            this.groupBox4.Controls.Add(this.CK_SP05);
            this.groupBox4.Controls.Add(this.CK_SP06);
            this.groupBox4.Controls.Add(this.CK_SP07);
            this.groupBox4.Controls.Add(this.CK_SP08);
            this.groupBox4.Location = new System.Drawing.Point(500, 12);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(120, 270);
            this.groupBox4.TabIndex = 23;
            this.groupBox4.Text = "Options";
            this.groupBox4.Visible = false;
            // 
            // CK_SP01
            // 
            this.CK_SP01.AutoSize = true;
            this.CK_SP01.Location = new System.Drawing.Point(10, 20);
            this.CK_SP01.Name = "CK_SP01";
            this.CK_SP01.Size = new System.Drawing.Size(90, 20);
            this.CK_SP01.TabIndex = 0;
            this.CK_SP01.Text = "Option 1";
            this.CK_SP01.UseVisualStyleBackColor = true;
            // 
            // CK_SP02
            // 
            this.CK_SP02.AutoSize = true;
            this.CK_SP02.Location = new System.Drawing.Point(10, 50);
            this.CK_SP02.Name = "CK_SP02";
            this.CK_SP02.Size = new System.Drawing.Size(90, 20);
            this.CK_SP02.TabIndex = 1;
            this.CK_SP02.Text = "Option 2";
            this.CK_SP02.UseVisualStyleBackColor = true;
            // 
            // CK_SP03
            // 
            this.CK_SP03.AutoSize = true;
            this.CK_SP03.Location = new System.Drawing.Point(10, 80);
            this.CK_SP03.Name = "CK_SP03";
            this.CK_SP03.Size = new System.Drawing.Size(90, 20);
            this.CK_SP03.TabIndex = 2;
            this.CK_SP03.Text = "Option 3";
            this.CK_SP03.UseVisualStyleBackColor = true;
            // 
            // CK_SP04
            // 
            this.CK_SP04.AutoSize = true;
            this.CK_SP04.Location = new System.Drawing.Point(10, 110);
            this.CK_SP04.Name = "CK_SP04";
            this.CK_SP04.Size = new System.Drawing.Size(90, 20);
            this.CK_SP04.TabIndex = 3;
            this.CK_SP04.Text = "Option 4";
            this.CK_SP04.UseVisualStyleBackColor = true;
            // 
            // CK_SP05
            // 
            this.CK_SP05.AutoSize = true;
            this.CK_SP05.Location = new System.Drawing.Point(10, 140);
            this.CK_SP05.Name = "CK_SP05";
            this.CK_SP05.Size = new System.Drawing.Size(90, 20);
            this.CK_SP05.TabIndex = 4;
            this.CK_SP05.Text = "Option 5";
            this.CK_SP05.UseVisualStyleBackColor = true;
            // 
            // CK_SP06
            // 
            this.CK_SP06.AutoSize = true;
            this.CK_SP06.Location = new System.Drawing.Point(10, 170);
            this.CK_SP06.Name = "CK_SP06";
            this.CK_SP06.Size = new System.Drawing.Size(90, 20);
            this.CK_SP06.TabIndex = 5;
            this.CK_SP06.Text = "Option 6";
            this.CK_SP06.UseVisualStyleBackColor = true;
            // 
            // CK_SP07
            // 
            this.CK_SP07.AutoSize = true;
            this.CK_SP07.Location = new System.Drawing.Point(10, 200);
            this.CK_SP07.Name = "CK_SP07";
            this.CK_SP07.Size = new System.Drawing.Size(90, 20);
            this.CK_SP07.TabIndex = 6;
            this.CK_SP07.Text = "Option 7";
            this.CK_SP07.UseVisualStyleBackColor = true;
            // 
            // CK_SP08
            // 
            this.CK_SP08.AutoSize = true;
            this.CK_SP08.Location = new System.Drawing.Point(10, 230);
            this.CK_SP08.Name = "CK_SP08";
            this.CK_SP08.Size = new System.Drawing.Size(90, 20);
            this.CK_SP08.TabIndex = 7;
            this.CK_SP08.Text = "Option 8";
            this.CK_SP08.UseVisualStyleBackColor = true;
            // 
            // TX_CMD
            // 
            this.TX_CMD.Location = new System.Drawing.Point(16, 12);
            this.TX_CMD.Name = "TX_CMD";
            this.TX_CMD.Size = new System.Drawing.Size(420, 22);
            this.TX_CMD.TabIndex = 0;
            this.TX_CMD.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TX_CMD_KeyDown);
            this.TX_CMD.DoubleClick += new System.EventHandler(this.TX_CMD_DoubleClick);
            // 
            // SendCmd_Bt
            // 
            this.SendCmd_Bt.Location = new System.Drawing.Point(446, 10);
            this.SendCmd_Bt.Name = "SendCmd_Bt";
            this.SendCmd_Bt.Size = new System.Drawing.Size(90, 26);
            this.SendCmd_Bt.TabIndex = 1;
            this.SendCmd_Bt.Text = "Send";
            this.SendCmd_Bt.UseVisualStyleBackColor = true;
            this.SendCmd_Bt.Click += new System.EventHandler(this.SendCmd_Bt_Click);
            // 
            // CK_TEXTmode
            // 
            this.CK_TEXTmode.AutoSize = true;
            this.CK_TEXTmode.Location = new System.Drawing.Point(16, 44);
            this.CK_TEXTmode.Name = "CK_TEXTmode";
            this.CK_TEXTmode.Size = new System.Drawing.Size(90, 20);
            this.CK_TEXTmode.TabIndex = 2;
            this.CK_TEXTmode.Text = "Text mode";
            this.CK_TEXTmode.UseVisualStyleBackColor = true;
            this.CK_TEXTmode.CheckedChanged += new System.EventHandler(this.CK_TEXTmode_CheckedChanged);
            // 
            // Codepage_num
            // 
            this.Codepage_num.Location = new System.Drawing.Point(110, 42);
            this.Codepage_num.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            this.Codepage_num.Name = "Codepage_num";
            this.Codepage_num.Size = new System.Drawing.Size(70, 22);
            this.Codepage_num.TabIndex = 3;
            this.Codepage_num.Value = new decimal(new int[] { 437, 0, 0, 0 });
            this.Codepage_num.Visible = false;
            // 
            // CK_Repeatmode
            // 
            this.CK_Repeatmode.AutoSize = true;
            this.CK_Repeatmode.Location = new System.Drawing.Point(200, 44);
            this.CK_Repeatmode.Name = "CK_Repeatmode";
            this.CK_Repeatmode.Size = new System.Drawing.Size(80, 20);
            this.CK_Repeatmode.TabIndex = 4;
            this.CK_Repeatmode.Text = "Repeat";
            this.CK_Repeatmode.UseVisualStyleBackColor = true;
            this.CK_Repeatmode.CheckedChanged += new System.EventHandler(this.CK_Repeatmode_CheckedChanged);
            // 
            // RepeatSpeed_num
            // 
            this.RepeatSpeed_num.Location = new System.Drawing.Point(280, 42);
            this.RepeatSpeed_num.Maximum = new decimal(new int[] { 60000, 0, 0, 0 });
            this.RepeatSpeed_num.Name = "RepeatSpeed_num";
            this.RepeatSpeed_num.Size = new System.Drawing.Size(70, 22);
            this.RepeatSpeed_num.TabIndex = 5;
            this.RepeatSpeed_num.Value = new decimal(new int[] { 500, 0, 0, 0 });
            this.RepeatSpeed_num.Visible = false;
            // 
            // checkBox1
            // 
            this.checkBox1.AutoSize = true;
            this.checkBox1.Location = new System.Drawing.Point(370, 44);
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.Size = new System.Drawing.Size(110, 20);
            this.checkBox1.TabIndex = 6;
            this.checkBox1.Text = "Right to left";
            this.checkBox1.UseVisualStyleBackColor = true;
            this.checkBox1.CheckedChanged += new System.EventHandler(this.checkBox1_CheckedChanged);
            // 
            // Record_TX
            // 
            this.Record_TX.Location = new System.Drawing.Point(16, 72);
            this.Record_TX.Multiline = true;
            this.Record_TX.Name = "Record_TX";
            this.Record_TX.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.Record_TX.Size = new System.Drawing.Size(520, 300);
            this.Record_TX.TabIndex = 7;
            // 
            // button3
            // 
            this.button3.Location = new System.Drawing.Point(546, 72);
            this.button3.Name = "button3";
            this.button3.Size = new System.Drawing.Size(80, 28);
            this.button3.TabIndex = 8;
            this.button3.Text = "Clear log";
            this.button3.UseVisualStyleBackColor = true;
            this.button3.Click += new System.EventHandler(this.button3_Click);
            // 
            // button5
            // 
            this.button5.Location = new System.Drawing.Point(546, 108);
            this.button5.Name = "button5";
            this.button5.Size = new System.Drawing.Size(80, 28);
            this.button5.TabIndex = 9;
            this.button5.Text = "0B";
            this.button5.UseVisualStyleBackColor = true;
            this.button5.Click += new System.EventHandler(this.button5_Click);
            // 
            // button7
            // 
            this.button7.Location = new System.Drawing.Point(546, 144);
            this.button7.Name = "button7";
            this.button7.Size = new System.Drawing.Size(80, 28);
            this.button7.TabIndex = 10;
            this.button7.Text = "0C";
            this.button7.UseVisualStyleBackColor = true;
            this.button7.Click += new System.EventHandler(this.button7_Click);
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(784, 551);
            this.Controls.Add(this.FUprogressBar);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.Bt_CMD);
            this.Controls.Add(this.Bt_aSet);
            this.Controls.Add(this.Bt_ISP);
            this.Controls.Add(this.Bt_Text);
            this.Controls.Add(this.Bt_Msg);
            this.Controls.Add(this.Bt_Basic);
            this.Controls.Add(this.Load_Bt);
            this.Controls.Add(this.Save_Bt);
            this.Controls.Add(this.SetDef_Bt);
            this.Controls.Add(this.Set_Bt);
            this.Controls.Add(this.Get_Bt);
            this.Controls.Add(this.Model_CB);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.Baudselect_CB);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.COMselect_CB);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "Form1";
            this.Text = "VFD Setup";
            this.Load += new System.EventHandler(this.Form1_Load);
            ((System.ComponentModel.ISupportInitialize)(this.Codepage_num)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.RepeatSpeed_num)).EndInit();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.GB_Codepage.ResumeLayout(false);
            this.GB_Codepage.PerformLayout();
            this.GB_Text.ResumeLayout(false);
            this.GB_Text.PerformLayout();
            this.tabPage6.ResumeLayout(false);
            this.tabPage6.PerformLayout();
            this.tabPage5.ResumeLayout(false);
            this.tabPage5.PerformLayout();
            this.tabPage4.ResumeLayout(false);
            this.tabPage4.PerformLayout();
            this.tabPage3.ResumeLayout(false);
            this.tabPage3.PerformLayout();
            this.tabPage2.ResumeLayout(false);
            this.tabPage2.PerformLayout();
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.tabControl1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox COMselect_CB;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox Baudselect_CB;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox Model_CB;
        private System.Windows.Forms.Button Get_Bt;
        private System.Windows.Forms.Button Set_Bt;
        private System.Windows.Forms.Button SetDef_Bt;
        private System.Windows.Forms.Button Save_Bt;
        private System.Windows.Forms.Button Load_Bt;
        private System.Windows.Forms.Button Bt_Basic;
        private System.Windows.Forms.Button Bt_Msg;
        private System.Windows.Forms.Button Bt_Text;
        private System.Windows.Forms.Button Bt_ISP;
        private System.Windows.Forms.Button Bt_aSet;
        private System.Windows.Forms.Button Bt_CMD;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.ProgressBar FUprogressBar;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.TabPage tabPage3;
        private System.Windows.Forms.TabPage tabPage4;
        private System.Windows.Forms.TabPage tabPage5;
        private System.Windows.Forms.TabPage tabPage6;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ComboBox comboBox1;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.ComboBox comboBox2;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.ComboBox comboBox3;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.ComboBox comboBox4;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.ComboBox comboBox5;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.ComboBox comboBox6;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.TextBox Acp_TB;
        private System.Windows.Forms.TextBox Msg01;
        private System.Windows.Forms.CheckBox Scroll_CK1;
        private System.Windows.Forms.TextBox MsgL1_01;
        private System.Windows.Forms.TextBox Msg02;
        private System.Windows.Forms.CheckBox Scroll_CK2;
        private System.Windows.Forms.TextBox MsgL2_01;
        private System.Windows.Forms.GroupBox GB_Text;
        private System.Windows.Forms.TextBox Text_T;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.TextBox Text_R;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.TextBox Text_C;
        private System.Windows.Forms.CheckBox Ck_R;
        private System.Windows.Forms.CheckBox Ck_B;
        private System.Windows.Forms.Button Bt_Text01;
        private System.Windows.Forms.Button Bt_Text02;
        private System.Windows.Forms.Button Bt_Text03;
        private System.Windows.Forms.Button Bt_AllText;
        private System.Windows.Forms.GroupBox GB_Codepage;
        private System.Windows.Forms.ComboBox CB_Codepage;
        private System.Windows.Forms.ComboBox CB_InterChar;
        private System.Windows.Forms.Button Bt_ReCodepage;
        private System.Windows.Forms.Button Bt_Codepage01;
        private System.Windows.Forms.Button Bt_Codepage02;
        private System.Windows.Forms.Button Bt_Codepage03;
        private System.Windows.Forms.Button Bt_Codepage04;
        private System.Windows.Forms.Button button4;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.TextBox textBox9;
        private System.Windows.Forms.Button LoadISP_Bt;
        private System.Windows.Forms.Button DownISP_Bt;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Button DownCW_Bt;
        private System.Windows.Forms.CheckBox DownCW_CK;
        private System.Windows.Forms.Button DownFont_Bt;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.TextBox textBox01;
        private System.Windows.Forms.CheckBox checkBox01;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.TextBox textBox02;
        private System.Windows.Forms.CheckBox checkBox02;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.TextBox textBox03;
        private System.Windows.Forms.CheckBox checkBox03;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.TextBox textBox04;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.TextBox textBox05;
        private System.Windows.Forms.CheckBox checkBox05;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.TextBox textBox06;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.TextBox textBox07;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.TextBox textBox08;
        private System.Windows.Forms.CheckBox checkBox08;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Button button6;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.CheckBox CK_SP01;
        private System.Windows.Forms.CheckBox CK_SP02;
        private System.Windows.Forms.CheckBox CK_SP03;
        private System.Windows.Forms.CheckBox CK_SP04;
        private System.Windows.Forms.CheckBox CK_SP05;
        private System.Windows.Forms.CheckBox CK_SP06;
        private System.Windows.Forms.CheckBox CK_SP07;
        private System.Windows.Forms.CheckBox CK_SP08;
        private System.Windows.Forms.TextBox TX_CMD;
        private System.Windows.Forms.Button SendCmd_Bt;
        private System.Windows.Forms.CheckBox CK_TEXTmode;
        private System.Windows.Forms.NumericUpDown Codepage_num;
        private System.Windows.Forms.CheckBox CK_Repeatmode;
        private System.Windows.Forms.NumericUpDown RepeatSpeed_num;
        private System.Windows.Forms.CheckBox checkBox1;
        private System.Windows.Forms.TextBox Record_TX;
        private System.Windows.Forms.Button button3;
        private System.Windows.Forms.Button button5;
        private System.Windows.Forms.Button button7;
    }
}
