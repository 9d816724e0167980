namespace FTM.Shared.Controls
{
	/// <summary>
	/// Provides a callback interface for operations that must show progress to the user.
	/// </summary>
	public interface IProgressCallback
	{
		/// <summary>
		/// Allows a consumer to cancel the operation.
		/// </summary>
		bool IsCancelling { get; set; }

		/// <summary>
		/// Sets the range of the progress indicator.
		/// </summary>
		/// <param name="minimum">The minimum value of the range.</param>
		/// <param name="maximum">The maximum value of the range.</param>
		void SetRange(int minimum, int maximum);

		/// <summary>
		/// Sets the progress text.
		/// </summary>
		/// <param name="textLabel">The control to update.</param>
		/// <param name="text">The text value.</param>
		void SetText(int textLabel, string text);

		/// <summary>
		/// Sets the progress text.
		/// </summary>
		/// <param name="name">The name of the control.</param>
		/// <param name="text">The text value.</param>
		void SetText(string name, string text);

		/// <summary>
		/// Sets the position of the progress indicator to a specific value.
		/// </summary>
		/// <param name="val">The position to go to.</param>
		/// <remarks>The current step size is not used.</remarks>
		void SetPosition(int val);

		/// <summary>
		/// Advances the position of the progress indicator by the current step size.
		/// </summary>
		void PerformStep();

		/// <summary>
		/// Sets the position of the progress indicator to a specific value while applying the step size.
		/// </summary>
		/// <param name="val">The position to go to.</param>
		void StepTo(int val);

		/// <summary>
		/// Increments the position
		/// </summary>
		void Increment(int val);
	}
}
