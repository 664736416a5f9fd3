/*
 * Runs one batch pass through the form over the work folder's "in" directory. Readable orders
 * become a dwg and a pdf in a folder of their own name, with the source copied beside them. The
 * unreadable one lands in "false", and textBox3 shows how many files were taken.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace CadDraw.Tests
{
    public class BatchJobTests : Window
    {
        [Fact]
        public void PassDrawsGoodOrdersLogsThemAndSendsAFailedOneToFalseFile()
        {
            File.Copy(Path.Combine(DataDir, "order.cxb"), In("a.cxb"));
            File.Copy(Path.Combine(DataDir, "order.cxb"), In("b.cxb"));
            File.Copy(Path.Combine(DataDir, "unreadable-size.cxb"), In("bad.cxb"));
            string count = null;
            Show(form => { Pass(form); count = Field<TextBox>(form, "textBox3").Text; });

            // Three, since the failed file is counted too.
            Assert.Equal("3", count);
            Assert.Empty(Directory.GetFiles(Path.Combine(Work, "in")));
            foreach (string name in new[] { "a", "b" })
            {
                Assert.Contains("Acad3DSolid layer=0 box=(0,-560,0)-(18,0,2000)", File.ReadAllText(Out(name + "/" + name + "-1.dwg")));
                Assert.True(File.Exists(Out(name + "/" + name + "-1.pdf")));
                Assert.True(File.Exists(Out(name + "/" + name + ".cxb")));
            }
            string[] log = File.ReadAllLines(Directory.GetFiles(Path.Combine(Work, "log")).Single());
            // Cutting off the last tab field and sorting leaves only name and code, whatever order
            // the files were taken in: each good file logs 0 then 1, and the failed one logs 0
            // then 2.
            Assert.Equal(new[] { "a\t0", "a\t1", "b\t0", "b\t1", "bad\t0", "bad\t2" }, log.Select(l => l.Substring(0, l.LastIndexOf('\t'))).OrderBy(l => l));
            Assert.True(File.Exists(Path.Combine(Work, "false", "bad.cxb")));
        }

        [Fact]
        public void PassOverAnEmptyInputFolderLeavesEverythingAsItWas()
        {
            string count = null;
            Show(form => { Pass(form); count = Field<TextBox>(form, "textBox3").Text; });
            // With nothing to take, the pass writes nothing to the output folder and no log file.
            Assert.Equal("0", count);
            Assert.Empty(Directory.GetFileSystemEntries(Path.Combine(Work, "out")));
            Assert.Empty(Directory.GetFileSystemEntries(Path.Combine(Work, "log")));
        }
    }
}
