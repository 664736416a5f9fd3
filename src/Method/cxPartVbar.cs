/*
 * Builds an AutoCAD solid for a vertically extruded cabinet part. The constructor copies data from
 * a model object, takes the parent's rotation, and turns the outline into 2D points relative to
 * the part. Draw and DrawDrill then make a closed polyline with arc bulges from those points,
 * convert it to a region, extrude it by the part height and move it into place with the part
 * transform. DrawDrill also cuts drill and slot solids out of the part and applies RGB colours
 * from XML nodes before that transform. Both methods repeat the solid as a rectangular array for
 * louver parts or parts with a shape width. AcadDoc must be set before either method is called.
 */
using CadDraw.Method;
using Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml;

namespace CadDraw.Method
{
    public class cxPartVbar : Model.cxObjectPart
    {
        /// <summary>
        /// 当前Acad文档
        /// </summary>
        public AutoCAD.AcadDocument AcadDoc { get; set; }
        /// <summary>
        /// Outline vertices in part-local X/Y; R is an arc angle that the draw methods turn into a
        /// polyline bulge, and 0 means a straight edge.
        /// </summary>
        public List<Position> Shape { get; set; }
        /// <summary>
        /// 部件颜色设置节点
        /// </summary>
        public XmlNodeList ColorSetNode { get; set; }
        /// <summary>
        /// 板材类型
        /// </summary>
        public string GoodsType { get; set; }

        public string CrmName { get; set; }

        /// <summary>
        /// Angle in degrees that is read only by the array step to choose the array direction; it
        /// is reduced to the range 0 to 360 there.
        /// </summary>
        public double CgAz { get; set; }

        /// <summary>
        /// When nonzero, this forces the array step even if CrmName has no louver marker.
        /// </summary>
        public double shapewidth { get; set; }

        /// <summary>
        /// Keeps the parent's original Z rotation so the Roman column step can restore it after
        /// zeroing it.
        /// </summary>
        public double SgAz { get; set; }

        /// <summary>
        /// 部件属性构造函数,初始化部件位置，方向，和造型
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="parent"></param>
        public cxPartVbar(Model.Object obj, Model.cxObject parent, string goodsType)
        {
            getPart(obj, this);
            this.Parent = parent;
            // A null CrmName becomes the text "null", so the Contains calls below and in the draw
            // methods never see null.
            this.CrmName = obj.CrmName == null ? "null" : obj.CrmName;
            //部件须要继承父件的方向
            this.rotation.X = this.Parent.rotation.X;
            this.rotation.Y = this.Parent.rotation.Y;
            this.rotation.Z = this.Parent.rotation.Z;
            // Taken before any change to rotation.Z, so it always holds the parent's value.
            this.SgAz = Convert.ToDouble(this.Parent.rotation.Z);
            this.shapewidth = obj.Transform.shapewidth;
            this.GoodsType = goodsType;
            // For door core parts, X is reset to 0 and a negative Z rotation is made positive,
            // e.g. -90 becomes 90.
            if (CrmName.Contains("GR-XS2-01门芯"))
            {
                this.position.X = 0;
                this.rotation.Z = Math.Abs(this.rotation.Z);
            }
            if ((this.name == "FX-73 扣盖" || this.name =="FX-79 通用六格门条竖")&& goodsType =="上翻门")
            {
                // Subtracting Y from itself sets Y to 0 for these two named parts on flip-up
                // doors.
                this.position.Y = this.position.Y - this.position.Y;
            }
            Shape = new List<Position>();
            //造型
            if (obj.Transform.Shape == null)
            {
                
                // With no Shape, the raw shape data is read as absolute 3D points and shifted by
                // parent plus part position to make them local. Example: parent X 100, part X 20
                // and point X 150 give a local X of 30. Z is dropped and R is set to 0, so every
                // edge stays straight.
                List<cxPoint3D> data = new List<cxPoint3D>();
                BuiltMethod.getShape3D(obj.Transform.shapedata, data);

                for (int i = 0; i< data.Count; i++)
                {
                    data[i].X = data[i].X - (this.Parent.position.X + this.position.X);
                    data[i].Y = data[i].Y - (this.Parent.position.Y + this.position.Y);
                    data[i].Z = data[i].Z - (this.Parent.position.Z + this.position.Z);
                    Position p = new Position();
                    p.X = data[i].X;
                    p.Y = data[i].Y;
                    p.R = 0;
                    this.Shape.Add(p);
                }
            }
            else
            {
                BuiltMethod.getShape2(obj.Transform.Shape, Shape, false, 0, 0);
            }
            
        }

