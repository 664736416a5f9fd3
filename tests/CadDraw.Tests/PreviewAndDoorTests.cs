/*
 * Tests that drive CadInfo and BuiltMethod and check what they write. The preview test copies a
 * parts order into the in folder and runs one timer pass through the Window base. The door tests
 * set config keys, then call CadInfo.DrawHoleSiteNew directly on a door order. All of them read
 * the resulting drawings as text, matching entity kind, layer and coordinates. The remaining tests
 * call BuiltMethod helpers directly.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using AutoCAD;
using CadDraw.Method;
using Xunit;

namespace CadDraw.Tests
{
    /// <summary>DrawHoleSiteNew: the whole-order preview with its drilling, and the door drawings.</summary>
    public class PreviewAndDoorTests : Window
    {
        [Fact]
        public void PreviewHoldsEachHoleAndSlotAtItsPlaceAndDepth()
        {
            // The input name sets the output folder and drawing name, so p.cxb is read back from
            // out/p/p.dwg.
            File.Copy(Path.Combine(DataDir, "parts.cxb"), In("p.cxb"));
            Show(Pass);
            // The panel box spans x 1000 to 1018 and y -500 down to -900, so y offsets are
            // measured negatively from -500. The 5 mm hole at y 50 becomes y -552.5 to -547.5, and
            // its 10 mm depth gives x 1008 to 1018. The 6 mm slot at y 20 spans y -523 to -517 and
            // is 8 deep from x 1010. A first 6 mm cut is centred at z 100, ahead of the cut from z
            // 100 to 400.
            string preview = File.ReadAllText(Out("p/p.dwg"));
            // The left side panel of the cabinet at (1000, 500): a 5 mm hole 10 deep in its right
            // face at y 50, z 300, and a 6 mm slot 8 deep from z 100 to 400 at y 20.
            Assert.Contains("box=(1000,-900,0)-(1018,-500,1000) cut=(1008,-552.5,297.5)-(1018,-547.5,302.5)"
                + " cut=(1010,-523,97)-(1018,-517,103) cut=(1010,-523,100)-(1018,-517,400)", preview);
            // The right side panel is still drawn in place with a slot whose face does not fit it.
            Assert.Contains("box=(1782,-900,0)-(1800,-500,1000)", preview);
        }

        /// <summary>
        /// Shared by the door tests, which set their config keys before calling this. The order
        /// goes in as d.xml, so its drawings come out as out/d/d-N-门.dwg.
        /// </summary>
        private void DrawDoors()
        {
            File.Copy(Path.Combine(DataDir, "doors.cxb"), In("d.xml"));
            Directory.CreateDirectory(Out("d"));
            // OutPutPath is static and this path does not go through Pass, so the output root is
            // set here by hand.
            CadInfo.OutPutPath = Path.Combine(Work, "out");
            CadInfo.DrawHoleSiteNew(In("d.xml"), new AcadApplication(), null, false, true, ConfigPath);
        }

        [Fact]
        public void DoorDrawingsHoldTheDoorsTheirLabelsMemosTextFieldsAndQRCode()
        {
            SetConfig("AssemblyRemark", "true");
            // The Exp has the GetViewContent form of path;attribute, and values are joined with
            // the Split character. That join gives the expected paper-space text "白橡,灰,米白" at the
            // configured X 10, Y 100.
            SetConfig("DoorTextFields", "<TextField><X>10</X><Y>100</Y><Split>,</Split><Exp>//SingleGroup[contains(@GoodsType,'门')];ColorName</Exp>"
                + "<Name>颜色</Name><Visable>0</Visable><Default>无</Default><Type>0</Type></TextField>");
            SetConfig("QRCode", "<X>200</X><Y>20</Y>");
            Directory.CreateDirectory(Out("d/qrcode"));
            File.WriteAllText(Out("d/qrcode/oT0004.jpg"), "");
            DrawDoors();

            // The three drawings are numbered by door group in the order: a sliding door, a hinged
            // door and a lift-up tatami door.
            string sliding = File.ReadAllText(Out("d/d-1-门.dwg"));
            Assert.Contains("Acad3DSolid layer=0 box=(0,20,0)-(600,40,2000)", sliding);
            Assert.Contains("text=\"白橡,竖纹\"", sliding);
            Assert.Contains("AcadMText layer=0 text=\"先装轨道\"", sliding);
            Assert.Contains("*Paper_Space AcadMText layer=0 text=\"白橡,灰,米白\" height=3 at=(10,100,0)", sliding);
            Assert.Contains("*Paper_Space AcadRasterImage", sliding);
            string hinged = File.ReadAllText(Out("d/d-2-门.dwg"));
            Assert.Contains("Acad3DSolid layer=0 box=(0,2,0)-(500,20,800)", hinged);
            Assert.Contains("text=\"拉手H-96\"", hinged);
            Assert.Contains("text=\"左门板\"", hinged);  // a door group without a transform
            string tatami = File.ReadAllText(Out("d/d-3-门.dwg"));
            Assert.Contains("Acad3DSolid layer=0 box=(0,-3000,382)-(1000,-2000,400)", tatami);
            // The width dimension of a lift-up tatami door, and a label not shifted by the door group before it.
            Assert.Contains("AcadDimAligned layer=0 from=(0,0,280) to=(1000,0,280) length=1000", tatami);
            Assert.Contains("text=\"米白,横纹\" height=30 at=(-400,2000,352)", tatami);
            // Only the third door group is checked for a PDF beside its drawing.
            Assert.True(File.Exists(Out("d/d-3-门.pdf")));
        }

        /// <summary>
        /// With IsDoorPdf 1 no door drawing is written at all. With IsOpenDoorPdf 1 the third
        /// drawing, the one given a PDF above, is left out.
        /// </summary>
        [Theory]
        [InlineData("0", "0", "d-1-门.dwg d-2-门.dwg d-3-门.dwg")]
        [InlineData("0", "1", "d-1-门.dwg d-2-门.dwg")]
        [InlineData("1", "0", "")]
        public void IsDoorPdfAndIsOpenDoorPdfChooseTheDoorDrawings(string isDoorPdf, string isOpenDoorPdf, string drawings)
        {
            SetConfig("IsDoorPdf", isDoorPdf);
            SetConfig("IsOpenDoorPdf", isOpenDoorPdf);
            DrawDoors();
            // Names are sorted and space-joined, so an empty folder compares equal to "".
            Assert.Equal(drawings, string.Join(" ", Directory.GetFiles(Out("d"), "*门.dwg").Select(Path.GetFileName).OrderBy(f => f)));
        }

        [Fact]
        public void GetViewContentReadsEachExpForm()
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml("<A><B c='x' w='1' h='2'><D v='p'/></B><B c='y' w='3'><D v='p'/><D v='q'/></B><B c='x'/></A>");
            // With the three B nodes, "//B;c" drops the repeated x. "w,h" joins one node's values
            // with "*", and the h-less node gives just "3". The node without w adds nothing.
            // "#Count" counts the matched nodes, and in "//B[@w]" that count is 2 for each.
            // "//B#D;v" reads the D children of the B nodes, and an Exp without ";" yields "".
            Assert.Equal("x,y", BuiltMethod.GetViewContent(doc, "//B;c", ","));
            Assert.Equal("1*2,3", BuiltMethod.GetViewContent(doc, "//B;w,h", ","));
            Assert.Equal("3", BuiltMethod.GetViewContent(doc, "//B;#Count", ","));
            Assert.Equal("1*2,3*2", BuiltMethod.GetViewContent(doc, "//B[@w];w,#Count", ","));
            Assert.Equal("p,q", BuiltMethod.GetViewContent(doc, "//B#D;v", ","));
            Assert.Equal("", BuiltMethod.GetViewContent(doc, "//B", ","));
        }

        [Fact]
        public void OutlineEntryOfFiveFieldsIsAPlainCorner()
        {
            List<Model.Position> outline = new List<Model.Position>();
            // The first entry has five fields while the other points have three, and it still
            // parses, with Type 0.
            Assert.True(BuiltMethod.getShape2("0,0,0,0,0;100,0,0;100,50,0;0,50,0", outline));
            Assert.Equal(0, outline[0].Type);
        }

        [Fact]
        public void NorthwestViewLooksDownFromTheNorthwest()
        {
            Assert.Equal(new double[] { -1, 1, 1 }, BuiltMethod.getViewAngle("西北", "柜体", 0));
        }

        [Fact]
        public void SetLayerActivatesOnlyTheLayerOfThatName()
        {
            AcadDocument doc = new AcadApplication().Documents.Add("temple3d.dwt");
            doc.Layers.Add("ROUTER8T12");
            Assert.True(BuiltMethod.setLayer(doc, "ROUTER8T1"));
            Assert.Equal("ROUTER8T1", doc.ActiveLayer.Name);
        }
    }
}
