/*
 * Parameter editor contract adding property-change notification and MVVM Light cleanup, and
 * exposing a WPF view, error text, the current description and a selection event.
 */
using System;
using System.ComponentModel;
using System.Windows;
using GalaSoft.MvvmLight;

namespace LanraRa.ViewModels.Interfaces
{
    public interface IParameterViewModel : IGeneralPropertyViewModel, INotifyPropertyChanged, ICleanup
    {
        FrameworkElement View { get; }
        string Error { get; }
        string CurrentParameterDescription { get; }
        event EventHandler ParameterSelected;
    }
}
