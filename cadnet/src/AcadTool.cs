using Bricscad.ApplicationServices;
using Bricscad.EditorInput;
using GeometryEx;
using System;
using System.Collections.Generic;
using System.IO;
using Teigha.Colors;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.Runtime;

namespace cadnet
{
    public class AcadTool
    {
        /// <summary>
        /// These fields are set once by the constructor. The static helpers below look up the
        /// active document themselves instead of using these fields.
        /// </summary>
        public Editor currentEditor;
        public Database currentDb;
        public TransactionManager currentTm;


        ///////////////////////////////////////////////////////////////////
        ///
        ///The following are generic functions to get around restrictions
        ///such as OpenMode etc that cannot be mixed between using-es.
        ///they are also use for passing 'Using-Variables' within 
        ///function calls.
        ///
        ////////////////////////////////////////////////////////////////////

        /// <summary>
        /// Use thiss to store new angleoption to get around restrictions
        /// in re-passing user-defined option.
        /// </summary>
        static PromptAngleOptions useThisAngleOption;

        /// <summary>
        /// Use this to store new angleresult to get around restrictions
        /// in re-passing user-defined option.
        /// </summary>
        static PromptDoubleResult useThisAngleResult;

        /// <summary>
        /// Use this to store new pointoption to get around restrictions
        /// in re-passing user-defined option.
        /// </summary>
        static PromptPointOptions useThisPointOption;

        /// <summary>
        /// Use this to store new pointresult to get around restrictions
        /// in re-passing user-defined option.
        /// </summary>
        static PromptPointResult useThisPointResult;

        /// <summary>
        /// Use this to store the user-option and bypass declaration
        /// restriction when calling back function this way.
        /// </summary>
        static PromptEntityOptions useThisEntityOption;

        /// <summary>
        /// Use this to store the user-result and bypass declaration
        /// restriction when calling back function this way.
        /// </summary>
        static PromptEntityResult useThisEntityResult;

        /// <summary>
        /// Functions to do default initialization for autocad functions.
        /// </summary>
        public AcadTool()
        {
            // The editor, database and transaction manager are captured from whichever document is
            // active at construction. They stay tied to that document even if another drawing
            // becomes active later.
            currentEditor = Bricscad.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Editor;
            currentDb = Bricscad.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Database;
            currentTm = Bricscad.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Database.TransactionManager;
        }

        /// <summary>
        /// To get a string value out of the handle from an objectid
        /// </summary>
        /// <param name="eId">ObjectID</param>
        /// <returns>Handle in string</returns>
        public static string GetObjectHandle(ObjectId eId)
        {
            // The handle is returned in its hexadecimal string form, which stays the same across
            // sessions, unlike ObjectId.
            return eId.Handle.ToString();
        }

        /// <summary>
        /// To get the all the resulting handle values out of
        /// a list of handles from a list of object id
        /// </summary>
        /// <param name="ayIds">List of ObjectIDs</param>
        /// <returns>List of handle in string</returns>
        public static List<string> GetObjectHandle(List<ObjectId> ayIds)
        {
            int i;
            List<string> ayH = new List<string>();

            // The output keeps the input order, one handle per id, including duplicates.
            for (i = 0; i < ayIds.Count; i++)
            {
                ayH.Add(ayIds[i].Handle.ToString());
            }
            return ayH;
        }

        /// <summary>
        /// To add a [Entity] object into target drawing. Targetted 
        /// to overcome limitation of transaction only usable
        /// for a single transaction and not interporatible between 
        /// different transactions.
        /// </summary>
        /// <param name="ent">Entity to be transacted with drawing</param>
        /// <returns>Resulting objectId created by appending
        /// entity into the modelspace</returns>
        public static ObjectId appendEntity(Entity ent)
        {
            Database db = Bricscad.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Database;
            TransactionManager tm = db.TransactionManager;
            ObjectId retval = ObjectId.Null;
            // The entity is appended and committed inside its own transaction, so callers need no
            // open transaction. Any exception is swallowed, and the transaction is then disposed
            // without a commit, which rolls back the append.
            using (Transaction tr = tm.StartTransaction())
            {
                try
                {
                    BlockTable bt;
                    BlockTableRecord btr;

                    bt = (BlockTable)tm.GetObject(db.BlockTableId, OpenMode.ForRead);
                    btr = (BlockTableRecord)tm.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite);
                    btr.AppendEntity(ent);
                    // The ObjectId is valid once AppendEntity has run. It is read before
                    // AddNewlyCreatedDBObject so the id can be returned after the transaction
                    // closes.
                    retval = ent.ObjectId;
                    tr.AddNewlyCreatedDBObject(ent, true);
                    tr.Commit();
                }
                catch (System.Exception)
                {
                }
            }
            return retval;
        }

