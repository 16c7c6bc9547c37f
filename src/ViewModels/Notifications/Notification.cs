namespace DeepL.ViewModels.Notifications;

/// <summary>
/// A message shown to the user.
/// </summary>
public record Notification(string Text);
