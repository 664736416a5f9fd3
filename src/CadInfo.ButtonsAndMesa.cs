/*
 * Part of the CadInfo form that drives batch drawing generation through AutoCAD COM. The button
 * handlers save the chosen folders into config.xml, then start or stop a run by toggling TimerPro
 * and a CancellationTokenSource. MesaDrawCad opens a drawing from a template and loads the config
 * into the static rootNode. It reads the scene XML, re-expresses every compose group relative to
 * the first group, and draws only sub-groups whose name contains "台面". It then calls ThreeView and
 * either saves into a timestamp folder or writes paper-space text and plots a PDF. getCadConfig
 * reads the static rootNode and FrameWidth, so these must be set first, as MesaDrawCad does.
 */
using CadDraw.Method;
using EnvDTE;
using EnvDTE80;
using LocalCache;
using Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.IO;
using AutoCAD;
using System.Windows.Forms;
using System.Threading;


namespace CadDraw
{
    public partial class CadInfo : Form
    {
        /// <summary>
        /// Prepares a batch run. It writes textBox1 to Rpath, textBox2 to Epath and textBoxLib to
        /// LibPath, refreshes the library path fields, reads DoorPath and saves the config. It then
        /// relabels button3, creates a new _cts and enables TimerPro. No drawing happens in this
        /// handler.
        /// </summary>
        private void button3_Click(object sender, EventArgs e)
        {
            #region 文件拷贝，导出CAD

            // The config file sits in a Config folder beside the executable. For example,
            // C:\App\Tool.exe gives C:\App\Config\config.xml.
            string path = Application.ExecutablePath;
            int n = path.LastIndexOf(Path.DirectorySeparatorChar);
            string configPath = path.Substring(0, n) + @"\Config\config.xml";
            XmlDocument config = new XmlDocument();
            config.Load(configPath);
            XmlNode root = config.SelectSingleNode("RootNode");
            // Rpath and Epath must already exist under RootNode, otherwise SelectSingleNode
            // returns null and this line throws before anything is saved. Only LibPath is created
            // when absent.
            root.SelectSingleNode("./Rpath").InnerText = textBox1.Text;
            root.SelectSingleNode("./Epath").InnerText = textBox2.Text;
            // A config that lacks LibPath gets an empty LibPath element appended, so the
            // assignment below always finds a node.
            if (root.SelectSingleNode("./LibPath") == null)
            {
                XmlNode el = config.CreateElement("LibPath");
                root.AppendChild(el);
            }
            root.SelectSingleNode("./LibPath").InnerText = textBoxLib.Text;
            CynenorLibPath = textBoxLib.Text;
            // The static copy on BuiltMethod has to stay in step with CynenorLibPath.
            BuiltMethod.CynenorLibPath = CynenorLibPath;
            // DoorPath is only read here, never written. When the node is absent, DoorPath keeps
            // whatever value it had.
            var vv = root.SelectSingleNode("./DoorPath");
            if (vv != null)
                DoorPath = vv.InnerText;

            // The edited document is written back to the same path it was loaded from.
            config.Save(configPath);
            button3.Text = "正在批量生成";
            // Each start creates a fresh token source, and button4_Click cancels this one.
            _cts = new CancellationTokenSource();
            TimerPro.Enabled = true;
            #endregion
        }

        /// <summary>
        /// Stops a run: it cancels the current token, disables TimerPro and restores the button3
        /// label. The null check covers Stop being pressed before any Start, when _cts has never
        /// been created.
        /// </summary>
        private void button4_Click(object sender, EventArgs e)
        {
            if (_cts != null)
            {
                _cts.Cancel();
            }
            TimerPro.Enabled = false;
            button3.Text = "开始批量生成";
        }

