/*
 * Inserts the DWG file named by a part's model path into the AutoCAD model space, scales it to the
 * part's width, length and height, and places it. The constructor reads the part, its parent group
 * and the caller's angle and origin. AcadDoc, GoodsType and, for Drill and DrawDrill, ColorSetNode
 * are assigned afterwards and must be set before drawing, or the call ends in its logged exception
 * path. Draw1 positions the block through getGlobal from an offset built from the part's size and
 * name, while Draw, Drill and DrawDrill rotate (x2, y2, z2) about origin by angle and move the
 * block's bounding-box centre there. Drill and DrawDrill then color the block from ColorSetNode
 * rules, and DrawDrill also draws the part's holes as solids.
 */
using AutoCAD;
using Model;
using System;
using System.Linq;
using System.Xml;

namespace CadDraw.Method
{
    public class cxPartModel : cxObjectPart
    {
        #region 属性
        /// <summary>
        /// Not assigned by the constructor; every drawing method inserts into this document's model
        /// space, so it must be set before any of them runs.
        /// </summary>
        public AcadDocument AcadDoc { get; set; }
        /// <summary>
        /// Path of the block file to insert; the constructor turns it into a .dwg path, and Draw1
        /// may rewrite it in place.
        /// </summary>
        public String modelfile { get; set; }
        /// <summary>
        /// A value of 1 mirrors the inserted block before scaling; any other value takes the
        /// unmirrored path, which in Draw, Drill and DrawDrill adds the rotations about the block
        /// centre.
        /// </summary>
        public int Flip { get; set; }
        /// <summary>
        /// Color rules read by Drill and DrawDrill; each node needs Name, GoodsType, R, G and B
        /// attributes, otherwise the loop stops in the logged exception path after the block is
        /// already placed.
        /// </summary>
        public XmlNodeList ColorSetNode { get; set; }
        /// <summary>
        /// Assigned by the caller, not from the constructor's goodsTypes argument; Draw, Drill and
        /// DrawDrill call Contains on it, so a null value sends those calls to their logged
        /// exception path.
        /// </summary>
        public string GoodsType { get; set; }
        public double ax
        {
            get;
            set;
        }
        public double ay
        {
            get;
            set;
        }
        public double az
        {
            get;
            set;
        }
        public double x
        {
            get;
            set;
        }
        public double y
        {
            get;
            set;
        }
        public double z
        {
            get;
            set;
        }
        /// <summary>
        /// With y2 and z2, the part's target point before rotation; Draw, Drill and DrawDrill
        /// rotate it about origin by angle and move the block's centre onto the result.
        /// </summary>
        public double x2
        {
            get;
            set;
        }
        public double y2
        {
            get;
            set;
        }
        public double z2
        {
            get;
            set;
        }
        public double singleaz
        {
            get;
            set;
        }
        public double singleay
        {
            get;
            set;
        }
        public double singleax
        {
            get;
            set;
        }
        /// <summary>
        /// Translation of the parent group read from its Transform, or (0, 0, 0) when the parent
        /// has no Transform.
        /// </summary>
        public double[] gpos
        {
            get;
            set;
        }
        /// <summary>
        /// Rotation supplied by the caller and applied about origin to the target point and to
        /// drill holes; when it is a multiple of 180 the unflipped block also gets a half turn.
        /// </summary>
        public double angle
        {
            get;
            set;
        }
        /// <summary>
        /// Centre of the angle rotation; DrawDrill also reads origin[0] and origin[1] as the base
        /// of each hole position.
        /// </summary>
        public double[] origin
        {
            get;
            set;
        }
        #endregion

        public string Terminal { get; set; }

