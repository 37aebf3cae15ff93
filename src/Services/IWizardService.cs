/*
 * Tracks the current UploadImagesStep and whether the user can continue. It moves forward one
 * step, forward by a skip count, or back, and it reports changes through PropertyChanged and
 * cancellation through OnCancelRequested.
 */
using System.ComponentModel;
using ELLEDEX.Blazor.Consumer.Site.Client.Common;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Services;
public interface IWizardService
{
    event PropertyChangedEventHandler? PropertyChanged;

    UploadImagesStep CurrentStep { get; set; }

    bool CanContinue { get; set; }

    void NextStep();

    void NextStep(int skip);

    void PreviousStep();

    void ToggleContinueState(bool state);

    void SetCurrentStep(UploadImagesStep step);

    event Func<Task>? OnCancelRequested;

    Task CancelStep();
}
