/*
 * Builds one extruded 3D solid in an AutoCAD document from a closed 2D profile that belongs to a
 * part. The constructor fills Shape either from the object's custom shape or from its shape data,
 * moved into the part's local frame, and adjusts the part's rotation. Draw and DrawDrill both turn
 * Shape into a closed lightweight polyline, make a region and extrude it, or fall back to a box
 * when the region fails. They then rotate and place the solid according to the part name and goods
 * type, apply the part transform and can repeat the solid as an array. DrawDrill also subtracts
 * drill and slot solids and applies colors from ColorSetNode, so AcadDoc, and for DrawDrill also
 * ColorSetNode, must be set before either call.
 */
using System;
using System.Collections.Generic;

namespace CadDraw.Method
{
    public class cxPartHbar: Model.cxObjectPart
    {

        #region 属性定义
        
        /// <summary>
        /// Both draw methods add every entity to this document's model space and read it without a
        /// null check.
        /// </summary>
        public AutoCAD.AcadDocument AcadDoc { get; set; }

        /// <summary>
        /// Profile vertices in 2D: X and Y become polyline points, and R is a per-vertex arc angle
        /// that is turned into a bulge of tan(R/4).
        /// </summary>
        public List<Model.Position> Shape { get; set; }
        /// <summary>
        /// Read only by DrawDrill; each node must carry Name, GoodsType, R, G and B attributes.
        /// </summary>
        public System.Xml.XmlNodeList ColorSetNode{get;set;}

        /// <summary>
        /// 货品类型，如上翻门等
        /// </summary>
        public string GoodsType { get; set; }

        /// <summary>
        /// 自定义模块名称
        /// </summary>
        public string CrmName { get; set; }
        /// <summary>
        /// When nonzero, the finished solid is repeated as an array stepped by the profile's X
        /// extent.
        /// </summary>
        public double shapewidth { get; set; }

        #endregion

        /// <summary>
        /// 横拉伸构建部件构造函数
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="parent"></param>
        public cxPartHbar(Model.Object obj, Model.cxObject parent, string goodsType)
        {
            // getPart fills the base fields from obj, so it must run before name, position or
            // rotation are read below.
            getPart(obj, this);
            // Adds a quarter turn about Y on top of the loaded rotation; the rotation.Z == 90
            // branch below takes it back.
            rotation.Y += 90;
            Parent = parent;
            // A null CrmName becomes the literal text "null", so the later Contains calls on it
            // cannot hit a null.
            CrmName = obj.CrmName==null?"null":obj.CrmName;
            shapewidth = obj.Transform.shapewidth;
            GoodsType = goodsType;
            if (name == "FX-79 通用六格门条横" && GoodsType == "上翻门")
            {
                // Subtracting Y from itself sets it to zero, for this one part name under this
                // goods type only.
                position.Y -= position.Y;
            }
            Shape = new List<Model.Position>();
            if (obj.Transform.Shape == null)//如果自绘图形字段是Null
            {
                List<Model.cxPoint3D> shapePoint = new List<Model.cxPoint3D>();
                BuiltMethod.getShape3D(obj.Transform.shapedata, shapePoint);//获取ShapeData数组数据
                for (int i = 0; i < shapePoint.Count; i++)
                {
                    // Shifts each point into the part's local frame by subtracting both the parent
                    // and the part position, e.g. X 500 with parent X 100 and part X 50 gives 350.
                    shapePoint[i].X = shapePoint[i].X - Parent.position.X-position.X;
                    shapePoint[i].Y = shapePoint[i].Y - Parent.position.Y-position.Y;
                    shapePoint[i].Z = shapePoint[i].Z - Parent.position.Z-position.Z;
                    Model.Position p = new Model.Position();
                    // Chooses the two axes that form the profile: X and Z for parts turned 90
                    // about Z or named "1号罗马柱", otherwise Z and Y, so (350, 20, 40) gives (350,
                    // 40) or (40, 20).
                    if (rotation.Z == 90 || obj.Name == "1号罗马柱")
                    {
                        p.X = shapePoint[i].X;
                        p.Y = shapePoint[i].Z;
                    }
                    else
                    {
                        p.X = shapePoint[i].Z;
                        p.Y = shapePoint[i].Y;
                    }
                    p.R = 0;//ShapeData暂时不支持弧度
                    Shape.Add(p);
                }
                // Undoes the quarter turn about Y from the start of the constructor and also turns
                // X back by 90 for these parts.
                if (rotation.Z == 90) { rotation.Y -= 90; rotation.X -= 90; }
            }
            else//使用前台自定义的图形
            {
                BuiltMethod.getShape2(obj.Transform.Shape, Shape,true,0,0);
            }
        }

