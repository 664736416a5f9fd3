// Stand-in for AutoCAD's COM interop: model and paper space and their entities. Each entity keeps
// its points; Move, Rotate, Rotate3D, TransformBy and Mirror change them, and GetBoundingBox and the
// saved listing are computed from them. No geometry kernel: a solid is kept as its corner points.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace AutoCAD
{
    public class AcadBlock
    {
        internal readonly List<AcadEntity> Entities = new List<AcadEntity>();
        internal AcadBlock(AcadDocument doc, string name) { Document = doc; Name = name; }
        public AcadDocument Document { get; private set; }
        public string Name { get; private set; }
        public int Count { get { return Entities.Count; } }
        public AcadEntity Item(object index) { return Entities[Convert.ToInt32(index)]; }

        private T Add<T>(T e, IEnumerable<double[]> points) where T : AcadEntity
        {
            e.P.AddRange(points);
            e.Owner = this;
            e.Handle = Document.NextHandle();
            e.Layer = Document.ActiveLayer.Name;
            Entities.Add(e);
            return e;
        }

        public AcadLine AddLine(object startPoint, object endPoint) { return Add(new AcadLine(), new[] { Geo.Pt(startPoint), Geo.Pt(endPoint) }); }
        public AcadPoint AddPoint(object point) { return Add(new AcadPoint(), new[] { Geo.Pt(point) }); }
        public AcadCircle AddCircle(object center, double radius)
        {
            double[] c = Geo.Pt(center);
            return Add(new AcadCircle(), new[] { c, new[] { c[0] + radius, c[1], c[2] } });
        }
        /// <summary>Like AutoCAD, a polyline needs at least two vertices.</summary>
        public AcadLWPolyline AddLightWeightPolyline(object vertices)
        {
            if (((double[])vertices).Length < 4) throw new ArgumentException("Invalid input", "vertices");
            return Add(new AcadLWPolyline(), Geo.Pts((double[])vertices, 2));
        }
        public Acad3DPolyline Add3DPoly(object vertices) { return Add(new Acad3DPolyline(), Geo.Pts((double[])vertices, 3)); }
        public AcadPolyline AddPolyline(object vertices) { return Add(new AcadPolyline(), Geo.Pts((double[])vertices, 3)); }
        public AcadText AddText(string textString, object insertionPoint, double height)
        {
            return Add(new AcadText { TextString = textString, Height = height }, new[] { Geo.Pt(insertionPoint) });
        }
        public AcadMText AddMText(object insertionPoint, double width, string text)
        {
            // The width is ignored, so text is never wrapped, unlike AutoCAD, which wraps
            // multiline text to that width.
            return Add(new AcadMText { TextString = text }, new[] { Geo.Pt(insertionPoint) });
        }
        public AcadDimAligned AddDimAligned(object extLine1Point, object extLine2Point, object textPosition)
        {
            return Add(new AcadDimAligned(), new[] { Geo.Pt(extLine1Point), Geo.Pt(extLine2Point), Geo.Pt(textPosition) });
        }
        /// <summary>A box of the given sizes along X, Y and Z, centred on the point.</summary>
        public Acad3DSolid AddBox(object origin, double length, double width, double height)
        {
            double[] c = Geo.Pt(origin);
            return Add(new Acad3DSolid(), Geo.Box(new[] { c[0] - length / 2, c[1] - width / 2, c[2] - height / 2 },
                new[] { c[0] + length / 2, c[1] + width / 2, c[2] + height / 2 }));
        }
        /// <summary>A cylinder along Z centred on the point, kept as the corners of its bounding prism.</summary>
        public Acad3DSolid AddCylinder(object center, double radius, double height)
        {
            double[] c = Geo.Pt(center);
            return Add(new Acad3DSolid(), Geo.Box(new[] { c[0] - radius, c[1] - radius, c[2] - height / 2 },
                new[] { c[0] + radius, c[1] + radius, c[2] + height / 2 }));
        }
        /// <summary>One region per call, made from the first curve.</summary>
        public dynamic AddRegion(object curves)
        {
            AcadEntity curve = (AcadEntity)((Array)curves).GetValue(0);
            return new object[] { Add(new AcadRegion { Flat = curve is AcadLWPolyline }, curve.P.Select(p => (double[])p.Clone())) };
        }
        /// <summary>The region's points, and the same points moved by height along the region's normal.</summary>
        public Acad3DSolid AddExtrudedSolid(AcadRegion profile, double height, double taperAngle)
        {
            // The taper angle is ignored, so the sides stay parallel, unlike AutoCAD, which tapers
            // them by that angle.
            double[] n = profile.Normal;
            return Add(new Acad3DSolid(), profile.P.Concat(profile.P.Select(p => Geo.Add(p, n, height))).Select(p => (double[])p.Clone()));
        }
        /// <summary>The region's points carried to every vertex of the path.</summary>
        public Acad3DSolid AddExtrudedSolidAlongPath(AcadRegion profile, object path)
        {
            List<double[]> v = ((AcadEntity)path).P;
            return Add(new Acad3DSolid(), v.SelectMany(q => profile.P.Select(p => Geo.Add(p, Geo.Sub(q, v[0]), 1))).ToList());
        }
        /// <summary>A block reference. Its block's extents are read from the file when it is a listing that
        /// SaveAs wrote; otherwise the block is taken as a unit cube.</summary>
        /// <summary>Like AutoCAD, a drawing file that does not exist cannot be inserted.</summary>
        public AcadBlockReference InsertBlock(object insertionPoint, string name, double xScale, double yScale, double zScale, double rotation)
        {
            // A block already defined in the drawing is rejected here unless a file with its name
            // exists, whereas AutoCAD also inserts a defined block by its name.
            if (!File.Exists(name)) throw new FileNotFoundException("Filer error", name);
            AcadBlockReference br = new AcadBlockReference(name, Geo.BlockExtents(name), Geo.Pt(insertionPoint), xScale, yScale, zScale);
            br.Rotate(insertionPoint, rotation);
            return Add(br, new double[0][]);
        }
        public AcadRasterImage AddRaster(string imageFileName, object insertionPoint, double scaleFactor, double rotationAngle)
        {
            // The scale factor and rotation angle are ignored here; AutoCAD scales and rotates the
            // image by them.
            return Add(new AcadRasterImage { ImageFile = imageFileName }, new[] { Geo.Pt(insertionPoint) });
        }

        internal AcadBlockReference AddCopy(AcadBlockReference br) { return Add(br, new double[0][]); }
        internal Acad3DSolid AddCopy(Acad3DSolid s) { return Add(new Acad3DSolid(), s.P.Select(p => (double[])p.Clone())); }
    }

    public class AcadModelSpace : AcadBlock { internal AcadModelSpace(AcadDocument doc) : base(doc, "*Model_Space") { } }

    public class AcadPaperSpace : AcadBlock { internal AcadPaperSpace(AcadDocument doc) : base(doc, "*Paper_Space") { } }

    public class AcadEntity
    {
        internal readonly List<double[]> P = new List<double[]>();
        internal AcadBlock Owner;
        public string Handle { get; internal set; }
        internal string Layer;
        public AcadAcCmColor TrueColor { get; set; }

        public void Move(object fromPoint, object toPoint) { Apply(Geo.Translation(Geo.Sub(Geo.Pt(toPoint), Geo.Pt(fromPoint)))); }
        public void Rotate(object basePoint, double rotationAngle) { Apply(Geo.Rotation(Geo.Pt(basePoint), new double[] { 0, 0, 1 }, rotationAngle)); }
        public void Rotate3D(object point1, object point2, double rotationAngle)
        {
            Apply(Geo.Rotation(Geo.Pt(point1), Geo.Sub(Geo.Pt(point2), Geo.Pt(point1)), rotationAngle));
        }
        /// <summary>A row-major 4x4 matrix with the translation in column 3.</summary>
        public void TransformBy(object transformationMatrix) { Apply((double[,])transformationMatrix); }
        public void Delete() { Owner.Entities.Remove(this); }
        /// <summary>
        /// Does nothing here; AutoCAD redraws the entity.
        /// </summary>
        public void Update() { }
        public void GetBoundingBox(out object minPoint, out object maxPoint)
        {
            double[][] pts = Points.ToArray();
            minPoint = Enumerable.Range(0, 3).Select(i => pts.Length == 0 ? 0 : pts.Min(p => p[i])).ToArray();
            maxPoint = Enumerable.Range(0, 3).Select(i => pts.Length == 0 ? 0 : pts.Max(p => p[i])).ToArray();
        }

        internal virtual void Apply(double[,] m)
        {
            for (int i = 0; i < P.Count; i++) P[i] = Geo.Apply(m, P[i]);
        }
        internal virtual IEnumerable<double[]> Points { get { return P; } }
        internal virtual string Details { get { return "points=" + string.Join(" ", Points.Select(Geo.Str)); } }
        internal string Describe()
        {
            return GetType().Name + " layer=" + Layer + (TrueColor != null ? " color=" + TrueColor : "") + " " + Details;
        }
    }

    public class Acad3DSolid : AcadEntity
    {
        /// <summary>The solids cut out of this one, kept as their corner points.</summary>
        internal readonly List<List<double[]>> Cuts = new List<List<double[]>>();

        /// <summary>Subtraction keeps this solid's extent and records the cut; union takes in the other's
        /// points. The operand is consumed.</summary>
        public void Boolean(AcBooleanType operation, Acad3DSolid solidObject)
        {
            // An intersection matches neither test, so this solid keeps its points and the operand
            // is still deleted, unlike AutoCAD, which keeps only the shared volume.
            if (operation == AcBooleanType.acUnion) P.AddRange(solidObject.P);
            if (operation == AcBooleanType.acSubtraction) Cuts.Add(solidObject.P);
            solidObject.Delete();
        }
        internal override void Apply(double[,] m)
        {
            base.Apply(m);
            foreach (List<double[]> cut in Cuts)
                for (int i = 0; i < cut.Count; i++) cut[i] = Geo.Apply(m, cut[i]);
        }
        /// <summary>Copies of the solid in rows along Y, columns along X and levels along Z.</summary>
        public object ArrayRectangular(int numberOfRows, int numberOfColumns, int numberOfLevels, double distBetweenRows, double distBetweenColumns, double distBetweenLevels)
        {
            List<Acad3DSolid> copies = new List<Acad3DSolid>();
            for (int r = 0; r < numberOfRows; r++)
                for (int c = 0; c < numberOfColumns; c++)
                    for (int l = 0; l < numberOfLevels; l++)
                    {
                        if (r == 0 && c == 0 && l == 0) continue;
                        Acad3DSolid copy = Owner.AddCopy(this);
                        copy.TrueColor = TrueColor;
                        copy.Move(new double[3], new[] { c * distBetweenColumns, r * distBetweenRows, l * distBetweenLevels });
                        copies.Add(copy);
                    }
            return copies.ToArray();
        }
        internal override string Details
        {
            get
            {
                object min, max;
                GetBoundingBox(out min, out max);
                return "box=" + Geo.Str((double[])min) + "-" + Geo.Str((double[])max) + string.Concat(Cuts.Select(c =>
                    " cut=" + Geo.Str(Enumerable.Range(0, 3).Select(i => c.Min(p => p[i])).ToArray()) + "-" + Geo.Str(Enumerable.Range(0, 3).Select(i => c.Max(p => p[i])).ToArray())));
            }
        }
    }

    public class AcadRegion : AcadEntity
    {
        internal bool Flat;
        /// <summary>The unit normal of the region's outline (Newell's method), +Z when it is degenerate.
        /// A region made from a lightweight polyline faces +Z whichever way its vertices run.</summary>
        public double[] Normal
        {
            get
            {
                double[] n = Geo.Normal(P);
                return Flat && n[2] < 0 ? new[] { -n[0], -n[1], -n[2] } : n;
            }
        }
    }

    public class AcadLine : AcadEntity
    {
        public double[] EndPoint { get { return (double[])P[1].Clone(); } }
    }

    public class AcadLWPolyline : AcadEntity
    {
        private readonly Dictionary<int, double> bulges = new Dictionary<int, double>();
        public bool Closed { get; set; }
        private double linetypeScale = 1;
        /// <summary>Like AutoCAD, the scale must be above zero.</summary>
        public double LinetypeScale
        {
            get { return linetypeScale; }
            set { if (value <= 0) throw new ArgumentException("Invalid input", "value"); linetypeScale = value; }
        }
        public void SetBulge(int index, double bulge) { bulges[index] = bulge; }
        internal override string Details
        {
            get { return base.Details + (Closed ? " closed" : "") + string.Concat(bulges.Where(b => b.Value != 0).Select(b => " bulge" + b.Key + "=" + Geo.Num(b.Value))); }
        }
    }

    public class Acad3DPolyline : AcadEntity
    {
        public bool Closed { get; set; }
        public double[] this[int index] { get { return (double[])P[index].Clone(); } }
    }

    public class AcadPolyline : AcadEntity
    {
        public bool Closed { get; set; }
        public double[] this[int index] { get { return (double[])P[index].Clone(); } }
    }

    public class AcadCircle : AcadEntity
    {
        internal override string Details { get { return "center=" + Geo.Str(P[0]) + " radius=" + Geo.Num(Geo.Dist(P[0], P[1])); } }
    }

    public class AcadText : AcadEntity
    {
        internal string TextString;
        public double Height { get; set; }
        public string StyleName { get; set; }
        internal override string Details { get { return "text=\"" + (TextString ?? "").Replace("\r", "").Replace("\n", "\\P") + "\" height=" + Geo.Num(Height) + " at=" + Geo.Str(P[0]); } }
    }

    public class AcadMText : AcadText { }

    public class AcadPoint : AcadEntity
    {
        public double[] Coordinates { get { return (double[])P[0].Clone(); } }
    }

    public class AcadRasterImage : AcadEntity
    {
        internal string ImageFile;
        internal override string Details { get { return "image=" + ImageFile + " at=" + Geo.Str(P[0]); } }
    }

    public class AcadDimAligned : AcadEntity
    {
        public double[] ExtLine1Point { get { return (double[])P[0].Clone(); } }
        public double[] ExtLine2Point { get { return (double[])P[1].Clone(); } }
        public double ArrowheadSize { get; set; }
        public ACAD_COLOR color { get; set; }
        public string DecimalSeparator { get; set; }
        public ACAD_COLOR DimensionLineColor { get; set; }
        public ACAD_COLOR ExtensionLineColor { get; set; }
        public ACAD_COLOR TextColor { get; set; }
        public ACAD_COLOR TextFillColor { get; set; }
        public AcDimPrecision PrimaryUnitsPrecision { get; set; }
        public double ScaleFactor { get; set; }
        public double TextHeight { get; set; }
        internal override string Details
        {
            get { return "from=" + Geo.Str(P[0]) + " to=" + Geo.Str(P[1]) + " length=" + Geo.Num(Geo.Dist(P[0], P[1])); }
        }
    }

    public class AcadBlockReference : AcadEntity
    {
        private readonly double[][] extents;
        private readonly double[] insertion;
        private double[,] placed = Geo.Identity();
        private double[] scale;
        internal AcadBlockReference(string name, double[][] extents, double[] insertion, double x, double y, double z)
        {
            Name = name; this.extents = extents; this.insertion = insertion; scale = new[] { x, y, z };
        }
        internal readonly string Name;
        public double XScaleFactor { get { return scale[0]; } set { scale[0] = value; } }
        public double YScaleFactor { get { return scale[1]; } set { scale[1] = value; } }
        public double ZScaleFactor { get { return scale[2]; } set { scale[2] = value; } }
        /// <summary>A mirrored copy about the vertical plane through the two points; this one stays.</summary>
        public AcadBlockReference Mirror(object point1, object point2)
        {
            AcadBlockReference copy = new AcadBlockReference(Name, extents, insertion, scale[0], scale[1], scale[2]);
            copy.placed = Geo.Mul(Geo.Mirror(Geo.Pt(point1), Geo.Pt(point2)), placed);
            copy.TrueColor = TrueColor;
            return Owner.AddCopy(copy);
        }
        internal override void Apply(double[,] m) { placed = Geo.Mul(m, placed); }
        internal override IEnumerable<double[]> Points
        {
            get { return Geo.Box(extents[0], extents[1]).Select(c => Geo.Apply(placed, Enumerable.Range(0, 3).Select(i => insertion[i] + scale[i] * c[i]).ToArray())); }
        }
        internal override string Details
        {
            get { object min, max; GetBoundingBox(out min, out max); return "block=" + Name + " box=" + Geo.Str((double[])min) + "-" + Geo.Str((double[])max); }
        }
    }

    public class AcadPViewport : AcadEntity
    {
        private short[] xdataType = { 1001, 1000 };
        private object[] xdataValue = { "ACAD", "" };
        public double[] Center { get; set; }
        public double CustomScale { get; set; }
        public object Direction { get; set; }
        public bool DisplayLocked { get; set; }
        public int ShadePlot { get; set; }
        public AcViewportScale StandardScale { get; set; }
        /// <summary>
        /// Does nothing here; AutoCAD turns the viewport's display on or off.
        /// </summary>
        public void Display(bool status) { }
        public void GetXData(string appName, out object xdataType, out object xdataValue)
        {
            xdataType = this.xdataType; xdataValue = this.xdataValue;
        }
        public void SetXData(object xdataType, object xdataValue)
        {
            this.xdataType = (short[])xdataType; this.xdataValue = (object[])xdataValue;
        }
    }

    internal static class Geo
    {
        internal static double[] Pt(object p)
        {
            double[] a = (double[])p;
            return new[] { a[0], a[1], a.Length > 2 ? a[2] : 0 };
        }
        internal static IEnumerable<double[]> Pts(double[] v, int dim)
        {
            for (int i = 0; i + dim <= v.Length; i += dim)
                yield return new[] { v[i], v[i + 1], dim == 3 ? v[i + 2] : 0 };
        }
        internal static double[][] Box(double[] min, double[] max)
        {
            return Enumerable.Range(0, 8).Select(k => new[] { (k & 1) == 0 ? min[0] : max[0], (k & 2) == 0 ? min[1] : max[1], (k & 4) == 0 ? min[2] : max[2] }).ToArray();
        }
        internal static double[] Sub(double[] a, double[] b) { return new[] { a[0] - b[0], a[1] - b[1], a[2] - b[2] }; }
        internal static double[] Add(double[] a, double[] d, double k) { return new[] { a[0] + k * d[0], a[1] + k * d[1], a[2] + k * d[2] }; }
        internal static double Dist(double[] a, double[] b) { double[] d = Sub(a, b); return Math.Sqrt(d[0] * d[0] + d[1] * d[1] + d[2] * d[2]); }
        internal static double[,] Identity() { return new double[,] { { 1, 0, 0, 0 }, { 0, 1, 0, 0 }, { 0, 0, 1, 0 }, { 0, 0, 0, 1 } }; }
        internal static double[] Apply(double[,] m, double[] p)
        {
            double[] r = new double[3];
            for (int i = 0; i < 3; i++) r[i] = m[i, 0] * p[0] + m[i, 1] * p[1] + m[i, 2] * p[2] + m[i, 3];
            return r;
        }
        internal static double[,] Mul(double[,] a, double[,] b)
        {
            double[,] r = new double[4, 4];
            for (int i = 0; i < 4; i++)
                for (int j = 0; j < 4; j++)
                    for (int k = 0; k < 4; k++) r[i, j] += a[i, k] * b[k, j];
            return r;
        }
        internal static double[,] Translation(double[] d)
        {
            double[,] m = Identity();
            m[0, 3] = d[0]; m[1, 3] = d[1]; m[2, 3] = d[2];
            return m;
        }
        /// <summary>Rotation by angle (radians, right-handed) about the axis through the point.</summary>
        internal static double[,] Rotation(double[] point, double[] axis, double angle)
        {
            double len = Math.Sqrt(axis[0] * axis[0] + axis[1] * axis[1] + axis[2] * axis[2]);
            double x = axis[0] / len, y = axis[1] / len, z = axis[2] / len, c = Math.Cos(angle), s = Math.Sin(angle), t = 1 - c;
            double[,] r = {
                { t * x * x + c, t * x * y - s * z, t * x * z + s * y, 0 },
                { t * x * y + s * z, t * y * y + c, t * y * z - s * x, 0 },
                { t * x * z - s * y, t * y * z + s * x, t * z * z + c, 0 },
                { 0, 0, 0, 1 } };
            return Mul(Translation(point), Mul(r, Translation(new[] { -point[0], -point[1], -point[2] })));
        }
        /// <summary>Reflection in the vertical plane through the line from p1 to p2.</summary>
        internal static double[,] Mirror(double[] p1, double[] p2)
        {
            double dx = p2[0] - p1[0], dy = p2[1] - p1[1], len = Math.Sqrt(dx * dx + dy * dy);
            double nx = -dy / len, ny = dx / len;
            double[,] r = { { 1 - 2 * nx * nx, -2 * nx * ny, 0, 0 }, { -2 * nx * ny, 1 - 2 * ny * ny, 0, 0 }, { 0, 0, 1, 0 }, { 0, 0, 0, 1 } };
            return Mul(Translation(p1), Mul(r, Translation(new[] { -p1[0], -p1[1], -p1[2] })));
        }
        internal static double[] Normal(List<double[]> pts)
        {
            double[] n = new double[3];
            for (int i = 0; i < pts.Count; i++)
            {
                double[] a = pts[i], b = pts[(i + 1) % pts.Count];
                n[0] += (a[1] - b[1]) * (a[2] + b[2]);
                n[1] += (a[2] - b[2]) * (a[0] + b[0]);
                n[2] += (a[0] - b[0]) * (a[1] + b[1]);
            }
            double len = Math.Sqrt(n[0] * n[0] + n[1] * n[1] + n[2] * n[2]);
            return len < 1e-12 ? new double[] { 0, 0, 1 } : new[] { n[0] / len, n[1] / len, n[2] / len };
        }
        internal static double[][] BlockExtents(string file)
        {
            List<double[]> pts = new List<double[]>();
            foreach (Match m in Regex.Matches(File.ReadAllText(file), @"\((-?[\d.]+),(-?[\d.]+),(-?[\d.]+)\)"))
                pts.Add(Enumerable.Range(1, 3).Select(i => double.Parse(m.Groups[i].Value, CultureInfo.InvariantCulture)).ToArray());
            if (pts.Count == 0) return new[] { new double[3], new double[] { 1, 1, 1 } };
            return new[] { Enumerable.Range(0, 3).Select(i => pts.Min(p => p[i])).ToArray(), Enumerable.Range(0, 3).Select(i => pts.Max(p => p[i])).ToArray() };
        }
        internal static string Num(double v) { return Math.Round(v, 2).ToString("0.##", CultureInfo.InvariantCulture); }
        internal static string Str(double[] p) { return "(" + Num(p[0]) + "," + Num(p[1]) + "," + Num(p[2]) + ")"; }
    }
}