        /// <summary>
        /// 部件绘图（门板，抽面板）
        /// </summary>
        public override void Draw()
        {
            // Each call negates the stored height, so the extrusion runs the other way for flip-up
            // doors; a second call flips it back.
            if (this.GoodsType == "上翻门")
            {
                this.height = -this.height;
            }
            try
            {
                //获取部件顶点数据
                double[] Ver = new double[Shape.Count * 2];
                // Vertices are flattened as x0, y0, x1, y1 and so on, which is the array form
                // AddLightWeightPolyline takes.
                int count = 0;
                foreach (Position p in Shape)
                {
                    Ver[count] = p.X; count++;
                    Ver[count] = p.Y; count++;
                }
                //创建二维多段线
                AutoCAD.AcadLWPolyline PL = AcadDoc.ModelSpace.AddLightWeightPolyline(Ver);
                // The polyline must be closed for AddRegion to accept it.
                PL.Closed = true;

                for (int i = 0; i < Shape.ToArray().Length; i++)
                {
                    // A bulge is tan of a quarter of the arc's included angle and applies to the
                    // segment that starts at vertex i; a half circle, R = π, gives tan(π/4) = 1.
                    if (Shape.ToArray()[i].R != 0)
                        PL.SetBulge(i, Math.Tan(Shape.ToArray()[i].R / 4));
                }

                AutoCAD.AcadLWPolyline[] tempPoly = new AutoCAD.AcadLWPolyline[1];
                tempPoly[0] = PL;

                // Only the first region is used. The polyline and then the region are deleted once
                // used, so only the solid stays in model space.
                AutoCAD.AcadRegion region = AcadDoc.ModelSpace.AddRegion(tempPoly)[0];
                PL.Delete();

                //创建实体延伸
                AutoCAD.Acad3DSolid solid = AcadDoc.ModelSpace.AddExtrudedSolid(region, this.height, 0);
                region.Delete();
                //（特殊处理）：对于罗马柱特殊处理,罗马柱需先横向转换，在创建时修改Z轴值为零，转换完成后修改回来
                if (this.name.Contains("罗马柱"))
                {
                    // For Roman columns, both the part's and the parent's Z rotation are zeroed
                    // before getTransform. Afterwards only the parent's is restored from SgAz; the
                    // part's own rotation.Z stays 0.
                    this.rotation.Z = 0;
                    this.Parent.rotation.Z =0;
                }
                solid.TransformBy(this.getTransform());
                if (this.name.Contains("罗马柱"))
                {
                    this.Parent.rotation.Z = this.SgAz;
                }
                //对于百叶板做阵列处理
                if ((this.CrmName != null && this.CrmName.Contains("百叶板")) || this.shapewidth != 0)
                {
                    // The outline's X span gives the pitch shapeX, and the copy count is width
                    // divided by it, rounded by Convert.ToInt32. Example: width 600 and span 100
                    // give 6. A zero span makes the division infinite, ToInt32 then throws, and
                    // the catch below logs it.
                    double mix = 999999;
                    double max = -9999999;
                    for (int i = 0; i < this.Shape.Count; i++)
                    {
                        if (Shape[i].X > max)
                            max = Shape[i].X;
                        if (Shape[i].X < mix)
                            mix = Shape[i].X;
                    }
                    double shapeX = max - mix;
                    int num = Convert.ToInt32(Convert.ToDouble(this.width) / shapeX);
                    
                    double CgAz = this.CgAz;
                    //处理角度取余
                    if (Convert.ToDouble(this.CgAz) <= 0 || Convert.ToDouble(this.CgAz) >= 360)
                    {
                        CgAz = Convert.ToDouble(this.CgAz) % 360;
                        if (CgAz < 0)
                        {
                            CgAz += 360;
                        }
                    }
                    //根据方向判断低板方向与阵列方向(Y轴方向为0，顺时针旋转)
                    //0方向阵列
                    if (CgAz > -30 && CgAz < 30 || CgAz > 330)
                    {
                        solid.ArrayRectangular(1, num, 1, 1, shapeX, 1);
                    }//90方向阵列
                    else if (CgAz > 60 && CgAz < 120)
                    {
                        solid.ArrayRectangular(num, 1, 1, -shapeX, 1, 1);
                    }//180方向阵列
                    else if (CgAz > 150 && CgAz < 210)
                    {
                        solid.ArrayRectangular(1, num, 1, 1, -shapeX, 1);
                    }
                    //其余方向阵列
                    else
                    {
                        solid.ArrayRectangular(num, 1, 1, shapeX, 1, 1);
                    }
                }
            }
            catch (Exception err)
            {
                // Errors are logged and not rethrown, so anything already added to model space
                // stays there.
                LogHelper.WriteLog(typeof(cxPartVbar), "Draw垂向拉伸部件！" + err.Message);
            }
        }

