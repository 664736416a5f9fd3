namespace CadDraw
{
    partial class CadInfo
    {
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.TimerPro = new System.Windows.Forms.Timer(this.components);
            this.label1 = new System.Windows.Forms.Label();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.button1 = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.textBox2 = new System.Windows.Forms.TextBox();
            this.button2 = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.textBoxLib = new System.Windows.Forms.TextBox();
            this.button5 = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.textBox3 = new System.Windows.Forms.TextBox();
            this.button3 = new System.Windows.Forms.Button();
            this.button4 = new System.Windows.Forms.Button();
            this.button6 = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // TimerPro
            // 
            this.TimerPro.Enabled = false;
            this.TimerPro.Tick += new System.EventHandler(this.TimerPro_Tick);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(12, 15);
            this.label1.Size = new System.Drawing.Size(70, 20);
            this.label1.Text = "输入路径";
            // 
            // textBox1
            // 
            this.textBox1.Location = new System.Drawing.Point(90, 12);
            this.textBox1.Size = new System.Drawing.Size(300, 21);
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(400, 11);
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.Text = "浏览";
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(12, 45);
            this.label2.Size = new System.Drawing.Size(70, 20);
            this.label2.Text = "输出路径";
            // 
            // textBox2
            // 
            this.textBox2.Location = new System.Drawing.Point(90, 42);
            this.textBox2.Size = new System.Drawing.Size(300, 21);
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(400, 41);
            this.button2.Size = new System.Drawing.Size(75, 23);
            this.button2.Text = "浏览";
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(12, 75);
            this.label3.Size = new System.Drawing.Size(70, 20);
            this.label3.Text = "库路径";
            // 
            // textBoxLib
            // 
            this.textBoxLib.Location = new System.Drawing.Point(90, 72);
            this.textBoxLib.Size = new System.Drawing.Size(300, 21);
            this.textBoxLib.TextChanged += new System.EventHandler(this.textBoxLib_TextChanged);
            // 
            // button5
            // 
            this.button5.Location = new System.Drawing.Point(400, 71);
            this.button5.Size = new System.Drawing.Size(75, 23);
            this.button5.Text = "浏览";
            this.button5.Click += new System.EventHandler(this.button5_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.textBox3);
            this.groupBox1.Location = new System.Drawing.Point(12, 105);
            this.groupBox1.Size = new System.Drawing.Size(150, 50);
            this.groupBox1.Text = "已生成";
            // 
            // textBox3
            // 
            this.textBox3.Location = new System.Drawing.Point(10, 20);
            this.textBox3.ReadOnly = true;
            this.textBox3.Size = new System.Drawing.Size(130, 21);
            this.textBox3.Text = "0";
            // 
            // button3
            // 
            this.button3.Location = new System.Drawing.Point(180, 118);
            this.button3.Size = new System.Drawing.Size(120, 30);
            this.button3.Text = "开始批量生成";
            this.button3.Click += new System.EventHandler(this.button3_Click);
            // 
            // button4
            // 
            this.button4.Location = new System.Drawing.Point(310, 118);
            this.button4.Size = new System.Drawing.Size(80, 30);
            this.button4.Text = "暂停";
            this.button4.Click += new System.EventHandler(this.button4_Click);
            // 
            // button6
            // 
            this.button6.Location = new System.Drawing.Point(400, 118);
            this.button6.Size = new System.Drawing.Size(75, 30);
            // 
            // CadInfo
            // 
            this.ClientSize = new System.Drawing.Size(490, 170);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.textBox2);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.textBoxLib);
            this.Controls.Add(this.button5);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.button3);
            this.Controls.Add(this.button4);
            this.Controls.Add(this.button6);
            this.Name = "CAD";
            this.Text = "CadDraw";
            this.Load += new System.EventHandler(this.CAD_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
