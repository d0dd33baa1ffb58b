using System;
using System.Collections.Generic;
using System.Drawing;

namespace GeometryEx
{
    /// <summary>
    /// A geometry definition: a list of draw-data items (the CGeoEntity_Data* classes below),
    /// drawn into a drawing by cadnet.AcadTool.CreateEntity.
    /// </summary>
    public class CGeoEntity
    {
        public List<object> m_ayDrawData = new List<object>();

        public int getDrawDataCount()
        {
            return m_ayDrawData.Count;
        }

        public object getDrawData(int index)
        {
            return m_ayDrawData[index];
        }
    }

    public class CGeoEntity_DataLine
    {
        public PointF m_start;
        public PointF m_end;
        public Color m_Color = Color.White;
    }

    /// <summary>Angles in radians.</summary>
    public class CGeoEntity_DataArc
    {
        public PointF m_center;
        public double m_radiu;
        public double m_startAngle;
        public double m_endAngle;
    }

    public class CGeoEntity_DataCircle
    {
        public PointF m_center;
        public double m_radiu;
    }

    /// <summary>Three or four corners.</summary>
    public class CGeoEntity_DataSolid
    {
        public List<PointF> m_edg = new List<PointF>();
    }

    /// <summary>m_Align says where m_BasePoint sits on the box; m_Rotate is in radians.</summary>
    public class CGeoEntity_DataBox
    {
        public PointF m_BasePoint;
        public double m_Width;
        public double m_Height;
        public double m_Rotate;
        public ContentAlignment m_Align = ContentAlignment.BottomLeft;
        public bool m_Fill;
        public Color m_FillColor = Color.White;
    }

    /// <summary>m_Rotate is in degrees.</summary>
    public class CGeoEntity_DataText
    {
        public PointF m_ptText;
        public string m_Text = "";
        public double m_Rotate;
        public ContentAlignment m_Align = ContentAlignment.MiddleCenter;
        public Color m_Color = Color.White;
    }

    public class CGeoEntity_DataDimension_Aligned
    {
        public PointF m_ptStart;
        public PointF m_ptEnd;
        public PointF m_ptPosition;
    }

    /// <summary>m_Rotate is in degrees.</summary>
    public class CGeoEntity_DataDimension_Rotated
    {
        public PointF m_ptStart;
        public PointF m_ptEnd;
        public PointF m_ptPosition;
        public double m_Rotate;
    }

    public static class AngleExtensions
    {
        /// <summary>Degrees to radians.</summary>
        public static double Dtr(this double degrees)
        {
            return degrees * Math.PI / 180.0;
        }
    }
}
