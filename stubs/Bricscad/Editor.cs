// Stand-in for the CAD host's documents and command line (Bricscad.ApplicationServices,
// Bricscad.EditorInput). Messages go to standard output; each prompt reads one line of standard
// input, and an empty line or the end of input cancels it.
using System;
using System.Globalization;
using System.IO;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Bricscad.ApplicationServices
{
    public static class Application
    {
        public static DocumentCollection DocumentManager { get; } = new DocumentCollection();
    }

    public class DocumentCollection
    {
        public Document MdiActiveDocument { get; set; }

        /// <summary>Opens a drawing file (a missing file gives an empty drawing) and makes it active.</summary>
        public Document Open(string fileName)
        {
            // A missing file gives an empty drawing in this stub rather than a failure as in the
            // real Open. An existing file is read in the text format of ReadDwgFile.
            Database db = new Database(true, false);
            if (File.Exists(fileName))
                db.ReadDwgFile(fileName, FileShare.Read, true, null);
            MdiActiveDocument = new Document(fileName, db);
            return MdiActiveDocument;
        }
    }

    public class Document
    {
        internal Document(string name, Database db)
        {
            Name = name;
            Database = db;
            Editor = new Bricscad.EditorInput.Editor(this);
        }

        public string Name { get; }
        public Database Database { get; }
        public Bricscad.EditorInput.Editor Editor { get; }
        public Teigha.DatabaseServices.TransactionManager TransactionManager { get { return Database.TransactionManager; } }
    }
}

namespace Bricscad.EditorInput
{
    public enum PromptStatus { None, OK, Cancel, Error }

    public class PromptOptions
    {
        public PromptOptions(string message) { Message = message; }
        public string Message { get; set; }
    }

    public class PromptCornerOptions : PromptOptions
    {
        public PromptCornerOptions(string message) : base(message) { }
        public Point3d BasePoint { get; set; }
        public bool UseBasePoint { get; set; }
        public bool UseDashedLine { get; set; }
    }

    public class PromptPointOptions : PromptCornerOptions { public PromptPointOptions(string m) : base(m) { } }
    public class PromptDistanceOptions : PromptCornerOptions { public PromptDistanceOptions(string m) : base(m) { } }
    public class PromptAngleOptions : PromptCornerOptions { public PromptAngleOptions(string m) : base(m) { } }
    public class PromptEntityOptions : PromptOptions { public PromptEntityOptions(string m) : base(m) { } }

    public class PromptIntegerOptions : PromptOptions
    {
        public PromptIntegerOptions(string message) : base(message) { }
        public int LowerLimit { get; set; } = int.MinValue;
        public int UpperLimit { get; set; } = int.MaxValue;
    }

    public class PromptResult
    {
        public PromptStatus Status { get; internal set; }
    }

    public class PromptPointResult : PromptResult { public Point3d Value { get; internal set; } }
    public class PromptDoubleResult : PromptResult { public double Value { get; internal set; } }
    public class PromptIntegerResult : PromptResult { public int Value { get; internal set; } }

    public class PromptEntityResult : PromptResult
    {
        public ObjectId ObjectId { get; internal set; }
        public Point3d PickedPoint { get; internal set; }
    }

    public class PromptPointOptionsEventArgs : EventArgs
    {
        internal PromptPointOptionsEventArgs(PromptPointOptions o) { Options = o; }
        public PromptPointOptions Options { get; }
    }

    public class PromptPointResultEventArgs : EventArgs
    {
        internal PromptPointResultEventArgs(PromptPointResult r) { Result = r; }
        public PromptPointResult Result { get; }
    }

    public class PromptAngleOptionsEventArgs : EventArgs
    {
        internal PromptAngleOptionsEventArgs(PromptAngleOptions o) { Options = o; }
        public PromptAngleOptions Options { get; }
    }

    public class PromptDoubleResultEventArgs : EventArgs
    {
        internal PromptDoubleResultEventArgs(PromptDoubleResult r) { Result = r; }
        public PromptDoubleResult Result { get; }
    }

    public class PromptEntityOptionsEventArgs : EventArgs
    {
        internal PromptEntityOptionsEventArgs(PromptEntityOptions o) { Options = o; }
        public PromptEntityOptions Options { get; }
    }

    public class PromptEntityResultEventArgs : EventArgs
    {
        internal PromptEntityResultEventArgs(PromptEntityResult r) { Result = r; }
        public PromptEntityResult Result { get; }
    }

    public delegate void PromptPointOptionsEventHandler(object sender, PromptPointOptionsEventArgs e);
    public delegate void PromptPointResultEventHandler(object sender, PromptPointResultEventArgs e);
    public delegate void PromptAngleOptionsEventHandler(object sender, PromptAngleOptionsEventArgs e);
    public delegate void PromptDoubleResultEventHandler(object sender, PromptDoubleResultEventArgs e);

