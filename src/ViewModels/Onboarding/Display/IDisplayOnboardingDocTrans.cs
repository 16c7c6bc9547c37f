/*
 * Shows the document translation onboarding.
 */
namespace DeepL.ViewModels.Onboarding.Display;

public interface IDisplayOnboardingDocTrans
{
    void Display();
}
