/*
 * Holds a credit text and a visibility flag for binding, and each setter raises PropertyChanged
 * only when the value changes. ShowCredits loads the text, shows it for the given time, and then
 * hides it.
 */
using System;
using System.Threading.Tasks;
using FTM.Shared;
using FTM.Shared.ViewModels;
using System.Threading;

namespace FTM.Media.Views.ViewModels
{
    /// <summary>
    /// ViewModel for Show Credits Information
    /// </summary>
    public class CreditsVM : ViewModelBase
    {
        private string _creatorText;
        private bool _isShowCredits;

        public string CreatorText
        {
            get { return _creatorText; }
            set
            {
                if (_creatorText == value) return;
                _creatorText = value;
                RaisePropertyChanged("CreatorText");
            }
        }

        public bool IsShowCredits
        {
            get { return _isShowCredits; }
            set
            {
                if (_isShowCredits == value) return;
                _isShowCredits = value;
                RaisePropertyChanged("IsShowCredits");
            }
        }

        public async Task ShowCredits(int delayInMiliseconds, CancellationToken token)
        {
            CreatorText = GlobalStrings.AlbumWALKTalkies;
            // When the text is blank the method returns before showing anything, so IsShowCredits
            // keeps its value.
            if (string.IsNullOrWhiteSpace(CreatorText)) return;

            IsShowCredits = true;
            try
            {
                // Cancellation is caught, so the flag below is reset to false whether the delay
                // ends or the token fires.
                await Task.Delay(delayInMiliseconds, token);
            }
            catch (OperationCanceledException)
            {

            }
            IsShowCredits = false;
        }
    }
}
