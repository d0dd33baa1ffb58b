// Stand-in for the CAD host's drawing database (Teigha.DatabaseServices, Teigha.LayerManager):
// an in-memory drawing with a block table, a reg-app table, a layer filter tree, custom
// properties and transactions (Commit keeps, Dispose without Commit drops). A drawing file is a
// plain text file, one item a line (see Database.ReadDwgFile).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using Teigha.Geometry;

namespace Teigha.DatabaseServices
{
    public enum OpenMode { ForRead, ForWrite, ForNotify }

    public enum LispDataType
    {
        None = 5000, Double = 5001, Point2d = 5002, ShortInteger = 5003, Angle = 5004, Text = 5005,
        ObjectId = 5006, Point3d = 5009, Int32 = 5010, Void = 5014, ListBegin = 5016, ListEnd = 5017,
        DottedPair = 5018, Nil = 5019, T_atom = 5021
    }

    public class TypedValue
    {
        public TypedValue(int typeCode, object value) { TypeCode = (short)typeCode; Value = value; }
        public short TypeCode { get; }
        public object Value { get; }
    }

    public class ResultBuffer : IEnumerable
    {
        readonly List<TypedValue> m_Values = new List<TypedValue>();
        public ResultBuffer(params TypedValue[] values) { m_Values.AddRange(values); }
        public void Add(TypedValue value) { m_Values.Add(value); }
        public TypedValue[] AsArray() { return m_Values.ToArray(); }
        public IEnumerator GetEnumerator() { return m_Values.GetEnumerator(); }
    }

    public struct Handle
    {
        public Handle(long value) { Value = value; }
        public long Value { get; }
        public override string ToString() { return Value.ToString("X"); }
    }

    public struct ObjectId
    {
        internal readonly DBObject Object;
        internal ObjectId(DBObject obj) { Object = obj; }
        public static ObjectId Null { get { return new ObjectId(); } }
        public bool IsNull { get { return Object == null; } }
        public Handle Handle { get { return Object == null ? new Handle(0) : Object.Handle; } }
        public static bool operator ==(ObjectId a, ObjectId b) { return a.Object == b.Object; }
        public static bool operator !=(ObjectId a, ObjectId b) { return a.Object != b.Object; }
        public override bool Equals(object obj) { return obj is ObjectId && ((ObjectId)obj).Object == Object; }
        public override int GetHashCode() { return Object == null ? 0 : Object.GetHashCode(); }
        public override string ToString() { return "(" + Handle + ")"; }
    }

    public class ObjectIdCollection : System.Collections.ObjectModel.Collection<ObjectId> { }

    public abstract class DBObject : IDisposable
    {
        public Database Database { get; internal set; }
        public Handle Handle { get; internal set; }
        public ObjectId ObjectId { get { return Database == null ? ObjectId.Null : new ObjectId(this); } }
        public bool IsErased { get; private set; }

        public void Erase()
        {
            if (IsErased) throw new InvalidOperationException("eWasErased");
            IsErased = true;
            Database?.OnAbort(() => IsErased = false);
        }

        /// <summary>
        /// UpgradeOpen and Dispose do nothing in this stub, so an open object is never closed and
        /// its open mode never changes.
        /// </summary>
        public void UpgradeOpen() { }
        public void Dispose() { }
    }

    public abstract class Entity : DBObject
    {
        public Teigha.Colors.Color Color { get; set; }

        /// <summary>A copy that belongs to no database, moved by offset.</summary>
        internal Entity CopyMoved(Vector3d offset)
        {
            Entity copy = (Entity)MemberwiseClone();
            copy.Database = null;
            copy.Handle = new Handle(0);
            copy.Move(offset);
            return copy;
        }

        internal abstract void Move(Vector3d offset);

        /// <summary>The entity as a line of the drawing file format.</summary>
        public abstract override string ToString();

        internal static string P(Point3d p) { return string.Format(CultureInfo.InvariantCulture, "{0},{1},{2}", p.X, p.Y, p.Z); }
        internal static string N(double d) { return d.ToString(CultureInfo.InvariantCulture); }
    }

    public class Line : Entity
    {
        public Point3d StartPoint { get; set; }
        public Point3d EndPoint { get; set; }
        internal override void Move(Vector3d d) { StartPoint += d; EndPoint += d; }
        public override string ToString() { return "line " + P(StartPoint) + " " + P(EndPoint); }
    }

