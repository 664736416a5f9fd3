/*
 * Base class that gives each test a private temp work folder, runs the main window on an STA
 * thread and restores shared state afterwards. Assembly-wide parallelization is off because every
 * test edits the same config.xml beside the exe, switches the process current directory and sets
 * static CadInfo fields. SetConfig must run before Show or DrawHoleSiteNew, which read that file.
 * Pass fills the folder boxes, clicks start and runs one tick.
 */
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CadDraw.Tests
{
    /// <summary>
    /// Runs the main window as Main does, on its own STA thread, in a work folder of the test's own:
    /// in, out, log and false folders and Config\skipper\XMLFilePath.xml there, and the program's
    /// Config\config.xml beside the test exe, restored after each test.
    /// </summary>
    public abstract class Window : IDisposable
    {
        /// <summary>
        /// xunit builds a new instance per test, so each test gets its own Guid-named folder.
        /// </summary>
        protected readonly string Work = Path.Combine(Path.GetTempPath(), "caddraw-" + Guid.NewGuid().ToString("N"));
        protected static readonly string ConfigPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Config", "config.xml");
        protected static readonly string DataDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data");
        /// <summary>
        /// Snapshot taken at construction, before any SetConfig, and written back in Dispose.
        /// </summary>
        private readonly string config = File.ReadAllText(ConfigPath);
        private readonly string directory = Environment.CurrentDirectory;

        protected Window()
        {
            foreach (string d in new[] { "in", "out", "log", "false", "lib", Path.Combine("Config", "skipper") })
                Directory.CreateDirectory(Path.Combine(Work, d));
            // Points the log and false paths, each with a trailing slash, into the work folder.
            File.WriteAllText(Path.Combine(Work, "Config", "skipper", "XMLFilePath.xml"),
                "<File><LogFile>" + Path.Combine(Work, "log") + "/</LogFile><FalseFile>" + Path.Combine(Work, "false") + "/</FalseFile></File>");
            // Makes the relative Config\skipper path resolve inside the work folder.
            Environment.CurrentDirectory = Work;
        }

        public void Dispose()
        {
            Environment.CurrentDirectory = directory;
            File.WriteAllText(ConfigPath, config);
            Directory.Delete(Work, true);
        }

        protected string In(string name) { return Path.Combine(Work, "in", name); }
        protected string Out(string path) { return Path.Combine(Work, "out", path); }

        protected static void SetConfig(string node, string value)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(ConfigPath);
            XmlNode root = doc.SelectSingleNode("RootNode");
            // A missing key is appended. InnerXml lets a value carry elements, as the
            // DoorTextFields and QRCode settings do.
            XmlNode n = root.SelectSingleNode(node) ?? root.AppendChild(doc.CreateElement(node));
            n.InnerXml = value;
            doc.Save(ConfigPath);
        }

        /// <summary>Shows a CadInfo, lets the action work on it, then closes it.</summary>
        protected static void Show(Action<CadInfo> action)
        {
            Exception error = null;
            // The window runs on its own STA thread. An exception there is caught and rethrown
            // after Join so it fails the test instead of ending the process.
            Thread t = new Thread(() =>
            {
                try
                {
                    using (CadInfo form = new CadInfo())
                    {
                        form.Show();
                        // Pumps pending messages once before the action sees the form.
                        Application.DoEvents();
                        action(form);
                        form.Close();
                    }
                }
                catch (Exception e) { error = e; }
            });
            t.SetApartmentState(ApartmentState.STA);
            t.Start();
            t.Join();
            if (error != null) throw new Exception("window", error);
        }

        protected static T Field<T>(CadInfo form, string name)
        {
            // Reads a private instance field by name, so a renamed field breaks the test here with
            // a null GetField result.
            return (T)typeof(CadInfo).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        /// <summary>Sets the folders as a user types them, clicks 开始批量生成 and runs one timer pass.</summary>
        protected void Pass(CadInfo form)
        {
            Field<TextBox>(form, "textBox1").Text = Path.Combine(Work, "in");
            Field<TextBox>(form, "textBox2").Text = Path.Combine(Work, "out");
            Field<TextBox>(form, "textBoxLib").Text = Path.Combine(Work, "lib");
            Field<Button>(form, "button3").PerformClick();
            // Calls the private tick handler once, with a null sender, instead of waiting for the
            // timer.
            typeof(CadInfo).GetMethod("TimerPro_Tick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, EventArgs.Empty });
        }
    }
}