        /// <summary>
        /// To implement the 'insert' command with the given dwg file path
        /// result is to insert "all" the entities from the given dwg file
        /// into current drawing.
        /// </summary>
        /// <param name="sDwgFile">Path of the DWG file</param>
        /// <returns>-1 if error, 0 if done</returns>
        public static long insertDwg(string sDwgFile)
        {
            long retval = 0;

            // This builds an empty side database with no document. The DWG is read into it and
            // then copied into the active drawing, so the file on disk is only read.
            using (Database db = new Database(false, true))
            {
                try
                {
                    // FileShare.Read lets the file be read even while another process has it open
                    // for reading.
                    db.ReadDwgFile(sDwgFile, FileShare.Read, true, null);

                    Bricscad.EditorInput.Editor ed = Bricscad.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Editor;
                    // Passing the current UCS matrix makes the inserted entities follow the user's
                    // current coordinate system instead of WCS.
                    Matrix3d matUcs = ed.CurrentUserCoordinateSystem;

                    // On any failure, such as a missing or unreadable file, nothing is inserted
                    // and -1 is returned. Otherwise 0 is returned.
                    Bricscad.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Database.Insert(matUcs, db, true);
                }
                catch (System.Exception)
                {
                    retval = -1;
                }
            }
            return retval;
        }

        /// <summary>
        /// To implement the 'insert' command with the given dwg file path
        /// result is to insert "all" the entities from the given dwg file
        /// into current drawing.
        /// </summary>
        /// <param name="sDwgFile">Path of the DWG file</param>
        /// <returns>ObjectId.Null if error, > 0 if done</returns>
        public static ObjectId insertDwg(string sDwgFile, string sBlockName)
        {
            ObjectId retval;

            using (Database db = new Database(false, true))
            {
                try
                {
                    db.ReadDwgFile(sDwgFile, FileShare.Read, true, null);
                    // This overload creates a block definition named sBlockName from the file's
                    // contents and returns its block table record id. On any failure it returns
                    // ObjectId.Null.
                    retval = Bricscad.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Database.Insert(sBlockName, db, true);
                }
                catch (System.Exception)
                {
                    retval = ObjectId.Null;
                }
            }
            return retval;
        }