    public class Circle : Entity
    {
        public Point3d Center { get; set; }
        public double Radius { get; set; }
        internal override void Move(Vector3d d) { Center += d; }
        public override string ToString() { return "circle " + P(Center) + " " + N(Radius); }
    }

    /// <summary>
    /// Arc derives from Circle in this stub, so an arc also passes an is-Circle test; in the real
    /// API both derive from Curve and an arc is not a Circle.
    /// </summary>
    public class Arc : Circle
    {
        public double StartAngle { get; set; }
        public double EndAngle { get; set; }
        public override string ToString() { return "arc " + P(Center) + " " + N(Radius) + " " + N(StartAngle) + " " + N(EndAngle); }
    }

    public class Solid : Entity
    {
        Point3d[] m_Points = new Point3d[4];
        public void SetPointAt(short index, Point3d value) { m_Points[index] = value; }
        internal override void Move(Vector3d d) { m_Points = m_Points.Select(p => p + d).ToArray(); }
        public override string ToString() { return "solid " + string.Join(" ", m_Points.Select(P)); }
    }

    public class Polyline : Entity
    {
        List<Point2d> m_Points = new List<Point2d>();
        public Polyline() { }
        /// <summary>Makes a polyline of vertices vertices, all at the origin.</summary>
        public Polyline(int vertices) { for (int i = 0; i < vertices; i++) m_Points.Add(new Point2d(0, 0)); }
        public bool Closed { get; set; }
        public int NumberOfVertices { get { return m_Points.Count; } }
        /// <summary>
        /// Bulge and widths are dropped in this stub, so every segment is straight with no width,
        /// while the real polyline stores them for each vertex.
        /// </summary>
        public void AddVertexAt(int index, Point2d pt, double bulge, double startWidth, double endWidth) { m_Points.Insert(index, pt); }
        public void SetPointAt(int index, Point2d pt) { m_Points[index] = pt; }
        public Point2d GetPoint2dAt(int index) { return m_Points[index]; }
        internal override void Move(Vector3d d) { m_Points = m_Points.Select(p => new Point2d(p.X + d.X, p.Y + d.Y)).ToList(); }
        public override string ToString()
        {
            return (Closed ? "pline-closed " : "polyline ") + string.Join(" ", m_Points.Select(p => P(new Point3d(p.X, p.Y, 0))));
        }
    }

    public enum AttachmentPoint
    {
        TopLeft = 1, TopCenter = 2, TopRight = 3, MiddleLeft = 4, MiddleCenter = 5, MiddleRight = 6,
        BottomLeft = 7, BottomCenter = 8, BottomRight = 9
    }

    public class MText : Entity
    {
        public double TextHeight { get; set; } = 2.5;
        public double Rotation { get; set; }
        public string Contents { get; set; } = "";
        public Point3d Location { get; set; }
        public AttachmentPoint Attachment { get; set; } = AttachmentPoint.TopLeft;
        internal override void Move(Vector3d d) { Location += d; }
        public override string ToString()
        {
            return "mtext " + P(Location) + " " + N(TextHeight) + " " + N(Rotation) + " " + Attachment + " " + Contents;
        }
    }

    public abstract class Dimension : Entity
    {
        public double Dimscale { get; set; } = 1.0;
    }

    public class AlignedDimension : Dimension
    {
        public Point3d XLine1Point { get; set; }
        public Point3d XLine2Point { get; set; }
        public Point3d DimLinePoint { get; set; }
        internal override void Move(Vector3d d) { XLine1Point += d; XLine2Point += d; DimLinePoint += d; }
        public override string ToString() { return "aligned " + P(XLine1Point) + " " + P(XLine2Point) + " " + P(DimLinePoint); }
    }

    /// <summary>
    /// RotatedDimension derives from AlignedDimension in this stub, so is-AlignedDimension tests
    /// also match rotated dimensions; in the real API both derive from Dimension directly.
    /// </summary>
    public class RotatedDimension : AlignedDimension
    {
        public double Rotation { get; set; }
        public override string ToString() { return "rotated " + P(XLine1Point) + " " + P(XLine2Point) + " " + P(DimLinePoint) + " " + N(Rotation); }
    }

