/*
 * Reads a .cxb order with LocalCacheFactory.FromFile, checking which root it accepts and that
 * reads share no objects. It then places one panel through its group and its turned cabinet and
 * checks where the solid lands.
 */
using System.IO;
using AutoCAD;
using CadDraw.Method;
using LocalCache;
using Model;
using Xunit;

namespace CadDraw.Tests
{
    /// <summary>The layout read from a .cxb file, and the scene graph that places its parts.</summary>
    public class ModelTests : Window
    {
        [Fact]
        public void FromFileReadsTheLayoutAsItsOwnRootOnlyAndFreshEachTime()
        {
            string file = Path.Combine(DataDir, "order.cxb");
            SceneBOM bom = LocalCacheFactory.FromFile<SceneBOM>(file);
            Assert.Equal("T0001", bom.OrderCode);
            Assert.Equal(6, bom.ComposeGroup.Count);
            ComposeGroup cabinet = bom.ComposeGroup[0];
            Assert.Equal("W1", cabinet.NearWall);
            Assert.Null(cabinet.GroupHead);
            Assert.Equal("Tzlx", cabinet.VarList.Var[0].NickName);
            Assert.Equal(new[] { "左侧板", "右侧板", "底板", "背板" }, cabinet.SingleGroup[0].Object.ConvertAll(o => o.Name));
            SpecialDrill hole = cabinet.SingleGroup[0].Object[2].DrillData[0].SpecialDrill[0];
            Assert.Equal("5", hole.Diam);
            Assert.Equal(4, hole.Transform.face);
            Assert.Equal("37", hole.Transform.x0);
            // The root is SceneBOM, so asking for ComposeList gives null, not an empty object.
            Assert.Null(LocalCacheFactory.FromFile<ComposeList>(file));

            // The edit on the first result does not reach a second read, which still sees x 0.
            bom.ComposeGroup[0].Transform.x = "999";
            Assert.Equal("0", LocalCacheFactory.FromFile<SceneBOM>(file).ComposeGroup[0].Transform.x);

            string list = Path.Combine(Work, "list.xml");
            File.WriteAllText(list, "<ComposeList><ComposeGroup Name='A' GoodsType='柜体'><Transform x='1'/></ComposeGroup></ComposeList>");
            Assert.Null(LocalCacheFactory.FromFile<SceneBOM>(list));
            Assert.Equal("A", LocalCacheFactory.FromFile<ComposeList>(list).ComposeGroup[0].Name);
            // Text that is not XML also gives null instead of an exception.
            File.WriteAllText(list, "not xml");
            Assert.Null(LocalCacheFactory.FromFile<SceneBOM>(list));
        }

        [Fact]
        public void PartIsPlacedThroughItsGroupAndItsTurnedCabinet()
        {
            SceneBOM bom = LocalCacheFactory.FromFile<SceneBOM>(Path.Combine(DataDir, "order.cxb"));
            ComposeGroup cabinet = bom.ComposeGroup[0];
            cabinet.Transform.x = "1000";
            cabinet.Transform.y = "2000";
            cabinet.Transform.az = "90";
            SingleGroup group = cabinet.SingleGroup[0];
            group.Transform.x = "100";
            Model.Object side = group.Object[2];
            side.Transform = new Transform { x = "0", y = "0", z = "0", ax = "0", ay = "0", az = "0", width = "18", length = "400", height = "1000" };

            AcadDocument doc = new AcadApplication().Documents.Add("temple3d.dwt");
            // The Parent chain from part to group to cabinet is how Draw reaches the group's and
            // the cabinet's transforms.
            cxPartPanel part = new cxPartPanel(side) { AcadDoc = doc, Parent = new cxGroup(group) { Parent = new cxCompose(cabinet) } };
            Assert.Equal("底板", part.name);
            Assert.IsType<SpecialDrill>(Assert.Single(part.DrillData));
            part.Draw();
            doc.SaveAs(Out("part.dwg"));
            // Trace: the panel's own 18 by 400 footprint, x 0..18 and y -400..0, moved by the
            // group's x 100 becomes x 100..118. The cabinet's 90 degree turn maps (x,y) to (y,-x),
            // giving x -400..0 and y -118..-100. The cabinet's x 1000 and y 2000 then shift that
            // to x 600..1000 and y -2118..-2100, the y entering with its sign flipped.
            Assert.Equal("*Model_Space Acad3DSolid layer=0 box=(600,-2118,0)-(1000,-2100,1000)", File.ReadAllText(Out("part.dwg")).Trim());
        }
    }
}
