/*
 * Tests the main window's start-up and its start and pause buttons through the private fields of
 * CadInfo. Load copies the Rpath, Epath and LibPath config values into the three text boxes. It
 * starts AcadAppCount AutoCAD applications and copies LibPath into the static library paths of
 * CadInfo and BuiltMethod. Clicking start saves the typed folders back to the config file, sets
 * the library path and enables TimerPro, and pause disables it.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using AutoCAD;
using Xunit;

namespace CadDraw.Tests
{
    public class StartTests : Window
    {
        [Fact]
        public void LoadShowsTheFoldersFromConfigAndStartsAutoCAD()
        {
            SetConfig("Rpath", "/data/in");
            SetConfig("Epath", "/data/out");
            SetConfig("LibPath", "/data/lib");
            // Two applications are asked for, so the AcadApp list must hold two, the first of them
            // visible.
            SetConfig("AcadAppCount", "2");
            Show(form =>
            {
                Assert.Equal("/data/in", Field<TextBox>(form, "textBox1").Text);
                Assert.Equal("/data/out", Field<TextBox>(form, "textBox2").Text);
                Assert.Equal("/data/lib", Field<TextBox>(form, "textBoxLib").Text);
                List<AcadApplication> apps = Field<List<AcadApplication>>(form, "AcadApp");
                Assert.Equal(2, apps.Count);
                Assert.True(apps[0].Visible);
            });
            Assert.Equal("/data/lib", CadInfo.CxmtLibPath);
            Assert.Equal("/data/lib", CadDraw.Method.BuiltMethod.CynenorLibPath);
        }

        [Fact]
        public void StartSavesTheFoldersAndRunsTheTimerAndPauseStopsIt()
        {
            Show(form =>
            {
                Field<TextBox>(form, "textBox1").Text = "/x/in";
                Field<TextBox>(form, "textBox2").Text = "/x/out";
                Field<TextBox>(form, "textBoxLib").Text = "/x/lib";
                // button3 starts and button4 pauses, and each also switches the start button's
                // caption between its running and idle text.
                Button start = Field<Button>(form, "button3");
                Timer timer = Field<Timer>(form, "TimerPro");
                Assert.False(timer.Enabled);
                start.PerformClick();
                Assert.Equal("正在批量生成", start.Text);
                Assert.True(timer.Enabled);
                Assert.Equal("/x/lib", CadDraw.Method.BuiltMethod.CynenorLibPath);
                Field<Button>(form, "button4").PerformClick();
                Assert.False(timer.Enabled);
                Assert.Equal("开始批量生成", start.Text);
            });
            // Read after the window closes: the folders typed before the click are what start
            // wrote to config.xml.
            XmlDocument config = new XmlDocument();
            config.Load(ConfigPath);
            Assert.Equal("/x/in", config.SelectSingleNode("RootNode/Rpath").InnerText);
            Assert.Equal("/x/out", config.SelectSingleNode("RootNode/Epath").InnerText);
            Assert.Equal("/x/lib", config.SelectSingleNode("RootNode/LibPath").InnerText);
        }
    }
}