    public class BlockTableRecord : DBObject, IEnumerable
    {
        public const string ModelSpace = "*Model_Space";
        readonly List<Entity> m_Entities = new List<Entity>();
        public string Name { get; set; }

        public ObjectId AppendEntity(Entity entity)
        {
            Database.AddObject(entity);
            m_Entities.Add(entity);
            Database.OnAbort(() => m_Entities.Remove(entity));
            return entity.ObjectId;
        }

        /// <summary>The ids of the entities that are not erased, in drawing order.</summary>
        public IEnumerator GetEnumerator()
        {
            return Entities.Select(e => e.ObjectId).ToList().GetEnumerator();
        }

        internal IEnumerable<Entity> Entities { get { return m_Entities.Where(e => !e.IsErased); } }
    }

    public class BlockTable : DBObject
    {
        internal readonly Dictionary<string, BlockTableRecord> Records = new Dictionary<string, BlockTableRecord>(StringComparer.OrdinalIgnoreCase);
        public bool Has(string name) { return Records.ContainsKey(name); }
        public ObjectId this[string name] { get { return Records[name].ObjectId; } }
    }

    public class RegAppTableRecord : DBObject
    {
        public string Name { get; set; }
    }

    public class RegAppTable : DBObject
    {
        readonly List<RegAppTableRecord> m_Records = new List<RegAppTableRecord>();
        public bool Has(string name) { return m_Records.Any(r => string.Compare(r.Name, name, true) == 0); }
        public int Count { get { return m_Records.Count; } }

        public ObjectId Add(RegAppTableRecord record)
        {
            Database.AddObject(record);
            m_Records.Add(record);
            Database.OnAbort(() => m_Records.Remove(record));
            return record.ObjectId;
        }
    }

    public static class SymbolUtilityServices { }

    public class Transaction : IDisposable
    {
        readonly TransactionManager m_Manager;
        internal readonly List<Action> Undo = new List<Action>();
        bool m_Done;
        internal Transaction(TransactionManager manager) { m_Manager = manager; }

        public DBObject GetObject(ObjectId id, OpenMode mode) { return m_Manager.GetObject(id, mode, false); }
        public DBObject GetObject(ObjectId id, OpenMode mode, bool openErased) { return m_Manager.GetObject(id, mode, openErased); }
        /// <summary>
        /// This does nothing in this stub, while the real call hands the new object to the
        /// transaction so that an abort removes it. Here the OnAbort steps that AppendEntity and
        /// RegAppTable.Add register do that work.
        /// </summary>
        public void AddNewlyCreatedDBObject(DBObject obj, bool add) { }

        public void Commit()
        {
            m_Done = true;
            m_Manager.End(this, true);
        }

        public void Dispose()
        {
            if (m_Done) return;
            m_Done = true;
            m_Manager.End(this, false);
        }
    }

    public class TransactionManager
    {
        readonly Stack<Transaction> m_Open = new Stack<Transaction>();
        internal Transaction Top { get { return m_Open.Count > 0 ? m_Open.Peek() : null; } }

        public Transaction StartTransaction()
        {
            Transaction tr = new Transaction(this);
            m_Open.Push(tr);
            return tr;
        }

        public DBObject GetObject(ObjectId id, OpenMode mode) { return GetObject(id, mode, false); }

        /// <summary>
        /// The mode is neither checked nor recorded in this stub, so the same object comes back for
        /// ForRead and ForWrite. Changing an object opened ForRead therefore raises no
        /// eNotOpenForWrite error, as it would in the real API.
        /// </summary>
        public DBObject GetObject(ObjectId id, OpenMode mode, bool openErased)
        {
            if (id.IsNull) throw new ArgumentException("eNullObjectId");
            if (id.Object.IsErased && !openErased) throw new InvalidOperationException("eWasErased");
            return id.Object;
        }

        /// <summary>Commit hands the undo steps to the enclosing transaction; an abort runs them.</summary>
        internal void End(Transaction tr, bool commit)
        {
            while (m_Open.Count > 0 && m_Open.Pop() != tr) { }
            if (commit)
                Top?.Undo.AddRange(tr.Undo);
            else
                for (int i = tr.Undo.Count - 1; i >= 0; i--) tr.Undo[i]();
        }
    }

