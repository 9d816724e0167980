using System.Threading.Tasks;
using System.ComponentModel;

namespace FTM.UI.Common
{
    /// <summary>
    /// Represents the state of a long-running task's progress.
    /// </summary>
    public class TaskProgressViewModel : INotifyPropertyChanged
    {
        int _position;
        string _message;

        /// <summary>
        /// Occurs when a property of the viewmodel changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Gets or sets the Task being monitored. 
        /// </summary>
        /// <remarks>
        /// The client must pass in a task that can report progress.
        /// </remarks>
        public Task Task { get; set; }

        /// <summary>
        /// Gets or sets the title for this vm.
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// Gets or sets the message for this vm.
        /// </summary>
        public string Message
        {
            get { return _message; }
            set 
            {
                // Raises the change event even when the value is unchanged.
                _message = value;
                OnPropertyChanged("Message");
            }
        }

        /// <summary>
        /// Gets or sets the current progress value in the range 0..100.
        /// </summary>
        public int Position
        {
            get { return _position; }
            set 
            {
                // The stated range is not enforced here; a bound progress bar throws on values
                // outside its own range.
                _position = value;
                OnPropertyChanged("Position");
            }
        }

        /// <summary>
        /// The event is raised on the caller's thread, so UI listeners must marshal to their own
        /// thread.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            // With no subscribers nothing is raised.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