        /// <summary>
        /// terminal must parse with Convert.ToBoolean ("True" or "False", any case); other text
        /// throws FormatException out of the constructor, and null counts as false.
        /// </summary>
        public cxPartModel(Model.Object obj,string goodsTypes, Model.SingleGroup Parent,double angle1, double[] origin1, string terminal)
            : base()
        {
            // Runs first so the inherited members read below, such as rotation, are filled from
            // obj before this constructor adjusts them.
            base.getPart(obj, this);
            modelfile = obj.Transform.modelfile;
            // Replace swaps every ".c3d" occurrence in the path, not only the extension, so a
            // folder name containing that text changes too.
            modelfile = modelfile.Replace(".c3d", ".dwg");
            // When true, the path is rebuilt under the folder returned by GetRgeditMethod, keeping
            // everything after the "定制产品" segment.
            if (Convert.ToBoolean(terminal))
            {
                string a = "";
                BuiltMethod.GetRgeditMethod(out a);

                // index + 4 skips the four characters of "定制产品"; for "D:\m\定制产品\a\b.dwg" and a =
                // "E:\r" the result is "E:\r\定制产品\a\b.dwg". If the segment is absent, IndexOf
                // gives -1 and the kept tail starts at character 3 of the old path.
                int index = modelfile.IndexOf("定制产品");
                modelfile = a + "\\定制产品" + modelfile.Substring(index + 4, modelfile.Length - (index + 4));
                // Replace here also hits every occurrence of the old extension text; a path
                // already ending in .dwg is left unchanged.
                string str = System.IO.Path.GetExtension(modelfile);
                modelfile = modelfile.Replace(str, ".dwg");
            }

            ax = Convert.ToDouble(obj.Transform.ax);
            ay = Convert.ToDouble(obj.Transform.ay);
            az = Convert.ToDouble(obj.Transform.az);
            x = Convert.ToDouble(obj.Transform.x);
            y = Convert.ToDouble(obj.Transform.y);
            z = Convert.ToDouble(obj.Transform.z);
            x2 = Convert.ToDouble(obj.Transform.x2);
            y2 = Convert.ToDouble(obj.Transform.y2);
            z2 = Convert.ToDouble(obj.Transform.z2);

            double singleaz = Parent.Transform == null ? 0 : Convert.ToDouble(Parent.Transform.az);
            double singleay = Parent.Transform == null ? 0 : Convert.ToDouble(Parent.Transform.ax);
            double singleax = Parent.Transform == null ? 0 : Convert.ToDouble(Parent.Transform.ay);
            Transform mTransform = Parent.Transform;
                // A parent without a Transform is treated as placed at the origin.
                gpos = new double[3];
            if (mTransform == null)
            {
                gpos[0] = 0;
                gpos[1] = 0;
                gpos[2] = 0;
            } 
            else
            {
                gpos[0] = Convert.ToDouble(mTransform.x);
                gpos[1] = Convert.ToDouble(mTransform.y);
                gpos[2] = Convert.ToDouble(mTransform.z);
            } 

            angle = angle1;
            origin = origin1;
            // For goodsTypes containing "榻榻米", a part turned ±90 about X or Y with a nonzero Z
            // turn gets 90 added to both X and Y, and every such part gets 180 added to Z; for
            // example (90, 0, 30) becomes (180, 90, 210) and (0, 0, 0) becomes (0, 0, 180).
            if (goodsTypes.Contains("榻榻米"))
            {
                if ((base.rotation.X == -90 || base.rotation.X == 90 || base.rotation.Y == -90 || base.rotation.Y == 90) && base.rotation.Z != 0)
                {
                    base.rotation.Y += 90;
                    base.rotation.X += 90;
                }
                base.rotation.Z += 180;
            }
            Flip = obj.Transform.Flip;
        }