    public class DatabaseSummaryInfo
    {
        internal readonly OrderedDictionary CustomProperties = new OrderedDictionary();
    }

    public class DatabaseSummaryInfoBuilder
    {
        public DatabaseSummaryInfoBuilder(DatabaseSummaryInfo info)
        {
            CustomPropertyTable = new OrderedDictionary();
            foreach (DictionaryEntry e in info.CustomProperties) CustomPropertyTable.Add(e.Key, e.Value);
        }

        public IDictionary CustomPropertyTable { get; }
    }

    public class Database : IDisposable
    {
        readonly BlockTable m_BlockTable = new BlockTable();
        readonly RegAppTable m_RegAppTable = new RegAppTable();
        Teigha.LayerManager.LayerFilterTree m_LayerFilters = new Teigha.LayerManager.LayerFilterTree();
        long m_NextHandle = 1;

        /// <summary>
        /// Both flags are ignored in this stub. A new database holds just the block table, the
        /// reg-app table and model space, without the layers, styles and paper space of the real
        /// default drawing.
        /// </summary>
        public Database(bool buildDefaultDrawing, bool noDocument)
        {
            TransactionManager = new TransactionManager();
            AddObject(m_BlockTable);
            AddObject(m_RegAppTable);
            AddBlock(BlockTableRecord.ModelSpace);
        }

        public TransactionManager TransactionManager { get; }
        public ObjectId BlockTableId { get { return m_BlockTable.ObjectId; } }
        public ObjectId RegAppTableId { get { return m_RegAppTable.ObjectId; } }
        public DatabaseSummaryInfo SummaryInfo { get; } = new DatabaseSummaryInfo();
        public double Dimscale { get; set; } = 1.0;

        /// <summary>A copy of the filter tree: changes reach the drawing only when it is set back.</summary>
        public Teigha.LayerManager.LayerFilterTree LayerFilters
        {
            get { return m_LayerFilters.Copy(); }
            set { m_LayerFilters = value.Copy(); }
        }

        internal void AddObject(DBObject obj)
        {
            obj.Database = this;
            obj.Handle = new Handle(m_NextHandle++);
        }

        internal void OnAbort(Action undo) { TransactionManager.Top?.Undo.Add(undo); }

        internal BlockTableRecord ModelSpace { get { return m_BlockTable.Records[BlockTableRecord.ModelSpace]; } }

        BlockTableRecord AddBlock(string name)
        {
            BlockTableRecord btr = new BlockTableRecord { Name = name };
            AddObject(btr);
            m_BlockTable.Records[name] = btr;
            return btr;
        }

        /// <summary>
        /// Reads a drawing file: one item a line, blank lines and lines starting with '#' skipped.
        /// property KEY=VALUE | filter NAME yes|no (may be deleted) | line P P | circle P R |
        /// arc P R START END | solid P P P [P] | polyline P P... | pline-closed P P... |
        /// mtext P HEIGHT ROTATION ATTACHMENT TEXT | aligned P P P | rotated P P P ROTATION,
        /// where P is x,y[,z] and angles are in radians.
        /// </summary>
        public void ReadDwgFile(string fileName, FileShare mode, bool allowCPConversion, string password)
        {
            // This stub reads a plain text file in the format above instead of a DWG file. It
            // ignores mode, allowCPConversion and password, and an unknown first word throws
            // FormatException.
            foreach (string raw in File.ReadAllLines(fileName))
            {
                string line = raw.Trim();
                if (line.Length == 0 || line[0] == '#') continue;
                string[] w = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                switch (w[0].ToLowerInvariant())
                {
                    case "property":
                        int eq = line.IndexOf('=');
                        string key = line.Substring(9, eq - 9).Trim();
                        SummaryInfo.CustomProperties[key] = line.Substring(eq + 1);
                        break;
                    case "filter":
                        m_LayerFilters.Root.NestedFilters.Add(new Teigha.LayerManager.LayerFilter { Name = w[1], AllowDelete = w[2] == "yes" });
                        break;
                    case "line": Append(new Line { StartPoint = Pt(w[1]), EndPoint = Pt(w[2]) }); break;
                    case "circle": Append(new Circle { Center = Pt(w[1]), Radius = Num(w[2]) }); break;
                    case "arc": Append(new Arc { Center = Pt(w[1]), Radius = Num(w[2]), StartAngle = Num(w[3]), EndAngle = Num(w[4]) }); break;
                    case "solid":
                        Solid s = new Solid();
                        for (short i = 1; i < w.Length; i++) s.SetPointAt((short)(i - 1), Pt(w[i]));
                        if (w.Length == 4) s.SetPointAt(3, Pt(w[3]));
                        Append(s);
                        break;
                    case "polyline":
                    case "pline-closed":
                        Polyline p = new Polyline { Closed = w[0] == "pline-closed" };
                        for (int i = 1; i < w.Length; i++) { Point3d q = Pt(w[i]); p.AddVertexAt(i - 1, new Point2d(q.X, q.Y), 0, 0, 0); }
                        Append(p);
                        break;
                    case "mtext":
                        Append(new MText
                        {
                            Location = Pt(w[1]), TextHeight = Num(w[2]), Rotation = Num(w[3]),
                            Attachment = (AttachmentPoint)Enum.Parse(typeof(AttachmentPoint), w[4]),
                            Contents = string.Join(" ", w.Skip(5))
                        });
                        break;
                    case "aligned": Append(new AlignedDimension { XLine1Point = Pt(w[1]), XLine2Point = Pt(w[2]), DimLinePoint = Pt(w[3]) }); break;
                    case "rotated": Append(new RotatedDimension { XLine1Point = Pt(w[1]), XLine2Point = Pt(w[2]), DimLinePoint = Pt(w[3]), Rotation = Num(w[4]) }); break;
                    default: throw new FormatException("unknown drawing item: " + line);
                }
            }
        }