        //绘制CAD
        public static void getCadConfig(AcadPaperSpace acadps)
        {
            // The value file defaults to cadxml\outacad.xml under the current working directory,
            // not the executable folder. It is replaced by TerminalFile when the Terminal node is
            // true.
            string configPath = System.Environment.CurrentDirectory + "\\cadxml\\outacad.xml";
            // Terminal must parse as a boolean. This runs outside the try below, so a missing node
            // or a bad value throws to the caller.
            if (Convert.ToBoolean(rootNode.SelectSingleNode("./Terminal").InnerText))
            {
                configPath = TerminalFile;
            }

            XmlDocument doc = new XmlDocument();
            List<Model.Model.Content> ContentList = new List<Model.Model.Content>();

            XmlDocument cadConfig = new XmlDocument();
            // Loading also happens outside the try, so a missing or malformed value file
            // propagates as an exception.
            cadConfig.Load(configPath);

            try
            {
                // Each child of CustomTemlates is a text template. A leaf either has Attr naming
                // one attribute, or has "a*b" naming several attributes. A node with children
                // either lacks Attr, which repeats its children over every match, or has Attr,
                // which gives one caption for itself plus one per child. Exp is an XPath into the
                // value file, and Attr names the attribute whose value becomes the caption.
                XmlNode node = rootNode.SelectSingleNode("CustomTemlates");
                foreach (XmlNode n in node)
                {
                    if (n.ChildNodes.Count == 0)
                    {
                        // With Attr "a*b" the split gives two names. Pass i=1 reads x1,y1 and the
                        // caption from attribute a. Pass i=2 reads x2,y2 and attribute b. All
                        // passes share hidden and fontsize.
                        if (n.Attributes["Attr"].Value.Contains("*"))
                        {
                            string[] array = n.Attributes["Attr"].Value.Split('*');
                            for (int i = 1; i <= array.Count(); i++)
                            {
                                Model.Model.Content content = new Model.Model.Content();
                                content.x = n.Attributes["x" + i].Value;
                                content.y = n.Attributes["y" + i].Value;
                                content.hidden = n.Attributes["hidden"].Value;
                                content.fontsize = n.Attributes["fontsize"].Value;
                                // The caption is added only when the Exp node exists. A missing
                                // Exp match silently drops that entry, while a missing attribute
                                // on the matched node throws.
                                if (cadConfig.SelectSingleNode(n.Attributes["Exp"].Value) != null)
                                {
                                    XmlNode cnode = cadConfig.SelectSingleNode(n.Attributes["Exp"].Value);
                                    string cva = array[i - 1];
                                    content.caption = cnode.Attributes[cva].Value;
                                    ContentList.Add(content);
                                }

                            }
                        }
                        else
                        {
                            // Single-value leaf: one Content at x,y whose caption is the attribute
                            // named by Attr on the node Exp selects.
                            string exp = n.Attributes["Exp"].Value;
                            Model.Model.Content content = new Model.Model.Content();
                            content.x = n.Attributes["x"].Value;
                            content.y = n.Attributes["y"].Value;
                            content.hidden = n.Attributes["hidden"].Value;
                            content.fontsize = n.Attributes["fontsize"].Value;

                            if (cadConfig.SelectSingleNode(n.Attributes["Exp"].Value) != null)
                            {
                                XmlNode cnode = cadConfig.SelectSingleNode(n.Attributes["Exp"].Value);
                                content.caption = cnode.Attributes[n.Attributes["Attr"].Value].Value;
                                ContentList.Add(content);
                            }
                        }
                    }
                    else
                    {
                        // Without Attr on the parent, the parent's Exp may select many nodes. Each
                        // child's Exp is then evaluated relative to every one of them, producing
                        // one caption per match.
                        if (n.Attributes["Attr"] == null)
                        {
                            foreach (XmlNode c in n)
                            {
                                string exp = c.Attributes["Exp"].Value;
                                Model.Model.Content content = new Model.Model.Content();

                                content.x = c.Attributes["x"].Value;
                                content.y = c.Attributes["y"].Value;
                                content.hidden = c.Attributes["hidden"].Value;
                                content.fontsize = c.Attributes["fontsize"].Value;

                                XmlNodeList xnl = cadConfig.SelectNodes(n.Attributes["Exp"].Value);
                                foreach (XmlNode xn in xnl)
                                {
                                    if (xn.SelectSingleNode(c.Attributes["Exp"].Value) != null)
                                    {
                                        XmlNode cnode = xn.SelectSingleNode(c.Attributes["Exp"].Value);
                                        // A new Content is built for each match. Without it, the
                                        // same object would be added repeatedly and every entry
                                        // would end up with the last caption.
                                        content = new Model.Model.Content { x = content.x, y = content.y, hidden = content.hidden, fontsize = content.fontsize };
                                        content.caption = cnode.Attributes[c.Attributes["Attr"].Value].Value;
                                        ContentList.Add(content);
                                    }
                                }
                            }
                        }
                        else
                        {
                            // With Attr on the parent, the parent yields its own caption. Each
                            // child is then resolved relative to the first node the parent's Exp
                            // selects, not to every match.
                            string exp = n.Attributes["Exp"].Value;
                            Model.Model.Content content = new Model.Model.Content();
                            content.x = n.Attributes["x"].Value;
                            content.y = n.Attributes["y"].Value;
                            content.hidden = n.Attributes["hidden"].Value;
                            content.fontsize = n.Attributes["fontsize"].Value;
                            if (cadConfig.SelectSingleNode(n.Attributes["Exp"].Value) != null)
                            {
                                XmlNode cnode = cadConfig.SelectSingleNode(n.Attributes["Exp"].Value);
                                content.caption = cnode.Attributes[n.Attributes["Attr"].Value].Value;
                                ContentList.Add(content);
                            }
                            foreach (XmlNode c in n)
                            {
                                Model.Model.Content childContent = new Model.Model.Content();

                                childContent.x = c.Attributes["x"].Value;
                                childContent.y = c.Attributes["y"].Value;
                                childContent.hidden = c.Attributes["hidden"].Value;
                                childContent.fontsize = c.Attributes["fontsize"].Value;



                                if (cadConfig.SelectSingleNode(n.Attributes["Exp"].Value) != null)
                                {
                                    XmlNode cnode = cadConfig.SelectSingleNode(n.Attributes["Exp"].Value);
                                    if (cnode.SelectSingleNode(c.Attributes["Exp"].Value) != null)
                                    {
                                        XmlNode cchind = cnode.SelectSingleNode(c.Attributes["Exp"].Value);
                                        childContent.caption = cchind.Attributes[c.Attributes["Attr"].Value].Value;
                                        ContentList.Add(childContent);
                                    }
                                }
                            }
                        }
                    }
                }
                // Only entries whose hidden value is "1" are drawn. Each becomes paper-space MText
                // at (x, y, 0), FrameWidth wide, with fontsize as the text height.
                foreach (Model.Model.Content cnt in ContentList)
                {
                    if (cnt.hidden == "1")
                    {
                        double[] x2 = { 0, 0, 0 };
                        x2[0] = Convert.ToDouble(cnt.x);
                        x2[1] = Convert.ToDouble(cnt.y);
                        var acadmtext = acadps.AddMText(x2, FrameWidth, cnt.caption);
                        acadmtext.Height = Convert.ToDouble(cnt.fontsize);
                        acadmtext.Update();
                    }
                }
            }
            catch (Exception e)
            {
                // Any failure while parsing or drawing is logged and ends the method. Text already
                // placed stays in the drawing.
                LogHelper.WriteLog(typeof(CadInfo), "getCadConfig()CAD生成设置备注！" + e);
            }


        }

