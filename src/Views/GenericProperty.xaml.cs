using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using LanraRa.ViewModels.Interfaces;

namespace LanraRa.Views
{
    /// <summary>
    ///     Interaction logic for GenericProperty.xaml
    /// </summary>
    public partial class GenericProperty : UserControl
    {
        // Using a DependencyProperty as the backing store for PropertyDescription.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty PropertyDescriptionProperty = DependencyProperty.Register(
            "PropertyDescription", typeof(string), typeof(GenericProperty), new PropertyMetadata(null));

        public string PropertyDescription
        {
            get { return (string)GetValue(PropertyDescriptionProperty); }
            set { SetValue(PropertyDescriptionProperty, value); }
        }

        // Using a DependencyProperty as the backing store for PropertyName.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty PropertyNameProperty = DependencyProperty.Register(
            "PropertyName", typeof(string), typeof(GenericProperty), new PropertyMetadata(null));

        public string PropertyName
        {
            get { return (string)GetValue(PropertyNameProperty); }
            set { SetValue(PropertyNameProperty, value); }
        }

        // Using a DependencyProperty as the backing store for LabelOnRight.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty LabelOnRightProperty =
            DependencyProperty.Register("LabelOnRight", typeof(bool), typeof(GenericProperty),
                                        new PropertyMetadata(false, OnLabelOnRightPropertyChanged));

        public bool LabelOnRight
        {
            get { return (bool)GetValue(LabelOnRightProperty); }
            set { SetValue(LabelOnRightProperty, value); }
        }

        // Using a DependencyProperty as the backing store for Control.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty ControlProperty = DependencyProperty.Register(
            "Control", typeof(FrameworkElement), typeof(GenericProperty), new PropertyMetadata(null));

        public FrameworkElement Control
        {
            get { return (FrameworkElement)GetValue(ControlProperty); }
            set { SetValue(ControlProperty, value); }
        }

        // Using a DependencyProperty as the backing store for Error.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty ErrorProperty =
            DependencyProperty.Register("Error", typeof(string), typeof(GenericProperty),
                                        new FrameworkPropertyMetadata(null, PropertyChangedCallback));

        public string Error
        {
            get { return (string)GetValue(ErrorProperty); }
            set { SetValue(ErrorProperty, value); }
        }

        // Using a DependencyProperty as the backing store for HasError.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty HasErrorProperty = DependencyProperty.Register(
            "HasError", typeof(Visibility), typeof(GenericProperty), new PropertyMetadata(Visibility.Collapsed));

        public Visibility HasError
        {
            get { return (Visibility)GetValue(HasErrorProperty); }
            set { SetValue(HasErrorProperty, value); }
        }
        
        // Using a DependencyProperty as the backing store for FirstColumnShareSize.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty FirstColumnShareSizeProperty =
            DependencyProperty.Register("FirstColumnShareSize", typeof(string), typeof(GenericProperty),
                                        new PropertyMetadata("labelgroup", null,
                                                             OnCoerceFirstColumnShareSizePropertyChanged));

        public string FirstColumnShareSize
        {
            get { return (string)GetValue(FirstColumnShareSizeProperty); }
            set { SetValue(FirstColumnShareSizeProperty, value); }
        }
        /// <summary>
        /// Called whenever Error changes. A non-empty Error makes HasError Visible, and null or an
        /// empty string collapses it. HasError is a Visibility so the markup can bind to it
        /// directly.
        /// </summary>
        private static void PropertyChangedCallback(DependencyObject dependencyObject,
                                                    DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            var arg = dependencyObject as GenericProperty;
            if (arg == null) return;
            arg.HasError = !string.IsNullOrEmpty((string)dependencyPropertyChangedEventArgs.NewValue)
                               ? Visibility.Visible
                               : Visibility.Collapsed;
        }

        /// <summary>
        /// FirstColumnShareSize is computed only in its coercion callback. Without forcing a
        /// re-coerce here, it would keep the value from the previous LabelOnRight setting.
        /// </summary>
        private static void OnLabelOnRightPropertyChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            var arg = dependencyObject as GenericProperty;
            if (arg == null) return;
            dependencyObject.CoerceValue(FirstColumnShareSizeProperty);
        }


        public GenericProperty()
        {
            InitializeComponent();
            // This equals the registered default, so setting it here does not raise
            // OnLabelOnRightPropertyChanged.
            LabelOnRight = false;
        }

        /// <summary>
        /// Focus landing in the hosted content reports this property's description to the view
        /// model. It is reported only when the DataContext implements IGeneralPropertyViewModel,
        /// and any other DataContext is ignored.
        /// </summary>
        private void ContentControl_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (DataContext == null) return;
            if (DataContext is IGeneralPropertyViewModel)
                (DataContext as IGeneralPropertyViewModel).ElementTookFocus(PropertyDescription);
        }

        /// <summary>
        /// baseValue is ignored, so a value assigned to FirstColumnShareSize never takes effect.
        /// The result depends only on LabelOnRight: "labelgroup" when the label is on the left and
        /// an empty string when it is on the right.
        /// </summary>
        private static object OnCoerceFirstColumnShareSizePropertyChanged(DependencyObject d, object baseValue)
        {
            var prop = (GenericProperty)d;
            var labelOnRight = prop.LabelOnRight;
            return labelOnRight ? "" : "labelgroup";
        }
    }
}
