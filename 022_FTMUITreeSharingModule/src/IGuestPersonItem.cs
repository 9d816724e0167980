/*
 * Minimal display contract: a name, a key and a picture bitmap.
 */
using System.Windows.Media.Imaging;

namespace FTM.UI.TreeSharingModule
{
	public interface IGuestPersonItem
	{
		string Name { get; }
		string Key { get; }
		BitmapSource Picture { get; }
	}
}