        /// <summary>
        /// Places the block through getGlobal instead of the rotated x2, y2, z2 point used by the
        /// other drawing methods; it neither colors the block nor draws holes.
        /// </summary>
        public void Draw1()
        {
            try
            {
                if (!System.IO.File.Exists(modelfile))
                    return;
                // The left/right swap runs after the existence check and is stored back in
                // modelfile, so a missing counterpart file fails in InsertBlock and is only
                // logged, and a second call swaps the name back.
                if (modelfile.Contains("CH楼梯柜扶梯(右)"))
                {
                    modelfile = modelfile.Replace("CH楼梯柜扶梯(右)", "CH楼梯柜扶梯(左)");
                }
                else if (modelfile.Contains("CH楼梯柜扶梯(左)"))
                {
                    modelfile = modelfile.Replace("CH楼梯柜扶梯(左)", "CH楼梯柜扶梯(右)");
                }
                // Default offset is the half-size of the part; Direction's result then picks a
                // different offset, and codes 1 and 2 give the same one.
                Model.cxPoint3D pos = new cxPoint3D(width / 2, length / 2, height / 2);

                int a = BuiltMethod.Direction(width, length, height);
                if (a == 1)
                {
                    pos.X = -width / 2;
                    pos.Y = -length / 2;
                    pos.Z = height / 2;
                }
                else if (a == 2)
                {
                    pos.X = -width / 2;
                    pos.Y = -length / 2;
                    pos.Z = height / 2;
                }
                else if (a == 3)
                {
                    pos.X = 0;
                    pos.Z = height / 2;
                    if (rotation.Z % 180 != 0)
                    {
                        pos.X = -width / 2;
                        pos.X += length / 2;
                        pos.Y = -width / 2;
                    }
                }

                // Name rules override the Direction choice; a name matching both checks ends with
                // the "调整脚" offset because it is tested last.
                if (name.Contains("拉手") || name.Contains("裤管"))
                {
                    pos.X = 0;
                    pos.Y = -length / 2;
                    pos.Z = 0;
                }
                if (name.Contains("调整脚"))
                {
                    pos.X = -width / 2;
                    pos.Y = -length / 2;
                    pos.Z = height / 2;
                }
                // Inserted at scale 1 and rotation 0, so the first bounding box below measures the
                // block's own extents.
                AcadBlockReference br = this.AcadDoc.ModelSpace.InsertBlock(pos.getPos(), modelfile, 1, 1, 1, 0);
                object oMin, oMax;
                double[] posCenter = new double[3];
                // Mirrors across a line parallel to Y through the box centre, which reverses the
                // block along X; Mirror returns a new reference, so the original is deleted and br
                // is switched to the copy.
                if (Flip == 1)
                {
                    br.GetBoundingBox(out oMin, out oMax);
                    posCenter[0] = (((double[])oMax)[0] + ((double[])oMin)[0]) / 2;
                    posCenter[1] = (((double[])oMax)[1] + ((double[])oMin)[1]) / 2;
                    posCenter[2] = (((double[])oMax)[2] + ((double[])oMin)[2]) / 2;
                    double[] min = { posCenter[0], posCenter[1] - length/2, posCenter[2] };
                    double[] max = { posCenter[0], posCenter[1] + length / 2, posCenter[2] };
                    AcadBlockReference mirrored = br.Mirror(min, max);
                    br.Delete();
                    br = mirrored;
                }
                // Each scale factor is target size over measured extent; a width of 600 and an X
                // extent of 300 give XScaleFactor 2. A zero extent gives an infinite factor.
                br.GetBoundingBox(out oMin, out oMax);
                br.XScaleFactor = width / Math.Abs(((double[])oMax)[0] - ((double[])oMin)[0]);
                br.YScaleFactor = length / Math.Abs(((double[])oMax)[1] - ((double[])oMin)[1]);
                br.ZScaleFactor = height / Math.Abs(((double[])oMax)[2] - ((double[])oMin)[2]);
                // The transform is applied after scaling, so the final box is measured afterwards
                // and its centre moved onto getGlobal(pos); measuring earlier would miss the move
                // made by the transform.
                br.TransformBy(getTransform());
                br.GetBoundingBox(out oMin, out oMax);
                posCenter[0] = (((double[])oMax)[0] + ((double[])oMin)[0]) / 2;
                posCenter[1] = (((double[])oMax)[1] + ((double[])oMin)[1]) / 2;
                posCenter[2] = (((double[])oMax)[2] + ((double[])oMin)[2]) / 2;
                br.Move(posCenter, getGlobal(pos).getPos());

            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(typeof(cxPartModel), "Draw模型部件！" + ex.Message);
            }
            return;
        }

