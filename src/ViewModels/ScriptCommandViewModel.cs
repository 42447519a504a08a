/*
 * Wraps one IScriptCommand so a WPF list can show and edit it. Most properties read and write
 * straight through to the command. Edits made through the setters, or inside a parameter, raise
 * CommandChanged. Change events from the command itself come back as property-change notifications
 * so bindings refresh. One parameter view model is built per PropertyField, chosen by its
 * FieldType, but only on the first read of PropertyViewModels. That first read is also when this
 * class subscribes to each parameter, which Cleanup later walks to detach. A small EventArgs type
 * that carries one of these view models is declared alongside.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Threading;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Media;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using LanraRa.ViewModels.Interfaces;

namespace LanraRa.ViewModels
{
    /// <summary>
    /// Class which represents a visual element for a command.
    /// This class uses a command model and creates view models for every property.
    /// </summary>
    public class ScriptCommandViewModel : ViewModelBase, ICloneable
    {
        #region Members

        /// <summary>
        /// The wrapped command. Almost every property reads and writes this object rather than
        /// keeping its own copy.
        /// </summary>
        private readonly IScriptCommand _command;
        /// <summary>
        /// Until PropertyViewModels is first read, this holds a deferred LINQ query rather than
        /// built objects. After that it holds the List the query produced. Enumerating the raw
        /// query would build a new set of view models each time.
        /// </summary>
        private IEnumerable<IParameterViewModel> _propertyViewModels;
        /// <summary>
        /// Set to true only by PropertyViewModelBuilder, so Cleanup can tell whether any parameter
        /// view model was actually created.
        /// </summary>
        private bool _propertyViewModelsInitialized;
        /// <summary>
        /// Line number of the command in the script. Equals compares only this value.
        /// </summary>
        private int _line;
        private string _parameterDescription;
        private Brush _commandBrush;
        private Brush _icon;
        private Brush _iconSelectedBrush;
        /// <summary>
        /// One backing field shared by IsSelected and IsFocused.
        /// </summary>
        private bool _isSelected;

        #endregion

        #region CTors

        public ScriptCommandViewModel(IScriptCommand command)
        {
            _command = command;
            _propertyViewModelsInitialized = false;
            // Select is deferred, so no parameter view model exists when the constructor returns.
            _propertyViewModels = command.GetProperties().Select(PropertyViewModelBuilder);
            // Re-raises notifications when the command's state changes through any path, so
            // bindings on IsCommented, HasBreakpoint and CommandTimeout stay current.
            _command.CommentedChanged += (sender, args) =>
            {
                RaisePropertyChanged("IsCommented");
            };
            _command.BreakpointChanged += (sender, args) =>
            {
                RaisePropertyChanged("HasBreakpoint");
            };
            _command.TimeoutChanged += (sender, args) =>
            {
                RaisePropertyChanged("CommandTimeout");
            };
        }

        #endregion

        #region Methods

        /// <summary>
        /// Scrolls on command in the list box
        /// </summary>
        public void ScrollOnCommand(ListBox controlContainer)
        {
            // RunAsync queues the scroll on the UI dispatcher and returns before it happens, so
            // callers on other threads can use this method.
            DispatcherHelper.RunAsync(
                () =>
                {
                    // this will scroll the list
                    controlContainer.ScrollIntoView(this);
                }
                );
        }

        #endregion

        #region Properties

        /// <summary>
        /// The enclosing IScriptCommand
        /// </summary>
        public IScriptCommand Command
        {
            get { return _command; }
        }

        /// <summary>
        /// The first read builds the parameter view models into a list that is kept, so every
        /// later read returns the same instances.
        /// </summary>
        public IEnumerable<IParameterViewModel> PropertyViewModels
        {
            // On the first read, _propertyViewModels is still the Select query, not a List, so
            // ToList runs PropertyViewModelBuilder once per field and stores the result. Every
            // later read passes the List cast and returns the same instances. A command with no
            // properties caches an empty list, and the initialized flag stays false.
            get { return _propertyViewModels as List<IParameterViewModel> ?? (_propertyViewModels = _propertyViewModels.ToList()); }
        }

        /// <summary>
        /// Setter order is: write to the command, notify bindings, then raise CommandChanged with
        /// null event args.
        /// </summary>
        public int ExpectedRetCode
        {
            get
            {
                return _command.ExpectedReturnCode;
            }
            set
            {
                _command.ExpectedReturnCode = value;
                RaisePropertyChanged("ExpectedRetCode");
                if (CommandChanged != null) CommandChanged(this, null);
            }
        }

        public int CommandTimeout
        {
            get
            {
                return _command.Timeout;
            }
            set
            {
                _command.Timeout = value;
                RaisePropertyChanged("CommandTimeout");
                if (CommandChanged != null) CommandChanged(this, null);
            }
        }

        /// <summary>
        /// Line is the only setter with an equality guard. Reassigning the same number raises
        /// neither PropertyChanged nor CommandChanged.
        /// </summary>
        public int Line
        {
            get { return _line; }
            set
            {
                if (_line == value)
                    return;
                _line = value;
                RaisePropertyChanged("Line");
                if (CommandChanged != null) CommandChanged(this, null);
            }
        }

        public string Name
        {
            get { return Command.Name; }
        }

        public string Parameters
        {
            get { return Command.InParameter; }
        }

        public string Description
        {
            get { return Command.DescriptionText; }
        }

        public string ParameterDescription
        {
            get { return _parameterDescription; }
            set { _parameterDescription = value; RaisePropertyChanged("ParameterDescription"); }
        }
            

        public string ExpectedResponse
        {
            get { return Command.OutParameter; }
        }
        
        /// <summary>
        /// Maps to the same ExpectedReturnCode as ExpectedRetCode. Each setter raises only its own
        /// property name, so bindings on the other name are not told of the change.
        /// </summary>
        public int ReturnCode
        {
            get { return Command.ExpectedReturnCode; }
            set
            {
                Command.ExpectedReturnCode = value;
                RaisePropertyChanged("ReturnCode");
                if (CommandChanged != null) CommandChanged(this, null);
            }
        }

        public Brush Icon
        {
            get
            {
                return _icon;
            }
            set
            {
                _icon = value;
                RaisePropertyChanged("Icon");
            }
        }

        public Brush IconSelected
        {
            get
            {
                // The key comes from the second-to-last entry of Arborescence, trimmed, passed
                // through IconFinder.FindIcon, with "Selected" appended. For example, with three
                // entries, index 1 is used. Arborescence needs at least two entries; with fewer,
                // the index is negative and the read throws.
                var iconSelectedKey = IconFinder.FindIcon(Command.Arborescence[Command.Arborescence.Length - 2].Trim())+@"Selected";
                // TryFindResource returns null when no resource has that key. In that case the
                // getter falls back to the plain Icon brush.
                _iconSelectedBrush = (Brush)(Application.Current.TryFindResource(iconSelectedKey));

                if (_iconSelectedBrush == null)
                    return _icon;

                return _iconSelectedBrush;
            }
            set
            {
                _iconSelectedBrush = value;
                RaisePropertyChanged("IconSelected");
            }
        }

        public Brush CommandBrush
        {
            get
            {
                return _commandBrush;
            }
            set
            {
                _commandBrush = value;
                RaisePropertyChanged("CommandBrush");
            }
        }

        public bool IsCommented
        {
            get { return Command.Commented; }
            set
            {
                Command.Commented = value;
                RaisePropertyChanged("IsCommented");
                if (CommandChanged != null) CommandChanged(this, null);
            }
        }

        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                _isSelected = value;
                RaisePropertyChanged("IsSelected");
            }
        }

        /// <summary>
        /// Reads and writes the same field as IsSelected, but raises only "IsFocused", so setting
        /// one does not notify bindings on the other.
        /// </summary>
        public bool IsFocused
        {
            get
            {
                return _isSelected;
            }
            set
            {
                _isSelected = value;
                RaisePropertyChanged("IsFocused");
            }
        }

        /// <summary>
        /// This setter writes the command and notifies bindings but, unlike the other editable
        /// command properties, does not raise CommandChanged.
        /// </summary>
        public bool HasBreakpoint
        {
            get { return Command.Breakpoint; }
            set
            {
                Command.Breakpoint = value;
                RaisePropertyChanged("HasBreakpoint");
            }
        }

        #endregion

        /// <summary>
        /// Property setters raise this with this view model as sender and null args. Parameter
        /// edits raise it with the parameter view model as sender and EventArgs.Empty.
        /// </summary>
        public event EventHandler CommandChanged;

        /// <summary>
        /// Builds a view model based on the property field "dictionnary"
        /// </summary>
        private IParameterViewModel PropertyViewModelBuilder(PropertyField propertyField)
        {
            _propertyViewModelsInitialized = true;
            var vm = BuildViewModel(propertyField);
            // The lambda captures this particular vm, so selecting a parameter shows that
            // parameter's own description.
            vm.ParameterSelected += (s,e)=>UpdateDescription(vm);
            vm.PropertyChanged += PropertyViewModelBuilderOnParameterChanged;
            return vm;
        }

        private void PropertyViewModelBuilderOnParameterChanged(object sender, PropertyChangedEventArgs eventArgs)
        {
            // Notifications whose property name contains "Error" are ignored, so validation-state
            // changes do not report the command as changed.
            if(eventArgs.PropertyName.Contains("Error"))
                return;

            if (CommandChanged != null)
                CommandChanged(sender, EventArgs.Empty);

            // Parameters, CommandTimeout and ExpectedResponse read from the command, so they are
            // refreshed after any parameter edit.
            RaisePropertyChanged("Parameters");
            RaisePropertyChanged("CommandTimeout");
            RaisePropertyChanged("ExpectedResponse");
        }

        private void UpdateDescription(IParameterViewModel vm)
        {
            ParameterDescription = vm.CurrentParameterDescription;
            RaisePropertyChanged("Parameters");
            RaisePropertyChanged("ExpectedResponse");
        }

        /// <summary>
        /// Builds a view model based on the type of PropertyField passed in parameter
        /// </summary>
        private static IParameterViewModel BuildViewModel(PropertyField propertyField)
        {
            // The FieldType alone picks the view model class. CheckBoxWithTextBlock maps to the
            // same class as CheckBoxWithComboBox. Any unlisted type falls back to
            // NumericUpDownViewModel.
            switch (propertyField.FieldType)
            {
                case FieldType.ComboBox:
                    return new EnumPropertyViewModel(propertyField);
                case FieldType.NumericUpDown:
                    return new NumericUpDownViewModel(propertyField);
                case FieldType.NumericUpDownUnit:
                    return new LongNumericUpDownUnitViewModel(propertyField);
                case FieldType.DoubleNumericUpDown:
                    return new DoubleNumericUpDownViewModel(propertyField);
                case FieldType.LongNumericUpDown:
                    return new LongNumericUpDownViewModel(propertyField);
                case FieldType.ByteNumericUpDown:
                    return new ByteNumericUpDownViewModel(propertyField);
                case FieldType.Custom:
                    // Custom fields supply their own view model, which is returned as is rather
                    // than wrapped. The cast throws InvalidCastException if the field is not a
                    // CustomPropertyField.
                    return ((CustomPropertyField)propertyField).ViewModel;
                case FieldType.StringTextBox:
                case FieldType.StringTextBoxWithEye:
                    // Both string variants pass true, while the file variants pass false. The save
                    // variant also sets IsSaveDialog.
                    return new TextBoxViewModel(propertyField, true);
                case FieldType.SaveFileTextBox:
                    return new TextBoxViewModel(propertyField, false) { IsSaveDialog = true };
                case FieldType.FileTextBox:
                    return new TextBoxViewModel(propertyField, false);
                case FieldType.HexaStringTextBox:
                case FieldType.HexaStringTextBoxWithByteCount:
                case FieldType.HexaStringTextBoxNoEye:
                case FieldType.HexaStringTextBoxWithByteCountNoEye:
                    return new HexaTextBoxViewModel(propertyField);
                case FieldType.RadioButton:
                    return new RadioButtonViewModel(propertyField);
                case FieldType.UnmodifiableTextBlock:
                    return new TextBlockViewModel(propertyField);
                case FieldType.CheckBox:
                    return new CheckBoxViewModel(propertyField);
                case FieldType.CheckBoxWithComboBox:
                    return new CheckBoxWithEnumPropertyViewModel(propertyField);
                case FieldType.CheckBoxWithTextBlock:
                    return new CheckBoxWithEnumPropertyViewModel(propertyField);
                case FieldType.ActionButton:
                    return new ButtonPropertyViewModel(propertyField);
                case FieldType.Image:
                    return new ImagePropertyViewModel(propertyField);
                case FieldType.BitControl:
                    return new BitControlViewModel(propertyField);
                default:
                    return new NumericUpDownViewModel(propertyField);
            }
        }

        #region Overriden methods

        public object Clone()
        {
            // The clone wraps a copy of the command. The initializer setters run after the
            // constructor, so values such as CommandTimeout are written into the copied command.
            // Their CommandChanged raises reach no handler, because none can be attached yet.
            // IsSelected is not copied, so the clone starts unselected, and its parameter view
            // models are built anew when first read.
            return new ScriptCommandViewModel(_command.Copy())
            {
                CommandBrush = CommandBrush,
                CommandTimeout = CommandTimeout,
                ExpectedRetCode = ExpectedRetCode,
                HasBreakpoint = HasBreakpoint,
                Icon = Icon,
                IsCommented = IsCommented,
                Line = Line,
                ParameterDescription = ParameterDescription,
                ReturnCode = ReturnCode
            };
        }

        public override Boolean Equals(Object obj)
        {
            var cmd = obj as ScriptCommandViewModel;
            // Two view models are equal whenever their line numbers match, even if they wrap
            // different commands.
            return cmd != null && _line.Equals(cmd._line);
        }

        /// <summary>
        /// Free resources of the command manually without waiting the GC.
        /// This method must be called before deleting a script when this IScript is still referenced.
        /// </summary>
        public override void Cleanup()
        {
            // Iterating only when the flag is set avoids enumerating a still-deferred query, which
            // would create view models just to clean them up.
            if (_propertyViewModelsInitialized)
            {
                foreach (var viewmodel in _propertyViewModels)
                {
                    viewmodel.Cleanup();
                    var viewmodel1 = viewmodel;
                    viewmodel.ParameterSelected -= (s, e) => UpdateDescription(viewmodel1);

                    viewmodel.PropertyChanged -= PropertyViewModelBuilderOnParameterChanged;
                }
            }

            // MvvmLight's ViewModelBase.Cleanup unregisters this instance from the default
            // Messenger.
            base.Cleanup();
        }

        #endregion
    }

    /// <summary>
    /// Carries an optional ScriptCommandViewModel, null by default, and a SynchronizeWithThreadUI
    /// flag that defaults to true.
    /// </summary>
    public class ScriptCommandViewModelEventArgs : EventArgs
    {
        public ScriptCommandViewModelEventArgs(ScriptCommandViewModel vm = null, bool synchronizeWithThreadUI = true)
        {
            ScriptCommandViewModel = vm;
            SynchronizeWithThreadUI = synchronizeWithThreadUI;
        }
        public Boolean SynchronizeWithThreadUI { get; set; }
        public ScriptCommandViewModel ScriptCommandViewModel { get; set; }
    }
}
