/*
 * Shows the quicky onboarding.
 */
namespace DeepL.ViewModels.Onboarding.Display;

public interface IDisplayOnboardingQuicky
{
    void Display();
}