        /// <summary>
        /// 绘制部件
        /// </summary>
        public void DrawDrill()
        {
            try
            {
                // This matches with Contains, while Draw needs GoodsType to equal the text
                // exactly.
                if (this.GoodsType.Contains("上翻门"))
                {
                    this.height = -this.height;
                }

                //获取部件顶点数据
                double[] Ver = new double[Shape.Count * 2];
                int count = 0;
                foreach (Position p in Shape)
                {
                    Ver[count] = p.X; count++;
                    Ver[count] = p.Y; count++;
                }
                //创建二维多段线
                AutoCAD.AcadLWPolyline PL = AcadDoc.ModelSpace.AddLightWeightPolyline(Ver);
                PL.Closed = true;

                for (int i = 0; i < Shape.ToArray().Length; i++)
                {
                    if (Shape.ToArray()[i].R != 0)
                        PL.SetBulge(i, Math.Tan(Shape.ToArray()[i].R / 4));
                }

                AutoCAD.AcadLWPolyline[] tempPoly = new AutoCAD.AcadLWPolyline[1];
                tempPoly[0] = PL;

                AutoCAD.AcadRegion region = AcadDoc.ModelSpace.AddRegion(tempPoly)[0];
                PL.Delete();

                //创建实体延伸
                AutoCAD.Acad3DSolid solid = AcadDoc.ModelSpace.AddExtrudedSolid(region, this.height, 0);
                region.Delete();
                //钻孔
                foreach (Drill data in this.DrillData)
                {
                    cxDrill drill = new cxDrill(data);
                    drill.AcadDoc = AcadDoc;
                    AutoCAD.Acad3DSolid Temp = drill.Draw();
                    //实体求差
                    solid.Boolean(AutoCAD.AcBooleanType.acSubtraction, Temp);
                }
                // Only entries named "开槽" are cut as slots, using the part's width, height and
                // length; height is already negated here for flip-up doors. A null cutter is
                // skipped.
                foreach (SpecialDrill data in this.DrillData)
                {
                    //对特殊钻孔开槽进行处理
                    if (data.Name == "开槽")
                    {
                        cxSpecialDrill Slotting = new cxSpecialDrill(data);
                        Slotting.AcadDoc = AcadDoc;
                        AutoCAD.Acad3DSolid Temp = Slotting.DrawSlotting(this.width, this.height, this.length);
                        //实体求差
                        if (Temp != null) solid.Boolean(AutoCAD.AcBooleanType.acSubtraction, Temp);
                    }
                }
                //变色
                foreach (XmlNode xn in this.ColorSetNode)
                {
                    // Every node needs Name, GoodsType, R, G and B attributes. A missing one or a
                    // non-numeric colour throws, and the catch ends the whole method, so the
                    // transform and array steps are skipped.
                    string Name = xn.Attributes["Name"].InnerText;
                    string GoodsType = xn.Attributes["GoodsType"].InnerText;
                    int R = Convert.ToInt32(xn.Attributes["R"].InnerText);
                    int G = Convert.ToInt32(xn.Attributes["G"].InnerText);
                    int B = Convert.ToInt32(xn.Attributes["B"].InnerText);

                    // A node with only a name matches on part name, one with only a goods type
                    // matches on GoodsType, and one with both needs both to match. Nodes with both
                    // empty are ignored, and a later match overrides an earlier colour.
                    if (GoodsType == "" && Name != "")
                    {
                        //重新设置所有的零件颜色
                        if (this.name.Contains(Name))
                        {
                            AutoCAD.AcadAcCmColor color = AcadDoc.Application.GetInterfaceObject("AutoCAD.AcCmColor.19");
                            color.SetRGB(R, G, B);
                            solid.TrueColor = color;
                        }
                    }
                    else if (Name == "" && GoodsType != "")
                    {
                        //根据造型特征设置零件颜色 
                        if (this.GoodsType.Contains(GoodsType))
                        {
                            AutoCAD.AcadAcCmColor color = AcadDoc.Application.GetInterfaceObject("AutoCAD.AcCmColor.19");
                            color.SetRGB(R, G, B);
                            solid.TrueColor = color;
                        }
                    }
                    else if (Name != "" && GoodsType != "")
                    {
                        if (this.name.Contains(Name) && this.GoodsType.Contains(GoodsType))
                        {
                            AutoCAD.AcadAcCmColor color = AcadDoc.Application.GetInterfaceObject("AutoCAD.AcCmColor.19");
                            color.SetRGB(R, G, B);
                            solid.TrueColor = color;
                        }
                    }
                }

                //（特殊处理）：对于罗马柱特殊处理,罗马柱需先横向转换，在创建时修改Z轴值为零，转换完成后修改回来
                if (this.name.Contains("罗马柱"))
                {
                    this.rotation.Z = 0;
                    this.Parent.rotation.Z =0;
                }
                // Cuts and colour are applied before the transform, so they move with the solid
                // into place.
                solid.TransformBy(this.getTransform());
                if (this.name.Contains("罗马柱"))
                {
                    this.Parent.rotation.Z = this.SgAz;
                }
                //对于百叶板做阵列处理
                if ((this.CrmName != null && this.CrmName.Contains("百叶板")) || this.shapewidth != 0)
                {
                    double mix = 999999;
                    double max = -9999999;
                    for (int i = 0; i < this.Shape.Count; i++)
                    {
                        if (Shape[i].X > max)
                            max = Shape[i].X;
                        if (Shape[i].X < mix)
                            mix = Shape[i].X;
                    }
                    double shapeX = max - mix;
                    int num = Convert.ToInt32(Convert.ToDouble(this.width) / shapeX);
                    double CgAz = this.CgAz;
                    //处理角度取余
                    if (Convert.ToDouble(this.CgAz) <= 0 || Convert.ToDouble(this.CgAz) >= 360)
                    {
                        CgAz = Convert.ToDouble(this.CgAz) % 360;
                        if (CgAz < 0)
                        {
                            CgAz += 360;
                        }
                    }
                    //根据方向判断低板方向与阵列方向(Y轴方向为0，顺时针旋转)
                    //0方向阵列
                    if (CgAz > -30 && CgAz < 30 || CgAz > 330)
                    {
                        solid.ArrayRectangular(1, num, 1, 1, shapeX, 1);
                    }//90方向阵列
                    else if (CgAz > 60 && CgAz < 120)
                    {
                        solid.ArrayRectangular(num, 1, 1, -shapeX, 1, 1);
                    }//180方向阵列
                    else if (CgAz > 150 && CgAz < 210)
                    {
                        solid.ArrayRectangular(1, num, 1, 1, -shapeX, 1);
                    }
                    //其余方向阵列
                    else
                    {
                        solid.ArrayRectangular(num, 1, 1, shapeX, 1, 1);
                    }
                }
            }
            catch (Exception err)
            {
                // Logged under a different message than Draw, so the two methods can be told apart
                // in the log.
                LogHelper.WriteLog(typeof(cxPartVbar), "DrawDrill垂向拉伸！" + err.Message);
            }
        }
    }
}
