/*
 * Shows the main onboarding.
 */
namespace DeepL.ViewModels.Onboarding.Display;

public interface IDisplayOnboarding
{
    void Display();
}