        /// <summary>
        /// Returns the label of the first object whose Name or CrmName contains "拉手". A non-empty
        /// CrmName is preferred over Name, and "" is returned when no object matches. For example,
        /// Name "拉手A" with CrmName "" gives "拉手A".
        /// </summary>
        public static string GetHandleName(SingleGroup single)
        {
            string str = "";
            var items = single.Object.Where((a) => { return a.Name.Contains("拉手") || (a.CrmName != null && a.CrmName.Contains("拉手")); });
            if (items.Count() > 0)
            {
                str = (items.First().CrmName != null && items.First().CrmName != "") ? items.First().CrmName : items.First().Name;
            }
            return str;
        }

        /// <summary>
        /// Folder picker for textBox1. Cancelling the dialog leaves the current text unchanged.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog folder = new FolderBrowserDialog();
            if (folder.ShowDialog() == DialogResult.OK)
            {
                textBox1.Text = folder.SelectedPath;
            }
        }

        /// <summary>
        /// Same pattern for textBox2, the Epath value.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog folder = new FolderBrowserDialog();
            if (folder.ShowDialog() == DialogResult.OK)
            {
                textBox2.Text = folder.SelectedPath;
            }
        }

        /// <summary>
        /// Same pattern for textBoxLib, the LibPath value saved by button3_Click.
        /// </summary>
        private void button5_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog folder = new FolderBrowserDialog();
            if (folder.ShowDialog() == DialogResult.OK)
            {
                textBoxLib.Text = folder.SelectedPath;
            }
        }

        private void textBoxLib_TextChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Builds one drawing from the scene file at XMLpath. savepath is the output .dwg in the
        /// normal branch, or the base folder in outacad mode. A non-null ComposeList replaces the
        /// groups read from the file. Static rendering settings are loaded from configpath first.
        /// Every exit path quits the optional DTE instance and revokes the message filter when one
        /// was created.
        /// </summary>
        public static void MesaDrawCad(string XMLpath, AcadApplication AcadApp, string savepath = null, bool Tagging = false, bool outacad = false, string configpath = null, List<Model.ComposeGroup> ComposeList = null)
        {
            // The drawing template must sit beside the executable. Documents.Add below fails if it
            // is missing.
            string tempDwtPath = Application.StartupPath + @"\mesatemple3d.dwt";
            AcadDocument doc = null;
            XmlDocument cadConfig = new XmlDocument();

            // configpath has to be a loadable file. The static rootNode set here is also what
            // getCadConfig reads.
            cadConfig.Load(configpath);
            rootNode = cadConfig.SelectSingleNode("RootNode");
            DTE2 dte = null;
            object obj = null;
            Type type = null;
            bool canNum = true;
            // Getting the DTE type is optional. On failure the error is logged and canNum is
            // false, so the instance is never created or cleaned up. When it succeeds, the
            // instance is created, its main window is hidden, and Register is paired with the
            // Revoke calls on each exit.
            try
            {
                type = Type.GetTypeFromProgID("VisualStudio.DTE.12.0", true);
            }
            catch (Exception e)
            {
                LogHelper.WriteLog(typeof(CadInfo), e.Message + "。可忽略当前错误日志。");
                canNum = false;
            }
            if (canNum)
            {
                obj = Activator.CreateInstance(type, true);
                dte = (DTE2)obj;
                BuiltMethod.MessageFilter.Register();
                dte.MainWindow.Activate();
                dte.MainWindow.Visible = false;
            }
            try
            {
                // A new document from the template. If this fails, the user is told to export
                // again and the method returns after cleanup.
                doc = AcadApp.Documents.Add(tempDwtPath);
                AcadApp.Application.Visible = true;
                AcadApp.WindowState = AcWindowState.acMax;
            }
            catch (Exception e)
            {
                LogHelper.WriteLog(typeof(CadInfo), e.Message);
                MessageBox.Show("请重新导出CAD.", "温馨提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);

                if (canNum) { dte.Quit(); BuiltMethod.MessageFilter.Revoke(); }
                return;
            }
            var layers = doc.Layers;

            if (doc == null) return;
            string path = Application.ExecutablePath;
            int n = path.LastIndexOf('\\');

            // TextPosition, TextSize, FrameWidth and ColorSetNode are static and overwritten on
            // each call. These config nodes must exist, or the call throws.
            TextPosition = rootNode.SelectSingleNode("./TextPosition").InnerText;
            TextSize = Convert.ToDouble(rootNode.SelectSingleNode("./TextSize").InnerText);
            FrameWidth = Convert.ToDouble(rootNode.SelectSingleNode("./FrameWidth").InnerText);

            ColorSetNode = rootNode.SelectNodes("./Color/Value");

            // The same file is parsed as two model shapes. A SceneBOM is preferred and also
            // supplies OrderCode. The call aborts only when both shapes come back null.
            Model.SceneBOM sceneBOM = LocalCacheFactory.FromFile<Model.SceneBOM>(XMLpath);
            Model.ComposeList scene2 = LocalCacheFactory.FromFile<Model.ComposeList>(XMLpath);
            List<Model.ComposeGroup> cpGroupList = new List<Model.ComposeGroup>();
            if (sceneBOM == null && scene2 == null)
            {
                MessageBox.Show("读取文件有误。请重新开启CAD程序", "温馨提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);

                if (canNum) { dte.Quit(); BuiltMethod.MessageFilter.Revoke(); }
                return;
            }
            string Ordercode = "";
            bool outpath = false;
            if (sceneBOM == null)
            {
                cpGroupList = scene2.ComposeGroup;
            }
            else
            {
                cpGroupList = sceneBOM.ComposeGroup;
                Ordercode = sceneBOM.OrderCode;

            }
            // A caller-supplied list wins. It also sets outpath, which turns off the timestamp
            // folder below.
            if (ComposeList != null)
            {
                cpGroupList = ComposeList;
                outpath = true;
            }

            var FileName = System.IO.Path.GetFileNameWithoutExtension(XMLpath);
            XmlDocument doc2 = new XmlDocument();

            doc2.Load(XMLpath);
            string orderroute = OutPutPath;
            orderroute = (savepath != null) ? savepath : orderroute;

            var timestr = System.DateTime.Now.ToString("yyyyMMddHHmmss");
            string dqurl = orderroute + @"\" + FileName;
            if (!outpath && outacad)
            {
                // With a savepath and AutoSaveCad on, the outacad drawing goes to a folder named by
                // the 14-digit timestamp. An existing folder of that name is deleted with its
                // contents and recreated. Otherwise savepath is the drawing's own file.
                if (savepath != null && Convert.ToBoolean(rootNode.SelectSingleNode("./AutoSaveCad").InnerText))
                {
                    dqurl = orderroute + @"\" + timestr;
                    if (Directory.Exists(dqurl))
                    {
                        Directory.Delete(dqurl, true);
                    }
                    if (!Directory.Exists(dqurl))
                        Directory.CreateDirectory(dqurl);
                }
            }
            bool IsDoor = false;
            string origcolorname = "";
            string basename = "";
            string cxmodelstyle = "";
            string khmodelname = "";
            string scenefunction = "";
            string oidmodelsn = "";
            string disptype = "";
            List<Model.Object> backPlaneObject = new List<Model.Object>();

            // The first group's position and rotation act as the origin and reference angle for
            // every group, so cpGroupList must be non-empty.
            double moveX = Convert.ToDouble(cpGroupList[0].Transform.x);
            double moveY = Convert.ToDouble(cpGroupList[0].Transform.y);
            // Rounded angles that are not multiples of 180 are turned half a turn. For example, az
            // 90 becomes 270, while 0 and 180 stay as they are.
            double lAngle = (Math.Round(Convert.ToDouble(cpGroupList[0].Transform.az)));
            if (lAngle % 180 != 0)
                lAngle = lAngle + 180;

            double[] center = new double[] { moveX, moveY, 0 };

            string Memo = "";
            foreach (ComposeGroup cpGroupSingle in cpGroupList)
            {
                // When the first group's name contains "门套", every group is drawn. Otherwise,
                // groups containing "门套" are skipped whenever DoorShow is false.
                if (cpGroupList[0].Name.Contains("门套"))
                {

                }
                else
                {
                    if (!Convert.ToBoolean(rootNode.SelectSingleNode("./DoorShow").InnerText) && cpGroupSingle.Name.Contains("门套"))
                    {
                        continue;
                    }
                }
                // Memo gathers "Name:Memo,\n" for each group that is kept. It ends up as the last
                // paper-space text field.
                Memo = Memo + cpGroupSingle.Name + ":" + cpGroupSingle.Memo + ",\n";
                List<ExtentMemo> extentMemos = new List<ExtentMemo>();

                double[] earXY = new double[] { 0, 0, 0 };
                double[] earxyxyz = new double[] { Convert.ToDouble(cpGroupSingle.Transform.x), Convert.ToDouble(cpGroupSingle.Transform.y), Convert.ToDouble(cpGroupSingle.Transform.z) };

                // earXY is filled from center, lAngle and the group's world position. The result
                // overwrites the group's transform in place, so ThreeView later receives the
                // rewritten positions.
                BuiltMethod.getLocal(center, lAngle, earxyxyz, earXY);

                cpGroupSingle.Transform.x = earXY[0].ToString();
                cpGroupSingle.Transform.y = earXY[1].ToString();
                cpGroupSingle.Transform.z = earXY[2].ToString();

                double angle = Convert.ToDouble(cpGroupSingle.Transform.az);
                double cWidth = Convert.ToDouble(cpGroupSingle.Transform.width);
                double cHeight = Convert.ToDouble(cpGroupSingle.Transform.height);
                double cLength = Convert.ToDouble(cpGroupSingle.Transform.length);

                // The same +180 rule is applied, then the reference angle is subtracted. For
                // example, az 90 with lAngle 0 gives 270. A non-zero group az replaces rAngle, and
                // a null az converts to 0 and keeps the derived value.
                double roteAngle = angle;
                double rAngle = 0;
                if (roteAngle % 180 != 0)
                    roteAngle = roteAngle + 180;

                roteAngle = roteAngle - lAngle;
                rAngle = roteAngle;

                if (Convert.ToDouble(cpGroupSingle.az) != 0 && cpGroupSingle.az != null)
                {
                    rAngle = Convert.ToDouble(cpGroupSingle.az);
                }

                cpGroupSingle.Transform.az = rAngle.ToString();

                var gui = new List<Model.Object>();
                var jiaojia = new List<Model.Object>();
                var panzi = new List<Model.Object>();
                var huoceng = new List<Model.Object>();
                var zhixiansanjiao = new List<Model.Object>();

                List<SingleGroup> jgGroup = new List<SingleGroup>();

                // The compose wrapper collects a cxGroup for every processed sub-group, and each
                // group points back to it as Parent.
                var cv = new cxCompose(cpGroupSingle);
                bool bgdeysi = false;
                double bg_ganother_H = 0;
                double bg_gother_W = 0;
                double bg_gother_L = 0;
                double bg_gother_X = 0;
                foreach (SingleGroup item in cpGroupSingle.SingleGroup)
                {
                    // Only sub-groups whose name contains "台面" are drawn by this method. All
                    // others are skipped.
                    if (!item.Name.Contains("台面"))
                    {
                        continue;
                    }
                    cxGroup group = new cxGroup(item);
                    group.Parent = cv;
                    cv.Groups.Add(group);

                    if (Convert.ToInt32(rootNode.SelectSingleNode("./IfNeed").InnerText) == 999)
                    {
                        if (item.GoodsType == "酒格架")
                        {
                            jgGroup.Add(item);
                        }
                    }

                    // The colour and base names come from the last "柜体" sub-group seen. They feed
                    // the first two paper-space fields.
                    if (item.GoodsType == "柜体")
                    {
                        origcolorname = item.ColorName;
                        basename = item.BaseName;
                    }

                    List<Acad3DSolid> acadSolids = new List<Acad3DSolid>();
                    // Door goods switch the active layer to the first layer whose name contains
                    // "D柜门", if one exists.
                    if (item.GoodsType.Contains("门"))
                    {
                        IsDoor = true;
                        foreach (AcadLayer layer in layers)
                        {
                            if (layer.Name.Contains("D柜门"))
                            {
                                doc.ActiveLayer = layer;
                                break;
                            }
                        }
                    }

                    Model.Transform SingleTransform = item.Transform;
                    double[] pan_move = new double[] { 0, 0, 0 };
                    // A missing transform counts as the origin. These coordinates are used here
                    // only to skip sub-groups positioned beyond ±1,000,000 on any axis.
                    if (SingleTransform != null)
                    {
                        pan_move[0] = Convert.ToDouble(SingleTransform.x);
                        pan_move[1] = Convert.ToDouble(SingleTransform.y);
                        pan_move[2] = Convert.ToDouble(SingleTransform.z);
                    }
                    else
                    {
                        pan_move[0] = 0;
                        pan_move[1] = 0;
                        pan_move[2] = 0;
                    }
                    if (Math.Abs(pan_move[0]) > 1000000 || Math.Abs(pan_move[1]) > 1000000 || Math.Abs(pan_move[2]) > 1000000)
                    {
                        continue;
                    }
                    //创建色彩对象, 每个CAD版本的颜色对象需要动态创建。
                    AcadAcCmColor color = AcadApp.GetInterfaceObject("AutoCAD.AcCmColor.19");
                    // The blue colour is shared by the backplane circles and labels drawn below.
                    color.SetRGB(0, 0, 255);
                    foreach (Model.Object val in item.Object)
                    {
                        // Objects of class "group" are containers and produce no geometry.
                        if (val.cclass == "group")
                        {
                            continue;
                        }
                        double length;
                        double width;
                        double height;

                        Model.Transform transform = val.Transform;
                        length = Convert.ToDouble(transform.length);
                        width = Convert.ToDouble(transform.width);
                        height = Convert.ToDouble(transform.height);
                        try
                        {
                            // The countertop part is drawn with roteAngle rather than rAngle.
                            // MesaDraw runs before DrawHold. Errors for a single object are
                            // logged, and the loop continues with the next one.
                            if (val.Name == "台面")
                            {
                                cxPartMesa cxpmesa = new cxPartMesa(val, group, item, roteAngle);
                                cxpmesa.AcadDoc = doc;
                                cxpmesa.Parent = group;
                                cxpmesa.ColorSetNode = ColorSetNode;
                                cxpmesa.GoodsType = item.GoodsType;
                                group.Objects.Add(cxpmesa);
                                //计算是否是台面，是的话计算台面孔洞
                                cxpmesa.MesaDraw();
                                cxpmesa.DrawHold();
                            }

                            if (val.Name.Contains("活层"))
                            {
                                huoceng.Add(val);
                            }

                            bool BackplaneMemo = Convert.ToBoolean(rootNode.SelectSingleNode("./BackplaneRemark").InnerText);
                            if (BackplaneMemo == true)
                            {
                                if (val.Name.Contains("背板"))
                                {
                                    string mat_backplane = "";
                                    // The thickness label comes from the third Var when its
                                    // NickName is "Thickness". Otherwise the label is empty, but
                                    // the circle is still drawn.
                                    if (val.Var.Count > 2 && val.Var[2].NickName == "Thickness")
                                    {
                                        mat_backplane = val.Var[2].Value;
                                    }
                                    // The marker sits at the group's local position plus the
                                    // object's x2,y2,z2, with Y negated. The radius-160 circle is
                                    // turned 90° about a line parallel to X through its centre, so
                                    // it stands upright.
                                    double[] move = { earXY[0] + Convert.ToDouble(val.Transform.x2), -(earXY[1] + Convert.ToDouble(val.Transform.y2)), earXY[2] + Convert.ToDouble(val.Transform.z2) };
                                    AcadCircle AdCircle = doc.ModelSpace.AddCircle(move, 160);
                                    AdCircle.TrueColor = color;

                                    double[] basePoint = { move[0] - 160, move[1], move[2] };
                                    double[] extrudeVec = { move[0] + 160, move[1], move[2] };
                                    AdCircle.Rotate3D(basePoint, extrudeVec, Math.PI / 2);

                                    double[] a = { 0, 0, 0 };
                                    // The text is created at the origin, moved to 50 units left of
                                    // and below the circle centre, and then given the same 90°
                                    // turn. A value such as "18.0" prints as "18".
                                    AcadText MyAcadText = doc.ModelSpace.AddText(mat_backplane.Replace(".0", ""), a, 100);
                                    MyAcadText.TrueColor = color;
                                    double[] b = { move[0] - 50, move[1] - 50, move[2] };
                                    MyAcadText.Move(a, b);
                                    MyAcadText.Rotate3D(basePoint, extrudeVec, Math.PI / 2);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            LogHelper.WriteLog(typeof(CadInfo), "部件" + ex.Message);

                        }
                    }

                    if (item.GoodsType != "柜体")
                    {
                        //判断备注开关
                        bool AssemblyMemo = Convert.ToBoolean(rootNode.SelectSingleNode("./AssemblyRemark").InnerText);
                        if (AssemblyMemo == true)
                        {
                            if (item.Memo != null && item.Memo.Trim() != "")
                            {
                                ExtentMemo extentMemo = new ExtentMemo();
                                extentMemo.Memo = item.Memo;
                                extentMemo.X = Convert.ToDouble(item.Transform.x);
                                extentMemo.Y = Convert.ToDouble(item.Transform.y);
                                extentMemo.Z = Convert.ToDouble(item.Transform.z);
                                extentMemo.Width = Convert.ToDouble(item.Transform.width);
                                extentMemo.Length = Convert.ToDouble(item.Transform.length);
                                extentMemo.Height = Convert.ToDouble(item.Transform.height);
                                extentMemos.Add(extentMemo);
                            }
                        }
                    }
                    // The active layer is reset to the first layer whose name contains the
                    // character 0, which is not necessarily the layer named "0".
                    foreach (AcadLayer layer in layers)
                    {
                        if (layer.Name.Contains("0"))
                        {
                            doc.ActiveLayer = layer;
                            break;
                        }
                    }
                }

                // 设置标注文本的图层和颜色
                bool ContainsNotation = true;
                // A "标注" layer is created in red when no layer name contains "标注". The two loops
                // that follow leave the "0"-containing layer active at the end of each group.
                foreach (AcadLayer layer in layers)
                {
                    if (layer.Name.Contains("标注"))
                    {
                        ContainsNotation = false;
                        doc.ActiveLayer = layer;
                        break;
                    }
                }
                if (ContainsNotation)
                {
                    AcadLayer ZbLayer = doc.Layers.Add("标注");

                    //创建色彩对象, 每个CAD版本的颜色对象需要动态创建。
                    AcadAcCmColor colorZB = doc.Application.GetInterfaceObject("AutoCAD.AcCmColor.19");
                    colorZB.SetRGB(255, 0, 0);
                    ZbLayer.TrueColor = colorZB;
                    doc.ActiveLayer = ZbLayer;
                }

                foreach (AcadLayer layer in layers)
                {
                    if (layer.Name.Contains("标注"))
                    {
                        doc.ActiveLayer = layer;
                        break;
                    }
                }
                foreach (AcadLayer layer in layers)
                {
                    if (layer.Name.Contains("0"))
                    {
                        doc.ActiveLayer = layer;
                        break;
                    }
                }
                // The view is switched to top after every kept group.
                doc.SendCommand("-view _top ");
            }

            // Reassigning ActiveViewport makes AutoCAD apply the new viewing direction.
            double[] viewDir = { 1.0, -1.0, 1.0 }; // 设置视图方向，可根据需要调整
            doc.ActiveViewport.Direction = viewDir;
            doc.ActiveViewport = doc.ActiveViewport;

            AcadApp.ZoomExtents();
            // The drawing file is named after the scene file inside dqurl. For example, D:\out\A01
            // with A01.xml gives D:\out\A01\A01.dwg.
            string cwje = dqurl + @"\" + System.IO.Path.GetFileNameWithoutExtension(XMLpath) + @".dwg";
            // In outacad mode, ThreeView gets the target path, and the drawing is saved only when
            // AutoSaveCad is true. The document stays open.
            if (outacad)
            {
                ThreeView(layers, doc, cpGroupList, doc2, cwje, true);
                if (Convert.ToBoolean(rootNode.SelectSingleNode("./AutoSaveCad").InnerText))
                {
                    doc.SaveAs(cwje);
                }

            }
            else
            {
                ThreeView(layers, doc, cpGroupList, doc2);

                var acadps = doc.PaperSpace;
                try
                {
                    // The paper fields are split on '&' as color, base, "组合", "导轨", "门铰", "", "通花"
                    // and Memo. TextPosition holds "x,y" pairs separated by ';', and pair i
                    // receives field i. More pairs than fields throws, which the empty catch
                    // absorbs, skipping the remaining text.
                    string memo = origcolorname + @"&" + basename + @"&组合&导轨&门铰&" + "" + @"&通花&" + Memo;
                    string[] str = memo.Split('&');
                    string[] TextPositions = TextPosition.Split(';');
                    double[] PointStr = new double[] { 0, 0, 0 };
                    for (int i = 0; i < TextPositions.Length; i++)
                    {
                        string[] arr = TextPositions[i].Split(',');
                        PointStr[0] = Convert.ToDouble(arr[0]);
                        PointStr[1] = Convert.ToDouble(arr[1]);
                        var myText = acadps.AddMText(PointStr, 38, str[i]);
                        myText.Height = TextSize;
                        myText.Update();
                    }
                    PointStr[0] = 56;
                    PointStr[1] = -8;

                    // The file-name label takes savepath's name up to the first '-'. For example,
                    // "A01-front.dwg" gives "A01". A null savepath throws here and is swallowed.
                    var ThreeViewName = System.IO.Path.GetFileNameWithoutExtension(savepath).Split('-');
                    var FileD = acadps.AddMText(PointStr, 38, ThreeViewName[0]);
                    FileD.Height = TextSize;
                    FileD.Update();
                }
                catch
                {

                }
                if (Convert.ToBoolean(rootNode.SelectSingleNode("./AutoSaveCad").InnerText))
                {
                    try
                    {
                        // Plot settings share one try block. The first setting that fails silently
                        // skips the rest, and plotting still proceeds.
                        doc.ActiveLayout.PaperUnits = AcPlotPaperUnits.acMillimeters;
                        doc.ActiveLayout.PlotWithPlotStyles = true;
                        doc.SetVariable("BACKGROUNDPLOT", 0);
                        doc.Plot.NumberOfCopies = 1;
                        //选择旋转角度（0/90/180/270）
                        doc.ActiveLayout.PlotRotation = AcPlotRotation.ac0degrees;
                        //设置图居中
                        doc.ActiveLayout.CenterPlot = true;
                        //是否采用标准的比例因子
                        doc.ActiveLayout.UseStandardScale = true;
                        //设置标准的比例因子为横向填满整张图纸
                        doc.ActiveLayout.StandardScale = AcPlotScale.acScaleToFit;
                        //更新绘图设置
                        doc.ActiveLayout.RefreshPlotDeviceInfo();
                        //设置打印范围为全部图案
                        doc.ActiveLayout.PlotType = AcPlotType.acExtents;
                        //静态的做法，不再提示图纸尺寸超纸张范围
                        doc.Plot.QuietErrorMode = true;
                    }
                    catch
                    {

                    }
                    try
                    {
                        // The PDF goes beside savepath with the same base name. For example,
                        // D:\out\A01.dwg gives D:\out\A01.pdf.
                        string pdfpath = Path.GetDirectoryName(savepath) + "\\" + Path.GetFileNameWithoutExtension(savepath) + ".pdf";
                        doc.Plot.PlotToFile(pdfpath, @"DWG To PDF.pc3");
                    }
                    catch
                    {

                    }
                    try
                    {
                        // The drawing is saved to savepath and closed without a second save. On
                        // failure the error is logged, DTE cleanup runs, and the exception is
                        // rethrown, so the final cleanup below is not reached.
                        doc.SaveAs(savepath);
                        doc.Close(false);
                    }
                    catch (Exception e)
                    {
                        LogHelper.WriteLog(typeof(CadInfo), "CAD生成保存失败！" + e);
                        if (canNum) { dte.Quit(); BuiltMethod.MessageFilter.Revoke(); }
                        throw;
                    }
                }
            }
            if (canNum)
            {
                dte.Quit();
                BuiltMethod.MessageFilter.Revoke();
            }
        }

        /// <summary>
        /// Designer disposal: the components container is released only on an explicit Dispose, and
        /// the base form always disposes itself.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
