/*
 * Builds one rectangular panel as an AutoCAD box solid in the model space of AcadDoc, cuts holes
 * out of it, colours it from XML rules and moves it into place with the inherited transform. The
 * constructor hands the Model.Object to the inherited getPart and keeps it in ob. Callers then set
 * AcadDoc, and for the drilling variants also ColorSetNode, GoodsType, sg and cg, before calling a
 * draw method. Draw makes a plain box, DrawDrill also subtracts DrillData holes and slots and
 * applies colour, and DoorDrawDrill cuts only hinge holes while adding aligned dimensions and
 * lines that measure the spacing between hinges. Each method adjusts rotation.Z in place before
 * calling getTransform, and logs exceptions from its try block through LogHelper.
 */
using AutoCAD;//程序包管理器控制台执行  Install-Package CADNETExtension2004  或 20022007
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Windows.Forms;
using Model;

namespace CadDraw.Method
{
    /// <summary>
    /// 绘制矩形板类
    /// </summary>
    public class cxPartPanel : cxObjectPart
    {
        /// <summary>
        /// Drawing that receives every solid, dimension and line, so it must be set through AcadDoc
        /// before any draw method runs.
        /// </summary>
        private AcadDocument acadDoc;
        /// <summary>
        /// Colour rules read by DrawDrill and DoorDrawDrill. Each node must carry Name, GoodsType,
        /// R, G and B attributes, and R, G and B must parse as integers. Otherwise the read throws,
        /// the catch logs it, and the final transform is skipped.
        /// </summary>
        private XmlNodeList colorSetNode;
        /// <summary>
        /// This part's goods type. It is matched by substring against the GoodsType attribute of
        /// colour rules. DoorDrawDrill also compares it exactly with "上翻门" to choose the hinge
        /// dimension layout.
        /// </summary>
        private string goodsType;

        /// <summary>
        /// Read only by DoorDrawDrill. Its GoodsType gates hinge handling, its OpenDir picks which
        /// axis the dimensions run along, and its Transform supplies offsets and the far edge used
        /// by the closing dimension.
        /// </summary>
        private SingleGroup sgroup;
        /// <summary>
        /// Supplies the x, y and z of the doorWall pivot that DoorDrawDrill passes to RotateMethod.
        /// </summary>
        private ComposeGroup cgroup;
        /// <summary>
        /// Kept for DoorDrawDrill, which reads Transform.z as the start of the first hinge
        /// dimension and Transform.x for the closing dimension when OpenDir is not "上开".
        /// </summary>
        private Model.Object obj;

        /// <summary>
        /// CAD图纸对象
        /// </summary>
        public AcadDocument AcadDoc
        {
            get { return acadDoc; }
            set { acadDoc = value; }
        }
        /// <summary>
        /// XML颜色配置元素
        /// </summary>
        public XmlNodeList ColorSetNode
        {
            get { return colorSetNode; }
            set { colorSetNode = value; }
        }
        /// <summary>
        /// 商品类型
        /// </summary>
        public string GoodsType
        {
            get { return goodsType; }
            set { goodsType = value; }
        }

        /// <summary>
        /// 单弹门信息
        /// </summary>
        public SingleGroup sg
        {
            get { return sgroup; }
            set { sgroup = value; }
        }

        /// <summary>
        /// 对开门信息
        /// </summary>
        public ComposeGroup cg
        {
            get { return cgroup; }
            set { cgroup = value; }
        }

