/*
 * Orders integers normally, except that zero ranks above every positive value, e.g. Compare(0, 5)
 * returns 1.
 */
using System.Collections.Generic;

namespace TaldaTor.Shared.Data
{
	public class OrderComparer : Comparer<int>
	{
		public override int Compare(int x, int y)
		{
            if (x == 0 && y == 0)
                return 0;
            if (x == 0 && x < y)
                return 1;
            if (y == 0 && y < x)
                return -1;
			return Comparer<int>.Default.Compare(x, y);
		}
	}
}
