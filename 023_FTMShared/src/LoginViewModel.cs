using System.Drawing;

namespace FTM.Shared
{
    /// <summary>
    /// What a login prompt shows and what the user entered; Cancelled is set when the prompt is dismissed.
    /// </summary>
    public class LoginViewModel
    {
        public string Title { get; set; }
        public string Description { get; set; }
        public Image Logo { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        public bool RememberPassword { get; set; }
        public bool IsRetry { get; set; }
        public bool Cancelled { get; set; }
    }
}