        /// <summary>
        /// Object 信息
        /// </summary>
        public Model.Object ob
        {
            get { return obj; }
            set { obj = value; }
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="obj"></param>
        public cxPartPanel(Model.Object obj)
        {
            // The rotation check below reads rotation.Z from this instance after getPart has run,
            // so this call has to stay first.
            this.getPart(obj, this);
            this.ob = obj;
            // A quarter turn about Z is mirrored once at construction. 90 becomes -90 and -90
            // becomes 90, while 0, 45 or 180 pass through unchanged.
            if (Math.Abs(this.rotation.Z) == 90) {
                this.rotation.Z = -this.rotation.Z;
            }
        }

        /// <summary>
        /// 绘制图形
        /// </summary>
        public override void Draw()
        {
            try
            {
                cxPoint3D pos;
                // Grid parts whose Y rotation is an odd quarter turn get a shifted centre. C# %
                // keeps the sign, so 90, 270, -90 and -270 all give 90 or -90 here.
                if (this.name.Contains("网格") && (this.rotation.Y % 180 == -90 || this.rotation.Y % 180 == 90))
                {
                    // AddBox takes the box centre, so the box spans x from -width to 0 and y from
                    // -length/4 to 3*length/4. With width 600, length 400 and height 18, the
                    // centre is (-300, 100, 9).
                    pos = new cxPoint3D(this.width / 2 - this.width, this.length / 2 - this.length / 4, this.height / 2);
                }
                else
                {
                    // A centre at half of each size puts the box between the origin and (width,
                    // length, height) before getTransform moves it.
                    pos = new cxPoint3D(this.width / 2, this.length / 2, this.height / 2);
                }
                // A half turn is stored as 360. The new value is written back to rotation, so
                // later calls see 360 and leave it alone.
                this.rotation.Z += this.rotation.Z == 180 ? 180 : 0;
                // AddBox lays its length argument along X, width along Y and height along Z, so
                // this part's width spans X and its length spans Y.
                Acad3DSolid box = this.AcadDoc.ModelSpace.AddBox(pos.getPos(), this.width, this.length, this.height);
                // Only a remainder of +45 is sign-flipped: 45 becomes -45 and 135 becomes -135,
                // while -45 stays. Since -45 % 90 is -45, a second call changes nothing.
                if (((this.rotation.Z) % 90 == 45) || ((this.rotation.Z) % 90 == -45))
                {
                    this.rotation.Z = ((this.rotation.Z) % 90 == 45) ? -this.rotation.Z : this.rotation.Z;
                }
                // Runs last, so the adjusted angle is already in rotation when getTransform is
                // called.
                box.TransformBy(this.getTransform());
            }
            catch (Exception ex)
            {
                // The exception message is logged and the exception is not rethrown. A box added
                // before the failure stays in model space without the transform.
                LogHelper.WriteLog(typeof(cxPartPanel), "Draw矩形板部件！" + ex.Message);
            }
        }

        /// <summary>
        /// 绘制带钻孔的矩形板
        /// </summary>
        public void DrawDrill()
        {
            try
            {
                cxPoint3D pos;
                if (this.Objtype == "上翻门网格" || this.Objtype == "下翻门网格" || this.Objtype == "平开门网格")
                {
                    // For the three grid door types the centre is (height - width/2 - 3*length/4,
                    // length/2, -height/2). For width 600, length 400 and height 18 that is (-582,
                    // 200, -9), which puts the box below the XY plane.
                    pos = new cxPoint3D(this.width / 2 - this.width + this.height - this.length / 2 - this.length / 4, this.length / 2, this.height / 2 - this.height);
                }
                else
                {
                    pos = new cxPoint3D(this.width / 2, this.length / 2, this.height / 2);
                }
                this.rotation.Z += this.rotation.Z == 180 ? 180 : 0;
                Acad3DSolid box = this.AcadDoc.ModelSpace.AddBox(pos.getPos(), this.width, this.length, this.height);
                //减去钻孔体
                foreach (Drill d in this.DrillData)
                {
                    // Every DrillData entry is drawn by cxDrill and subtracted in turn, each cut
                    // working on the box left by the previous one.
                    cxDrill cd = new cxDrill(d);
                    cd.AcadDoc = this.AcadDoc;
                    Acad3DSolid hole = cd.Draw();
                    box.Boolean(AcBooleanType.acSubtraction, hole);
                }

                //特殊钻孔处理
                foreach (SpecialDrill d in this.DrillData)
                {
                    //开槽处理
                    if (d.Name == "开槽")
                    {
                        cxSpecialDrill cd = new cxSpecialDrill(d);
                        cd.AcadDoc = this.AcadDoc;
                        // Only entries named "开槽" are cut here. DrawSlotting gets the panel sizes
                        // and can return null, in which case nothing is subtracted.
                        Acad3DSolid hole = cd.DrawSlotting(this.width, this.height, this.length);
                        if (hole != null) box.Boolean(AcBooleanType.acSubtraction, hole);
                    }
                }
                //按照读取的颜色元素显示颜色
                foreach (XmlNode nodeColor in this.ColorSetNode)
                {
                    // XmlAttributeCollection returns null for an absent attribute, so a node
                    // lacking any of the five attributes throws on InnerText.
                    string name = nodeColor.Attributes["Name"].InnerText;
                    string goodType = nodeColor.Attributes["GoodsType"].InnerText;
                    int R = Convert.ToInt32(nodeColor.Attributes["R"].InnerText);
                    int G = Convert.ToInt32(nodeColor.Attributes["G"].InnerText);
                    int B = Convert.ToInt32(nodeColor.Attributes["B"].InnerText);
                    //特定部件名称设置
                    if (goodType == "" && name != "")
                    {
                        //柜体名称设置 因为要分辨玻璃板、板默认颜色 所以 特殊处理
                        if (this.name.Contains(name))
                        {
                            // Name-only rule: a substring match on the part name. Rules run in
                            // node order and each match overwrites TrueColor, so the last matching
                            // node wins. A node with both attributes empty matches nothing.
                            AcadAcCmColor pcolor = this.AcadDoc.Application.GetInterfaceObject("AutoCAD.AcCmColor.19");
                            pcolor.SetRGB(R, G, B);
                            box.TrueColor = pcolor;
                        }
                    }
                    //特定物体类型设置
                    else if (name == "" && goodType != "")
                    {
                        // GoodsType-only rule: a substring match against goodsType, which
                        // therefore has to be set before drawing.
                        if (this.goodsType.Contains(goodType))
                        {
                            AcadAcCmColor pcolor = this.AcadDoc.Application.GetInterfaceObject("AutoCAD.AcCmColor.19");
                            pcolor.SetRGB(R, G, B);
                            box.TrueColor = pcolor;
                        }
                    }
                    //特定物体类型且部件名称
                    else if (name != "" && goodType != "")
                    {
                        // With both attributes set, the part must match on name and on goods type.
                        if (this.name.Contains(name) && this.goodsType.Contains(goodType))
                        {
                            AcadAcCmColor pcolor = this.AcadDoc.Application.GetInterfaceObject("AutoCAD.AcCmColor.19");
                            pcolor.SetRGB(R, G, B);
                            box.TrueColor = pcolor;
                        }
                    }
                }
                if (((this.rotation.Z) % 90 == 45) || ((this.rotation.Z) % 90 == -45))
                {
                    this.rotation.Z = ((this.rotation.Z) % 90 == 45) ? -this.rotation.Z : this.rotation.Z;
                }
                // The holes and colour are applied before this, so the cut solid moves as one
                // piece.
                box.TransformBy(this.getTransform());
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(typeof(cxPartPanel), "DrawDrill矩形板部件！" + ex.Message);
            }
        }

        /// <summary>
        /// Draws the door panel box, cuts its hinge holes and annotates the hinge spacing with
        /// aligned dimensions and lines. In the first layout, angle is applied about the doorWall
        /// pivot to every dimension and line.
        /// </summary>
        public void DoorDrawDrill(double angle)
        {
            // Pivot for RotateMethod: x and z come from cg, and y is cg plus sg. These reads sit
            // before the try, so a null cg or sg, or a non-numeric Transform value, throws to the
            // caller instead of being logged.
            double[] doorWall = new double[3];
            doorWall[0] = Convert.ToDouble(cg.Transform.x);
            doorWall[1] = Convert.ToDouble(cg.Transform.y) + Convert.ToDouble(sg.Transform.y);
            doorWall[2] = Convert.ToDouble(cg.Transform.z);
            try
            {
                cxPoint3D pos;
                if (this.Objtype == "上翻门网格" || this.Objtype == "下翻门网格" || this.Objtype == "平开门网格")
                {
                    // Same grid centring as in DrawDrill.
                    pos = new cxPoint3D(this.width / 2 - this.width + this.height - this.length / 2 - this.length / 4, this.length / 2, this.height / 2 - this.height);
                }
                else
                {
                    pos = new cxPoint3D(this.width / 2, this.length / 2, this.height / 2);
                }
                this.rotation.Z += this.rotation.Z == 180 ? 180 : 0;
                Acad3DSolid box = this.AcadDoc.ModelSpace.AddBox(pos.getPos(), this.width, this.length, this.height);

                //减去钻孔体
                if ((sg.GoodsType.Contains("掩门") || sg.GoodsType.Contains("翻门")) && goodsType != "上翻门")
                {
                    // Layout for doors other than "上翻门". Only "门铰孔" holes are cut, sorted by x
                    // then y so that consecutive dimensions chain from one hinge to the next. No
                    // other DrillData entry is subtracted in this method.
                    List<Drill> doorDrill = this.DrillData.Where(a => a.Name == "门铰孔").OrderBy(x => Convert.ToDouble(x.Transform.x)).ThenBy(y => Convert.ToDouble(y.Transform.y)).ToList();

                    int index = 0;                 //用来判断是否为第一个门铰
                    // Start of the next dimension on the measured axis. It is ob.Transform.z
                    // before the first hinge and the previous hinge's value afterwards.
                    double doorWallInScreenzInt = 0;
                    //缩放数值固定位20
                    int num = 20;
                    foreach (Drill d in doorDrill)
                    {
                        if (index == 0)
                        {
                            doorWallInScreenzInt = Convert.ToDouble(ob.Transform.z);
                        }
                        double[] doorWallInfo1 = new double[3];
                        double[] doorWallInfo2 = new double[3];
                        double[] doorWallInfo3 = new double[3];
                        double[] doorWallInfo4 = new double[3];
                        double doorWallInScreenyInt = 0;
                        double doorWallInScreenxInt = 0;
                        // 钻孔减去部分
                        cxDrill cd = new cxDrill(d);
                        cd.AcadDoc = this.AcadDoc;
                        Acad3DSolid hole = cd.Draw();
                        box.Boolean(AcBooleanType.acSubtraction, hole);
                        double jgzInt = 0;
                        //x y z 坐标值
                        jgzInt = Convert.ToDouble(d.Transform.z);
                        doorWallInScreenxInt = Convert.ToDouble(d.Transform.x);

                        // For "榻榻米" goods the measured value is the hinge x, the chain starts at
                        // sg.Transform.x, and the x and y offsets are zeroed.
                        if (sg.GoodsType.Contains("榻榻米"))
                        {
                            if (index == 0)
                            {
                                doorWallInScreenzInt = Convert.ToDouble(sg.Transform.x);
                            }
                            doorWallInScreenxInt = 0;
                            doorWallInScreenyInt = 0;
                            jgzInt = Convert.ToDouble(d.Transform.x);
                            // For "右开" or "左开" the measured value switches to the hinge y, and the
                            // chain starts at sg.Transform.y.
                            if (sg.OpenDir == "右开" || sg.OpenDir == "左开")
                            {
                                // The pivot y falls by sg.Transform.y once, at the first hinge.
                                if (index == 0) doorWall[1] -= Convert.ToDouble(sg.Transform.y);
                                if (index == 0)
                                {
                                    doorWallInScreenzInt = Convert.ToDouble(sg.Transform.y);
                                }
                                doorWallInScreenxInt = 0;
                                doorWallInScreenyInt = 0;
                                jgzInt = Convert.ToDouble(d.Transform.y);
                            }
                        }
                        double[] doorWallPrev = new double[3];
                        double[] doorWallHinge = new double[3];
                        //标注坐标系
                        SetPoint.ConvertPoint(doorWallInScreenxInt, doorWallInScreenyInt, jgzInt, doorWallHinge);
                        SetPoint.ConvertPoint(doorWallInScreenxInt, doorWallInScreenyInt, doorWallInScreenzInt, doorWallPrev);
                        SetPoint.ConvertPoint(doorWallInScreenxInt + num, doorWallInScreenyInt, doorWallInScreenzInt, doorWallInfo3);
                        SetPoint.ConvertPoint(doorWallInScreenxInt + num, doorWallInScreenyInt, 0, doorWallInfo4);
                        SetPoint.ConvertPoint(doorWallInScreenxInt + num, doorWallInScreenyInt, jgzInt, doorWallInfo2);
                        SetPoint.ConvertPoint(doorWallInScreenxInt + num, doorWallInScreenyInt, jgzInt, doorWallInfo1);
                        if (sg.GoodsType.Contains("榻榻米"))
                        {
                            // For "榻榻米" the first and third coordinates swap, so the measurement
                            // runs along X and the num offset goes along Z.
                            SetPoint.ConvertPoint(doorWallInScreenzInt, doorWallInScreenyInt, doorWallInScreenxInt + num, doorWallInfo3);
                            SetPoint.ConvertPoint(0, doorWallInScreenyInt, doorWallInScreenxInt + num, doorWallInfo4);
                            SetPoint.ConvertPoint(jgzInt, doorWallInScreenyInt, doorWallInScreenxInt + num, doorWallInfo2);
                            SetPoint.ConvertPoint(jgzInt, doorWallInScreenyInt, doorWallInScreenxInt + num, doorWallInfo1);
                            SetPoint.ConvertPoint(jgzInt, doorWallInScreenyInt, doorWallInScreenxInt, doorWallHinge);
                            SetPoint.ConvertPoint(doorWallInScreenzInt, doorWallInScreenyInt, doorWallInScreenxInt, doorWallPrev);
                            if (sg.OpenDir == "右开" || sg.OpenDir == "左开")
                            {
                                // Left or right opening puts the measured values in the second
                                // coordinate and shifts the first by sg.Transform.x, plus num for
                                // the extension ends, so the dimension runs along Y.
                                double offsetX = Convert.ToDouble(sg.Transform.x);
                                double offsetY = 0;
                                SetPoint.ConvertPoint(doorWallInScreenyInt + num + offsetX, doorWallInScreenzInt + offsetY, doorWallInScreenxInt, doorWallInfo3);
                                SetPoint.ConvertPoint(doorWallInScreenyInt + offsetX, 0 + offsetY, doorWallInScreenxInt + num, doorWallInfo4);
                                SetPoint.ConvertPoint(doorWallInScreenyInt + num + offsetX, jgzInt + offsetY, doorWallInScreenxInt, doorWallInfo2);
                                SetPoint.ConvertPoint(doorWallInScreenyInt + offsetX, jgzInt + offsetY, doorWallInScreenxInt + num, doorWallInfo1);
                                SetPoint.ConvertPoint(doorWallInScreenyInt + offsetX, jgzInt + offsetY, doorWallInScreenxInt, doorWallHinge);
                                SetPoint.ConvertPoint(doorWallInScreenyInt + offsetX, doorWallInScreenzInt + offsetY, doorWallInScreenxInt, doorWallPrev);
                            }
                        }
                        // AddDimAligned takes the two extension points and a text position.
                        // ScaleFactor 20 multiplies the text height and arrow size of 1, so both
                        // draw at 20 units.
                        AcadDimAligned oDim1 = this.AcadDoc.ModelSpace.AddDimAligned(doorWallInfo3, doorWallInfo2, doorWallInfo1);
                        oDim1.TextHeight = 1;
                        oDim1.ArrowheadSize = 1;
                        oDim1.TextColor = ACAD_COLOR.acBlue;
                        oDim1.TextFillColor = ACAD_COLOR.acBlue;
                        oDim1.ScaleFactor = 20;
                        // Each dimension and line in this layout is rotated by angle about the
                        // doorWall pivot.
                        BuiltMethod.RotateMethod(doorWall, angle, oDim1);
                        //初始门板X值台阶
                        AcadLine doorWall1 = this.AcadDoc.ModelSpace.AddLine(doorWallInfo3, doorWallPrev);
                        BuiltMethod.RotateMethod(doorWall, angle, doorWall1);
                        AcadLine doorWall2 = this.AcadDoc.ModelSpace.AddLine(doorWallInfo2, doorWallHinge);
                        BuiltMethod.RotateMethod(doorWall, angle, doorWall2);
                        // After the last hinge, a second dimension closes the chain to the door's
                        // far edge. By default that edge is sg height plus sg z: a hinge at 1800
                        // with height 2000 and z 10 gives a span from 1800 to 2010.
                        if (index == doorDrill.Count - 1)
                        {
                            doorWallInScreenzInt = jgzInt;
                            double[] doorWallInfo5 = new double[3];
                            SetPoint.ConvertPoint(doorWallInScreenxInt, doorWallInScreenyInt, doorWallInScreenzInt, doorWallInfo5);
                            double[] doorWallInfo6 = new double[3];
                            //门板的高 加 高偏差
                            SetPoint.ConvertPoint(doorWallInScreenxInt, doorWallInScreenyInt, Convert.ToDouble(sg.Transform.height) + Convert.ToDouble(sg.Transform.z), doorWallInfo6);
                            SetPoint.ConvertPoint(doorWallInScreenxInt + num, doorWallInScreenyInt, doorWallInScreenzInt, doorWallInfo3);
                            SetPoint.ConvertPoint(doorWallInScreenxInt + num, doorWallInScreenyInt, 0, doorWallInfo4);
                            SetPoint.ConvertPoint(doorWallInScreenxInt + num, doorWallInScreenyInt, Convert.ToDouble(sg.Transform.height) + Convert.ToDouble(sg.Transform.z), doorWallInfo2);
                            SetPoint.ConvertPoint(doorWallInScreenxInt + num, doorWallInScreenyInt, jgzInt, doorWallInfo1);
                            if (sg.GoodsType.Contains("榻榻米"))
                            {
                                SetPoint.ConvertPoint(doorWallInScreenzInt, doorWallInScreenyInt, doorWallInScreenxInt + num, doorWallInfo3);
                                SetPoint.ConvertPoint(0, doorWallInScreenyInt, doorWallInScreenxInt + num, doorWallInfo4);
                                // For "榻榻米" the far edge is sg x plus sg width.
                                SetPoint.ConvertPoint(Convert.ToDouble(sg.Transform.x) + Convert.ToDouble(sg.Transform.width), doorWallInScreenyInt, doorWallInScreenxInt + num, doorWallInfo2);
                                SetPoint.ConvertPoint(jgzInt, doorWallInScreenyInt, doorWallInScreenxInt + num, doorWallInfo1);
                                SetPoint.ConvertPoint(doorWallInScreenzInt, doorWallInScreenyInt, doorWallInScreenxInt, doorWallInfo5);
                                SetPoint.ConvertPoint(Convert.ToDouble(sg.Transform.x) + Convert.ToDouble(sg.Transform.width), doorWallInScreenyInt, doorWallInScreenxInt, doorWallInfo6);
                                if (sg.OpenDir == "右开" || sg.OpenDir == "左开")
                                {
                                    double offsetX = Convert.ToDouble(sg.Transform.x);
                                    double offsetY = 0;
                                    SetPoint.ConvertPoint(doorWallInScreenyInt + offsetX, doorWallInScreenzInt + offsetY, doorWallInScreenxInt + num, doorWallInfo3);
                                    SetPoint.ConvertPoint(doorWallInScreenyInt + offsetX, 0 + offsetY, doorWallInScreenxInt + num, doorWallInfo4);
                                    // For left or right opening the far edge is sg y plus sg
                                    // length.
                                    SetPoint.ConvertPoint(doorWallInScreenyInt + offsetX, Convert.ToDouble(sg.Transform.y) + Convert.ToDouble(sg.Transform.length) + offsetY, doorWallInScreenxInt + num, doorWallInfo2);
                                    SetPoint.ConvertPoint(doorWallInScreenyInt + offsetX, jgzInt + offsetY, doorWallInScreenxInt + num, doorWallInfo1);
                                    SetPoint.ConvertPoint(doorWallInScreenyInt + offsetX, doorWallInScreenzInt + offsetY, doorWallInScreenxInt, doorWallInfo5);
                                    SetPoint.ConvertPoint(doorWallInScreenyInt + offsetX, Convert.ToDouble(sg.Transform.y) + Convert.ToDouble(sg.Transform.length) + offsetY, doorWallInScreenxInt, doorWallInfo6);
                                }
                            }
                            AcadDimAligned oDim2 = this.AcadDoc.ModelSpace.AddDimAligned(doorWallInfo3, doorWallInfo2, doorWallInfo1);
                            oDim2.TextHeight = 1;
                            oDim2.ArrowheadSize = 1;
                            oDim2.TextColor = ACAD_COLOR.acBlue;
                            oDim2.TextFillColor = ACAD_COLOR.acBlue;
                            oDim2.ScaleFactor = 20;
                            BuiltMethod.RotateMethod(doorWall, angle, oDim2);

                            //最后一个门板X值台阶
                            AcadLine doorWall3 = this.AcadDoc.ModelSpace.AddLine(doorWallInfo3, doorWallInfo5);
                            BuiltMethod.RotateMethod(doorWall, angle, doorWall3);
                            AcadLine doorWall4 = this.AcadDoc.ModelSpace.AddLine(doorWallInfo2, doorWallInfo6);
                            BuiltMethod.RotateMethod(doorWall, angle, doorWall4);
                        }
                        // Carries this hinge's value into the next pass as the start of its
                        // dimension.
                        doorWallInScreenzInt = jgzInt;
                        index++;
                    }
                }

                if ((sg.GoodsType.Contains("掩门") || sg.GoodsType.Contains("翻门")) && goodsType == "上翻门")
                {
                    List<Drill> doorDrill = this.DrillData.Where(a => a.Name == "门铰孔").ToList();

                    double doorWallInScreenx = 0;  // 上一门铰的X
                    int index = 0;                 //用来判断是否为第一个门铰
                    foreach (Drill d in doorDrill)
                    {
                        if (index == 0)
                        {
                            // For the first hinge the chain starts at sg.Transform.x. Afterwards
                            // doorWallInScreenx holds the previous hinge x.
                            doorWallInScreenx = Convert.ToDouble(sg.Transform.x);
                        }
                        double[] doorWallInfo1 = new double[3];
                        double[] doorWallInfo2 = new double[3];
                        double[] doorWallInfo3 = new double[3];
                        double[] doorWallInfo4 = new double[3];
                        double jgzInt = 0;//门铰z坐标值
                        // 钻孔减去部分
                        cxDrill cd = new cxDrill(d);
                        cd.AcadDoc = this.AcadDoc;
                        Acad3DSolid hole = cd.Draw();
                        box.Boolean(AcBooleanType.acSubtraction, hole);
                        double jgxInt = 0;
                        jgxInt = Convert.ToDouble(d.Transform.x);
                        jgzInt = Convert.ToDouble(d.Transform.z);
                        if (sg.OpenDir == "上开")
                        {
                            // The dimension runs from the previous x to this hinge x at height
                            // jgzInt - 20 with y 0. For previous x 0, hinge x 150 and z 300, the
                            // ends are (0, 0, 280) and (150, 0, 280).
                            SetPoint.ConvertPoint(doorWallInScreenx, 0, jgzInt - 20, doorWallInfo1);
                            SetPoint.ConvertPoint(jgxInt, 0, jgzInt - 20, doorWallInfo3);
                            SetPoint.ConvertPoint(0, 0, jgzInt - 20, doorWallInfo2);
                            SetPoint.ConvertPoint(jgxInt, 0, jgzInt - 20, doorWallInfo4);
                            AcadDimAligned oDim = this.AcadDoc.ModelSpace.AddDimAligned(doorWallInfo1, doorWallInfo3, doorWallInfo4);
                            oDim.TextHeight = 1;
                            oDim.ArrowheadSize = 1;
                            oDim.TextColor = AppSetting.TaggingColor;
                            oDim.TextFillColor = AppSetting.TaggingColor;
                            oDim.ScaleFactor = 20;
                            double[] doorWallInfo5 = new double[3];
                            SetPoint.ConvertPoint(doorWallInScreenx, 0, jgzInt, doorWallInfo5);
                            // A vertical line runs from the dimension start up to the hinge
                            // height.
                            AcadLine doorWall1 = this.AcadDoc.ModelSpace.AddLine(doorWallInfo1, doorWallInfo5);
                            double[] doorWallInfo6 = new double[3];
                            SetPoint.ConvertPoint(jgxInt, 0, jgzInt - 20, doorWallInfo6);
                            AcadLine doorWall2 = this.AcadDoc.ModelSpace.AddLine(doorWallInfo3, doorWallInfo6);
                            if (index == doorDrill.Count - 1)
                            {
                                doorWallInScreenx = jgxInt;
                                //门板的宽 加 长偏差
                                double widthAndOffsetxInt = Convert.ToDouble(sg.Transform.width) + Convert.ToDouble(sg.Transform.x);
                                SetPoint.ConvertPoint(doorWallInScreenx, 0, jgzInt - 20, doorWallInfo1);
                                SetPoint.ConvertPoint(widthAndOffsetxInt, 0, jgzInt - 20, doorWallInfo3);
                                SetPoint.ConvertPoint(0, 0, jgzInt - 20, doorWallInfo2);
                                SetPoint.ConvertPoint(jgxInt, 0, jgzInt - 20, doorWallInfo4);
                                AcadDimAligned oDim1 = this.AcadDoc.ModelSpace.AddDimAligned(doorWallInfo1, doorWallInfo3, doorWallInfo4);
                                oDim1.TextHeight = 1;
                                oDim1.ArrowheadSize = 1;
                                oDim1.TextColor = AppSetting.TaggingColor;
                                oDim1.TextFillColor = AppSetting.TaggingColor;
                                oDim1.ScaleFactor = 20;
                                double[] doorWallInfo7 = new double[3];
                                SetPoint.ConvertPoint(doorWallInScreenx, 0, jgzInt, doorWallInfo7);
                                AcadLine doorWall3 = this.AcadDoc.ModelSpace.AddLine(doorWallInfo1, doorWallInfo7);
                                double[] doorWallInfo8 = new double[3];
                                SetPoint.ConvertPoint(widthAndOffsetxInt, 0, jgzInt - 20, doorWallInfo8);
                                AcadLine doorWall4 = this.AcadDoc.ModelSpace.AddLine(doorWallInfo3, doorWallInfo8);
                            }
                        }
                        else
                        {
                            SetPoint.ConvertPoint(doorWallInScreenx, 0, jgzInt - 20, doorWallInfo1);
                            SetPoint.ConvertPoint(jgxInt, 0, jgzInt - 20, doorWallInfo3);
                            SetPoint.ConvertPoint(jgxInt, 0, jgzInt - 20, doorWallInfo2);
                            SetPoint.ConvertPoint(jgxInt, 0, jgzInt - 20, doorWallInfo4);
                            AcadDimAligned oDim = this.AcadDoc.ModelSpace.AddDimAligned(doorWallInfo1, doorWallInfo3, doorWallInfo4);
                            //标尺字体放大门铰与门铰间的间距不变码数变大，第一个门铰没必要放大
                            if (index == 0)
                            {
                                oDim.TextHeight = 1;
                                oDim.ArrowheadSize = 1;
                            }
                            else
                            {
                                oDim.TextHeight = 1.3;
                                oDim.ArrowheadSize = 2;
                            }
                            oDim.TextColor = AppSetting.TaggingColor;
                            oDim.TextFillColor = AppSetting.TaggingColor;
                            oDim.ScaleFactor = 20;
                            double[] doorWallInfo5 = new double[3];
                            SetPoint.ConvertPoint(doorWallInScreenx, 0, jgzInt, doorWallInfo5);
                            AcadLine doorWall1 = this.AcadDoc.ModelSpace.AddLine(doorWallInfo1, doorWallInfo5);
                            double[] doorWallInfo6 = new double[3];
                            SetPoint.ConvertPoint(jgxInt, 0, jgzInt - 20, doorWallInfo6);
                            AcadLine doorWall2 = this.AcadDoc.ModelSpace.AddLine(doorWallInfo3, doorWallInfo6);
                            // 标注 标尺分段
                            if (index == doorDrill.Count - 1)
                            {
                                doorWallInScreenx = jgxInt;
                                // When OpenDir is not "上开", the closing edge comes from this
                                // part's width plus ob.Transform.x instead of the sg values.
                                double jghbfarx = Convert.ToDouble(this.width) + Convert.ToDouble(ob.Transform.x);  //柜体宽 加 柜体x长偏差 后板X长
                                SetPoint.ConvertPoint(doorWallInScreenx, 0, jgzInt - 20, doorWallInfo1);
                                SetPoint.ConvertPoint(jghbfarx, 0, jgzInt - 20, doorWallInfo3);
                                SetPoint.ConvertPoint(0, 0, jgzInt - 20, doorWallInfo2);
                                SetPoint.ConvertPoint(jgxInt, 0, jgzInt - 20, doorWallInfo4);
                                AcadDimAligned oDim1 = this.AcadDoc.ModelSpace.AddDimAligned(doorWallInfo1, doorWallInfo3, doorWallInfo4);
                                oDim1.TextHeight = 1;
                                oDim1.ArrowheadSize = 1;
                                oDim1.TextColor = AppSetting.TaggingColor;
                                oDim1.TextFillColor = AppSetting.TaggingColor;
                                oDim1.ScaleFactor = 20;
                                double[] doorWallInfo7 = new double[3];
                                SetPoint.ConvertPoint(doorWallInScreenx, 0, jgzInt, doorWallInfo7);
                                AcadLine doorWall3 = this.AcadDoc.ModelSpace.AddLine(doorWallInfo1, doorWallInfo7);
                                double[] doorWallInfo8 = new double[3];
                                SetPoint.ConvertPoint(jghbfarx, 0, jgzInt - 20, doorWallInfo8);
                                AcadLine doorWall4 = this.AcadDoc.ModelSpace.AddLine(doorWallInfo3, doorWallInfo8);
                            }
                        }
                        // Becomes the start of the next hinge's dimension.
                        doorWallInScreenx = jgxInt;
                        index++;
                    }
                }

                //按照读取的颜色元素显示颜色
                foreach (XmlNode nodeColor in this.ColorSetNode)
                {
                    // Same colour rules as in DrawDrill, with the last matching node setting
                    // TrueColor.
                    string name = nodeColor.Attributes["Name"].InnerText;
                    string goodType = nodeColor.Attributes["GoodsType"].InnerText;
                    int R = Convert.ToInt32(nodeColor.Attributes["R"].InnerText);
                    int G = Convert.ToInt32(nodeColor.Attributes["G"].InnerText);
                    int B = Convert.ToInt32(nodeColor.Attributes["B"].InnerText);
                    //特定部件名称设置
                    if (goodType == "" && name != "")
                    {
                        //柜体名称设置 因为要分辨玻璃板、板默认颜色 所以 特殊处理
                        if (this.name.Contains(name))
                        {
                            AcadAcCmColor pcolor = this.AcadDoc.Application.GetInterfaceObject("AutoCAD.AcCmColor.19");
                            pcolor.SetRGB(R, G, B);
                            box.TrueColor = pcolor;
                        }
                    }
                    //特定物体类型设置
                    else if (name == "" && goodType != "")
                    {
                        if (this.goodsType.Contains(goodType))
                        {
                            AcadAcCmColor pcolor = this.AcadDoc.Application.GetInterfaceObject("AutoCAD.AcCmColor.19");
                            pcolor.SetRGB(R, G, B);
                            box.TrueColor = pcolor;
                        }
                    }
                    //特定物体类型且部件名称
                    else if (name != "" && goodType != "")
                    {
                        if (this.name.Contains(name) && this.goodsType.Contains(goodType))
                        {
                            AcadAcCmColor pcolor = this.AcadDoc.Application.GetInterfaceObject("AutoCAD.AcCmColor.19");
                            pcolor.SetRGB(R, G, B);
                            box.TrueColor = pcolor;
                        }
                    }
                }
                if (((this.rotation.Z) % 90 == 45) || ((this.rotation.Z) % 90 == -45))
                {
                    this.rotation.Z = ((this.rotation.Z) % 90 == 45) ? -this.rotation.Z : this.rotation.Z;
                }
                // Only the box with its hinge holes is transformed. The dimensions and lines added
                // above keep their positions.
                box.TransformBy(this.getTransform());
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(typeof(cxPartPanel), "DrawDrill矩形板部件！" + ex.Message);
            }
        }
    }
}