        /// <summary>
        /// Places the block at the rotated x2, y2, z2 point without coloring it or drawing holes.
        /// </summary>
        public override void Draw()
        {
            if (!System.IO.File.Exists(modelfile))
                return;
            try
            {
                // x2, y2, z2 are rotated about origin by angle to get the world target point.
                double[] pos = new double[3] { Convert.ToDouble(x2), Convert.ToDouble(y2), Convert.ToDouble(z2) };//转为世界坐标系

                // A temporary point is rotated because RotateMethod acts on a drawing entity; its
                // new coordinates become the target and the point is deleted so it does not stay
                // in the drawing.
                AcadPoint ap = AcadDoc.ModelSpace.AddPoint(pos);
                BuiltMethod.RotateMethod(origin, angle, ap);
                pos = ap.Coordinates;
                ap.Delete();
                AcadBlockReference br = this.AcadDoc.ModelSpace.InsertBlock(pos, modelfile, 1, 1, 1, 0);
                object oMin, oMax;
                double[] posCenter = new double[3];
                // Same mirror step as in Draw1: reflection along X about the box centre, replacing
                // br with the mirrored copy.
                if (Flip == 1)
                {
                    br.GetBoundingBox(out oMin, out oMax);
                    posCenter[0] = (((double[])oMax)[0] + ((double[])oMin)[0]) / 2;
                    posCenter[1] = (((double[])oMax)[1] + ((double[])oMin)[1]) / 2;
                    posCenter[2] = (((double[])oMax)[2] + ((double[])oMin)[2]) / 2;
                    double[] min = { posCenter[0], posCenter[1] - length/2, posCenter[2] };
                    double[] max = { posCenter[0], posCenter[1] + length/2, posCenter[2] };
                    AcadBlockReference mirrored = br.Mirror(min, max);
                    br.Delete();
                    br = mirrored;
                }
                // Scaling happens before the rotation in getTransform so the factors match the
                // block's own X, Y and Z extents.
                br.GetBoundingBox(out oMin, out oMax);
                br.XScaleFactor = width / Math.Abs(((double[])oMax)[0] - ((double[])oMin)[0]);
                br.YScaleFactor = length / Math.Abs(((double[])oMax)[1] - ((double[])oMin)[1]);
                br.ZScaleFactor = height / Math.Abs(((double[])oMax)[2] - ((double[])oMin)[2]);

                br.GetBoundingBox(out oMin, out oMax);
                posCenter[0] = (((double[])oMax)[0] + ((double[])oMin)[0]) / 2;
                posCenter[1] = (((double[])oMax)[1] + ((double[])oMin)[1]) / 2;
                posCenter[2] = (((double[])oMax)[2] + ((double[])oMin)[2]) / 2;
                // The 180 added to the parent's Z rotation stays on the parent after this call, so
                // each call on a "推拉镜" part adds another 180.
                if (name.Contains("推拉镜"))
                    base.Parent.rotation.Z += 180;
                // The negated X rotation is stored on the part, so each further call for a "榻榻米翻门"
                // goods type flips its sign again.
                if (GoodsType.Contains("榻榻米翻门"))
                    rotation.X = -rotation.X;
                br.TransformBy(getTransform());
                br.GetBoundingBox(out oMin, out oMax);
                posCenter[0] = (((double[])oMax)[0] + ((double[])oMin)[0]) / 2;
                posCenter[1] = (((double[])oMax)[1] + ((double[])oMin)[1]) / 2;
                posCenter[2] = (((double[])oMax)[2] + ((double[])oMin)[2]) / 2;

                // Unflipped blocks get a half turn about their box centre when angle is a multiple
                // of 180, including 0; with angle 90 no half turn is made.
                if (Flip != 1)
                {
                    BuiltMethod.RotateMethod(posCenter, 0, br);
                    if (angle % 180 == 0)
                        br.Rotate(posCenter, Math.PI);
                }
                // The box is measured again after the rotations so the final move lines up the
                // current centre with the target.
                br.GetBoundingBox(out oMin, out oMax);
                posCenter[0] = (((double[])oMax)[0] + ((double[])oMin)[0]) / 2;
                posCenter[1] = (((double[])oMax)[1] + ((double[])oMin)[1]) / 2;
                posCenter[2] = (((double[])oMax)[2] + ((double[])oMin)[2]) / 2;
                if (GoodsType.Contains("榻榻米翻门"))
                    pos[2] = pos[2] + height - Convert.ToDouble(height);
                // Moves the bounding-box centre onto the rotated target point.
                br.Move(posCenter, pos);

            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(typeof(cxPartModel), "DrawDrill模型部件！" + ex.Message);
            }
            return;
        }

