// Stand-in for AvalonDock's docking manager (Xceed.Wpf.AvalonDock.DockingManager): shows its layout
// as a grid of panels, each pane a tab control whose tabs follow the pane's contents.
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using Xceed.Wpf.AvalonDock.Layout;

namespace Xceed.Wpf.AvalonDock
{
    [ContentProperty("Layout")]
    public class DockingManager : ContentControl
    {
        private LayoutRoot _layout;
        private object _activeContent;

        public event EventHandler ActiveContentChanged;

        /// <summary>
        /// This stub never raises DocumentClosing, so its Cancel never takes effect; AvalonDock
        /// raises it before a document closes and keeps the document when Cancel is set.
        /// </summary>
        public event EventHandler<DocumentClosingEventArgs> DocumentClosing;

        public event EventHandler<DocumentClosedEventArgs> DocumentClosed;

        public LayoutRoot Layout
        {
            get { return _layout; }
            set
            {
                _layout = value;
                // Content becomes a grid of tab controls in equal rows or columns with no
                // splitters, unlike AvalonDock's resizable panes; a null layout or root panel
                // leaves no content.
                Content = _layout == null || _layout.RootPanel == null ? null : Build(_layout.RootPanel);
            }
        }

        /// <summary>
        /// The content of the selected document; setting it selects that document's tab.
        /// </summary>
        public object ActiveContent
        {
            get { return _activeContent; }
            set
            {
                if (Equals(_activeContent, value)) return;
                _activeContent = value;
                var content = _layout == null ? null : _layout.Descendents().OfType<LayoutContent>().FirstOrDefault(c => Equals(c.Content, value));
                if (content != null) content.IsActive = true;
                ActiveContentChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        private UIElement Build(LayoutElement element)
        {
            if (element is LayoutAnchorablePane)
                return BuildTabs(((LayoutAnchorablePane)element).Children);
            if (element is LayoutDocumentPane)
                return BuildTabs(((LayoutDocumentPane)element).Children);

            var panel = element as LayoutPanel;
            var children = element.ChildElements.ToList();
            var grid = new Grid();
            for (int i = 0; i < children.Count; i++)
            {
                var child = Build(children[i]);
                if (panel != null && panel.Orientation == Orientation.Horizontal)
                {
                    grid.ColumnDefinitions.Add(new ColumnDefinition());
                    Grid.SetColumn(child, i);
                }
                else
                {
                    grid.RowDefinitions.Add(new RowDefinition());
                    Grid.SetRow(child, i);
                }
                grid.Children.Add(child);
            }
            return grid;
        }

        private TabControl BuildTabs<T>(System.Collections.ObjectModel.ObservableCollection<T> contents) where T : LayoutContent
        {
            var tabs = new TabControl();
            foreach (var content in contents)
                tabs.Items.Add(CreateTab(tabs, content));
            contents.CollectionChanged += (s, e) =>
            {
                if (e.OldItems != null)
                    foreach (LayoutContent old in e.OldItems)
                    {
                        var tab = tabs.Items.OfType<TabItem>().FirstOrDefault(t => t.Tag == old);
                        tabs.Items.Remove(tab);
                        if (Equals(_activeContent, old.Content))
                        {
                            var selected = tabs.SelectedItem as TabItem;
                            ActiveContent = selected != null && selected.Tag is LayoutDocument ? ((LayoutDocument)selected.Tag).Content : null;
                        }
                        if (old is LayoutDocument)
                            DocumentClosed?.Invoke(this, new DocumentClosedEventArgs((LayoutDocument)old));
                    }
                if (e.NewItems != null)
                    foreach (LayoutContent added in e.NewItems)
                        tabs.Items.Add(CreateTab(tabs, added));
            };
            tabs.SelectionChanged += (s, e) =>
            {
                if (e.OriginalSource != tabs) return;
                var tab = tabs.SelectedItem as TabItem;
                if (tab != null && tab.Tag is LayoutDocument)
                    ActiveContent = ((LayoutDocument)tab.Tag).Content;
            };
            return tabs;
        }

        private TabItem CreateTab(TabControl tabs, LayoutContent content)
        {
            // The tab has no close button, unlike AvalonDock's document tabs, so a document leaves
            // only when it is removed from its pane, for example by LayoutContent.Close.
            var tab = new TabItem { Header = content.Title, Content = content.Content, Tag = content };
            content.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == "Title")
                    tab.Header = content.Title;
                else if (e.PropertyName == "IsActive" && content.IsActive)
                    tabs.SelectedItem = tab;
            };
            return tab;
        }
    }

    public class DocumentClosingEventArgs : EventArgs
    {
        public DocumentClosingEventArgs(LayoutDocument document)
        {
            Document = document;
        }

        public LayoutDocument Document { get; private set; }

        public bool Cancel { get; set; }
    }

    public class DocumentClosedEventArgs : EventArgs
    {
        public DocumentClosedEventArgs(LayoutDocument document)
        {
            Document = document;
        }

        public LayoutDocument Document { get; private set; }
    }
}
