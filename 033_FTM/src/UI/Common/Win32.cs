/*
 * Plain structs with the field layouts of Win32 point, rectangle and window-position data, plus an
 * attribute used only as a tag. RECT keeps unsigned edges and computes Location, Width and Height
 * from them; WINDOWPOS prints its flags through the SWP_Flags enum.
 */
using System;
using System.Drawing;

namespace FTM.UI.Common
{
    /// <summary>
    /// The constructor ignores its argument, so the attribute carries no data that can be read
    /// back.
    /// </summary>
    [AttributeUsage(AttributeTargets.Enum     |
                         AttributeTargets.Interface  |
                         AttributeTargets.Struct     |
                         AttributeTargets.Class, AllowMultiple = true)]
    [Author("Doe, Jane")]
    class AuthorAttribute : Attribute
    {
        public AuthorAttribute(string authorName)
        {
            // Not used
        }
    }

    [Author("Doe, Jane")]
    public struct POINT
    {
        public int x;
        public int y;
        public POINT(int x, int y)
        {
            this.x = x;
            this.y = y;
        }
        public POINT(System.Drawing.Point point)
        {
            this.x = point.X;
            this.y = point.Y;
        }
    }

    [Author("Doe, Jane")]
    public struct RECT
    {
        public uint left;
        public uint top;
        public uint right;
        public uint bottom;

        /// <summary>
        /// The setter moves the rectangle while keeping its size: with left 10 and right 50,
        /// setting x to 4 subtracts 6 from right, giving 4 to 44, still 40 wide. Top and bottom
        /// shift the same way.
        /// </summary>
        public POINT Location
        {
            get
            {
                return new POINT((int)this.left, (int)this.top);
            }
            set
            {
                this.right -= (this.left - (uint)value.x);
                this.bottom -= (this.top - (uint)value.y);
                this.left = (uint)value.x;
                this.top = (uint)value.y;
            }
        }

        /// <summary>
        /// Setting the width keeps the left edge and moves the right one: left 10 with width 25
        /// gives right 35.
        /// </summary>
        public uint Width
        {
            get
            {
                return this.right - this.left;
            }
            set
            {
                this.right = this.left + value;
            }
        }

        public uint Height
        {
            get
            {
                return this.bottom - this.top;
            }
            set
            {
                this.bottom = this.top + value;
            }
        }

        public override string ToString()
        {
            // Gives the four edges separated by colons, for example "10:5:50:30".
            return this.left.ToString() + ":" + this.top.ToString() + ":" + this.right.ToString() + ":" + this.bottom.ToString();
        }
    }

    [Author("Doe, Jane")]
    public struct WINDOWPOS
    {
        public IntPtr hwnd;
        public IntPtr hwndAfter;
        public int x;
        public int y;
        public int cx;
        public int cy;
        public uint flags;

        public override string ToString()
        {
            // Position, then size, then the flags shown as SWP_Flags names.
            return this.x.ToString() + ":" + this.y.ToString() + ":" + this.cx.ToString() + ":" + this.cy.ToString() + ":" + ((SWP_Flags)this.flags).ToString();
        }
    }
}
