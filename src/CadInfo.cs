/*
 * Watches an input folder on a timer and runs each .cxb job found there through AutoCAD over COM.
 * On load, the form reads Config\config.xml next to the executable, starts the configured number
 * of AutoCAD instances and fills the folder text boxes. Each timer tick switches the timer off and
 * calls AutoCADPass, which reloads the config, takes up to five .cxb files and hands them one by
 * one to ProCxb on the first instance. ProCxb renames the job to .xml, rebuilds its output folder
 * and calls CADThreeViews. It then writes a start line (status 0) and a result line (1 for
 * success, 2 for failure) to a daily log. The static text and frame settings are public to the
 * whole class and are refreshed on every pass.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using AutoCAD;
using System.Threading;
using System.Diagnostics;
using System.Text;
using System.Windows.Forms;
using MessageFilter = CadDraw.Method.BuiltMethod.MessageFilter;

namespace CadDraw
{
    public partial class CadInfo : Form
    {
        /// <summary>
        /// Source of the token that TimerPro_Tick passes to AutoCADPass; once it is cancelled, the
        /// next pass shows a message and returns without switching the timer back on, so polling
        /// stops.
        /// </summary>
        private CancellationTokenSource _cts;
        /// <summary>
        /// Set only by AutoCADPass, because CAD_Load assigns a local of the same name; it stays
        /// null until the first pass that finds input files.
        /// </summary>
        public static XmlNode rootNode;
        public static string TextPosition;
        public static double TextSize;
        public static double FrameWidth;

        /// <summary>
        /// Number of jobs that reached the end of ProCxb, whether they succeeded or failed; it is
        /// shown in textBox3.
        /// </summary>
        public int count = 0;
        public string DoorPath = null;
        private System.Windows.Forms.Timer TimerPro;
        private System.Windows.Forms.Button button6;
        private System.Windows.Forms.Button button5;
        private System.Windows.Forms.TextBox textBoxLib;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button button4;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TextBox textBox3;
        private System.Windows.Forms.Button button3;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox textBox2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox textBox1;

        /// <summary>
        /// Filled by CAD_Load with one instance per AcadAppCount; AutoCADPass only ever uses the
        /// instance at index 0.
        /// </summary>
        private List<AcadApplication> AcadApp = new List<AcadApplication>();

        public string SleepTime = null;

        /// <summary>
        /// Copied from textBox1 on each pass and used by ProCxb to build TerminalFile.
        /// </summary>
        public string InputPath = null;

        private System.ComponentModel.IContainer components = null;
        public CadInfo()
        {
            InitializeComponent();
        }
        private void CAD_Load(object sender, EventArgs e)
        {
            string exePath = Application.ExecutablePath;
            int index = exePath.LastIndexOf(Path.DirectorySeparatorChar);
            // The config path is built from the executable's folder, not the working directory, so
            // it does not depend on where the process was started.
            string configPath = exePath.Substring(0, index) + "\\Config\\config.xml";
            XmlDocument xd = new XmlDocument();
            xd.Load(configPath);
            // This local hides the static rootNode field, so the field is not set here.
            XmlNode rootNode = xd.SelectSingleNode("RootNode");
            TextPosition = rootNode.SelectSingleNode("./TextPosition").InnerText;
            TextSize = Convert.ToDouble(rootNode.SelectSingleNode("./TextSize").InnerText);
            FrameWidth = Convert.ToDouble(rootNode.SelectSingleNode("./FrameWidth").InnerText);

            string acadAppCount = rootNode.SelectSingleNode("./AcadAppCount").InnerText;
            // With a count of 0 no instance is started, and AutoCADPass will throw when it reads
            // AcadApp[0] for a .cxb file.
            for (int i = 0; i < Convert.ToInt32(acadAppCount); i++)
            {
                try
                {
                    // Every group of COM calls on a new instance sits between Register and Revoke,
                    // here and in the retry below.
                    MessageFilter.Register();
                    AcadApp.Add(new AcadApplication());
                    AcadApp[i].Application.Visible = true;
                    // Closes any drawings the new instance opened, so it starts with none.
                    AcadApp[i].Documents.Close();
                    MessageFilter.Revoke();
                }
                catch (Exception)
                {
                    // An instance that was added before the failure is dropped, so the retry's
                    // instance takes index i.
                    if (AcadApp.Count > i) AcadApp.RemoveAt(i);
                    // If the first start fails, every process named acad on the machine is killed
                    // before one retry, including any the user opened. Later starts retry without
                    // killing, so the instances added earlier in this loop keep running.
                    if (i == 0)
                    foreach (Process process in Process.GetProcesses())
                    {
                        if (process.ProcessName == "acad" || process.ProcessName == "acad.exe")
                        {
                            process.Kill();
                        }
                    }
                    // The retry is not wrapped in its own try, so a second failure leaves CAD_Load
                    // and skips the text box setup below.
                    MessageFilter.Register();
                    AcadApp.Add(new AcadApplication());
                    AcadApp[i].Application.Visible = true;
                    AcadApp[i].Documents.Close();
                    MessageFilter.Revoke();
                }
            }

            // Also a local, so the InputPath field stays null until AutoCADPass runs.
            string InputPath = rootNode.SelectSingleNode("./Rpath").InnerText;
            string OutPutPath = rootNode.SelectSingleNode("./Epath").InnerText;
            string CxmtLibPath = "";
            // LibPath is optional; without it the library path stays an empty string.
            if (rootNode.SelectSingleNode("./LibPath") != null)
                CxmtLibPath = rootNode.SelectSingleNode("./LibPath").InnerText;
            textBox1.Text = InputPath;
            textBox2.Text = OutPutPath;
            textBoxLib.Text = CxmtLibPath;

            // The chained assignment gives both statics the same value.
            Method.BuiltMethod.CynenorLibPath = CadInfo.CxmtLibPath = CxmtLibPath;
        }

        /// <summary>
        /// Takes object so it matches the ParameterizedThreadStart signature; "x" picks gbl_app1
        /// and places the box at the origin, and any other value picks gbl_app2 and places it at z
        /// = 500.
        /// </summary>
        public void startCAD(Object obj)
        {
            string temp = obj.ToString();
            AcadApplication AcadApp = temp == "x" ? gbl_app1 : gbl_app2;

            AcadDocument oDoc;
            // Each AutoCAD and log file access is wrapped in the shared locker, so callers that
            // share it cannot interleave those calls.
            lock (locker)
            {
                oDoc = AcadApp.Documents.Add("acadiso.dwt");
            }
            double[] doubles = new double[3];
            if (temp == "x")
            {
                doubles[0] = 0.0;
                doubles[1] = 0.0;
                doubles[2] = 0.0;
            }
            else
            {
                doubles[0] = 0;
                doubles[1] = 0.0;
                doubles[2] = 500;
            }

            lock (locker)
            {
                oDoc.ModelSpace.AddBox(doubles, 1000.0, 500.0, 18.0);
                oDoc.Close();
            }
            StringBuilder st = new StringBuilder();

            string t = "";
            // Builds a line of 100 copies of the tag; "x" gives a line of 100 x's, so the log
            // shows which instance finished.
            for (int i = 0; i < 100; i++)
            {
                t += temp;
            }
            st.AppendLine(t);
            string logFile = @"f:\test\log.txt";

            lock (locker)
            {
                // The append reads the whole file and writes it back with the new line, so each
                // append costs the full file size.
                if (!File.Exists(logFile))
                {
                    var data = Encoding.UTF8.GetBytes(st.ToString());
                    FileStream fs = new FileStream(logFile, FileMode.Create);
                    fs.Write(data, 0, data.Length);
                    fs.Close();
                }
                else
                {
                    StreamReader sr_tem = new StreamReader(logFile);
                    string content = sr_tem.ReadToEnd();
                    content += st.ToString();
                    sr_tem.Close();
                    StreamWriter sw_tem = new StreamWriter(logFile);
                    sw_tem.Write(content);
                    sw_tem.Flush();
                    sw_tem.Close();
                }
            }

        }

        /// <summary>
        /// The timer is switched off before the work starts, so a slow batch cannot start again on
        /// the next tick. AutoCADPass switches it back on when it finishes.
        /// </summary>
        private void TimerPro_Tick(object sender, EventArgs e)
        {
            TimerPro.Enabled = false;
            AutoCADPass(1, _cts.Token);
        }

        /// <summary>
        /// Runs on the UI thread from the timer tick; DoEvents lets a pending pause click cancel
        /// the token before the check below.
        /// </summary>
        private void AutoCADPass(object temp, CancellationToken ct)
        {
            Application.DoEvents();
            if (ct.IsCancellationRequested)
            {
                MessageBox.Show("已暂停", "温馨提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
                return;
            }
            string RPath = textBox1.Text;
            string EPath = textBox2.Text;

            InputPath = textBox1.Text;
            OutPutPath = textBox2.Text;

            DirectoryInfo di = new DirectoryInfo(RPath);
            // A folder that holds only .xml files passes this check but has no .cxb to process, so
            // the timer is simply switched back on at the end.
            if (di.GetFiles("*.cxb").Length == 0 && di.GetFiles("*.xml").Length == 0)
            {
                TimerPro.Enabled = true;
                return;
            }

            string exePath = Application.ExecutablePath;
            int index = exePath.LastIndexOf(Path.DirectorySeparatorChar);
            string configPath = exePath.Substring(0, index) + "\\Config\\config.xml";
            XmlDocument xd = new XmlDocument();
            // The config is read again on every pass, so edits to it take effect without
            // restarting the form.
            xd.Load(configPath);
            rootNode = xd.SelectSingleNode("RootNode");
            ColorSetNode = rootNode.SelectNodes("./Color/Value");
            SleepTime = rootNode.SelectSingleNode("./Time").InnerText;

            TextPosition = rootNode.SelectSingleNode("./TextPosition").InnerText;
            TextSize = Convert.ToDouble(rootNode.SelectSingleNode("./TextSize").InnerText);
            FrameWidth = Convert.ToDouble(rootNode.SelectSingleNode("./FrameWidth").InnerText);

            string acadAppCount = rootNode.SelectSingleNode("./AcadAppCount").InnerText;
            FileInfo[] cxmts = di.GetFiles("*.cxb");
            int t = cxmts.Length;
            if (t > 0)
            {
                // At most five files are processed per pass; with 12 .cxb files the passes take 5,
                // 5 and then 2.
                for (int i = t > 5 ? 5 : t,k=0; k < i; k++)
                {
                    FileInfo f = cxmts[k];
                    // Same as f.FullName.
                    string path = f.DirectoryName + "\\" + f.Name;
                    startProCad(path, AcadApp[0], 1);
                }
            }
            TimerPro.Enabled = true;
        }
        public void startProCad(Object obj,AcadApplication AcadApp,int Thread_id)
        {
            string temp = obj.ToString(); 
            ProCxb(temp, AcadApp, Thread_id);
        }

        /// <summary>
        /// Keeps its log lines in st, so the start line (status 0) and the result line are written
        /// to the log together at the end.
        /// </summary>
        private void ProCxb(string CxbFile, AcadApplication AcadApp,int Thread_id)
        {
            string fileName = Path.GetFileNameWithoutExtension(CxbFile);
            StringBuilder st = new StringBuilder();
            DateTime date = DateTime.Now;
            // The fields are not zero-padded, so a time of 9:05:07 is written as 9:5:7.
            string str = fileName + "\t0\t" + date.Year.ToString() + "/" + date.Month.ToString() + "/" + date.Day.ToString() + " " + date.Hour.ToString() + ":" + date.Minute.ToString() + ":" + date.Second.ToString();
            st.AppendLine(str);
            string FullCxbPath = CxbFile;
            string FullXmlPath = Path.ChangeExtension(FullCxbPath, ".xml");
            // Unlike the config, this path is built from the process working directory; it matches
            // the executable folder only if the process was started there.
            string CurrentDirectory = System.Environment.CurrentDirectory + "\\Config\\skipper";
            try
            {

                // The .cxb is turned into an .xml by copy and delete. Any failure here is
                // swallowed. If the .cxb stays, the copy is removed, so the existence check below
                // leaves the job for a later pass.
                try
                {
                    if (File.Exists(FullXmlPath))
                        File.Delete(FullXmlPath);
                    File.Copy(FullCxbPath, FullXmlPath, true);
                    File.Delete(FullCxbPath);
                }
                catch (Exception ex)
                {
                    if (File.Exists(FullCxbPath)) File.Delete(FullXmlPath);
                }
                string cxmtpath = FullXmlPath;
                // When the rename failed, the job returns here without a log line or a count, and
                // the .cxb is picked up again on a later pass.
                if (!File.Exists(cxmtpath))
                    return;
                string mtFileName = Path.GetFileNameWithoutExtension(FullXmlPath);
                string drawOutPath = OutPutPath;
                string newPath = drawOutPath + "\\" + mtFileName;
                // Any earlier output for the same file name is deleted, so each run starts with an
                // empty folder.
                if (Directory.Exists(newPath))
                {
                    Directory.Delete(newPath, true);
                }
                if (!Directory.Exists(newPath))
                    Directory.CreateDirectory(newPath);
                // A copy of the job is kept in its output folder under the .cxb name.
                string sourceFilePath = drawOutPath + "\\" + mtFileName + "\\" + mtFileName + ".cxb";

                TerminalFile = InputPath + "\\" + mtFileName + ".xml";

                if (File.Exists(sourceFilePath))
                    File.Delete(sourceFilePath);
                File.Copy(cxmtpath, sourceFilePath);

                bool isSucceed = true;
                //调用三视图处理方法
                try
                {
                    // CADThreeViews reports the result through isSucceed, and an exception from it
                    // counts as a failure.
                    CADThreeViews(cxmtpath, AcadApp, out isSucceed);     //传入xml路径和对象
                }
                catch (Exception ex)
                {
                    isSucceed = false;
                }
                // The .xml is removed on success only, so the failure branch can move it back
                // to .cxb and copy it to FalseFile.
                string fileFullName = Path.GetFileName(CxbFile);

                if (isSucceed)
                {
                    File.Delete(FullXmlPath);
                    XmlDocument xd = new XmlDocument();
                    xd.Load(CurrentDirectory + "\\XMLFilePath.xml");
                    XmlNode FilePath_CurrentSoft = xd.SelectSingleNode("./File");
                    string pathLog = FilePath_CurrentSoft.SelectSingleNode("./LogFile").InnerText;
                    DateTime date_tem = DateTime.Now;
                    // One log file per day, named as the LogFile text followed by
                    // Year-Month-Day.log with no zero padding.
                    pathLog = pathLog + date_tem.Year.ToString() + "-" + date_tem.Month.ToString() +
                               "-" + date_tem.Day.ToString() + ".log";
                    DateTime d_tem = DateTime.Now;
                    str = fileName + "\t1\t" + d_tem.Year.ToString() + "/" + d_tem.Month.ToString() + "/" + d_tem.Day.ToString() 
                                    + " " + d_tem.Hour.ToString() + ":" + d_tem.Minute.ToString() + ":" + d_tem.Second.ToString();
                    st.AppendLine(str);
                    // Same read-and-rewrite append as in startCAD, without a lock.
                    if (!File.Exists(pathLog))
                    {
                        var data = Encoding.UTF8.GetBytes(st.ToString());
                        FileStream fs = new FileStream(pathLog, FileMode.Create);
                        fs.Write(data, 0, data.Length);
                        fs.Close();
                    }
                    else
                    {
                        StreamReader sr_tem = new StreamReader(pathLog);
                        string content = sr_tem.ReadToEnd();
                        content += st.ToString();
                        sr_tem.Close();
                        StreamWriter sw_tem = new StreamWriter(pathLog);
                        sw_tem.Write(content);
                        sw_tem.Flush();
                        sw_tem.Close();
                    }
                }
                else
                {
                    //如果处理异常则移动图纸到指定文件夹下
                    if (File.Exists(FullXmlPath))
                        File.Move(FullXmlPath, FullCxbPath);
                    string falseSourceFilePath = CxbFile;
                    XmlDocument xd = new XmlDocument();
                    xd.Load(CurrentDirectory + "\\XMLFilePath.xml");
                    XmlNode FilePath_CurrentSoft = xd.SelectSingleNode("./File");
                    string pathLog = FilePath_CurrentSoft.SelectSingleNode("./LogFile").InnerText;
                    XmlNode falseFilePath = FilePath_CurrentSoft.SelectSingleNode("./FalseFile");
                    if (falseFilePath != null)
                    {
                        string falseDes = falseFilePath.InnerText; 
                        try
                        {
                            // The file name is appended directly to the FalseFile text, so that
                            // text must end with a path separator. The copy does not overwrite,
                            // and an existing copy or any other copy failure is ignored.
                            File.Copy(falseSourceFilePath, falseDes + fileFullName);
                        }
                        catch
                        {
                        }
                    }
                    try
                    {
                        // Removing the .cxb keeps a failed job from being picked up again on the
                        // next pass; its only copy is then the one in FalseFile, if one was made.
                        File.Delete(FullCxbPath);
                    }
                    catch
                    {
                    }
                    DateTime date_tem = DateTime.Now;
                    pathLog = pathLog + date_tem.Year.ToString() + "-" + date_tem.Month.ToString() +
                               "-" + date_tem.Day.ToString() + ".log";
                    DateTime d_tem = DateTime.Now;
                    // Status 2 marks a failure in the log.
                    str = fileName + "\t2\t" + d_tem.Year.ToString() + "/" + d_tem.Month.ToString() + "/" + d_tem.Day.ToString() 
                                    + " " + d_tem.Hour.ToString() + ":" + d_tem.Minute.ToString() + ":" + d_tem.Second.ToString();
                    st.AppendLine(str);
                    if (!File.Exists(pathLog))
                    {
                        var data = Encoding.UTF8.GetBytes(st.ToString());
                        FileStream fs = new FileStream(pathLog, FileMode.Create);
                        fs.Write(data, 0, data.Length);
                        fs.Close();
                    }
                    else
                    {
                        StreamReader sr_tem = new StreamReader(pathLog);
                        string content = sr_tem.ReadToEnd();
                        content += st.ToString();
                        sr_tem.Close();
                        StreamWriter sw_tem = new StreamWriter(pathLog);
                        sw_tem.Write(content);
                        sw_tem.Flush();
                        sw_tem.Close();
                    }
                }

                // Invoke runs the counter update on the thread that owns the form, so the update
                // also works if ProCxb runs on a worker thread.
                this.Invoke(new Action(() => textBox3.Text = (count += 1).ToString()));


            }
            catch (Exception ex)
            {
                // Any exception from the steps above ends here and is handled like a failed job:
                // the file is moved back, copied to FalseFile, deleted and logged with status 2,
                // but count is not increased.
                string fileFullName = Path.GetFileName(CxbFile);
                if (File.Exists(FullXmlPath))
                    File.Move(FullXmlPath, FullCxbPath);
                string falseSourceFilePath = CxbFile;
                XmlDocument xd = new XmlDocument();
                // This load is not guarded, so an exception here leaves AutoCADPass before it
                // switches the timer back on.
                xd.Load(CurrentDirectory + "\\XMLFilePath.xml");
                XmlNode FilePath_CurrentSoft = xd.SelectSingleNode("./File");
                string pathLog = FilePath_CurrentSoft.SelectSingleNode("./LogFile").InnerText;
                XmlNode falseFilePath = FilePath_CurrentSoft.SelectSingleNode("./FalseFile");
                if (falseFilePath != null)
                {
                    string falseDes = falseFilePath.InnerText;
                    try
                    {
                        File.Copy(falseSourceFilePath, falseDes + fileFullName);
                    }
                    catch
                    {
                    }
                }
                try
                {
                    File.Delete(FullCxbPath);
                }
                catch
                {
                }
                DateTime date_tem = DateTime.Now;
                pathLog = pathLog + date_tem.Year.ToString() + "-" + date_tem.Month.ToString() +
                           "-" + date_tem.Day.ToString() + ".log";
                DateTime d_tem = DateTime.Now;
                str = fileName + "\t2\t" + d_tem.Year.ToString() + "/" + d_tem.Month.ToString() + "/" + d_tem.Day.ToString()
                                    + " " + d_tem.Hour.ToString() + ":" + d_tem.Minute.ToString() + ":" + d_tem.Second.ToString();
                st.AppendLine(str);
                if (!File.Exists(pathLog))
                {
                    var data = Encoding.UTF8.GetBytes(st.ToString());
                    FileStream fs = new FileStream(pathLog, FileMode.Create);
                    fs.Write(data, 0, data.Length);
                    fs.Close();
                }
                else
                {
                    StreamReader sr_tem = new StreamReader(pathLog);
                    string content = sr_tem.ReadToEnd();
                    content += st.ToString();
                    sr_tem.Close();
                    StreamWriter sw_tem = new StreamWriter(pathLog);
                    sw_tem.Write(content);
                    sw_tem.Flush();
                    sw_tem.Close();
                }
            }

        }

    }
}