        /// <summary>
        /// Return / GEt the list of all objectIds in the drawing file.
        /// </summary>
        /// <returns>The list of all objectId in the drawing file</returns>
        public static List<ObjectId> getAllEntities()
        {
            List<ObjectId> ayIds = new List<ObjectId>();
            Database mDb = Bricscad.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Database;
            TransactionManager tm = mDb.TransactionManager;
            ObjectId bt_id = mDb.BlockTableId;

            using (Transaction tran = tm.StartTransaction())
            {
                try
                {
                    BlockTable bt;
                    BlockTableRecord btr;
                    // The block table is opened with openErased set to true. Only model-space ids
                    // are collected. If an exception occurs, the ids gathered so far are still
                    // returned.
                    bt = (BlockTable)tm.GetObject(bt_id, OpenMode.ForRead, true);
                    btr = (BlockTableRecord)tm.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForRead);

                    // Erased entities are not filtered out here, and the list follows model-space
                    // order.
                    foreach (ObjectId id in btr)
                    {
                        ayIds.Add(id);
                    }
                }
                catch (System.Exception)
                {
                }
            }
            return ayIds;
        }

        /// <summary>
        /// Function to check if a string is a number
        /// </summary>
        /// <param name="sInput">The string being passed in to be checked</param>
        /// <param name="dResult">If yes, this is the result double-decision</param>
        /// <returns>true / false depending on the string is a number or not</returns>
        public static bool isNumeric(string sInput, out double dResult)
        {
            double retval = 0;
            bool blnRes = false;
            try
            {
                retval = Convert.ToDouble(sInput);
                blnRes = true;
            }
            catch (System.Exception)
            {
            }
            dResult = retval;
            return blnRes;
        }

        /// <summary>
        /// Fucntion to check the validity 
        /// </summary>
        /// <param name="sInput">The string being passed in to be validaded with the pt3d format</param>
        /// <param name="pt">The converted pt3D value</param>
        /// <returns>"true/false" if the input format is valid or not</returns>
        public static bool isPoint3d(string sInput, out Point3d pt)
        {
            bool blnRetval = false;
            // The input is split on commas, with at least X and Y required. "1,2" gives (1,2,0).
            // If a third part is missing or not numeric, Z becomes 0 and the result is still true.
            // Parts beyond the third are ignored.
            string[] aySplit = sInput.Split(new char[] { ',' });
            double dX, dY, dZ = 0;

            pt = new Point3d(0, 0, 0);

            if (aySplit.Length >= 2 && isNumeric(aySplit[0], out dX) && isNumeric(aySplit[1], out dY))
            {
                blnRetval = true;
                if (aySplit.Length > 2 && isNumeric(aySplit[2], out dZ))
                {
                    pt = new Point3d(dX, dY, dZ);
                }
                else
                {
                    pt = new Point3d(dX, dY, 0);
                }
            }

            return blnRetval;
        }

        /// <summary>
        /// To delete an entity using the ObjectId as identifier.
        /// </summary>
        public static void DeleteEntity(ObjectId eId)
        {
            Database db = Bricscad.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Database;
            TransactionManager tm = db.TransactionManager;

            using (Transaction tr = tm.StartTransaction())
            {
                try
                {
                    Entity ent;

                    // If the id does not open as an Entity, the exception is swallowed and nothing
                    // is erased.
                    ent = (Entity)tm.GetObject(eId, OpenMode.ForWrite);
                    ent.Erase();
                    tr.Commit();
                    return;
                }
                catch (System.Exception)
                {
                }
            }
        }

        /// <summary>
        /// To delete multiple entities in a single transaction.
        /// </summary>
        /// <param name="ayIds">The ObjectID - the handle used for this purpose.</param>
        public static void DeleteEntities(List<ObjectId> ayIds)
        {
            Database db = Bricscad.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Database;
            TransactionManager tm = db.TransactionManager;

            // All erasures share one transaction. If any id fails to open or erase, nothing is
            // committed, so no entity in the list is deleted.
            using (Transaction tr = tm.StartTransaction())
            {
                try
                {
                    for (int j = 0; j < ayIds.Count; j++)
                    {
                        Entity ent;
                        ObjectId eId;

                        eId = ayIds[j];
                        ent = (Entity)tm.GetObject(eId, OpenMode.ForWrite);
                        ent.Erase();
                    }
                    tr.Commit();
                    return;
                }
                catch (System.Exception)
                {
                }
            }
        }

        /// <summary>
        /// To create / define a new block in the drawing with the 
        /// list of selected entities
        /// </summary>
        /// <param name="ayIds">List of entityIds that is to be under a group / block</param>
        /// <param name="basePoint">The basePoint to wide-block the selected entities</param>
        /// <param name="sBlockName">The desired Block name</param>
        /// <param name="sBlockNameNew">The resulting Block Name - used to return the resulting block name</param>
        /// <returns>The resulting block objectId</returns>
        public static ObjectId CreateBlock(List<ObjectId> ayIds, Point3d basePoint, string sBlockName, out string sBlockNameNew)
        {
            ObjectIdCollection objIdColl = new ObjectIdCollection();
            ObjectId retId = ObjectId.Null;
            int j;

            for (j = 0; j < ayIds.Count; j++)
            {
                objIdColl.Add(ayIds[j]);
            }

            sBlockNameNew = "";
            // Wblock copies the listed entities into a new database with basePoint as its origin.
            // That database is then inserted as a block definition.
            Database tmpDB = Bricscad.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Database.Wblock(objIdColl, basePoint);
            if (tmpDB != null)
            {
                // The temporary database is no longer needed once it is inserted.
                using (tmpDB)
                {
                    retId = Bricscad.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Database.Insert(sBlockName, tmpDB, true);
                }

                if (!retId.IsNull)
                {
                    using (Transaction tTmp = Bricscad.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Database.TransactionManager.StartTransaction())
                    {
                        try
                        {
                            // The name is read back from the record so the caller gets the name
                            // actually stored. If that read fails, sBlockNameNew stays an empty
                            // string while retId is still returned.
                            BlockTableRecord btr = (BlockTableRecord)Bricscad.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Database.TransactionManager.GetObject(retId, OpenMode.ForRead);
                            sBlockNameNew = btr.Name;
                        }
                        catch (System.Exception)
                        {
                        }
                    }
                }
            }
            return retId;
        }

        /// <summary>
        /// Method to add the regAppTableRecord into the drawing itself
        /// </summary>
        /// <param name="regAppName">The registered app's name</param>
        public static void AddRegAppTableRecord(string regAppName)
        {
            Document drawDoc = Bricscad.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
            Database db = drawDoc.Database;

            // Get the current drawing database
            Transaction tr = drawDoc.TransactionManager.StartTransaction();
            using (tr)
            {
                // Open the Registered Application table for read
                RegAppTable rat = (RegAppTable)tr.GetObject(db.RegAppTableId, OpenMode.ForRead, false);
                if (!rat.Has(regAppName))
                {
                    // The table is upgraded to write only when a record is actually added. An
                    // existing name is left as is.
                    rat.UpgradeOpen();
                    // Add the record since it does not exist yet
                    RegAppTableRecord ratr = new RegAppTableRecord();
                    ratr.Name = regAppName;
                    rat.Add(ratr);
                    tr.AddNewlyCreatedDBObject(ratr, true);
                }
                // Commit and dispose of the transaction
                tr.Commit();
            }
        }

        /// <summary>
        /// To write out the message string into the command-line
        /// </summary>
        /// <param name="sMessage">The message to be written out on the command line</param>

        public static void WriteMessage(string sMessage)
        {
            Bricscad.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Editor.WriteMessage(sMessage);
        }

        /// <summary>
        /// Method to elicit a point from autocad command-line
        /// user either enter a point, or pick a location on the
        /// screen.
        /// </summary>
        /// <param name="objBase">Passin - The basePoint object from which the
        /// output point to be relative (if any).</param>
        /// <param name="sPromptMessage">The prompt message input</param>
        /// <param name="ptResult">The acquisition result</param>
        /// <returns>The prompt Status during the exercise</returns>
        public static PromptStatus GetPoint(object objBase, string sPromptMessage, out Point3d ptResult)
        {
            Editor ed = Bricscad.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Editor;
            PromptPointOptions ppo = new PromptPointOptions(sPromptMessage);
            PromptPointResult ppr;

            if (objBase != null)
            {
                try
                {
                    // objBase must be a boxed Point3d. Any other type fails the unboxing cast, and
                    // the prompt then runs without a base point or rubber-band line.
                    Point3d ptTmp = (Point3d)(objBase);
                    ppo.BasePoint = ptTmp;
                    ppo.UseBasePoint = true;
                    ppo.UseDashedLine = true;
                }
                catch (System.Exception ex0)
                {
                    ppo.UseBasePoint = false;
                    ppo.UseDashedLine = false;
                }
            }
            else
            {
                ppo.UseBasePoint = false;
                ppo.UseDashedLine = false;
            }
            ppo.Message = sPromptMessage;
            // The handlers are attached only for the length of this prompt. They save the options
            // and result into the static fields. Removing them with a new delegate works because
            // delegates to the same static method compare equal.
            ed.PromptingForPoint += new PromptPointOptionsEventHandler(handle_promptPointOptions);
            ed.PromptedForPoint += new PromptPointResultEventHandler(handle_promptPointResult);
            ppr = ed.GetPoint(ppo);
            ed.PromptingForPoint -= new PromptPointOptionsEventHandler(handle_promptPointOptions);
            ed.PromptedForPoint -= new PromptPointResultEventHandler(handle_promptPointResult);
            // Value is copied even when Status is not OK, so callers must check the returned
            // status before using ptResult.
            ptResult = ppr.Value;
            return ppr.Status;
        }

        /// <summary>
        /// Method to elicit a distance value from the user,
        /// either through the command line, or by presenting 2 points
        /// that will be used to determine the distance.
        /// </summary>
        /// <param name="objBase">Passin - The basePoint object from which the
        /// output point to be relative (if any).</param>
        /// <param name="sPromptMessage">The prompt message input</param>
        /// <param name="dDistance">The acquisition result</param>
        /// <returns>The prompt Status during the exercise</returns>
        public static PromptStatus GetDistance(object objBase, string sPromptMessage, out double dDistance)
        {
            Editor ed = Bricscad.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Editor;
            PromptDistanceOptions opts = new PromptDistanceOptions(sPromptMessage);
            PromptDoubleResult result;

            if (objBase != null)
            {
                try
                {
                    // As in GetPoint, anything that is not a boxed Point3d falls back to prompting
                    // with no base point.
                    Point3d ptTmp = (Point3d)(objBase);
                    opts.BasePoint = ptTmp;
                    opts.UseBasePoint = true;
                    opts.UseDashedLine = true;
                }
                catch (System.Exception ex0)
                {
                    opts.UseBasePoint = false;
                    opts.UseDashedLine = false;
                }
            }
            else
            {
                opts.UseBasePoint = false;
                opts.UseDashedLine = false;
            }
            opts.Message = sPromptMessage;
            result = ed.GetDistance(opts);
            // dDistance is only meaningful when the returned status is OK.
            dDistance = result.Value;
            return result.Status;
        }

        /// <summary>
        /// Method to elicit an angle from the user.
        /// User either input the angle within command line,
        /// or eills the angle by providing 2 extra points.
        /// </summary>
        /// <param name="objBase">Passin - The basePoint object from which the
        /// output point to be relative (if any).</param>
        /// <param name="sMessagePrompt">The prompt message</param>
        /// <param name="dAngle">The angle - return value</param>
        /// <returns>The prompt status during the acquisition</returns>
        public static PromptStatus GetAngle(object objBase, string sMessagePrompt, out double dAngle)
        {
            Editor ed = Bricscad.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Editor;
            PromptAngleOptions ppo = new PromptAngleOptions(sMessagePrompt);
            PromptDoubleResult pdr;

            if (objBase != null)
            {
                try
                {
                    Point3d ptTmp = (Point3d)(objBase);
                    ppo.BasePoint = ptTmp;
                    ppo.UseBasePoint = true;
                    ppo.UseDashedLine = true;
                }
                catch (System.Exception ex0)
                {
                    ppo.UseBasePoint = false;
                    ppo.UseDashedLine = false;
                }
            }
            else
            {
                ppo.UseBasePoint = false;
                ppo.UseDashedLine = false;
            }

            // These handlers are attached only around this call, matching GetPoint. They record
            // the angle options and result in the static fields.
            ed.PromptingForAngle += new PromptAngleOptionsEventHandler(handle_promptangleOptions);
            ed.PromptedForAngle += new PromptDoubleResultEventHandler(handle_promptAngleResult);
            pdr = ed.GetAngle(ppo);
            ed.PromptingForAngle -= new PromptAngleOptionsEventHandler(handle_promptangleOptions);
            ed.PromptedForAngle -= new PromptDoubleResultEventHandler(handle_promptAngleResult);
            // dAngle is only meaningful when the returned status is OK.
            dAngle = pdr.Value;
            return pdr.Status;
        }

        /// <summary>
        /// To get an entity with the user input prompt. 
        /// </summary>
        /// <param name="sMessagePrompt">The prompt message</param>
        /// <param name="idPick">The objectId for the entity picked</param>
        /// <param name="ptPick">The point picked / used to pick entity
        /// to derive which grip-points are to be used</param>
        /// <returns>The Prompt Status</returns>
        public static PromptStatus GetEntity(string sMessagePrompt, out ObjectId idPick, out Point3d ptPick)
        {
            idPick = ObjectId.Null;
            ptPick = new Point3d(0, 0, 0);
            Editor ed = Bricscad.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Editor;
            PromptEntityOptions peo = new PromptEntityOptions(sMessagePrompt);
            PromptEntityResult per;

            per = ed.GetEntity(peo);
            // On any status other than OK, idPick stays ObjectId.Null and ptPick stays at the
            // origin.
            if (per.Status == PromptStatus.OK)
            {
                idPick = per.ObjectId;
                ptPick = per.PickedPoint;
            }
            return per.Status;
        }

        /// <summary>
        /// handler for promptentityoption message filter
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void handle_promptEntityOptions(object sender, PromptEntityOptionsEventArgs e)
        {
            useThisEntityOption = e.Options;
        }

        /// <summary>
        /// handler for promptentityresult message filter
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void handle_promptEntityResult(object sender, PromptEntityResultEventArgs e)
        {
            useThisEntityResult = e.Result;
        }

        /// <summary>
        /// Hander for the promptpoint option message filter
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void handle_promptPointOptions(object sender, PromptPointOptionsEventArgs e)
        {
            useThisPointOption = e.Options;
        }

        /// <summary>
        /// handler for the promptpoint result see which is gonna user to
        /// deal with it
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">PromptPointResultEventArgs</param>
        private static void handle_promptPointResult(object sender, PromptPointResultEventArgs e)
        {
            useThisPointResult = e.Result;
        }

        /// <summary>
        /// To handle the continuing process after an angle is entered
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">PromptAngleOptionsEventArgs</param>
        private static void handle_promptangleOptions(object sender, PromptAngleOptionsEventArgs e)
        {
            useThisAngleOption = e.Options;
        }

        /// <summary>
        /// Just to handle again once the promptangle is successfully passed.
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">PromptAngleResultEventArgs</param>
        private static void handle_promptAngleResult(object sender, PromptDoubleResultEventArgs e)
        {
            useThisAngleResult = e.Result;
        }

        /// <summary>
        /// Method to create a new 'autocad entity' via a geometry definition object
        /// to be drawn in the autocad drawing.
        /// </summary>
        /// <param name="cEnt">The geometry object to be drawn</param>
        /// <param name="dTxtHeight">The text height if the geometry object provided is a text</param>
        /// <returns>The resulting entity-id in the drawing drawn <seealso cref="GeometryEx.CGeoEntity"/></returns>
        public static List<ObjectId> CreateEntity(CGeoEntity cEnt, double dTxtHeight = 0)
        {
            List<ObjectId> aRetval = new List<ObjectId>();
            // Each draw-data item is sent to its typed overload by matching its runtime type name,
            // ignoring case. Value types and unknown type names are skipped. Items whose creation
            // returns ObjectId.Null are left out, so the list can be shorter than
            // getDrawDataCount().
            for (int i = 0; i < cEnt.getDrawDataCount(); i++)
            {
                object oTmp = cEnt.getDrawData(i);
                Type typTmp = oTmp.GetType();
                ObjectId idTmp;
                if (typTmp.IsClass)
                {
                    idTmp = ObjectId.Null;
                    if (string.Compare(typTmp.Name, "CGeoEntity_DataLine", true) == 0)
                    {
                        idTmp = AcadTool.CreateEntity((CGeoEntity_DataLine)oTmp);
                    }
                    else if (string.Compare(typTmp.Name, "CGeoEntity_DataArc", true) == 0)
                    {
                        idTmp = AcadTool.CreateEntity((CGeoEntity_DataArc)oTmp);
                    }
                    else if (string.Compare(typTmp.Name, "CGeoEntity_DataCircle", true) == 0)
                    {
                        idTmp = AcadTool.CreateEntity((CGeoEntity_DataCircle)oTmp);
                    }
                    else if (string.Compare(typTmp.Name, "CGeoEntity_DataSolid", true) == 0)
                    {
                        idTmp = AcadTool.CreateEntity((CGeoEntity_DataSolid)oTmp);
                    }
                    else if (string.Compare(typTmp.Name, "CGeoEntity_DataBox", true) == 0)
                    {
                        idTmp = AcadTool.CreateEntity((CGeoEntity_DataBox)oTmp);
                    }
                    else if (string.Compare(typTmp.Name, "CGeoEntity_DataText", true) == 0)
                    {
                        // Only text items use dTxtHeight. Every other type is drawn from its own
                        // definition.
                        idTmp = AcadTool.CreateEntity((CGeoEntity_DataText)oTmp, dTxtHeight);
                    }
                    else if (string.Compare(typTmp.Name, "CGeoEntity_DataDimension_Aligned", true) == 0)
                    {
                        idTmp = AcadTool.CreateEntity((CGeoEntity_DataDimension_Aligned)oTmp);
                    }
                    else if (string.Compare(typTmp.Name, "CGeoEntity_DataDimension_Rotated", true) == 0)
                    {
                        idTmp = AcadTool.CreateEntity((CGeoEntity_DataDimension_Rotated)oTmp);
                    }
                    if (idTmp != ObjectId.Null)
                    {
                        aRetval.Add(idTmp);
                    }
                }
            }
            return aRetval;
        }

        /// <summary>
        /// Method to create a line in the drawing
        /// </summary>
        /// <param name="dat">The line data to be drawn</param>
        /// <returns>The resulting ObjectId of the new entity</returns>
        public static ObjectId CreateEntity(CGeoEntity_DataLine dat)
        {
            Line l = new Line();
            l.StartPoint = new Point3d(dat.m_start.X, dat.m_start.Y, 0);
            l.EndPoint = new Point3d(dat.m_end.X, dat.m_end.Y, 0);
            l.Color = Teigha.Colors.Color.FromColor(dat.m_Color);
            return AcadTool.appendEntity(l);
        }

        /// <summary>
        /// To create an arc in the drawing
        /// </summary>
        /// <param name="dat">The arc definition to be drawn</param>
        /// <returns>The resulting ObjectID of the new entity</returns>
        public static ObjectId CreateEntity(CGeoEntity_DataArc dat)
        {
            Arc a = new Arc();
            a.Center = new Point3d(dat.m_center.X, dat.m_center.Y, 0);
            a.Radius = dat.m_radiu;
            a.StartAngle = dat.m_startAngle;
            a.EndAngle = dat.m_endAngle;
            return AcadTool.appendEntity(a);
        }

        /// <summary>
        /// To create a circle within the drawing
        /// </summary>
        /// <param name="dat">The circle definition to be drawn</param>
        /// <returns>The resulting object Id in the drawing</returns>
        public static ObjectId CreateEntity(CGeoEntity_DataCircle dat)
        {
            Circle c = new Circle();
            // Only X and Y are taken from the definition. The circle is always placed at Z 0, as
            // are all the entities built from definitions here.
            c.Center = new Point3d(dat.m_center.X, dat.m_center.Y, 0);
            c.Radius = dat.m_radiu;
            return AcadTool.appendEntity(c);
        }

        /// <summary>
        /// To create or solid in the drawing - using the 'Solid' object within
        /// Autocad.Can only be between 3-4 edges.
        /// </summary>
        /// <param name="dat">The solid definition to be drawn</param>
        /// <returns>The resulting object Id in the drawing</returns>
        public static ObjectId CreateEntity(CGeoEntity_DataSolid dat)
        {
            ObjectId idTmp = ObjectId.Null;
            // A Solid holds three or four vertices. Any other count draws nothing and returns
            // ObjectId.Null. With three points, the fourth vertex repeats the third, so a triangle
            // is drawn.
            if ((dat.m_edg.Count >= 3) && (dat.m_edg.Count <= 4))
            {
                Solid s = new Solid();
                for (int i = 0; i < dat.m_edg.Count; i++)
                {
                    s.SetPointAt((short)i, new Point3d(dat.m_edg[i].X, dat.m_edg[i].Y, 0));
                }
                if (dat.m_edg.Count == 3)
                    s.SetPointAt(3, new Point3d(dat.m_edg[2].X, dat.m_edg[2].Y, 0));
                idTmp = AcadTool.appendEntity(s);
            }
            return idTmp;
        }

        /// <summary>
        /// To create a box object in the drawing
        /// </summary>
        /// <param name="dat">The definition for the box to be drawn</param>
        /// <returns>Resulting objectId in the drawing</returns>
        public static ObjectId CreateEntity(CGeoEntity_DataBox dat)
        {
            ObjectId idTmp = ObjectId.Null;
            int i;
            Point3d[] ptAll = new Point3d[4];
            Point3d ptBase = new Point3d(dat.m_BasePoint.X, dat.m_BasePoint.Y, 0);
            Vector3d vecX = new Vector3d(1, 0, 0);
            Vector3d vecY = new Vector3d(0, 1, 0);

            // RotateBy returns the turned vector, so the corner steps below follow the box rotation.
            vecX = vecX.RotateBy(dat.m_Rotate, VECTOR_Z);
            vecY = vecY.RotateBy(dat.m_Rotate, VECTOR_Z);
            // m_Align says where m_BasePoint sits on the box. Each case steps back from the base
            // point to the bottom-left corner. Any alignment not listed falls into default, which
            // gives the same result as MiddleCenter.
            switch (dat.m_Align)
            {
                case System.Drawing.ContentAlignment.BottomCenter:
                    ptAll[0] = ptBase - vecX * (dat.m_Width / 2);
                    break;
                case System.Drawing.ContentAlignment.BottomLeft:
                    ptAll[0] = ptBase;
                    break;
                case System.Drawing.ContentAlignment.BottomRight:
                    ptAll[0] = ptBase - vecX * (dat.m_Width);
                    break;
                case System.Drawing.ContentAlignment.MiddleCenter:
                    ptAll[0] = ptBase - vecX * (dat.m_Width / 2);
                    ptAll[0] = ptAll[0] - vecY * (dat.m_Height / 2);
                    break;
                case System.Drawing.ContentAlignment.MiddleLeft:
                    ptAll[0] = ptBase - vecY * (dat.m_Height / 2);
                    break;
                case System.Drawing.ContentAlignment.MiddleRight:
                    ptAll[0] = ptBase - vecX * (dat.m_Width);
                    ptAll[0] = ptAll[0] - vecY * (dat.m_Height / 2);
                    break;
                case System.Drawing.ContentAlignment.TopCenter:
                    ptAll[0] = ptBase - vecX * (dat.m_Width / 2);
                    ptAll[0] = ptAll[0] - vecY * (dat.m_Height);
                    break;
                case System.Drawing.ContentAlignment.TopLeft:
                    ptAll[0] = ptBase - vecY * (dat.m_Height);
                    break;
                case System.Drawing.ContentAlignment.TopRight:
                    ptAll[0] = ptBase - vecX * (dat.m_Width);
                    ptAll[0] = ptAll[0] - vecY * (dat.m_Height);
                    break;
                default:
                    ptAll[0] = ptBase - vecX * (dat.m_Width / 2);
                    ptAll[0] = ptAll[0] - vecY * (dat.m_Height / 2);
                    break;
            }
            // From the anchor corner ptAll[0], the other corners follow counter-clockwise: +width,
            // +height, then -width. For example, with width 10, height 4, BottomCenter and base
            // (0,0), the corners are (-5,0), (5,0), (5,4) and (-5,4).
            ptAll[1] = ptAll[0] + vecX * (dat.m_Width);
            ptAll[2] = ptAll[1] + vecY * (dat.m_Height);
            ptAll[3] = ptAll[2] - vecX * (dat.m_Width);

            if (dat.m_Fill == true)
            {
                Solid s = new Solid();
                s.SetPointAt(0, ptAll[0]);
                s.SetPointAt(1, ptAll[1]);
                // A Solid takes its vertices in Z order, not around the edge. The third and fourth
                // corners go in as ptAll[3] then ptAll[2], so the fill covers the whole rectangle
                // instead of crossing over itself as a bow-tie.
                s.SetPointAt(2, ptAll[3]);
                s.SetPointAt(3, ptAll[2]);
                s.Color = Teigha.Colors.Color.FromColor(dat.m_FillColor);
                idTmp = AcadTool.appendEntity(s);
            }
            else
            {
                Polyline p = new Polyline(4);
                p.Closed = true;
                for (i = 0; i < 4; i++)
                {
                    p.SetPointAt(i, new Point2d(ptAll[i].X, ptAll[i].Y));
                }
                idTmp = AcadTool.appendEntity(p);
            }
            return idTmp;
        }

        /// <summary>
        /// To create a text object in the drawing
        /// </summary>
        /// <param name="dat">The text definition to be drawn</param>
        /// <param name="dTxtHeight">The text height to be used within the drawing</param>
        /// <returns>The object Id for the entity drawn in the drawing</returns>
        public static ObjectId CreateEntity(CGeoEntity_DataText dat, double dTxtHeight = 0)
        {
            MText t = new MText();
            // A height that fequ treats as zero means no height was given. In that case the new
            // MText's own default TextHeight is used, and the quarter-height offsets below are
            // based on it too.
            if (UtilModel.myUtil.fequ(dTxtHeight, 0) == true)
            {
                dTxtHeight = t.TextHeight;
            }
            t.TextHeight = dTxtHeight;
            t.Rotation = dat.m_Rotate.Dtr();
            t.Contents = dat.m_Text;
            t.Color = Teigha.Colors.Color.FromColor(dat.m_Color);
            Point3d ptTmp = new Point3d(dat.m_ptText.X, dat.m_ptText.Y, 0);

            Vector3d vX = new Vector3d(1, 0, 0);
            Vector3d vY = new Vector3d(0, 1, 0);
            vX = vX.RotateBy(t.Rotation, VECTOR_Z);
            // vY is the already rotated vX turned a further 90 degrees, so both offset directions
            // follow the text rotation.
            vY = vX.RotateBy(Math.PI / 2, VECTOR_Z);
            AttachmentPoint ap = AttachmentPoint.MiddleCenter;
            // Each alignment moves the insertion point inward by a quarter of the text height,
            // away from the sides the text attaches to. For example, with height 2.5 and TopLeft,
            // the point moves 0.625 along vX and 0.625 against vY. MiddleCenter is not moved.
            switch (dat.m_Align)
            {
                case System.Drawing.ContentAlignment.TopLeft:
                    ap = AttachmentPoint.TopLeft;
                    ptTmp += vX * (dTxtHeight / 4);
                    ptTmp -= vY * (dTxtHeight / 4);
                    break;
                case System.Drawing.ContentAlignment.TopCenter:
                    ap = AttachmentPoint.TopCenter;
                    ptTmp -= vY * (dTxtHeight / 4);
                    break;
                case System.Drawing.ContentAlignment.TopRight:
                    ap = AttachmentPoint.TopRight;
                    ptTmp -= vX * (dTxtHeight / 4);
                    ptTmp -= vY * (dTxtHeight / 4);
                    break;
                case System.Drawing.ContentAlignment.MiddleLeft:
                    ap = AttachmentPoint.MiddleLeft;
                    ptTmp += vX * (dTxtHeight / 4);
                    break;
                case System.Drawing.ContentAlignment.MiddleCenter:
                    ap = AttachmentPoint.MiddleCenter;
                    break;
                case System.Drawing.ContentAlignment.MiddleRight:
                    ap = AttachmentPoint.MiddleRight;
                    ptTmp -= vX * (dTxtHeight / 4);
                    break;
                case System.Drawing.ContentAlignment.BottomLeft:
                    ap = AttachmentPoint.BottomLeft;
                    ptTmp += vX * (dTxtHeight / 4);
                    ptTmp += vY * (dTxtHeight / 4);
                    break;
                case System.Drawing.ContentAlignment.BottomCenter:
                    ap = AttachmentPoint.BottomCenter;
                    ptTmp += vY * (dTxtHeight / 4);
                    break;
                case System.Drawing.ContentAlignment.BottomRight:
                    ap = AttachmentPoint.BottomRight;
                    ptTmp -= vX * (dTxtHeight / 4);
                    ptTmp += vY * (dTxtHeight / 4);
                    break;
            }
            t.Location = ptTmp;
            t.Attachment = ap;

            return AcadTool.appendEntity(t);
        }

        /// <summary>
        /// To create an aligned-dimension (instead of a text) within the drawing.
        /// </summary>
        /// <param name="dat">The dimension definition to be drawn</param>
        /// <returns>The resulting objectId in the drawing</returns>
        public static ObjectId CreateEntity(CGeoEntity_DataDimension_Aligned dat)
        {
            Database db = Bricscad.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Database;

            AlignedDimension ad = new AlignedDimension();
            ad.XLine1Point = new Point3d(dat.m_ptStart.X, dat.m_ptStart.Y, 0);
            ad.XLine2Point = new Point3d(dat.m_ptEnd.X, dat.m_ptEnd.Y, 0);
            ad.DimLinePoint = new Point3d(dat.m_ptPosition.X, dat.m_ptPosition.Y, 0);
            // The dimension takes the drawing's current Dimscale so it matches existing
            // dimensions.
            ad.Dimscale = db.Dimscale;
            return AcadTool.appendEntity(ad);
        }

        /// <summary>
        /// To create a rotated dimension within thte drawing
        /// </summary>
        /// <param name="dat">The rotated-dimension definition to be drawn</param>
        /// <returns>The resulting objectId in the drawing.</returns>
        public static ObjectId CreateEntity(CGeoEntity_DataDimension_Rotated dat)
        {
            Database db = Bricscad.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Database;

            RotatedDimension ad = new RotatedDimension();
            ad.XLine1Point = new Point3d(dat.m_ptStart.X, dat.m_ptStart.Y, 0);
            ad.XLine2Point = new Point3d(dat.m_ptEnd.X, dat.m_ptEnd.Y, 0);
            ad.DimLinePoint = new Point3d(dat.m_ptPosition.X, dat.m_ptPosition.Y, 0);
            // The rotation sets the direction in which the distance between the two extension
            // points is measured.
            ad.Rotation = dat.m_Rotate.Dtr();
            ad.Dimscale = db.Dimscale;
            return AcadTool.appendEntity(ad);
        }

        // Codes for AS_USERTYPES
        public static int RTNONE = 5000;   // 無結果
        public static int RTERROR = -5001; // 存取錯誤 (at outmost only, like RTCAN)
        public static int RTREAL = 5001;   // 實數結果
        public static int RTPOINT = 5002;  // 二維座標點結果
        public static int RTSHORT = 5003;  // 整數結果
        public static int RTANG = 5004;    // 角度結果
        public static int RTSTR = 5005;    // 字串結果
        public static int RTENAME = 5006;  // 實體名稱結果
        public static int RTPICKS = 5007;  // 選取元件結果
        public static int RTORINT = 5008;  // 正交結果
        public static int RT3DPOINT = 5009;// 三維座標點結果
        public static int RTLONG = 5010;	// 長整數結果
        public static int RTVOID = 5014;    // void者的結果
        public static int RTLB = 5016;    // 圓括號左
        public static int RTLE = 5017;    // 圓括號右
        public static int RTDOTE = 5018;   // dot member (.) 
        public static int RTNIL = 5019;   // nil結果
        public static int RTDXF0 = 5020;   // dxf group code表示“entity type”
        public static int RTT = 5021;   // T
        public static int RTRESBUF = 5023;   // 型態不確定的值
        public static int RTMODELESS = 5027;    // 在modeless dialog box中，按下按鈕的結果
        public static int RTLONG_PTR = 5030;//長整數定點
        public static int RTNORM = 5100;

        // USEFUL UNITS
        private static Teigha.Geometry.Vector3d VECTOR_X = new Teigha.Geometry.Vector3d(1, 0, 0);
        private static Teigha.Geometry.Vector3d VECTOR_Y = new Teigha.Geometry.Vector3d(0, 1, 0);
        /// <summary>
        /// VECTOR_Z is the rotation axis for boxes and text, so every rotation is about the world Z
        /// axis.
        /// </summary>
        private static Teigha.Geometry.Vector3d VECTOR_Z = new Teigha.Geometry.Vector3d(0, 0, 1);
    }
}
