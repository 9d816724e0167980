/*
 * Lifecycle states of a zoom animator, from beginning through pause and resume to completion.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace FTM.Media.Views
{
	public enum ZoomAnimatorState { Began, Paused, Resumed , Stopped , Reset , Completed }
}
