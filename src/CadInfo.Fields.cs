/*
 * Keeps the form's shared state: static output, terminal and library paths and colour-set XML
 * nodes, an instance library path, two AutoCAD application fields, a lock object and a holder for
 * three sizes.
 */
using System.Xml;
using AutoCAD;

namespace CadDraw
{
    public partial class CadInfo
    {
        public static string OutPutPath;
        public static string TerminalFile;
        public static XmlNodeList ColorSetNode;
        public static string CxmtLibPath;
        public string CynenorLibPath;
        private AcadApplication gbl_app1;
        private AcadApplication gbl_app2;
        private readonly object locker = new object();

        public class RepeatSize
        {
            public double Aheight { get; set; }
            public double Awidth { get; set; }
            public double Alength { get; set; }
        }
    }
}
