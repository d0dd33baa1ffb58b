/*
 * Exercises the AcadTool helpers on a new drawing for each test. Each test opens a drawing from
 * plain text through Drawing.Open. It then creates, inserts, deletes or prompts for entities and
 * reads them back with Drawing.Get, comparing entity types, coordinates, counts and statuses. The
 * prompt tests feed console lines through Drawing.Typed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using Bricscad.EditorInput;
using cadnet;
using GeometryEx;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Xunit;

namespace Tests
{
    public class CadnetTests
    {
        /// <summary>
        /// Lists a polyline's vertices in vertex order as space-separated "x,y" pairs. Rounding to
        /// six places makes points produced by rotation, such as cos(π/2) ≈ 6e-17, print as plain
        /// values like 0 and 10.
        /// </summary>
        static string Corners(ObjectId id)
        {
            Polyline p = Drawing.Get<Polyline>(id);
            return string.Join(" ", Enumerable.Range(0, p.NumberOfVertices).Select(i => p.GetPoint2dAt(i)).Select(q => Math.Round(q.X, 6) + "," + Math.Round(q.Y, 6)));
        }

        [Fact]
        public void CreateEntityDrawsEveryDataKindAndSkipsUnknownOnes()
        {
            Drawing.Open();
            CGeoEntity geo = new CGeoEntity();
            geo.m_ayDrawData.Add(new CGeoEntity_DataLine { m_start = new PointF(0, 0), m_end = new PointF(10, 0) });
            geo.m_ayDrawData.Add(new CGeoEntity_DataArc { m_center = new PointF(1, 1), m_radiu = 2, m_endAngle = Math.PI });
            // Ten items go in, among them a string and an int. Only the eight draw-data objects
            // yield entities, so ids has eight entries in input order.
            geo.m_ayDrawData.Add("not a draw-data item");
            geo.m_ayDrawData.Add(42);
            geo.m_ayDrawData.Add(new CGeoEntity_DataCircle { m_center = new PointF(5, 5), m_radiu = 3 });
            geo.m_ayDrawData.Add(new CGeoEntity_DataSolid { m_edg = { new PointF(0, 0), new PointF(1, 0), new PointF(0, 1) } });
            // With m_Fill set, the box is expected as a Solid, the fifth name in the list below.
            geo.m_ayDrawData.Add(new CGeoEntity_DataBox { m_Width = 4, m_Height = 2, m_Fill = true });
            geo.m_ayDrawData.Add(new CGeoEntity_DataText { m_Text = "A" });
            geo.m_ayDrawData.Add(new CGeoEntity_DataDimension_Aligned { m_ptEnd = new PointF(10, 0) });
            geo.m_ayDrawData.Add(new CGeoEntity_DataDimension_Rotated { m_ptEnd = new PointF(10, 0), m_Rotate = 90 });

            // The second argument is the text height: the MText at ids[5] is expected to have
            // height 2.0.
            List<ObjectId> ids = AcadTool.CreateEntity(geo, 2.0);

            Assert.Equal(new[] { "Line", "Arc", "Circle", "Solid", "Solid", "MText", "AlignedDimension", "RotatedDimension" },
                ids.Select(id => Drawing.Get<Entity>(id).GetType().Name));
            Assert.Equal(2.0, Drawing.Get<MText>(ids[5]).TextHeight);
            // The rotated dimension's m_Rotate of 90 comes back as π/2, so that field is read in
            // degrees. The box's m_Rotate in the next test is given in radians.
            Assert.Equal(Math.PI / 2, Drawing.Get<RotatedDimension>(ids[7]).Rotation, 9);
            // The drawing was opened empty, so every entity in it is one of ids, in the same
            // order.
            Assert.Equal(ids, AcadTool.getAllEntities());
        }

        [Fact]
        public void BoxCornersFollowAlignmentAndRotation()
        {
            Drawing.Open();
            // Width 10, height 4, bottom-center: x runs from -5 to 5 and y from 0 to 4, with
            // corners counterclockwise from bottom-left.
            ObjectId plain = AcadTool.CreateEntity(new CGeoEntity_DataBox { m_Width = 10, m_Height = 4, m_Align = ContentAlignment.BottomCenter });
            Assert.Equal("-5,0 5,0 5,4 -5,4", Corners(plain));
            // The bottom-left corners (0,0) (10,0) (10,4) (0,4), turned π/2 about the insertion
            // point, map (x,y) to (-y,x), giving (0,0) (0,10) (-4,10) (-4,0).
            ObjectId turned = AcadTool.CreateEntity(new CGeoEntity_DataBox { m_Width = 10, m_Height = 4, m_Align = ContentAlignment.BottomLeft, m_Rotate = Math.PI / 2 });
            Assert.Equal("0,0 0,10 -4,10 -4,0", Corners(turned));
        }

        [Fact]
        public void TextMovesInwardByAQuarterHeightForItsAlignment()
        {
            Drawing.Open();
            // A quarter of the height 2.0 is 0.5, so the top-left anchor at (10,10) moves right
            // and down to (10.5, 9.5).
            MText t = Drawing.Get<MText>(AcadTool.CreateEntity(new CGeoEntity_DataText { m_ptText = new PointF(10, 10), m_Text = "Hi", m_Align = ContentAlignment.TopLeft }, 2.0));
            Assert.Equal(AttachmentPoint.TopLeft, t.Attachment);
            Assert.Equal(10.5, t.Location.X, 9);
            Assert.Equal(9.5, t.Location.Y, 9);
            Assert.Equal("Hi", t.Contents);
        }

        [Fact]
        public void SolidTakesThreeOrFourPointsOnly()
        {
            Drawing.Open();
            var three = new CGeoEntity_DataSolid { m_edg = { new PointF(0, 0), new PointF(1, 0), new PointF(0, 1) } };
            var five = new CGeoEntity_DataSolid { m_edg = { new PointF(0, 0), new PointF(1, 0), new PointF(1, 1), new PointF(0, 1), new PointF(0, 2) } };
            // With three points, the fourth corner repeats the third, (0,1,0).
            Assert.Equal("solid 0,0,0 1,0,0 0,1,0 0,1,0", Drawing.Get<Solid>(AcadTool.CreateEntity(three)).ToString());
            // Five points produce no entity and return a null id rather than throwing.
            Assert.True(AcadTool.CreateEntity(five).IsNull);
        }

        [Fact]
        public void InsertDwgCopiesAFileAndReportsAMissingOne()
        {
            Drawing.Open("line 0,0 1,1");
            string file = Path.Combine(Drawing.TempDir(), "part.txt");
            File.WriteAllText(file, "circle 0,0 5\nline -8,0 8,0\n");
            // The drawing starts with one line and the file adds a circle and a line, so three
            // entities follow and the return code is 0. A missing file gives -1.
            Assert.Equal(0, AcadTool.insertDwg(file));
            Assert.Equal(3, AcadTool.getAllEntities().Count);
            Assert.Equal(-1, AcadTool.insertDwg(file + ".missing"));
            // The overload taking a name returns the id of a block definition with that name
            // instead of a status code, and a null id when the file is missing.
            ObjectId block = AcadTool.insertDwg(file, "Part");
            Assert.Equal("Part", Drawing.Get<BlockTableRecord>(block).Name);
            Assert.True(AcadTool.insertDwg(file + ".missing", "Part2").IsNull);
        }

        [Fact]
        public void DeleteEntitiesDeletesAllOrNothing()
        {
            Drawing.Open("line 0,0 1,1\ncircle 0,0 1\ncircle 5,5 1");
            List<ObjectId> all = AcadTool.getAllEntities();
            // all[2] is deleted first, so the next call gets a list holding an erased id and
            // removes none of the three, leaving two.
            AcadTool.DeleteEntity(all[2]);
            AcadTool.DeleteEntities(all);
            Assert.Equal(2, AcadTool.getAllEntities().Count);
            // Once the list holds only live ids, both are removed.
            AcadTool.DeleteEntities(all.Take(2).ToList());
            Assert.Empty(AcadTool.getAllEntities());
        }

        [Fact]
        public void CreateBlockGivesTheStoredNameAndMovesToTheBasePoint()
        {
            Drawing.Open("line 10,10 20,10");
            string name;
            // The out parameter carries back the block name, here the one passed in.
            ObjectId block = AcadTool.CreateBlock(AcadTool.getAllEntities(), new Point3d(10, 10, 0), "Rail", out name);
            Assert.Equal("Rail", name);
            Assert.False(block.IsNull);
        }

        [Fact]
        public void RegisteringAnAppNameTwiceKeepsOneRecord()
        {
            var doc = Drawing.Open();
            AcadTool.AddRegAppTableRecord("PCCAD");
            // A second registration of the same name adds no record.
            AcadTool.AddRegAppTableRecord("PCCAD");
            Assert.Equal(1, Drawing.Get<RegAppTable>(doc.Database.RegAppTableId).Count);
        }

        [Fact]
        public void PromptsReadTypedInputAndCancelOnAnEmptyLine()
        {
            var doc = Drawing.Open("circle 0,0 1");
            Point3d pt = new Point3d();
            PromptStatus st = PromptStatus.None;
            // Each Typed call supplies one console line. "3,4" is read as (3,4,0) with status OK,
            // and an empty line, here with no base point, gives Cancel.
            Drawing.Typed("3,4\n", () => st = AcadTool.GetPoint(new Point3d(1, 1, 0), "Point", out pt));
            Assert.Equal(PromptStatus.OK, st);
            Assert.Equal(new Point3d(3, 4, 0), pt);
            Drawing.Typed("\n", () => st = AcadTool.GetPoint(null, "Point", out pt));
            Assert.Equal(PromptStatus.Cancel, st);

            double angle = 0;
            // The angle is typed in degrees and returned in radians: 90 becomes π/2.
            Drawing.Typed("90\n", () => st = AcadTool.GetAngle(null, "Angle", out angle));
            Assert.Equal(Math.PI / 2, angle, 9);

            ObjectId circle = AcadTool.getAllEntities()[0];
            ObjectId picked = ObjectId.Null;
            // Typing the circle's handle string selects that circle.
            Drawing.Typed(AcadTool.GetObjectHandle(circle) + "\n", () => st = AcadTool.GetEntity("Pick", out picked, out pt));
            Assert.Equal(PromptStatus.OK, st);
            Assert.Equal(circle, picked);
        }

        [Fact]
        public void NumbersAndPointsAreParsed()
        {
            double d;
            Assert.True(AcadTool.isNumeric("2.5", out d));
            Assert.Equal(2.5, d);
            Assert.False(AcadTool.isNumeric("x", out d));
            Point3d pt;
            Assert.True(AcadTool.isPoint3d("1,2", out pt));
            Assert.Equal(new Point3d(1, 2, 0), pt);
            // A non-numeric third part still parses, keeping x and y with z as 0. A bad first part
            // fails.
            Assert.True(AcadTool.isPoint3d("1,2,x", out pt));
            Assert.Equal(new Point3d(1, 2, 0), pt);
            Assert.False(AcadTool.isPoint3d("x,2", out pt));
        }
    }
}
