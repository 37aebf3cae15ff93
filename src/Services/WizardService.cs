/*
 * Tracks the current UploadImagesStep and whether the wizard may continue, raising PropertyChanged
 * for either property only when its value changes. Step moves go through the step's Next and
 * Previous helpers, and cancellation is handed to whoever handles OnCancelRequested.
 */
using System.ComponentModel;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Services
{
    public class WizardService : IWizardService, INotifyPropertyChanged
    {
        private UploadImagesStep _currentStep = UploadImagesStep.Overview;
        private bool _canContinue;

        public UploadImagesStep CurrentStep
        {
            get => _currentStep;
            set
            {
                if (_currentStep != value)
                {
                    _currentStep = value;
                    OnPropertyChanged(nameof(CurrentStep));
                }
            }
        }

        public bool CanContinue
        {
            get => _canContinue;
            set
            {
                if (_canContinue != value)
                {
                    _canContinue = value;
                    OnPropertyChanged(nameof(CanContinue));
                }
            }
        }

        public event PropertyChangedEventHandler? PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public void NextStep()
        {
            // CanContinue is set first, so its change event fires before the step's, and each move
            // leaves the new step continuable until ToggleContinueState turns that off.
            CanContinue = true;
            CurrentStep = CurrentStep.Next();
        }

        public void NextStep(int skip)
        {
            CanContinue = true;
            CurrentStep = CurrentStep.Next(skip);
        }

        public void PreviousStep()
        {
            CanContinue = true;
            CurrentStep = CurrentStep.Previous();
        }

        public void ToggleContinueState(bool state)
        {
            CanContinue = state;
        }

        public void SetCurrentStep(UploadImagesStep step)
        {
            CurrentStep = step;
        }

        public event Func<Task>? OnCancelRequested;

        public async Task CancelStep()
        {
            if (OnCancelRequested != null)
            {
                // With several subscribers, awaiting the multicast delegate awaits only the task
                // returned by the last one.
                await OnCancelRequested();
            }
        }
    }
}
