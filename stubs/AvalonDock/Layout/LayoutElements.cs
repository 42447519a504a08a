// Stand-in for AvalonDock's layout model (Xceed.Wpf.AvalonDock.Layout): a root panel of panes, panes
// of anchorable panels and documents. Nothing floats, hides or docks elsewhere.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Markup;

namespace Xceed.Wpf.AvalonDock.Layout
{
    public abstract class LayoutElement
    {
        public LayoutElement Parent { get; internal set; }

        internal virtual IEnumerable<LayoutElement> ChildElements
        {
            get { return Enumerable.Empty<LayoutElement>(); }
        }
    }

    [ContentProperty("Children")]
    public abstract class LayoutGroup<T> : LayoutElement where T : LayoutElement
    {
        protected LayoutGroup()
        {
            Children = new ObservableCollection<T>();
            Children.CollectionChanged += (s, e) =>
            {
                // Only added children get this group as Parent; a removed child keeps its old
                // Parent, whereas AvalonDock clears it.
                if (e.NewItems != null)
                    foreach (T child in e.NewItems) child.Parent = this;
            };
        }

        public ObservableCollection<T> Children { get; private set; }

        public int ChildrenCount
        {
            get { return Children.Count; }
        }

        internal override IEnumerable<LayoutElement> ChildElements
        {
            get { return Children; }
        }
    }

    [ContentProperty("RootPanel")]
    public class LayoutRoot : LayoutElement
    {
        private LayoutPanel _rootPanel;

        public LayoutPanel RootPanel
        {
            get { return _rootPanel; }
            set { _rootPanel = value; _rootPanel.Parent = this; }
        }

        internal override IEnumerable<LayoutElement> ChildElements
        {
            get { return _rootPanel == null ? Enumerable.Empty<LayoutElement>() : new LayoutElement[] { _rootPanel }; }
        }
    }

    public class LayoutPanel : LayoutGroup<LayoutElement>
    {
        public Orientation Orientation { get; set; }
    }

    public class LayoutAnchorablePane : LayoutGroup<LayoutAnchorable>
    {
    }

    public class LayoutDocumentPaneGroup : LayoutGroup<LayoutDocumentPane>
    {
    }

    [RuntimeNameProperty("Name")]
    public class LayoutDocumentPane : LayoutGroup<LayoutContent>
    {
        /// <summary>
        /// The pane's name (x:Name in XAML).
        /// </summary>
        public string Name { get; set; }

        public string PaneName
        {
            get { return Name; }
        }
    }

    [ContentProperty("Content")]
    public abstract class LayoutContent : LayoutElement, INotifyPropertyChanged
    {
        private string _title;
        private bool _isActive;

        public event PropertyChangedEventHandler PropertyChanged;

        public event EventHandler Closed;

        public object Content { get; set; }

        public string ContentId { get; set; }

        public string Title
        {
            get { return _title; }
            set { _title = value; OnPropertyChanged("Title"); }
        }

        public bool IsActive
        {
            get { return _isActive; }
            set { _isActive = value; OnPropertyChanged("IsActive"); }
        }

        /// <summary>
        /// Takes the content out of its pane.
        /// </summary>
        public void Close()
        {
            // Only a document pane gives the content up, so content in an anchorable pane stays,
            // whereas AvalonDock removes content from whatever container holds it.
            var pane = Parent as LayoutDocumentPane;
            if (pane != null)
                pane.Children.Remove(this);
            Closed?.Invoke(this, EventArgs.Empty);
        }

        private void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }

    public class LayoutAnchorable : LayoutContent
    {
        /// <summary>
        /// These are plain flags that change nothing in the view; in AvalonDock, IsVisible shows or
        /// hides the panel and the other two are read-only.
        /// </summary>
        public bool IsAutoHidden { get; set; }

        public bool IsHidden { get; set; }

        public bool IsVisible { get; set; }
    }

    public class LayoutDocument : LayoutContent
    {
    }

    public static class LayoutExtensions
    {
        /// <summary>
        /// Every element below this one, depth first.
        /// </summary>
        public static IEnumerable<LayoutElement> Descendents(this LayoutElement element)
        {
            foreach (var child in element.ChildElements)
            {
                yield return child;
                foreach (var descendent in child.Descendents())
                    yield return descendent;
            }
        }
    }
}
