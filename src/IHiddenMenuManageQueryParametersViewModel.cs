/*
 * Lets a view list, select, add and delete query parameters, each a name and value pair that
 * reports its own changes through INotifyPropertyChanged.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Input;

namespace DeepL.ViewModels.HiddenMenu
{
    public interface IHiddenMenuManageQueryParametersViewModel
    {
        ReadOnlyObservableCollection<IHiddenMenuQueryParameterViewModel> QueryParameters { get; }

        IHiddenMenuQueryParameterViewModel SelectedQueryParameter { get; set; }

        ICommand Add { get; }

        ICommand Delete { get; }
    }

    public interface IHiddenMenuQueryParameterViewModel : INotifyPropertyChanged
    {
        string Name { get; set; }

        string Value { get; set; }
    }
}
