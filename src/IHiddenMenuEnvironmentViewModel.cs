/*
 * Describes the environment editor: a read-only view of the running settings, a list of custom
 * environment files and commands to add, copy, remove, delete, select and deselect them.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace DeepL.ViewModels.HiddenMenu
{
    public interface IHiddenMenuEnvironmentViewModel
    {
        ICommand Add { get; }

        ICommand Copy { get; }

        ICommand Remove { get; }

        ICommand Delete { get; }

        ICommand Select { get; }

        ICommand Deselect { get; }

        IHiddenMenuEnvironmentFileOriginalViewModel Original { get; }

        ReadOnlyObservableCollection<IHiddenMenuEnvironmentFileCustomViewModel> Environments { get; }

        /// <summary>
        /// SelectedEnvironment and DisplayedEnvironment are separate settable properties, so the
        /// chosen entry and the entry shown can differ.
        /// </summary>
        IHiddenMenuEnvironmentFileCustomViewModel SelectedEnvironment { get; set; }

        IHiddenMenuEnvironmentFileCustomViewModel DisplayedEnvironment { get; set; }

        /// <summary>
        /// Choices offered for the Color property of a custom environment.
        /// </summary>
        string[] Colors { get; }
    }
}
