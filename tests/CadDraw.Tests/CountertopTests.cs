/*
 * Drives MesaDrawCad the way an outside caller does and checks the paper-space template texts from
 * getCadConfig. The constructor writes cadxml/outacad.xml, whose values the templates fill in,
 * copies the countertop input to m.xml and makes its output folder. The tests then check the drawn
 * countertop, the timestamped save, and templates read from the input itself once Terminal is
 * True.
 */
using System.IO;
using System.Linq;
using System.Xml;
using AutoCAD;
using Xunit;

namespace CadDraw.Tests
{
    /// <summary>MesaDrawCad, called as another program calls it, and getCadConfig's templates.</summary>
    public class CountertopTests : Window
    {
        public CountertopTests()
        {
            Directory.CreateDirectory(Path.Combine(Work, "cadxml"));
            // The first test's template texts C-77, 2400, 600, 李, 王 and 139 are all taken from
            // this file.
            File.WriteAllText(Path.Combine(Work, "cadxml", "outacad.xml"),
                "<Order Code='C-77' Customer='王'><Designer Name='李' Phone='139'/><Size W='2400' H='600'/></Order>");
            File.Copy(Path.Combine(DataDir, "mesa.cxb"), In("m.xml"));
            Directory.CreateDirectory(Out("m"));
        }

        [Fact]
        public void CountertopDrawingHoldsTheOutlineTheHolesAndTheTemplateTexts()
        {
            SetConfig("BackplaneRemark", "true");
            CadInfo.MesaDrawCad(In("m.xml"), new AcadApplication(), Out("m/m-1.dwg"), false, false, ConfigPath);

            Assert.True(File.Exists(Out("m/m-1.pdf")));
            string drawing = File.ReadAllText(Out("m/m-1.dwg"));
            // The outline, dimension and holes sit at z 850, with the 2400 by 600 size drawn along
            // +x and -y from the origin and the dimension 20 above the top edge. A W*H template
            // gives two texts on one row: 2400 at x 10 and 600 at x 40.
            foreach (string line in new[]
            {
                "AcadLWPolyline layer=0 points=(0,0,850) (2400,0,850) (2400,-600,850) (0,-600,850) closed",
                "AcadDimAligned layer=0 from=(0,20,850) to=(2400,20,850) length=2400",
                "AcadCircle layer=0 center=(600,-300,850) radius=200",
                "AcadCircle layer=0 center=(300,-300,850) radius=50",       // the hole of a countertop without a finished outline
                "AcadLWPolyline layer=0 points=(1400,-150,850) (1800,-150,850) (1800,-450,850) (1400,-450,850) closed",
                "AcadText layer=0 color=0,0,255 text=\"10\" height=100",
                // The four template shapes: a leaf, a W*H leaf, a parent without Attr, a parent with Attr.
                "*Paper_Space AcadMText layer=0 text=\"C-77\" height=3 at=(10,280,0)",
                "*Paper_Space AcadMText layer=0 text=\"2400\" height=3 at=(10,270,0)",
                "*Paper_Space AcadMText layer=0 text=\"600\" height=3 at=(40,270,0)",
                "*Paper_Space AcadMText layer=0 text=\"李\" height=3 at=(10,260,0)",
                "*Paper_Space AcadMText layer=0 text=\"王\" height=3 at=(10,250,0)",
                "*Paper_Space AcadMText layer=0 text=\"139\" height=3 at=(40,250,0)",
                "*Paper_Space AcadMText layer=0 text=\"m\" height=3 at=(56,-8,0)",
            })
                Assert.Contains(line, drawing);
            // The template block's file is not on this machine, so it is left out.
            Assert.DoesNotContain("CBA-01.dwg", drawing);
        }

        [Fact]
        public void OutacadSavesTheDrawingInATimestampFolderOfTheSavePath()
        {
            // With the fifth argument true, the third names a folder: the drawing is saved as
            // m.dwg, after the input, in a subfolder named by 14 digits, and it still carries the
            // template texts.
            CadInfo.MesaDrawCad(In("m.xml"), new AcadApplication(), Path.Combine(Work, "out"), false, true, ConfigPath);
            string saved = Directory.GetFiles(Out(""), "m.dwg", SearchOption.AllDirectories).Single();
            Assert.Matches(@"out/\d{14}/m\.dwg$", saved);
            Assert.Contains("text=\"C-77\"", File.ReadAllText(saved));
        }

        [Fact]
        public void TemplatesReadTheJobFileWhenTerminalAndSkipHiddenTexts()
        {
            XmlDocument config = new XmlDocument();
            config.LoadXml("<RootNode><Terminal>True</Terminal><CustomTemlates>"
                + "<Code Exp='/SceneBOM' Attr='OrderCode' x='10' y='280' hidden='1' fontsize='3' />"
                + "<Maker Exp='/SceneBOM' Attr='ManuFactName' x='10' y='270' hidden='0' fontsize='3' />"
                + "</CustomTemlates></RootNode>");
            // getCadConfig reads both statics, so they are set before it runs. With Terminal True
            // the values come from TerminalFile, the copied input, so OrderCode gives T0005 rather
            // than outacad.xml's C-77.
            CadInfo.rootNode = config.SelectSingleNode("RootNode");
            CadInfo.TerminalFile = In("m.xml");
            AcadDocument doc = new AcadApplication().Documents.Add("mesatemple3d.dwt");
            CadInfo.getCadConfig(doc.PaperSpace);
            doc.SaveAs(Out("t.dwg"));
            // The whole listing is compared, so only the entry with hidden='1' is drawn; the one
            // with hidden='0' gives no text.
            Assert.Equal(new[] { "*Paper_Space AcadMText layer=0 text=\"T0005\" height=3 at=(10,280,0)" }, File.ReadAllLines(Out("t.dwg")));
        }
    }
}