        #region 成员方法
        /// <summary>
        /// 绘制部件
        /// </summary>
        public override void Draw()
        {
            // Any failure is only logged, so a part that fails midway keeps whatever entities were
            // already added.
            try
            {
                // Interleaves X and Y pairs, so a three-vertex profile gives six doubles.
                double[] pointArray = new double[Shape.Count * 2];
                int j = 0;
                foreach (var p in Shape)
                {
                    pointArray[j] = p.X;
                    j++;
                    pointArray[j] = p.Y;
                    j++;
                }
                AutoCAD.AcadLWPolyline poly = AcadDoc.ModelSpace.AddLightWeightPolyline(pointArray);
                poly.Closed = true;
                for (int i = 0; i < Shape.ToArray().Length; i++)
                {
                    // Bulge is tan of a quarter of the arc angle, e.g. R = π gives tan(π/4) = 1, a
                    // half circle on that segment.
                    if (Shape.ToArray()[i].R != 0) poly.SetBulge(i, Math.Tan(Shape.ToArray()[i].R / 4));
                }
                AutoCAD.AcadLWPolyline[] polys = new AutoCAD.AcadLWPolyline[1];
                polys[0] = poly;
                AutoCAD.AcadRegion rec = null;
                AutoCAD.Acad3DSolid solidFinal = null;
                double[] point = { 0, 0, 0 };
                bool NotRegion = false;
                try
                {
                    // If region creation throws, the catch draws a box instead and the extrusion
                    // steps below are skipped.
                    rec = AcadDoc.ModelSpace.AddRegion(polys)[0];
                }
                catch (Exception)
                {
                    NotRegion = true;//region失败，使用height，width，length值进行形状绘制。
                    // The center sits at half of each size so the box starts at the origin, e.g.
                    // width 18, length 600, height 40 gives center (9, 300, 20).
                    Model.cxPoint3D center = new Model.cxPoint3D(width / 2, length / 2, height / 2);
                    solidFinal = AcadDoc.ModelSpace.AddBox(center.getPos(), width, length, height);
                }
                if (!NotRegion)
                {
                    if (name.Contains("衣通杆"))
                    {
                        point[1] = length / 4;
                    }
                    // Must follow the previous check: names containing the more specific texts
                    // also contain "衣通杆" and reset the pivot back to 0.
                    if (name.Contains("NB衣通杆") || name.Contains("吊装衣通杆"))
                    {
                        point[1] = 0;
                    }
                    // Extrudes by minus width with no taper, so the solid's depth equals the
                    // width, on the side opposite the region normal.
                    solidFinal = AcadDoc.ModelSpace.AddExtrudedSolid(rec, -width, 0);

                    BuiltMethod.RotateMethod(point, 0, solidFinal, 0,90);
                    // The region and the polyline are deleted once the solid exists, leaving only
                    // the solid in model space.
                    rec.Delete();
                }
                poly.Delete();
                // Runs on both paths, so the box fallback gets this -90 turn without the +90 turn
                // that extruded solids receive first.
                BuiltMethod.RotateMethod(point, 0, solidFinal, 0, -90);
                if (rotation.Z == 90)
                {
                    solidFinal.Rotate(point, Math.PI /2);
                }
                else if (name == "1号罗马柱")
                {
                    // Turns by the negative Y rotation in radians, e.g. 90 degrees gives -π/2.
                    solidFinal.Rotate(point, -rotation.Y * Math.PI / 180);
                }
                // Frame-type names move the pivot for "上翻门" goods types and rotate by the parent's
                // X and Y rotation; "TA1竖框" also moves the pivot to half the length.
                if (name.Contains("TA1竖框")||name.Contains("上横框")||name.Contains("下横框")||name.Contains("条横"))
                {
                    if (GoodsType.Contains("上翻门") )
                    {
                        point[0] = Parent.height;
                        point[2] = -width;
                    }
                    if (name.Contains("TA1竖框"))
                    {
                        point[1] = length / 2;
                    }
                    BuiltMethod.RotateMethod(point, 0, solidFinal, Parent.rotation.X, Parent.rotation.Y);
                }
                else if (GoodsType == "上翻门")
                {
                    // Pivot X is twice the parent height minus the part height, e.g. parent 400
                    // and part 40 give 760.
                    point[0] = Parent.height*2-height;
                    point[2] = -width;
                    BuiltMethod.RotateMethod(point, 0, solidFinal, Parent.rotation.X, Parent.rotation.Y);
                }
                // The part's own transform comes last, after all pivot rotations.
                solidFinal.TransformBy(getTransform());
                // && binds tighter than ||, so this reads as (CrmName contains "百叶板") or
                // shapewidth is nonzero.
                if (CrmName!=null&&CrmName.Contains("百叶板")|| shapewidth!=0)
                {
                    double minX = 999999;
                    double maxX = -9999999;
                    for (int i = 0; i < Shape.Count; i++)
                    {
                        if (Shape[i].X > maxX)
                            maxX = Shape[i].X;
                        if (Shape[i].X < minX)
                            minX = Shape[i].X;
                    }
                    double hstep=maxX - minX;
                    // Copy count is height divided by the profile X extent, rounded by
                    // Convert.ToInt32, e.g. height 600 and X from 0 to 25 give a step of 25 and 24
                    // levels.
                    int hstart = Convert.ToInt32(  Convert.ToDouble(height) / hstep);
                    // One row and one column with hstart levels spaced hstep apart.
                    solidFinal.ArrayRectangular(1,1, hstart, 1, 1, hstep);
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(typeof(cxPartHbar), "Draw横向拉伸部件！" + ex.Message);
            }
        }
        #endregion


        /// <summary>
        /// Builds the same solid as Draw, then subtracts drills and slots and sets the color before
        /// the solid is rotated and placed.
        /// </summary>
        public void DrawDrill()
        {
            try
            {
                double[] pointArray = new double[Shape.Count * 2];
                int j = 0;
                foreach (var p in Shape)
                {
                    pointArray[j] = p.X;
                    j++;
                    pointArray[j] = p.Y;
                    j++;
                }
                AutoCAD.AcadLWPolyline poly = AcadDoc.ModelSpace.AddLightWeightPolyline(pointArray);
                poly.Closed = true;
                for (int i = 0; i < Shape.ToArray().Length; i++)
                {
                    if (Shape.ToArray()[i].R != 0) poly.SetBulge(i, Math.Tan(Shape.ToArray()[i].R / 4));
                }
                AutoCAD.AcadLWPolyline[] polys = new AutoCAD.AcadLWPolyline[1];
                polys[0] = poly;
                AutoCAD.AcadRegion rec = null;
                AutoCAD.Acad3DSolid solidFinal = null;
                double[] point = new double[3] { 0, 0, 0 };
                bool NotRegion = false;
                try
                {
                    rec = AcadDoc.ModelSpace.AddRegion(polys)[0];
                }
                catch (Exception)
                {
                    NotRegion = true;
                    Model.cxPoint3D center = new Model.cxPoint3D(width / 2, length / 2, height / 2);
                    solidFinal = AcadDoc.ModelSpace.AddBox(center.getPos(), width, length, height);
                }
                if (!NotRegion)
                {
                    if (name.Contains("衣通杆"))
                    {
                        point[1] = length / 4;
                    }
                    if (name.Contains("NB衣通杆") || name.Contains("吊装衣通杆"))
                    {
                        point[1] = 0;
                    }
                    solidFinal = AcadDoc.ModelSpace.AddExtrudedSolid(rec, -width, 0);
                
                   BuiltMethod.RotateMethod(point, 0, solidFinal,0, 90);
                    rec.Delete();
                }
                poly.Delete();
                // Each drill solid is subtracted from the part solid in DrillData order.
                foreach (Model.Drill d in DrillData)
                {
                    CadDraw.Method.cxDrill cd = new CadDraw.Method.cxDrill(d);
                    cd.AcadDoc = AcadDoc;
                    AutoCAD.Acad3DSolid drillSolid = cd.Draw();
                    solidFinal.Boolean(AutoCAD.AcBooleanType.acSubtraction, drillSolid);
                }

                // A second pass over the same DrillData, where only entries named "开槽" cut a slot;
                // a null slot solid is skipped.
                foreach (Model.SpecialDrill d in DrillData)
                {
                    if (d.Name=="开槽")
                    {
                        CadDraw.Method.cxSpecialDrill cd = new CadDraw.Method.cxSpecialDrill(d);
                        cd.AcadDoc = AcadDoc;
                        AutoCAD.Acad3DSolid drillSolid = cd.DrawSlotting(width, height,length);
                        if (drillSolid != null) solidFinal.Boolean(AutoCAD.AcBooleanType.acSubtraction, drillSolid);
                    }
                
                }
                //图形颜色变换
                foreach (System.Xml.XmlNode item in ColorSetNode)
                {
                    string Name= item.Attributes["Name"].InnerText;
                    string goodsType= item.Attributes["GoodsType"].InnerText;
                    // A non-numeric color value throws here, and the outer catch then skips the
                    // rotation and transform steps below.
                    int R = Convert.ToInt32(item.Attributes["R"].InnerText);
                    int G = Convert.ToInt32(item.Attributes["G"].InnerText);
                    int B = Convert.ToInt32(item.Attributes["B"].InnerText);
                    if (goodsType=="" && Name!="")
                    {
                        if (name.Contains(Name))
                        {
                            AutoCAD.AcadAcCmColor baseCockColor = AcadDoc.Application.GetInterfaceObject("AutoCAD.AcCmColor.19");
                            baseCockColor.SetRGB(R, G, B);
                            solidFinal.TrueColor = baseCockColor;
                        }
                    }
                    else if(Name=="" && goodsType!="")
                    {
                        if (GoodsType.Contains(goodsType))
                        {
                            AutoCAD.AcadAcCmColor baseCockColor = AcadDoc.Application.GetInterfaceObject("AutoCAD.AcCmColor.19");
                            baseCockColor.SetRGB(R, G, B);
                            solidFinal.TrueColor = baseCockColor;
                        }
                    }
                    else if (Name!="" && goodsType != "")
                    {
                        if (name.Contains(Name)&& GoodsType.Contains(goodsType))
                        {
                            AutoCAD.AcadAcCmColor baseCockColor = AcadDoc.Application.GetInterfaceObject("AutoCAD.AcCmColor.19");
                            baseCockColor.SetRGB(R, G, B);
                            solidFinal.TrueColor = baseCockColor;
                        }
                    }
                }

                BuiltMethod.RotateMethod(point, 0, solidFinal, 0, -90);
                if (rotation.Z == 90)
                {
                    solidFinal.Rotate(point, Math.PI / 2);
                }
                else if (name == "1号罗马柱")
                {
                    solidFinal.Rotate(point, -rotation.Y * Math.PI / 180);
                }
                // Unlike Draw, "条横" is not in this list and all three names set the pivot Y to
                // half the length.
                if (name.Contains("TA1竖框") || name.Contains("上横框") || name.Contains("下横框"))
                {
                    if (GoodsType.Contains("上翻门"))
                    {
                        point[0] = Parent.height;
                        point[2] = -width;
                    }
                
                    point[1] = length / 2;

                    BuiltMethod.RotateMethod(point, 0, solidFinal, Parent.rotation.X, Parent.rotation.Y);

                }
                else if (GoodsType == "上翻门")
                {
                    point[2] = -width;
                    point[0] = Parent.height * 2 - height;
                    // Pivot Y is a sixth of the length, e.g. 100 for a length of 600.
                    point[1] = length/6;
                    BuiltMethod.RotateMethod(point, 0, solidFinal, Parent.rotation.X, Parent.rotation.Y);
                }
                solidFinal.TransformBy(getTransform());
                if (CrmName != null && CrmName.Contains("百叶板") || shapewidth != 0)
                {
                    double minX = 999999;
                    double maxX = -9999999;
                    for (int i = 0; i < Shape.Count; i++)
                    {
                        if (Shape[i].X > maxX)
                            maxX = Shape[i].X;
                        if (Shape[i].X < minX)
                            minX = Shape[i].X;
                    }
                    double hstep = maxX - minX;
                    int hstart = Convert.ToInt32(Convert.ToDouble(height) / hstep);
                    // Same array step as in Draw, taken from the X extent of the profile.
                    solidFinal.ArrayRectangular(1, 1, hstart, 1, 1, hstep);
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(typeof(cxPartHbar), "DrawDrill横向拉伸部件！" + ex.Message);
            }
        }
    }
}
