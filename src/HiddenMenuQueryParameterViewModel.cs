/*
 * Holds one editable name/value pair whose setters raise change notifications, which the list
 * manager observes in order to save.
 */
using DeepL.ViewModels.Helper;
using System;
using System.ComponentModel;

namespace DeepL.ViewModels.HiddenMenu
{
  class HiddenMenuQueryParameterViewModel : ViewModelBase, IHiddenMenuQueryParameterViewModel,
    INotifyPropertyChanged
  {
    string name;

    public string Name
    {
      get => name;
      set => SetAndRaisePropertyChanged(ref name, value);
    }

    string value;

    public string Value
    {
      get => this.value;
      set => SetAndRaisePropertyChanged(ref this.value, value);
    }

    public HiddenMenuQueryParameterViewModel(Tuple<string, string> nameAndValue)
    {
      // Assigning the fields directly bypasses the setters, so no change notification fires during
      // construction.
      this.name = nameAndValue.Item1;
      this.value = nameAndValue.Item2;
    }
  }
}
