using System;
using System.Drawing.Drawing2D;

namespace FTM.Charting.Shared.Drawing {
	/// <summary>
	/// This class is used to draw the tree bracket. This is the class you would 
	/// want to override if you need to draw your tree bracket in a particular 
	/// situation.
	/// </summary>
	public abstract class TreeBracketRenderer : IDrawable, IDisposable {

		/// <summary>
		/// Subclasses draw the bracket and release their own resources. There is no base
		/// implementation of either.
		/// </summary>
		public abstract void Draw(object sender, DrawableEventArgs eventArgs);
		public abstract void Dispose();
	}
}
