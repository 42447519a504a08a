/*
 * Shows a property field as a TextBlockProperty view in dim gray text, and its validation returns
 * null for every value.
 */
using LanraRa.ScriptCommand.PropertyParameters;
using LanraRa.Views;
using System.Windows;
using System.Windows.Media;

namespace LanraRa.ViewModels
{
    public class TextBlockViewModel : PropertyViewModel
    {
        private const string ForeGroundColorPropertyName = "ForegroundColor";

        public TextBlockViewModel(PropertyField propertyField)
            : base(propertyField)
        {
            // Every instance starts with a dim gray foreground; ForegroundColor is inherited from
            // PropertyViewModel.
            ForegroundColor = new SolidColorBrush(Colors.DimGray);
        }

        protected override FrameworkElement BuildView()
        {
            return new TextBlockProperty();
        }

        public override string ValidatePropertyValue(object value)
        {
            return null;
        }
    }
}
