/*
 * Tree node for a group of commands, holding child nodes, its depth Level, an expansion state and
 * an icon brush from application resources. Its label colour comes from ColorTools using the group
 * name, the same helper AvailableCommandViewModel calls with its ParentName, so a command whose
 * ParentName matches a group's name shares that group's colour.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Media;
using GalaSoft.MvvmLight;
using LanraRa.ViewModels.Interfaces;
using LanraRa.Views.Tools;

namespace LanraRa.ViewModels
{
    public class CommandsGroupViewModel : ViewModelBase, ICommandItemViewModel
    {

        private ObservableCollection<ICommandItemViewModel> _children;
        private string _name;
        private bool _isNodeExpanded;
        private bool _needCheckfilterChildren;


        public CommandsGroupViewModel(string name, int level, string iconName)
        {
            // All initialisation, including the name and the child collection, only happens when a
            // WPF Application is running; without one, Children stays null and AddChild cannot be
            // used. An unknown iconName falls back to the CommandGroupIcon resource.
            if (Application.Current != null)
            {               
                _name = name;
                Level = level;
                _children = new ObservableCollection<ICommandItemViewModel>();
                IconName = iconName;
                var res = Application.Current.TryFindResource(iconName);
                if (res==null)
                    Icon = (Brush)Application.Current.TryFindResource("CommandGroupIcon");
                else
                    Icon = (Brush)res;

            }
        }
        
        public Brush Icon { get; set; }


        public Brush LabelColor
        {
            get
            {
                return ColorTools.GetCommandGroupBrush(_name);
            }
        }

        #region ICommandItemViewModel

        public ObservableCollection<ICommandItemViewModel> Children
        {
            get { return _children; }
            set
            {
                if (_children == value) return;
                _children = value;
                RaisePropertyChanged("Children");
            }
        }

        public int Level { get; internal set; }

        public string Name
        {
            get { return _name; }
            set
            {
                if (_name == value)
                    return;
                _name = value;
                RaisePropertyChanged("Name");
            }
        }

        public string ToolTip
        {
            get { return null; }
        }

        public string IconName { get; set; }

        /// <summary>
        /// Only this class could set it, and it never does, so it stays null.
        /// </summary>
        public string ParentName { get; private set; }
        #endregion

        public void AddChild(ICommandItemViewModel item)
        {
            Children.Add(item);
        }


        public bool IsNodeExpanded
        {
            get { return _isNodeExpanded; }
            set
            {
                _isNodeExpanded = value;
                RaisePropertyChanged("IsNodeExpanded");
            }
        }

        /// <summary>
        /// Setting it raises no PropertyChanged, so bindings do not see changes.
        /// </summary>
        public bool NeedCheckChildrenFilter
        {
            get { return _needCheckfilterChildren; }
            set { _needCheckfilterChildren = value; }
        }


    }
}
