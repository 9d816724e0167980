/*
 * One value per kind of progress-indicator update, from setting range bounds to stepping and
 * incrementing.
 */
namespace FTM.Shared.Controls
{
	public enum ProgressUpdateType
	{
		SetMinimum,
		SetMaximum,
		SetText,
		SetStep,
		PerformStep,
		StepTo,
		Increment
	};
}