    public class Editor
    {
        readonly Bricscad.ApplicationServices.Document m_Document;
        internal Editor(Bricscad.ApplicationServices.Document document) { m_Document = document; }

        public event PromptPointOptionsEventHandler PromptingForPoint;
        public event PromptPointResultEventHandler PromptedForPoint;
        public event PromptAngleOptionsEventHandler PromptingForAngle;
        public event PromptDoubleResultEventHandler PromptedForAngle;

        /// <summary>
        /// This stub always gives the identity matrix, so user and world coordinates stay the same
        /// whatever UCS is current in the real host.
        /// </summary>
        public Matrix3d CurrentUserCoordinateSystem { get { return Matrix3d.Identity; } }

        public void WriteMessage(string message) { Console.Write(message); }
        public void WriteMessage(string message, params object[] parameter) { Console.Write(message, parameter); }

        /// <summary>Prints the prompt and reads one line; null stands for an empty line or no input.</summary>
        static string Read(PromptOptions options)
        {
            Console.Write(options.Message + ": ");
            string line = Console.In.ReadLine();
            if (line == null || line.Trim().Length == 0) return null;
            return line.Trim();
        }

        static PromptStatus Status(string line, bool parsed)
        {
            // Input that does not parse gives Error and returns at once, where the real editor
            // reports the bad input and prompts again.
            return line == null ? PromptStatus.Cancel : parsed ? PromptStatus.OK : PromptStatus.Error;
        }

        /// <summary>Reads a number.</summary>
        static PromptDoubleResult ReadNumber(PromptOptions options)
        {
            string line = Read(options);
            double d = 0;
            bool ok = line != null && double.TryParse(line, NumberStyles.Float, CultureInfo.InvariantCulture, out d);
            return new PromptDoubleResult { Status = Status(line, ok), Value = d };
        }

        /// <summary>Reads a point as x,y[,z].</summary>
        public PromptPointResult GetPoint(PromptPointOptions options)
        {
            PromptingForPoint?.Invoke(this, new PromptPointOptionsEventArgs(options));
            string line = Read(options);
            PromptPointResult r = new PromptPointResult();
            bool ok = false;
            try
            {
                if (line != null) { r.Value = Database.Pt(line); ok = true; }
            }
            catch (Exception) { }
            r.Status = Status(line, ok);
            PromptedForPoint?.Invoke(this, new PromptPointResultEventArgs(r));
            return r;
        }

        /// <summary>Reads a distance as a number.</summary>
        public PromptDoubleResult GetDistance(PromptDistanceOptions options)
        {
            // BasePoint and UseBasePoint are ignored in this stub, so the distance is only the
            // typed number, never measured from a base point as in the real editor.
            return ReadNumber(options);
        }

        /// <summary>Reads an angle in degrees and gives it in radians.</summary>
        public PromptDoubleResult GetAngle(PromptAngleOptions options)
        {
            PromptingForAngle?.Invoke(this, new PromptAngleOptionsEventArgs(options));
            PromptDoubleResult r = ReadNumber(options);
            r.Value = r.Value * Math.PI / 180;
            PromptedForAngle?.Invoke(this, new PromptDoubleResultEventArgs(r));
            return r;
        }

        /// <summary>Reads an integer within the options' limits.</summary>
        public PromptIntegerResult GetInteger(PromptIntegerOptions options)
        {
            string line = Read(options);
            int i = 0;
            // A value outside LowerLimit to UpperLimit gives Error and Value 0 in this stub, where
            // the real editor rejects it and asks again.
            bool ok = line != null && int.TryParse(line, out i) && i >= options.LowerLimit && i <= options.UpperLimit;
            return new PromptIntegerResult { Status = Status(line, ok), Value = ok ? i : 0 };
        }

        /// <summary>Reads an entity of the active drawing's model space by its handle.</summary>
        public PromptEntityResult GetEntity(PromptEntityOptions options)
        {
            string line = Read(options);
            PromptEntityResult r = new PromptEntityResult { ObjectId = ObjectId.Null };
            if (line != null)
            {
                // The entity is chosen by typing its hex handle, matched case-insensitively
                // against model space only. PickedPoint is never set, unlike a real pick, which
                // gives the point picked.
                foreach (ObjectId id in m_Document.Database.ModelSpace)
                    if (string.Compare(id.Handle.ToString(), line, true) == 0)
                        r.ObjectId = id;
            }
            r.Status = Status(line, !r.ObjectId.IsNull);
            return r;
        }
    }
}
