/*
 * Runs the batch pass on a multi-group order and checks each group's drawing. It then draws single
 * parts into a fresh document to pin their rules: panel rotation, a loftframe profile along a
 * reversed path, louvre slat spacing and tatami hinge dimensions. The single-part tests hang each
 * part under the bare parent chain from Group() and read the result back as a text listing through
 * Listing.
 */
using System.IO;
using System.Linq;
using System.Xml;
using AutoCAD;
using CadDraw.Method;
using Xunit;

namespace CadDraw.Tests
{
    /// <summary>ServerCADdraw's per-group drawings and the part rules that place each part.</summary>
    public class PartsDrawingTests : Window
    {
        [Fact]
        public void GroupDrawingHoldsEachPartWhereItsTransformPutsItWithTheLabelsTheSwitchesTurnOn()
        {
            // Every label switch is turned on, so each kind of label appears in the first group's
            // drawing.
            foreach (string s in new[] { "DoorRemark", "BackplaneRemark", "ThicknessRemark", "LivingLayerLabeling", "AssemblyRemark", "Guide", "DoorShow" })
                SetConfig(s, "true");
            SetConfig("Terminal", "True");
            SetConfig("IfNeed", "999");
            // The two library models only need to exist at these paths: an empty file is enough
            // for each to be inserted as a block named after it, as the deco.dwg and ls01.dwg
            // lines show.
            foreach (string model in new[] { "装饰/deco.dwg", "拉手/ls01.dwg" })
            {
                string file = Path.Combine(Work, "lib", "定制产品", model);
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                File.WriteAllText(file, "");
            }
            File.Copy(Path.Combine(DataDir, "parts.cxb"), In("p.cxb"));
            Show(Pass);

            string cabinet = File.ReadAllText(Out("p/p-1.dwg"));
            Assert.True(File.Exists(Out("p/p-1.pdf")));
            foreach (string line in new[]
            {
                "Acad3DSolid layer=0 box=(0,-400,0)-(18,0,1000)",          // panel
                "Acad3DSolid layer=0 box=(300,-30,0)-(330,0,1000)",        // vbar
                "Acad3DSolid layer=0 box=(18,-125,900)-(782,-100,925)",    // hbar
                "Acad3DSolid layer=0 box=(18,-20,200)-(38,0,240)",         // dbar
                "Acad3DSolid layer=0 box=(0,-40,1000)-(800,0,1040)",       // loft
                "Acad3DSolid layer=0 box=(0,-80,0)-(821.21,0,21.21)",      // loftframe
                "deco.dwg box=(200,-150,550)-(400,-50,650)",               // model from the library
                "Acad3DSolid layer=0 box=(0,2,0)-(800,20,1000)",           // door
                "ls01.dwg box=(690,40,420)-(710,60,580)",                  // handle
                "AcadText layer=0 color=0,0,255 text=\"胡桃\" height=40",   // DoorRemark
                "AcadText layer=0 color=0,0,255 text=\"拉手LS-01\" height=40",
                "AcadCircle layer=0 color=0,0,255 center=(18,-391,0) radius=160", // BackplaneRemark, on the panel
                "AcadCircle layer=标注 center=(400,0,509) radius=30",       // LivingLayerLabeling
                "AcadText layer=标注 text=\"25\" height=50",                // ThicknessRemark
                "AcadDimAligned layer=标注 from=(18,0,-100) to=(782,0,-100) length=764",
                "*Paper_Space AcadMText layer=0 text=\"胡桃\" height=3 at=(10,10,0)",
            })
                Assert.Contains(line, cabinet);

            // Some parts, such as this rack, get a drawing of their own named after the order code
            // and the part, T0003-酒格架1, besides the numbered group drawings.
            string rack = File.ReadAllText(Out("p/T0003-酒格架1.dwg"));
            Assert.Contains("text=\"564*30*5=1 块\"", rack);
            // A rack panel is drawn with a dimension on each edge.
            Assert.Contains("AcadDimAligned layer=0 color=255,0,0 from=(0,-200,-300) to=(0,-200,-600) length=300", rack);
            Assert.Contains("box=(18,-30,450)-(582,0,455)", File.ReadAllText(Out("p/p-2.dwg")));
            // The tatami divider lies in the far half of its group, so its thickness label is set
            // on the far side.
            Assert.Contains("AcadText layer=标注 text=\"25\" height=50 at=(642.5,-587.5,318)", File.ReadAllText(Out("p/p-3.dwg")));
        }