        void Append(Entity e) { ModelSpace.AppendEntity(e); }

        static double Num(string s) { return double.Parse(s, CultureInfo.InvariantCulture); }

        internal static Point3d Pt(string s)
        {
            double[] c = s.Split(',').Select(Num).ToArray();
            return new Point3d(c[0], c[1], c.Length > 2 ? c[2] : 0);
        }

        /// <summary>Copies the model space of source into this model space.</summary>
        public void Insert(Matrix3d transform, Database source, bool preserveSourceDatabase)
        {
            // The transform is ignored in this stub and entities are copied with zero offset,
            // where the real Insert applies it. preserveSourceDatabase is ignored as well.
            foreach (Entity e in source.ModelSpace.Entities.ToList())
                ModelSpace.AppendEntity(e.CopyMoved(new Vector3d(0, 0, 0)));
        }

        /// <summary>Makes (or fills again) block blockName from the model space of source.</summary>
        public ObjectId Insert(string blockName, Database source, bool preserveSourceDatabase)
        {
            BlockTableRecord btr = m_BlockTable.Has(blockName) ? m_BlockTable.Records[blockName] : AddBlock(blockName);
            foreach (Entity e in source.ModelSpace.Entities.ToList())
                btr.AppendEntity(e.CopyMoved(new Vector3d(0, 0, 0)));
            return btr.ObjectId;
        }

        /// <summary>A new database holding copies of the entities, with basePoint as its origin.</summary>
        public Database Wblock(ObjectIdCollection ids, Point3d basePoint)
        {
            Database db = new Database(true, true);
            foreach (ObjectId id in ids)
                db.ModelSpace.AppendEntity(((Entity)id.Object).CopyMoved(new Point3d(0, 0, 0) - basePoint));
            return db;
        }

        public void Dispose() { }
    }
}

namespace Teigha.LayerManager
{
    public class LayerFilter
    {
        public string Name { get; set; }
        public bool AllowDelete { get; set; } = true;
        public LayerFilterCollection NestedFilters { get; } = new LayerFilterCollection();

        internal LayerFilter Copy()
        {
            LayerFilter f = new LayerFilter { Name = Name, AllowDelete = AllowDelete };
            foreach (LayerFilter n in NestedFilters) f.NestedFilters.Add(n.Copy());
            return f;
        }
    }

    public class LayerFilterCollection : System.Collections.ObjectModel.Collection<LayerFilter> { }

    public class LayerFilterTree
    {
        public LayerFilter Root { get; private set; } = new LayerFilter { Name = "All", AllowDelete = false };
        internal LayerFilterTree Copy() { return new LayerFilterTree { Root = Root.Copy() }; }
    }
}
