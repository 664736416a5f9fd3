/*
 * Builds a closed profile from a part's shape data and extrudes it along the part's length into an
 * AutoCAD 3D solid. The constructor fills Shape in one of two ways: from 3D shape data, made
 * relative to the parent and part positions, or from stored 2D shape data. Draw and DrawDrill
 * share the same polyline, region, extrusion, rotation and transform steps. DrawDrill also
 * subtracts drill and slot solids and colours the solid from XML nodes matched by name and goods
 * type. AcadDoc must be set before either method runs, and DrawDrill also needs ColorSetNode and
 * GoodsType.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using AutoCAD;
using Model;

namespace CadDraw.Method
{
    public class cxPartDbar : cxObjectPart
    {
        public AcadDocument AcadDoc { get; set; }
        public List<Model.Position> Shape { get; set; }
        /// <summary>
        /// Each node must carry Name, GoodsType, R, G and B attributes; if any is missing, or a
        /// colour value is not an integer, DrawDrill throws and its catch ends the drawing.
        /// </summary>
        public XmlNodeList ColorSetNode { get; set; }
        public string GoodsType { get; set; }
        public cxPartDbar(Model.Object obj,cxObject parent)
        {
            getPart(obj,this);
            Parent = parent;
            Shape = new List<Position>();
            // Without a 2D shape the profile is built from the 3D shape data, and every resulting
            // vertex has R 0, so all its edges are straight.
            if (null==obj.Transform.Shape)
            {
                List<cxPoint3D> ps = new List<cxPoint3D>();
                BuiltMethod.getShape3D(obj.Transform.shapedata,ps);
                for (int k = 0; k < ps.Count; k++)
                {
                    // Subtracting parent plus own position moves each point into the part's local
                    // frame; a point at X 150 with parent X 100 and part X 20 becomes X 30.
                    ps[k].X -= this.Parent.position.X + this.position.X;
                    ps[k].Y -= this.Parent.position.Y + this.position.Y;
                    ps[k].Z -= this.Parent.position.Z + this.position.Z;
                    Position p = new Position();
                    p.X =ps[k].X;
                    // The profile's second coordinate is taken from Z, so each point's Y component
                    // is dropped.
                    p.Y = ps[k].Z;
                    p.R =0;
                    Shape.Add(p);
                }
            } 
            else
            {
                BuiltMethod.getShape2(obj.Transform.Shape, Shape,false,0,0);
            }
           
        }
        public override void Draw()
        {
            try
            {
                // Points are flattened into X,Y pairs, so a three-point shape gives six values:
                // X0,Y0,X1,Y1,X2,Y2.
                double[] coordinates = new double[2 * Shape.Count];
                int i = 0;
                foreach (Position pos in Shape)
                {
                    coordinates[i] = pos.X;
                    i++;
                    coordinates[i] = pos.Y;
                    i++;
                }
                AcadLWPolyline acadLightWeightPolyline = AcadDoc.ModelSpace.AddLightWeightPolyline(coordinates);
                acadLightWeightPolyline.Closed = true;
                for (int j = 0; j < Shape.ToArray().Length; j++)
                {
                    // R is used as an arc's included angle in radians, and the bulge is tan(R/4);
                    // R = π gives bulge 1, a semicircle.
                    if (Shape.ToArray()[j].R != 0)
                        acadLightWeightPolyline.SetBulge(j, Math.Tan(Shape.ToArray()[j].R / 4));
                }
                double[] Pint1 = new double[3];
                Pint1[0] = 0;
                Pint1[1] = 0;
                Pint1[2] = 0;
                // The flat profile is rotated about the origin before it becomes a region, with
                // the X rotation offset by -90.
                BuiltMethod.RotateMethod(Pint1, rotation.Z, acadLightWeightPolyline, rotation.X - 90, rotation.Y);
                AcadLWPolyline[] arrMyPolyline = new AcadLWPolyline[1];
                arrMyPolyline[0] = acadLightWeightPolyline;
                // Only the first returned region is used; the polyline, and later the region, are
                // deleted so only the solid stays in model space.
                AcadRegion myRegions = AcadDoc.ModelSpace.AddRegion(arrMyPolyline)[0];
                acadLightWeightPolyline.Delete();
                // A negative height with zero taper extrudes the region opposite its normal by the
                // part's length.
                Acad3DSolid solid = AcadDoc.ModelSpace.AddExtrudedSolid(myRegions, -length, 0);
                myRegions.Delete();
                double[] Pint = new double[3];
                Pint[0] = 0;
                Pint[1] = 0;
                Pint[2] = 0;
                // C# % keeps the dividend's sign, so 45, 225 and -225 give ±45 here, but -135
                // gives -135 and is not matched.
                if (rotation.Y % 180 == 45 || rotation.Y % 180 == -45)
                {
                    // 45 (mod 180), such as 225, gives -45; -45 (mod 180) gives +45.
                    double YY = rotation.Y % 180 == 45 ? -45 : 45;
                    BuiltMethod.RotateMethod(Pint, YY, solid, 0, 0);
                    // Clearing rotation.Y on the part itself means it stays 0 for any later call
                    // on this object.
                    rotation.Y = 0;
                }
                solid.TransformBy(this.getTransform());
            }
            catch (Exception ex)
            {
                // Failures are logged and not rethrown; anything already added to model space
                // before the failure remains.
                LogHelper.WriteLog(typeof(cxPartDbar), "Draw纵向拉伸部件！" + ex.Message);
            }
        }
        public void DrawDrill()
        {
            try
            {
                double[] coordinates = new double[2 * Shape.Count];
                int i = 0;
                foreach (Position pos in Shape)
                {
                    coordinates[i] = pos.X;
                    i++;
                    coordinates[i] = pos.Y;
                    i++;
                }
                AcadLWPolyline acadLightWeightPolyline = AcadDoc.ModelSpace.AddLightWeightPolyline(coordinates);
                acadLightWeightPolyline.Closed = true;
                for (int j = 0; j < Shape.ToArray().Length; j++)
                {
                    if (Shape.ToArray()[j].R != 0)
                        acadLightWeightPolyline.SetBulge(j, Math.Tan(Shape.ToArray()[j].R / 4));
                }
                double[] Pint1 = new double[3];
                Pint1[0] = 0;
                Pint1[1] = 0;
                Pint1[2] = 0;
                BuiltMethod.RotateMethod(Pint1, rotation.Z, acadLightWeightPolyline, rotation.X - 90, rotation.Y);
                AcadLWPolyline[] arrMyPolyline = new AcadLWPolyline[1];
                arrMyPolyline[0] = acadLightWeightPolyline;
                AcadRegion myRegions = AcadDoc.ModelSpace.AddRegion(arrMyPolyline)[0];
                acadLightWeightPolyline.Delete();
                Acad3DSolid solid = AcadDoc.ModelSpace.AddExtrudedSolid(myRegions, -length, 0);
                myRegions.Delete();
                // Each drill becomes its own solid and is subtracted from the extrusion in turn.
                foreach (Drill dt in DrillData)
                {
                    cxDrill cxdt = new cxDrill(dt);
                    cxdt.AcadDoc = AcadDoc;
                    Acad3DSolid drillSolid = cxdt.Draw();
                    solid.Boolean(AcBooleanType.acSubtraction, drillSolid);
                }
                foreach (SpecialDrill dt in DrillData)
                {
                    // Only entries with this fixed name are cut as slots, sized from the part's
                    // width, height and length; a null slot solid is skipped.
                    if (dt.Name == "开槽")
                    {
                        cxSpecialDrill cxdt = new cxSpecialDrill(dt);
                        cxdt.AcadDoc = AcadDoc;
                        Acad3DSolid slintSolid = cxdt.DrawSlotting(width, height, length);
                        if (slintSolid != null) solid.Boolean(AcBooleanType.acSubtraction, slintSolid);
                    }
                }
                // Nodes are checked in order and each match overwrites TrueColor, so the last
                // matching node wins. Matching is by substring, so Name "Door" matches a part
                // named "Left Door". A node with both Name and GoodsType empty never matches.
                foreach (XmlNode xmlNode in ColorSetNode)
                {
                    string Name = xmlNode.Attributes["Name"].InnerText;
                    string GoodsTypeName = xmlNode.Attributes["GoodsType"].InnerText;
                    int R = Convert.ToInt32(xmlNode.Attributes["R"].InnerText);
                    int G = Convert.ToInt32(xmlNode.Attributes["G"].InnerText);
                    int B = Convert.ToInt32(xmlNode.Attributes["B"].InnerText);
                    if (GoodsTypeName == "" && Name != "")
                    {
                        if (this.name.Contains(Name))
                        {
                            
                            // A new colour object is created for each match and given that node's
                            // RGB values.
                            AcadAcCmColor pColor = AcadDoc.Application.GetInterfaceObject("AutoCAD.AcCmColor.19");
                            pColor.SetRGB(R, G, B);
                            solid.TrueColor = pColor;
                        }
                    }
                    else if (Name == "" && GoodsTypeName != "")
                    {
                        if (GoodsType.Contains(GoodsTypeName))
                        {
                            
                            AcadAcCmColor pColor = AcadDoc.Application.GetInterfaceObject("AutoCAD.AcCmColor.19");
                            pColor.SetRGB(R, G, B);
                            solid.TrueColor = pColor;
                        }
                    }
                    else if (Name != "" && GoodsTypeName != "")
                    {
                        if (this.name.Contains(Name)&&GoodsType.Contains(GoodsTypeName))
                        {
                            
                            AcadAcCmColor pColor = AcadDoc.Application.GetInterfaceObject("AutoCAD.AcCmColor.19");
                            pColor.SetRGB(R, G, B);
                            solid.TrueColor = pColor;
                        }
                    }
                }
                double[] Pint = new double[3];
                Pint[0] = 0;
                Pint[1] = 0;
                Pint[2] = 0;
                // This repeats the ±45 handling from Draw, after the drills, slots and colour have
                // been applied.
                if (rotation.Y % 180 == 45 || rotation.Y % 180 == -45)
                {
                    double YY = rotation.Y % 180 == 45 ? -45 : 45;
                    BuiltMethod.RotateMethod(Pint, YY, solid, 0, 0);
                    rotation.Y = 0;
                }
                solid.TransformBy(this.getTransform());
            }
            catch (Exception ex)
            {
                // As in Draw, the error is only logged, and a partly cut solid may remain in model
                // space.
                LogHelper.WriteLog(typeof(cxPartDbar), "DrawDrill纵向拉伸部件！" + ex.Message);
            }
        }
    }
}
