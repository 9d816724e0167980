using System;

namespace FTM.Shared.Interfaces
{
    /// <summary>
    /// Interface for progress reporting with support for custom maximum values. Until <see cref="ShowProgress"/>
    /// has been called, the calls to <see cref="Report"/> are just added to the buffer.
    /// This interface is designed for the use cases where we don't know how much operation will take before it's finished.
    /// </summary>
    public interface IProgressEx<T> : IProgress<T>
    {
        /// <summary>
        /// Makes visible the progress and sets its start value and maximum value.
        /// </summary>
        /// <param name="progressLabel">Label that describes the progress (can be null).</param>
        /// <param name="maxProgressValue">Maximum value that the progress reporting should go too.</param>
        /// <param name="cancelCallback">Action that should be called when user writes something into cancellation text box.</param>
        void ShowProgress(string progressLabel, T maxProgressValue, Action cancelCallback);
        /// <summary>
        /// Counterpart of ShowProgress. Call it when the operation ends, including on failure or
        /// cancel, so the progress does not stay visible.
        /// </summary>
        void HideProgress();
    }
}
