// Short example of cadnet: opens a drawing in the CAD stand-in, draws a geometry definition through
// AcadTool.CreateEntity, inserts a drawing file as a block and lists the model space.
using System;
using System.Drawing;
using Bricscad.ApplicationServices;
using cadnet;
using GeometryEx;
using Teigha.DatabaseServices;

static class Program
{
    static int Main(string[] args)
    {
        // Both drawing paths are required, and exit code 2 marks wrong usage.
        if (args.Length < 2)
        {
            Console.WriteLine("usage: cadnet-example <drawing-file> <drawing-to-insert>");
            return 2;
        }
        // AcadTool's static helpers act on the active document's database.
        Application.DocumentManager.Open(args[0]);

        CGeoEntity geo = new CGeoEntity();
        geo.m_ayDrawData.Add(new CGeoEntity_DataLine { m_start = new PointF(0, 0), m_end = new PointF(100, 0) });
        // MiddleCenter makes (50,20) the centre of a box 40 wide and 20 high.
        geo.m_ayDrawData.Add(new CGeoEntity_DataBox { m_BasePoint = new PointF(50, 20), m_Width = 40, m_Height = 20, m_Align = ContentAlignment.MiddleCenter });
        geo.m_ayDrawData.Add(new CGeoEntity_DataText { m_ptText = new PointF(50, 20), m_Text = "Plate 40x20" });
        geo.m_ayDrawData.Add(new CGeoEntity_DataDimension_Aligned { m_ptStart = new PointF(0, 0), m_ptEnd = new PointF(100, 0), m_ptPosition = new PointF(50, -10) });
        // 3.5 is used only as the text item's height; the line, box and dimension ignore it.
        AcadTool.CreateEntity(geo, 3.5);

        ObjectId block = AcadTool.insertDwg(args[1], "Inserted");
        // insertDwg returns ObjectId.Null on any failure, which prints as not made.
        Console.WriteLine("block Inserted: " + (block.IsNull ? "not made" : AcadTool.GetObjectHandle(block)));

        // Lists only model space ids, in their stored order.
        foreach (ObjectId id in AcadTool.getAllEntities())
            Console.WriteLine(AcadTool.GetObjectHandle(id) + "  " + id.Object());
        return 0;
    }

    /// <summary>
    /// Opens the id read-only in a transaction on the active database so the loop can print the
    /// object.
    /// </summary>
    static DBObject Object(this ObjectId id)
    {
        Database db = Application.DocumentManager.MdiActiveDocument.Database;
        using (Transaction tr = db.TransactionManager.StartTransaction())
            return tr.GetObject(id, OpenMode.ForRead);
    }
}
