/*
 * Configures log4net from the application configuration without watching it for changes, then
 * turns on visual styles and runs the CadInfo form on an STA thread until the form closes.
 */
using System;
using System.Windows.Forms;

[assembly: log4net.Config.XmlConfigurator(Watch = false)]

namespace CadDraw
{
    static class Program
    {
        /// <summary>
        /// STA: CoRegisterMessageFilter and FolderBrowserDialog need it.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new CadInfo());
        }
    }
}
