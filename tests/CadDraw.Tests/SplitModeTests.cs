/*
 * Checks how config IsGroup decides which o-N drawings CADThreeViews writes for the same order:
 * modes 1, 0 and 2 yield four, six and five drawings. Door drawings share the folder and are
 * filtered out by name. A second test shows that mode 2 moves 单柜F out of o-4 and draws it
 * alongside 衣柜B in o-5.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace CadDraw.Tests
{
    /// <summary>CADThreeViews splits an order into drawings by config IsGroup.</summary>
    public class SplitModeTests : Window
    {
        [Theory]
        [InlineData("1", "o-1.dwg o-2.dwg o-3.dwg o-4.dwg")]
        [InlineData("0", "o-2.dwg o-3.dwg o-4.dwg o-5.dwg o-6.dwg o-7.dwg")]
        [InlineData("2", "o-1.dwg o-2.dwg o-3.dwg o-4.dwg o-5.dwg")]
        public void IsGroupChoosesTheDrawings(string isGroup, string drawings)
        {
            SetConfig("IsGroup", isGroup);
            File.Copy(Path.Combine(DataDir, "order.cxb"), In("o.cxb"));
            Show(Pass);
            // Door drawings carry 门 in their names and land in the same folder, so they are
            // excluded before comparing.
            string[] written = Directory.GetFiles(Out("o"), "o-*.dwg").Select(Path.GetFileName).Where(f => !f.Contains("门")).OrderBy(f => f).ToArray();
            Assert.Equal(drawings.Split(' '), written);
        }

        [Fact]
        public void OtherModeDrawsTzlxGroupsWithEachSingleUnit()
        {
            SetConfig("IsGroup", "2");
            File.Copy(Path.Combine(DataDir, "order.cxb"), In("o.cxb"));
            Show(Pass);
            Assert.DoesNotContain("单柜F", File.ReadAllText(Out("o/o-4.dwg")));
            string single = File.ReadAllText(Out("o/o-5.dwg"));
            Assert.Contains("衣柜B", single);
            Assert.Contains("单柜F", single);
        }
    }
}
