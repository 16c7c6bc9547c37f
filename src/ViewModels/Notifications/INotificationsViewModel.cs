/*
 * Shows a notification to the user.
 */
namespace DeepL.ViewModels.Notifications;

public interface INotificationsViewModel
{
    void NotifyUser(Notification notification);
}
