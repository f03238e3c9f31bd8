/*
 * Builds GDI+ paths for rectangles with rounded corners, fills or outlines them on a Graphics, and
 * clips a WinForms window to a rounded shape through native region calls. Each fill or draw helper
 * sets anti-aliasing, builds a rectangle from its arguments and passes it to one of the path
 * builders, which walk the outline clockwise with lines and quarter arcs. A GraphicsPath joins
 * each new line or arc to the end of the previous one, so the gaps between segments are bridged
 * automatically, and filling closes the figure. The class holds no state; every method is static
 * and independent.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Drawing.Drawing2D;
using System.Collections.Generic;
namespace AlsaTec.ShouYin
{
    public class DrawCommon
    {
        /// <summary>
        /// Native gdi32 and user32 entry points; CreateRoundRectRgn, SetWindowRgn and DeleteObject
        /// are the ones called by SetFormRoundRectRgn below.
        /// </summary>
        [DllImport("gdi32.dll", EntryPoint = "DeleteObject", CharSet = CharSet.Ansi)]
        public static extern int DeleteObject(IntPtr hObject);
        [DllImport("user32.dll", EntryPoint = "GetWindowLong")]
        public static extern long GetWindowLong(IntPtr hwnd, int nIndex);
        [DllImport("user32.dll", EntryPoint = "SetWindowLong")]
        public static extern long SetWindowLong(IntPtr hwnd, int nIndex, long dwNewLong);
        [DllImport("user32.dll", EntryPoint = "SetWindowPos", CharSet = CharSet.Auto)]
        static extern int SetWindowPos(IntPtr hWnd, int hWndInsertAfter, int x, int y, int Width, int Height, int flags);
        [DllImport("gdi32.dll")]
        public static extern IntPtr CreateRoundRectRgn(int nLeftRect, int nTopRect, int nRightRect, int nBottomRect, int nWidthEllipse, int nHeightEllipse);
        [DllImport("user32.dll")]
        public static extern int SetWindowRgn(IntPtr hWnd, IntPtr hRgn, Boolean bRedraw);
        //形成窗口圆角
        public static void SetFormRoundRectRgn(Form form, int rgnRadius)
        {
            // The ellipse width and height passed here are the corner diameters. The region uses
            // the form's size at the moment of the call, so a later resize keeps the old shape
            // until this runs again.
            IntPtr whRgn = CreateRoundRectRgn(0, 0, form.Width, form.Height, rgnRadius, rgnRadius);
            // Passing true asks Windows to redraw the window at once with the new clip.
            SetWindowRgn(form.Handle, whRgn, true);
            DeleteObject(whRgn);
        }
        //绘制方形
        #region 绘制方框
        public static void FillRoundRectangle(System.Drawing.Graphics g, System.Drawing.Rectangle rectangle, System.Drawing.Color backColor,int r)//r为左上圆心半径
        {
            // Anti-aliasing softens the curved corners; it stays set on the caller's Graphics
            // after the call returns.
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            rectangle = new System.Drawing.Rectangle(rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height);
            System.Drawing.Brush brush = new System.Drawing.SolidBrush(backColor);
            // The path from GetRoundRectangle rounds only the two top corners, so the filled shape
            // keeps square bottom corners.
            g.FillPath(brush, GetRoundRectangle(rectangle, r));
            // The brush is released here, while the path object is left to the garbage collector.
            brush.Dispose();
        }
        /// <summary>
        /// Traces top edge, top-right arc, right edge, bottom edge and left edge, then the top-left
        /// arc, which ends back where the top edge began. With rectangle (0,0,100,40) and r=8,
        /// l=16, so the arc boxes are (84,0,16,16) and (0,0,16,16).
        /// </summary>
        public static System.Drawing.Drawing2D.GraphicsPath GetRoundRectangle(System.Drawing.Rectangle rectangle, int r)
        {
            // Arc bounding boxes are l by l, so r is the corner radius and l its diameter.
            int l = 2 * r;
            System.Drawing.Point point1 = new System.Drawing.Point(rectangle.X + r, rectangle.Y);//r为左上圆心半径
            System.Drawing.Point point2 = new System.Drawing.Point(rectangle.Right - r, rectangle.Y);
            System.Drawing.Point point3 = new System.Drawing.Point(rectangle.Right, rectangle.Y + r);
            // Point4 and point5 sit on the exact bottom corners, which is what leaves those two
            // corners square.
            System.Drawing.Point point4 = new System.Drawing.Point(rectangle.Right, rectangle.Bottom);
            System.Drawing.Point point5 = new System.Drawing.Point(rectangle.X, rectangle.Bottom);
            System.Drawing.Point point6 = new System.Drawing.Point(rectangle.X, rectangle.Bottom - r);
            System.Drawing.Point point7 = new System.Drawing.Point(rectangle.X, rectangle.Y + r);

            System.Drawing.Rectangle arcRectangle1 = new System.Drawing.Rectangle(rectangle.Right - l, rectangle.Y, l, l);
            System.Drawing.Rectangle arcRectangle2 = new System.Drawing.Rectangle(rectangle.X, rectangle.Y, l, l);

            System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath();
            path.AddLine(point1, point2);
            // Start angle 270 is the top of the ellipse; sweeping 90 degrees clockwise ends on the
            // right side at point3.
            path.AddArc(arcRectangle1, 270, 90);
            path.AddLine(point3, point4);
            path.AddLine(point4, point5);
            // Nothing links point5 to point6 explicitly; the path joins them because point6
            // follows point5 in the same figure.
            path.AddLine(point6, point7);
            // Sweeps from 180 (left side) to 270 (top), ending at point1 so the outline meets its
            // start.
            path.AddArc(arcRectangle2, 180, 90);

            return path;
        }
        #endregion

        //绘制圆角矩形
        public static System.Drawing.Drawing2D.GraphicsPath GetRoundAllRectangle(System.Drawing.Rectangle rectangle, int r)
        {
            int l = 2 * r;
            System.Drawing.Point point1 = new System.Drawing.Point(rectangle.X + r, rectangle.Y);
            System.Drawing.Point point2 = new System.Drawing.Point(rectangle.Right - r, rectangle.Y);
            System.Drawing.Point point3 = new System.Drawing.Point(rectangle.Right, rectangle.Y + r);
            System.Drawing.Point point4 = new System.Drawing.Point(rectangle.Right, rectangle.Bottom - r);
            System.Drawing.Point point5 = new System.Drawing.Point(rectangle.Right - r, rectangle.Bottom);
            System.Drawing.Point point6 = new System.Drawing.Point(rectangle.X + r, rectangle.Bottom);
            System.Drawing.Point point7 = new System.Drawing.Point(rectangle.X, rectangle.Bottom - r);
            System.Drawing.Point point8 = new System.Drawing.Point(rectangle.X, rectangle.Y + r);
            System.Drawing.Rectangle arcRectangle1 = new System.Drawing.Rectangle(rectangle.Right - l, rectangle.Y, l, l);
            System.Drawing.Rectangle arcRectangle2 = new System.Drawing.Rectangle(rectangle.Right - l, rectangle.Bottom - l, l, l);
            System.Drawing.Rectangle arcRectangle3 = new System.Drawing.Rectangle(rectangle.X, rectangle.Bottom - l, l, l);
            System.Drawing.Rectangle arcRectangle4 = new System.Drawing.Rectangle(rectangle.X, rectangle.Y, l, l);

            System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath();
            path.AddLine(point1, point2);
            path.AddArc(arcRectangle1, 270, 90);
            path.AddLine(point3, point4);
            // Angles 0, 90, 180 and 270 are the right, bottom, left and top points of each arc
            // box, so each arc links the two straight edges meeting at that corner.
            path.AddArc(arcRectangle2, 0, 90);
            path.AddLine(point5, point6);
            path.AddArc(arcRectangle3, 90, 90);
            path.AddLine(point7, point8);
            path.AddArc(arcRectangle4, 180, 90);

            return path;
        }
        public static void DrawRectangle(Graphics g, System.Drawing.Color b,int width,int height,int r)//前三个为：填充颜色，宽，高
        {  
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            var rectangle = new System.Drawing.Rectangle(0, 0, width, height);
            // Rectangle.Right is X+Width, one pixel past the last column of a width-wide surface;
            // shrinking by one keeps the right and bottom edges inside it.
            System.Drawing.Rectangle roundRectangle = new System.Drawing.Rectangle(rectangle.X, rectangle.Y, rectangle.Width - 1, rectangle.Height - 1);
            g.FillPath(new System.Drawing.SolidBrush(b), GetRoundAllRectangle(roundRectangle, r));
        }
        /// <summary>
        /// 画圆角矩形(用于表头)
        /// </summary>
        /// <param name="g"></param>
        /// <param name="b"></param>
        /// <param name="left,top,width,height"></param>
        /// <param name="r"></param>
        public static void DrawRectangle(Graphics g, System.Drawing.Color b,int left,int top,int width,int height, int r)
        {
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            // Same as the overload above but placed at left, top instead of the origin.
            var rectangle = new System.Drawing.Rectangle(left, top, width, height);
            System.Drawing.Rectangle roundRectangle = new System.Drawing.Rectangle(rectangle.X, rectangle.Y, rectangle.Width - 1, rectangle.Height - 1);
            g.FillPath(new System.Drawing.SolidBrush(b), GetRoundAllRectangle(roundRectangle, r));
        }
        /// <summary>
        /// 画圆角矩形线条(用于表头线)
        /// </summary>
        /// <param name="g"></param>
        /// <param name="b"></param>
        /// <param name="left,top,width,height"></param>
        /// <param name="r"></param>
        public static void DrawRectangleLine(Graphics g, System.Drawing.Pen pen, int left, int top, int width, int height, int r)
        {
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            var rectangle = new System.Drawing.Rectangle(left, top, width, height);
            // The outline keeps the full width and height, unlike the fill overloads, so its right
            // and bottom edges land one pixel further out than a fill of the same arguments.
            System.Drawing.Rectangle roundRectangle = new System.Drawing.Rectangle(rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height);
            g.DrawPath(pen, GetRoundAllRectangle(roundRectangle, r));
        }
        /// <summary>
        /// 绘制圆角矩形（参数：图形，颜色，宽度，高度，半径，左上是否圆角，右上是否圆角，右下是否圆角，左下是否圆角）
        /// </summary>
        /// <param name="g"></param>
        /// <param name="b"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <param name="LeftTopIsRound"></param>
        /// <param name="RightTopIsRound"></param>
        /// <param name="RightBottomIsRound"></param>
        /// <param name="LeftBottomIsRound"></param>
        public static void DrawRectangleForBtn(Graphics g,Color b,int width,int height,int r, Dictionary<string, bool> dic)
        {
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            var rectangle = new System.Drawing.Rectangle(0, 0, width, height);
            System.Drawing.Rectangle roundRectangle = new System.Drawing.Rectangle(rectangle.X, rectangle.Y, rectangle.Width - 1, rectangle.Height - 1);
            g.FillPath(new System.Drawing.SolidBrush(b), GetRoundAllRectangleForBtn(roundRectangle, r,dic));
        }
        /// <summary>
        /// 绘出设置的特定按钮样式
        /// </summary>
        /// <param name="rectangle"></param>
        /// <param name="r"></param>
        /// <param name="LeftTopIsRound"></param>
        /// <param name="RightTopIsRound"></param>
        /// <param name="RightBottomIsRound"></param>
        /// <param name="LeftBottomIsRound"></param>
        /// <returns></returns>
        public static System.Drawing.Drawing2D.GraphicsPath GetRoundAllRectangleForBtn(System.Drawing.Rectangle rectangle, int r, Dictionary<string, bool> dic)
        {
            int l = 2 * r;
            System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath();
            // The indexer throws KeyNotFoundException when a key is absent. The value goes through
            // ToString and Convert.ToBoolean, so a bool converts directly.
            if (Convert.ToBoolean(dic["LeftTopIsRound"].ToString()))
            {
                //1.left Top
                path.AddLine(new System.Drawing.Point(rectangle.X, rectangle.Bottom - r), new System.Drawing.Point(rectangle.X, rectangle.Y + r));
                // Sweeps from the left side to the top, ending at (X+r, Y).
                path.AddArc(new System.Drawing.Rectangle(rectangle.X, rectangle.Y, l, l), 180, 90);
            }
            else 
            {
                path.AddLine(new System.Drawing.Point(rectangle.X, rectangle.Bottom), new System.Drawing.Point(rectangle.X, rectangle.Y));
            }
            if (Convert.ToBoolean(dic["RightTopIsRound"].ToString()))
            {
                //2.right Top
                path.AddLine(new System.Drawing.Point(rectangle.X + r, rectangle.Y), new System.Drawing.Point(rectangle.Right - r, rectangle.Y));
                // Ends at (Right, Y+r), on the right edge.
                path.AddArc(new System.Drawing.Rectangle(rectangle.Right - l, rectangle.Y, l, l), 270, 90);
            }
            else
            {
                path.AddLine(new System.Drawing.Point(rectangle.X, rectangle.Y), new System.Drawing.Point(rectangle.Right, rectangle.Y));
            }
            if (Convert.ToBoolean(dic["RightBottomIsRound"].ToString()))
            {
                //3.Right Bottom
                path.AddLine(new System.Drawing.Point(rectangle.Right, rectangle.Y + r), new System.Drawing.Point(rectangle.Right, rectangle.Bottom - r));
                // Ends at (Right-r, Bottom), on the bottom edge.
                path.AddArc(new System.Drawing.Rectangle(rectangle.Right - l, rectangle.Bottom - l, l, l), 0, 90);

            }
            else
            {
                path.AddLine(new System.Drawing.Point(rectangle.Right, rectangle.Y), new System.Drawing.Point(rectangle.Right, rectangle.Bottom));
            }
            if (Convert.ToBoolean(dic["LeftBottomIsRound"].ToString()))
            {
                //4.Left Bottom
                path.AddLine(new System.Drawing.Point(rectangle.Right - r, rectangle.Bottom), new System.Drawing.Point(rectangle.X + r, rectangle.Bottom));
                // Ends at (X, Bottom-r); the path is left open here, and FillPath closes it back
                // to the figure's first point.
                path.AddArc(new System.Drawing.Rectangle(rectangle.X, rectangle.Bottom - l, l, l), 90, 90);
            }
            else
            {
                path.AddLine(new System.Drawing.Point(rectangle.Right, rectangle.Bottom), new System.Drawing.Point(rectangle.X, rectangle.Bottom));
            }
            return path;
        }
        /// <summary>
        /// 绘制按钮边缘特殊矩形框
        /// </summary>
        /// <param name="rectangle"></param>
        /// <param name="g"></param>
        public static void Draw(Rectangle rectangle,System.Drawing.Graphics g,int _radius)
        {
            // The pen colour is fixed to blue; the caller supplies only the rectangle, target and
            // radius.
            Pen p = new Pen(Color.Blue);
            // Width shrinks by two and height by one before the path is built. For a 100 by 40
            // rectangle at the origin, this passes 98 and 39.
            g.DrawPath(p, DrawRoundRect(rectangle.X, rectangle.Y, rectangle.Width - 2, rectangle.Height - 1, _radius));
        }
        /// <summary>
        /// Here radius is the size of each arc's bounding box, that is the corner diameter. Width
        /// and height serve directly as the right and bottom coordinates, so x and y shift only the
        /// left and top arcs. With (0,0,98,39,10) the arc boxes start at (0,0), (88,0), (88,29) and
        /// (0,29).
        /// </summary>
        public static GraphicsPath DrawRoundRect(int x,int y,int width,int height,int radius)
        {
            GraphicsPath gp = new GraphicsPath();
            gp.AddArc(x, y, radius, radius, 180, 90);
            gp.AddArc(width - radius, y, radius, radius, 270, 90);
            gp.AddArc(width - radius, height - radius, radius, radius, 0, 90);
            gp.AddArc(x, height - radius, radius, radius, 90, 90);
            // AddArc already joins each arc to the previous one with a line; closing adds the
            // final left edge from the last arc back to the first.
            gp.CloseAllFigures();
            return gp;
        }
    }
}
