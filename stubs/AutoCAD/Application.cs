// Stand-in for AutoCAD's COM interop: application, documents, layers, blocks, layout and plot.
// It keeps each drawing in memory and writes it out as a plain-text listing (SaveAs, PlotToFile).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace AutoCAD
{
    public class AcadApplication
    {
        public AcadApplication() { Documents = new AcadDocuments(this); }
        public AcadApplication Application { get { return this; } }
        public AcadDocuments Documents { get; private set; }
        public bool Visible { get; set; }
        public AcWindowState WindowState { get; set; }
        /// <summary>
        /// Returns a colour object for any ProgID, whereas AutoCAD creates whatever object the
        /// ProgID names.
        /// </summary>
        public dynamic GetInterfaceObject(string progId) { return new AcadAcCmColor(); }
        /// <summary>
        /// Does nothing here; AutoCAD zooms the view to the drawing's extents.
        /// </summary>
        public void ZoomExtents() { }
    }

    public class AcadDocuments
    {
        private readonly AcadApplication app;
        internal readonly List<AcadDocument> List = new List<AcadDocument>();
        internal AcadDocuments(AcadApplication app) { this.app = app; }
        /// <summary>A new empty drawing; the template is not read.</summary>
        public AcadDocument Add(string template = null)
        {
            AcadDocument doc = new AcadDocument(app);
            List.Add(doc);
            return doc;
        }
        public void Close() { List.Clear(); }
    }

    public class AcadDocument
    {
        private int handle;
        internal AcadDocument(AcadApplication app)
        {
            Application = app;
            Layers = new AcadLayers();
            ActiveLayer = Layers.Add("0");
            ModelSpace = new AcadModelSpace(this);
            PaperSpace = new AcadPaperSpace(this);
            Blocks = new AcadBlocks(new AcadBlock[] { ModelSpace, PaperSpace });
            ActiveLayout = new AcadLayout();
            Plot = new AcadPlot(this);
            ActiveViewport = new AcadViewport();
            Viewports = new AcadViewports();
        }
        public AcadApplication Application { get; private set; }
        public AcadLayers Layers { get; private set; }
        public AcadLayer ActiveLayer { get; set; }
        public AcadModelSpace ModelSpace { get; private set; }
        public AcadPaperSpace PaperSpace { get; private set; }
        public AcadBlocks Blocks { get; private set; }
        public AcadLayout ActiveLayout { get; private set; }
        public AcadPlot Plot { get; private set; }
        public AcadViewport ActiveViewport { get; set; }
        public AcadViewports Viewports { get; private set; }
        public AcadPViewport ActivePViewport { get; set; }
        public AcActiveSpace ActiveSpace { get; set; }
        public bool MSpace { get; set; }
        /// <summary>
        /// Regen, SendCommand and SetVariable do nothing here; in AutoCAD they regenerate the
        /// drawing, run the command string and set the system variable.
        /// </summary>
        public void Regen(AcRegenType type) { }
        public void SendCommand(string command) { }
        public void SetVariable(string name, object value) { }
        /// <summary>
        /// Ignores saveChanges and fileName and never writes a file, while AutoCAD saves before
        /// closing when saveChanges is true.
        /// </summary>
        public void Close(object saveChanges = null, object fileName = null) { Application.Documents.List.Remove(this); }

        /// <summary>Writes the drawing as plain text: one line per entity of model space, then of paper space.</summary>
        public void SaveAs(string fileName, object saveAsType = null, object security = null)
        {
            StringBuilder sb = new StringBuilder();
            foreach (AcadBlock block in Blocks)
                foreach (AcadEntity e in block.Entities)
                    sb.Append(block.Name).Append(' ').AppendLine(e.Describe());
            File.WriteAllText(fileName, sb.ToString());
        }

        /// <summary>A unique handle, never one of those that the template's viewports carry.</summary>
        internal string NextHandle()
        {
            string h;
            do { h = (++handle).ToString("X"); } while (h == "18A" || h == "18E" || h == "192" || h == "196");
            return h;
        }
    }

    public class AcadLayers : IEnumerable
    {
        private readonly List<AcadLayer> list = new List<AcadLayer>();
        public AcadLayer Add(string name)
        {
            AcadLayer layer = list.Find(l => l.Name == name);
            if (layer == null) list.Add(layer = new AcadLayer(name));
            return layer;
        }
        public IEnumerator GetEnumerator() { return list.ToArray().GetEnumerator(); }
    }

    public class AcadLayer
    {
        internal AcadLayer(string name) { Name = name; }
        public string Name { get; private set; }
        public bool Freeze { get; set; }
        public AcadAcCmColor TrueColor { get; set; }
    }

    public class AcadBlocks : IEnumerable
    {
        private readonly AcadBlock[] blocks;
        internal AcadBlocks(AcadBlock[] blocks) { this.blocks = blocks; }
        public IEnumerator GetEnumerator() { return blocks.GetEnumerator(); }
    }

    public class AcadAcCmColor
    {
        private int red, green, blue;
        public void SetRGB(int red, int green, int blue) { this.red = red; this.green = green; this.blue = blue; }
        public override string ToString() { return red + "," + green + "," + blue; }
    }

    public class AcadLayout
    {
        public AcPlotPaperUnits PaperUnits { get; set; }
        public bool UseStandardScale { get; set; }
        public AcPlotScale StandardScale { get; set; }
        public bool PlotWithPlotStyles { get; set; }
        public bool CenterPlot { get; set; }
        public AcPlotType PlotType { get; set; }
        public AcPlotRotation PlotRotation { get; set; }
        public void RefreshPlotDeviceInfo() { }
    }

    public class AcadPlot
    {
        private readonly AcadDocument doc;
        internal AcadPlot(AcadDocument doc) { this.doc = doc; }
        public int NumberOfCopies { get; set; }
        public bool QuietErrorMode { get; set; }
        /// <summary>The plot is the same plain-text listing as the saved drawing.</summary>
        public bool PlotToFile(string fileName, string device = null)
        {
            // The device is ignored here; AutoCAD plots through the named device configuration.
            doc.SaveAs(fileName);
            return true;
        }
    }

    public class AcadViewport
    {
        public object Direction { get; set; }
    }

    public class AcadViewports { }
}
