using System;
using System.Drawing;
using FTM.Charting.Shared.Models;

namespace FTM.Charting.Shared.Views.Person
{
	/// <summary>
	/// The text looks a chart's person boxes share: font, colour and alignment of the names and of
	/// the facts. One instance serves every box of a chart, so its fonts are the chart's to dispose.
	/// </summary>
	public class FontsBrushesPensAndStuff : IDisposable
	{
		public FontsBrushesPensAndStuff( TextOptions names, TextOptions facts )
		{
			Names = names;
			Facts = facts;
		}

		public TextOptions Names { get; private set; }

		public TextOptions Facts { get; private set; }

		public void Dispose()
		{
			Names?.TextFont?.Dispose();
			Facts?.TextFont?.Dispose();
			Names = null;
			Facts = null;
		}
	}
}
