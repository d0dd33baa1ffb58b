using System;
using System.Collections.Generic;
using Teigha.DatabaseServices;
using Teigha.Runtime;
using Bricscad.ApplicationServices;
using Bricscad.EditorInput;

using Bricscad.Runtime;
using Bricscad.Windows;
using Bricscad.PlottingServices;

using TG = Teigha.Geometry;

using BApp = Bricscad.ApplicationServices.Application;
using DBSys = Teigha.DatabaseServices.SymbolUtilityServices;


namespace cadnet_B
{
    /// <summary>
    /// Thin holder for the active document's editor, database and transaction manager, captured
    /// once at construction.
    /// </summary>
    class AcadTool
    {
        public Editor currentEditor;
        public Database currentDb;
        public Teigha.DatabaseServices.TransactionManager currentTm;

        /// <summary>
        /// Throws if no document is open, because MdiActiveDocument is then null; every LISP
        /// function here builds one first.
        /// </summary>
        public AcadTool(){
            currentEditor = BApp.DocumentManager.MdiActiveDocument.Editor;
            currentDb = BApp.DocumentManager.MdiActiveDocument.Database;
            currentTm = BApp.DocumentManager.MdiActiveDocument.Database.TransactionManager;
        }


        /// <summary>
        /// Result-type codes in the LISP result-buffer range; the add-in returns RTNORM for success
        /// and RTNONE for failure.
        /// </summary>
        public static int RTNONE = 5000;    ///| No result
        public static int RTREAL = 5001;    ///| Real number
        public static int RTPOINT = 5002;    ///| 2D point
        public static int RTSHORT = 5003;    ///| Short integer
        public static int RTANG = 5004;    ///| Angle
        public static int RTSTR = 5005;    ///| String
        public static int RTENAME = 5006;    ///| Entity name
        public static int RTPICKS = 5007;    ///| Pick set
        public static int RTORINT = 5008;    ///| 	Orientation, in radians
        public static int RT3DPOINT = 5009;    ///|  3D point
        public static int RTLONG = 5010;    ///| Long 
        public static int RTVOID = 5014;    ///| Data type unknown or uninitialized 
        public static int RTLB = 5016;    ///| List begin
        public static int RTLE = 5017;    ///| List end
        public static int RTDOTE = 5018;    ///| Dotted pair end
        public static int RTNIL = 5019;    ///| NIL value 
        public static int RTDXF0 = 5020;    ///| Some DXF codes
        public static int RTT = 5021;    ///| T atom
        public static int RTRESBUF = 5023;    ///| End of result buffer
        public static int RTMODELESS = 5027;    ///| Modeless operation
        public static int RTLONG_PTR = 5030;    ///| ActiveX object
        public static int RTNORM = 5100;    ///| Results normal


    }
}
