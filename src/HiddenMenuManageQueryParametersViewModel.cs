/*
 * Keeps an editable list of name/value query parameters in step with the developer options. The
 * list is loaded once from readDeveloperOptions, and the whole list is written back through
 * setDeveloperOptions after each add, each delete and each property change of any row. Rows with
 * the same name collapse to one entry on save.
 */
using DeepL.Models.OptionsHandling;
using DeepL.Utilities.Extensions;
using DeepL.ViewModels.Helper;
using System;
using System.Collections.Immutable;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows.Input;

namespace DeepL.ViewModels.HiddenMenu
{
  public class HiddenMenuManageQueryParametersViewModel : ViewModelBase,
    IHiddenMenuManageQueryParametersViewModel
  {
    public HiddenMenuManageQueryParametersViewModel(
      IReadDeveloperOptions readDeveloperOptions,
      ISetDeveloperOptions setDeveloperOptions,
      Func<Tuple<string, string>, IHiddenMenuQueryParameterViewModel> hiddenMenuQueryParameterViewModelFactory,
      CompositeDisposable compositeDisposable)
    {
      var queryParameters = new ObservableCollection<IHiddenMenuQueryParameterViewModel>(
        readDeveloperOptions.TranslatorUrlQueryParameters.Select(hiddenMenuQueryParameterViewModelFactory));
      // Grouping by Name keeps only the first value per name, e.g. rows ("a","1") and ("a","2")
      // save as ("a","1"), while both rows stay in the list.
      Action saveQueryParameters = () => setDeveloperOptions.TranslatorUrlQueryParameters =
        ImmutableList.Create(queryParameters.GroupBy(qp => qp.Name).Select(group =>
          new Tuple<string, string>(group.Key, group.First().Value)).ToArray());
      QueryParameters = new ReadOnlyObservableCollection<IHiddenMenuQueryParameterViewModel>(queryParameters);
      // Assigning a new subscription to the SerialDisposable disposes the previous one, and
      // compositeDisposable disposes the last.
      var propertiesSubscription = new SerialDisposable().DisposeLaterBy(compositeDisposable);
      // The merge covers only the rows present when it is built, so it must be rebuilt after every
      // add or delete, or edits to new rows go unsaved.
      Action updatePropertiesSubscription = () => propertiesSubscription.Disposable = queryParameters
        .Select(vm => vm.ObserveProperty()).Merge()
        .Subscribe(_ => saveQueryParameters());
      Add = new SimpleCommand(() =>
      {
        // Each new row starts as "Foo"/"Bar"; while another "Foo" row comes first, the new row's
        // value is not saved.
        queryParameters.Add(hiddenMenuQueryParameterViewModelFactory(new Tuple<string, string>("Foo", "Bar")));
        saveQueryParameters();
        updatePropertiesSubscription();
      });
      Delete = new SimpleCommand(() =>
      {
        var selected = SelectedQueryParameter;
        // With nothing selected the command does nothing and saves nothing.
        if (selected == null)
          return;
        queryParameters.Remove(selected);
        saveQueryParameters();
        updatePropertiesSubscription();
      });
      // The first subscription makes edits to the loaded rows save.
      updatePropertiesSubscription();
    }

    public ReadOnlyObservableCollection<IHiddenMenuQueryParameterViewModel> QueryParameters { get; }

    IHiddenMenuQueryParameterViewModel selectedQueryParameter;

    public IHiddenMenuQueryParameterViewModel SelectedQueryParameter
    {
      get => selectedQueryParameter;
      set => SetAndRaisePropertyChanged(ref selectedQueryParameter, value);
    }

    public ICommand Add { get; }
    public ICommand Delete { get; }
  }
}
