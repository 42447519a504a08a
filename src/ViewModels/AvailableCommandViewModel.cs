/*
 * Represents one pickable command in the command tree as a leaf node. Its display data is read
 * from its CCommandID, and it can create a fresh IScriptCommand of that command's type. The
 * constructor registers with the MVVM Light messenger and resolves an icon brush from application
 * resources. The label colour comes from ColorTools using the parent group name, the same helper
 * group nodes call with their own name. As a leaf, it reports itself always expanded and has no
 * children.
 */
using LanraRa.BusinessObjects;
using System.Collections.ObjectModel;
using LanraRa.Messages;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ViewModels.Interfaces;
using System.Linq;
using System;
using System.Windows;
using System.Windows.Media;
using GalaSoft.MvvmLight;
using LanraRa.Views.Tools;

namespace LanraRa.ViewModels
{
    public class AvailableCommandViewModel : ViewModelBase, ICommandItemViewModel
    {
        private readonly string _name;
        private CCommandID _commandId;
        private readonly string _parentName;
        private bool _isReadOnly;
        
        public bool IsReadOnly
        {
            get { return _isReadOnly; }
            set { Set(() => IsReadOnly, ref _isReadOnly, value); }
        }

        #region Ctor

        /// <summary>
        /// Messenger registration happens before the Application check, so it takes place even when
        /// no WPF application is running; the icon lookup needs one and otherwise leaves Icon null.
        /// An unknown iconName falls back to the ConsoleIcon resource, and whichever resource is
        /// found must be a Brush or the cast throws.
        /// </summary>
        public AvailableCommandViewModel(string name, CCommandID commandId, string iconName, string parentName)
        {
            _commandId = commandId;
            _name = name;
            _parentName = parentName;
            MessengerInstance.Register<EnableDisableCommandMessage>(this, OnReceptionEnableDisableCommandMessage);
            if (Application.Current == null) return;
            var res = Application.Current.TryFindResource(iconName);
            if (res == null)
                Icon = (Brush)Application.Current.TryFindResource("ConsoleIcon");
            else
                Icon = (Brush)res;
        }
        
        #endregion

        public void OnReceptionEnableDisableCommandMessage(EnableDisableCommandMessage message)
        {
        }

        public Brush Icon { get; set; }

        public Brush LabelColor
        {
            get
            {
                return ColorTools.GetCommandGroupBrush(ParentName);
            }
        }

        public string FullName
        {
            get { return CommandId.Name; }
        }

        public string Categories
        {
            // All path segments but the last, trimmed and joined: an Arborescence of ["Motion ", "
            // Axis", "Move"] gives "Motion > Axis", and a single segment gives an empty string.
            get { return string.Join(" > ", CommandId.Arborescence.Select(s => s.Trim()).Take(CommandId.Arborescence.Length-1) ); }
        }

        public string ToolTip
        {
            get { return CommandId.TooltipText; }
        }

        public CCommandID CommandId
        {
            get
            {
                return _commandId;
            }
            set
            {
                _commandId = value;
                RaisePropertyChanged("CommandId");
                RaisePropertyChanged("Icon");
                RaisePropertyChanged("FullName");
                RaisePropertyChanged("ToolTip");
            }
        }

        public string ParentName
        {
            get { return _parentName; }
        }

        #region ICommandItemViewModel

        
        public bool IsNodeExpanded
        {
            get { return true; }
            set { }
        }

        public ObservableCollection<ICommandItemViewModel> Children
        {
            // A new empty collection on every read, so items added to it are not kept.
            get { return new ObservableCollection<ICommandItemViewModel>(); }
        }

        public string Name
        {
            get { return _name; }
        }

        #endregion


        #region specific real interpreter command methods

        public IScriptCommand InstanciateCommand()
        {
            // CommandType needs a public parameterless constructor; the as cast yields null when
            // the created object does not implement IScriptCommand.
            return Activator.CreateInstance(CommandId.CommandType) as IScriptCommand;
        }

        #endregion
    }
}