        [Theory]
        [InlineData("90", "(-300,-18,0)-(100,0,1000)")]
        [InlineData("180", "(100,-400,0)-(118,0,1000)")]
        [InlineData("45", "(-182.84,-295.57,0)-(112.73,0,1000)")]
        public void PanelRotationRules(string az, string box)
        {
            // Trace: for 90 and 45 the expected box is the footprint x 0..18, y -400..0 turned
            // clockwise about its origin and moved by x 100. At 45, (0,-400) goes to
            // (-282.84,-282.84) and (18,-400) to (-270.11,-295.57), so x runs -182.84..112.73. At
            // 180 the box is the unturned footprint moved by 100.
            AcadDocument doc = new AcadApplication().Documents.Add("temple3d.dwt");
            Model.Object data = new Model.Object
            {
                Name = "侧板",
                Transform = new Model.Transform { x = "100", y = "0", z = "0", ax = "0", ay = "0", az = az, width = "18", length = "400", height = "1000" },
            };
            cxPartPanel part = new cxPartPanel(data) { AcadDoc = doc, Parent = Group() };
            part.Draw();
            Assert.Equal("*Model_Space Acad3DSolid layer=0 box=" + box, Listing(doc));
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void LoftframeProfileTurnsAtTheStartOfItsDrawnPath(bool drill)
        {
            AcadDocument doc = new AcadApplication().Documents.Add("temple3d.dwt");
            Model.Object data = new Model.Object
            {
                Name = "脚线",
                Transform = new Model.Transform { x = "0", y = "0", z = "0", ax = "0", ay = "0", az = "0", width = "800", length = "20", height = "80",
                    SectWidth = 20, Side = 1, Shape = "0,0,0;20,0,0;20,80,0;0,80,0", pathdata = "800,0,0;0,0,0" },
            };
            // Draw and DrawDrill are expected to give the same single solid, so the drill pass
            // draws the body too.
            cxPartLoftframe part = new cxPartLoftframe(data, new Model.ComposeGroup()) { AcadDoc = doc, Parent = Group(), ColorSetNode = new XmlDocument().ChildNodes };
            if (drill) part.DrawDrill(); else part.Draw();
            // The path runs from x 800 back to 0, so the profile is turned at its far end.
            Assert.Equal("*Model_Space Acad3DSolid layer=0 box=(0,-80,-21.21)-(821.21,0,0)", Listing(doc));
        }

        [Fact]
        public void LouvreSlatsNearTheZeroDirectionStepAlongX()
        {
            AcadDocument doc = new AcadApplication().Documents.Add("temple3d.dwt");
            Model.Object data = new Model.Object
            {
                Name = "百叶", CrmName = "百叶板",
                Transform = new Model.Transform { x = "0", y = "0", z = "0", ax = "0", ay = "0", az = "0", width = "90", length = "18", height = "500", Shape = "0,0,0;45,0,0;45,18,0;0,18,0" },
            };
            // CgAz 350 lies ten degrees short of 0, yet the slats step along x. The 90 width holds
            // two 45-wide slats from the shape, at x 0..45 and 45..90, each 18 deep and 500 high.
            cxPartVbar part = new cxPartVbar(data, Group(), "柜体") { AcadDoc = doc, CgAz = 350, ColorSetNode = new XmlDocument().ChildNodes };
            part.Draw();
            Assert.Equal(new[] { "box=(0,-18,0)-(45,0,500)", "box=(45,-18,0)-(90,0,500)" }, Listing(doc).Split('\n').Select(l => l.Substring(l.IndexOf("box="))));
        }

        [Fact]
        public void TatamiHingeDimensionsTurnAboutOnePivot()
        {
            AcadDocument doc = new AcadApplication().Documents.Add("temple3d.dwt");
            Model.Object data = new Model.Object
            {
                Name = "翻门板",
                Transform = new Model.Transform { x = "0", y = "0", z = "0", ax = "0", ay = "0", az = "0", width = "1000", length = "500", height = "18" },
            };
            cxPartPanel part = new cxPartPanel(data) { AcadDoc = doc, Parent = Group(), ColorSetNode = new XmlDocument().ChildNodes, ob = data };
            foreach (string x in new[] { "100", "400" })
                part.DrillData.Add(new Model.SpecialDrill { Name = "门铰孔", Diam = "35", Depth = "12",
                    Transform = new Model.Transform { x = x, y = "50", z = "0", x0 = x, y0 = "50", z0 = "18" } });
            // Both sg and cg are filled in before DoorDrawDrill runs; the group's y of 300 matches
            // the end of the expected closing dimension.
            part.sg = new Model.SingleGroup { GoodsType = "榻榻米翻门", OpenDir = "左开", Transform = new Model.Transform { x = "0", y = "300", z = "0" } };
            part.cg = new Model.ComposeGroup { Transform = new Model.Transform { x = "0", y = "0", z = "0" } };
            part.DoorDrawDrill(90);
            // The closing dimension after the second hinge turns about the same pivot as the first.
            Assert.Contains("AcadDimAligned layer=0 from=(50,0,20) to=(300,0,20) length=250", Listing(doc));
        }

        private static Model.cxGroup Group()
        {
            // A group under a cabinet whose Transform is empty: enough of a parent chain for a
            // part to be drawn at its own transform.
            return new Model.cxGroup(new Model.SingleGroup()) { Parent = new Model.cxCompose(new Model.ComposeGroup { Transform = new Model.Transform() }) };
        }

        private string Listing(AcadDocument doc)
        {
            // Every call saves over the same part.dwg and returns its trimmed text, so each result
            // must be read before the next call.
            string file = Path.Combine(Work, "part.dwg");
            doc.SaveAs(file);
            return File.ReadAllText(file).Trim();
        }
    }
}