        /// <summary>
        /// Same placement as Draw, apart from the foot rotations below and no "榻榻米翻门" sign change,
        /// followed by coloring from ColorSetNode.
        /// </summary>
        public void Drill()
        {
            if (!System.IO.File.Exists(modelfile))
                return;
            try
            {
                bool mirror = true;
                double[] pos = new double[3] { Convert.ToDouble(x2), Convert.ToDouble(y2), Convert.ToDouble(z2) };//转为世界坐标系

                AcadPoint ap = AcadDoc.ModelSpace.AddPoint(pos);
                BuiltMethod.RotateMethod(origin, angle, ap);
                pos = ap.Coordinates;
                ap.Delete();
                AcadBlockReference br = this.AcadDoc.ModelSpace.InsertBlock(pos, modelfile, 1, 1, 1, 0);
                object oMin, oMax;
                double[] posCenter = new double[3];
                if (Flip == 1)
                {
                    br.GetBoundingBox(out oMin, out oMax);
                    posCenter[0] = (((double[])oMax)[0] + ((double[])oMin)[0]) / 2;
                    posCenter[1] = (((double[])oMax)[1] + ((double[])oMin)[1]) / 2;
                    posCenter[2] = (((double[])oMax)[2] + ((double[])oMin)[2]) / 2;
                    double[] min = { posCenter[0], posCenter[1] - length/2, posCenter[2] };
                    double[] max = { posCenter[0], posCenter[1] + length/2, posCenter[2] };
                    AcadBlockReference mirrored = br.Mirror(min, max);
                    br.Delete();
                    br = mirrored;
                }
                br.GetBoundingBox(out oMin, out oMax);
                br.XScaleFactor = width / Math.Abs(((double[])oMax)[0] - ((double[])oMin)[0]);
                br.YScaleFactor = length / Math.Abs(((double[])oMax)[1] - ((double[])oMin)[1]);
                br.ZScaleFactor = height / Math.Abs(((double[])oMax)[2] - ((double[])oMin)[2]);

                br.GetBoundingBox(out oMin, out oMax);
                posCenter[0] = (((double[])oMax)[0] + ((double[])oMin)[0]) / 2;
                posCenter[1] = (((double[])oMax)[1] + ((double[])oMin)[1]) / 2;
                posCenter[2] = (((double[])oMax)[2] + ((double[])oMin)[2]) / 2;
                if (name.Contains("推拉镜"))
                    base.Parent.rotation.Z += 180;
                // Any "推拉镜" change to the parent's Z rotation is made just before this call, so
                // getTransform already sees it.
                br.TransformBy(getTransform());
                br.GetBoundingBox(out oMin, out oMax);
                posCenter[0] = (((double[])oMax)[0] + ((double[])oMin)[0]) / 2;
                posCenter[1] = (((double[])oMax)[1] + ((double[])oMin)[1]) / 2;
                posCenter[2] = (((double[])oMax)[2] + ((double[])oMin)[2]) / 2;

                if (Flip != 1)
                {
                    BuiltMethod.RotateMethod(posCenter, 0, br);
                    // Goods types containing "柜脚" get a quarter turn clockwise about the centre;
                    // other parts get the half turn when angle is a multiple of 180, and names
                    // containing "金属脚" get neither.
                    if (GoodsType.Contains("柜脚") && !name.Contains("金属脚"))
                    {
                        br.Rotate(posCenter, -Math.PI / 2);
                    }
                    else if (!name.Contains("金属脚") && mirror)
                    {
                        if (angle % 180 == 0)
                            br.Rotate(posCenter, Math.PI);
                    }
                }
                br.GetBoundingBox(out oMin, out oMax);
                posCenter[0] = (((double[])oMax)[0] + ((double[])oMin)[0]) / 2;
                posCenter[1] = (((double[])oMax)[1] + ((double[])oMin)[1]) / 2;
                posCenter[2] = (((double[])oMax)[2] + ((double[])oMin)[2]) / 2;
                if (GoodsType.Contains("榻榻米翻门"))
                    pos[2] = pos[2] + height - Convert.ToDouble(height);
                br.Move(posCenter, pos);
                // Each node is checked in order and a later match replaces an earlier color, so
                // the last matching rule wins; a node with both Name and GoodsType empty matches
                // nothing.
                foreach (XmlNode modelItem in ColorSetNode)
                {
                    // This local name hides the inherited one, so the part's own name is read as
                    // base.name below.
                    string name = modelItem.Attributes["Name"].InnerText;
                    string goodstype = modelItem.Attributes["GoodsType"].InnerText;//产品类型
                    int modelR = Convert.ToInt32(modelItem.Attributes["R"].InnerText);//颜色配置值
                    int modelG = Convert.ToInt32(modelItem.Attributes["G"].InnerText);//颜色配置值
                    int modelB = Convert.ToInt32(modelItem.Attributes["B"].InnerText);//颜色配置值
                    if (goodstype == "" && name != "")
                    {
                        if (base.name.Contains(name))
                        {
                            // A new color object is created for each match and set as the block's
                            // TrueColor from the node's R, G and B values.
                            AcadAcCmColor oColor = AcadDoc.Application.GetInterfaceObject("AutoCAD.AcCmColor.19");
                            oColor.SetRGB(modelR, modelG, modelB);
                            br.TrueColor = oColor;
                        }
                    }
                    else if (name == "" && goodstype != "")
                    {
                        if (GoodsType.Contains(goodstype))
                        {
                            AcadAcCmColor oColor = AcadDoc.Application.GetInterfaceObject("AutoCAD.AcCmColor.19");
                            oColor.SetRGB(modelR, modelG, modelB);
                            br.TrueColor = oColor;
                        }
                    }
                    else if (name != "" && goodstype != "")
                    {
                        if (base.name.Contains(name) && GoodsType.Contains(goodstype))
                        {
                            AcadAcCmColor oColor = AcadDoc.Application.GetInterfaceObject("AutoCAD.AcCmColor.19");
                            oColor.SetRGB(modelR, modelG, modelB);
                            br.TrueColor = oColor;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(typeof(cxPartModel), "DrawDrill模型部件！" + ex.Message);
            }
            return;
        }

        /// <summary>
        /// Same placement and coloring as Drill, except that it negates X rotation for "榻榻米翻门"
        /// instead of turning "柜脚" parts, and it draws the part's holes before the final move.
        /// </summary>
        public void DrawDrill()
        {
            if (!System.IO.File.Exists(modelfile))
                return;
            try
            {
                double[] pos = new double[3] { Convert.ToDouble(x2), Convert.ToDouble(y2), Convert.ToDouble(z2) };//转为世界坐标系

                AcadPoint ap = AcadDoc.ModelSpace.AddPoint(pos);
                BuiltMethod.RotateMethod(origin, angle, ap);
                pos = ap.Coordinates;
                ap.Delete();
                AcadBlockReference br = this.AcadDoc.ModelSpace.InsertBlock(pos, modelfile, 1, 1, 1, 0);
                object oMin, oMax;
                double[] posCenter = new double[3];
                if (Flip == 1)
                {
                    br.GetBoundingBox(out oMin, out oMax);
                    posCenter[0] = (((double[])oMax)[0] + ((double[])oMin)[0]) / 2;
                    posCenter[1] = (((double[])oMax)[1] + ((double[])oMin)[1]) / 2;
                    posCenter[2] = (((double[])oMax)[2] + ((double[])oMin)[2]) / 2;
                    double[] min = { posCenter[0], posCenter[1] - length/2, posCenter[2] };
                    double[] max = { posCenter[0], posCenter[1] + length/2, posCenter[2] };
                    AcadBlockReference mirrored = br.Mirror(min, max);
                    br.Delete();
                    br = mirrored;
                }
                br.GetBoundingBox(out oMin, out oMax);
                br.XScaleFactor = width / Math.Abs(((double[])oMax)[0] - ((double[])oMin)[0]);
                br.YScaleFactor = length / Math.Abs(((double[])oMax)[1] - ((double[])oMin)[1]);
                br.ZScaleFactor = height / Math.Abs(((double[])oMax)[2] - ((double[])oMin)[2]);

                br.GetBoundingBox(out oMin, out oMax);
                posCenter[0] = (((double[])oMax)[0] + ((double[])oMin)[0]) / 2;
                posCenter[1] = (((double[])oMax)[1] + ((double[])oMin)[1]) / 2;
                posCenter[2] = (((double[])oMax)[2] + ((double[])oMin)[2]) / 2;
                if (name.Contains("推拉镜"))
                    base.Parent.rotation.Z += 180;
                if (GoodsType.Contains("榻榻米翻门"))
                    base.rotation.X = -base.rotation.X;
                br.TransformBy(getTransform());
                br.GetBoundingBox(out oMin, out oMax);
                posCenter[0] = (((double[])oMax)[0] + ((double[])oMin)[0]) / 2;
                posCenter[1] = (((double[])oMax)[1] + ((double[])oMin)[1]) / 2;
                posCenter[2] = (((double[])oMax)[2] + ((double[])oMin)[2]) / 2;

                if (Flip != 1)
                {
                    BuiltMethod.RotateMethod(posCenter, 0, br);

                    if (angle % 180 == 0)
                        br.Rotate(posCenter, Math.PI);
                }
                br.GetBoundingBox(out oMin, out oMax);
                posCenter[0] = (((double[])oMax)[0] + ((double[])oMin)[0]) / 2;
                posCenter[1] = (((double[])oMax)[1] + ((double[])oMin)[1]) / 2;
                posCenter[2] = (((double[])oMax)[2] + ((double[])oMin)[2]) / 2;
                if (GoodsType.Contains("榻榻米翻门"))
                    pos[2] = pos[2] + height - Convert.ToDouble(height);
                // Each hole is built as a separate solid and rotated by the part angle about a
                // point built from origin and the hole's own y and z. The holes are not moved with
                // the block, so they do not follow pos.
                foreach (Model.Drill hole in DrillData)
                {
                    cxDrill drill = new cxDrill(hole);
                    drill.AcadDoc = AcadDoc;
                    Acad3DSolid holedr = drill.Draw();
                    // Example: origin (100, 200, 0) and a hole with y 32, z 50 and z0 10 give
                    // (100, 232, 40) before rotation.
                    double[] positionHole = new double[3] { origin[0], origin[1] + Convert.ToDouble(hole.Transform.y), Convert.ToDouble(hole.Transform.z) - Convert.ToDouble(hole.Transform.z0) };
                    BuiltMethod.RotateMethod(positionHole, angle, holedr);
                }
                // The holes are finished before this move, so moving the block changes only the
                // block itself.
                br.Move(posCenter, pos);
                // Color rules match Drill: name only, goods type only, or both must be contained
                // in the part's name and GoodsType.
                foreach (XmlNode modelItem in ColorSetNode)
                {
                    string name = modelItem.Attributes["Name"].InnerText;
                    string goodstype = modelItem.Attributes["GoodsType"].InnerText;//产品类型
                    int modelR = Convert.ToInt32(modelItem.Attributes["R"].InnerText);//颜色配置值
                    int modelG = Convert.ToInt32(modelItem.Attributes["G"].InnerText);//颜色配置值
                    int modelB = Convert.ToInt32(modelItem.Attributes["B"].InnerText);//颜色配置值
                    if (goodstype == "" && name != "")
                    {
                        if (base.name.Contains(name))
                        {
                            AcadAcCmColor oColor = AcadDoc.Application.GetInterfaceObject("AutoCAD.AcCmColor.19");
                            oColor.SetRGB(modelR, modelG, modelB);
                            br.TrueColor = oColor;
                        }
                    }
                    else if (name == "" && goodstype != "")
                    {
                        if (GoodsType.Contains(goodstype))
                        {
                            AcadAcCmColor oColor = AcadDoc.Application.GetInterfaceObject("AutoCAD.AcCmColor.19");
                            oColor.SetRGB(modelR, modelG, modelB);
                            br.TrueColor = oColor;
                        }
                    }
                    else if (name != "" && goodstype != "")
                    {
                        if (base.name.Contains(name) && GoodsType.Contains(goodstype))
                        {
                            AcadAcCmColor oColor = AcadDoc.Application.GetInterfaceObject("AutoCAD.AcCmColor.19");
                            oColor.SetRGB(modelR, modelG, modelB);
                            br.TrueColor = oColor;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(typeof(cxPartModel), "DrawDrill模型部件！" + ex.Message);
            }
            return;
        }
    }
}
