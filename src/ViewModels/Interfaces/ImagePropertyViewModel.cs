/*
 * Supplies the view for an image property and accepts any value. An Image field gets the
 * clock-stop view only when its image type is ClockStopImage, and an empty FrameworkElement
 * otherwise; every other field type gets GenericProperty.
 */
using System.Windows;
using LanraRa.ScriptCommand.PropertyParameters;
using LanraRa.Views;

namespace LanraRa.ViewModels.Interfaces
{
    public class ImagePropertyViewModel : PropertyViewModel, ICustomPropertyViewModel
    {
        public ImagePropertyViewModel(PropertyField property) : base(property)
        {
        }

        protected override FrameworkElement BuildView()
        {
            // The as-cast yields null for other field classes, which sends such Image fields to
            // the empty element.
            var customPropertyField = PropertyField as ImagePropertyField;

            if (PropertyField.FieldType == FieldType.Image)
            {
                return (customPropertyField != null) && (customPropertyField.ImageTypeSelected == ImageType.ClockStopImage)
                    ? new ClockStopImagePropertyView()
                    : (FrameworkElement) new FrameworkElement();
            }

            return new GenericProperty();
        }

        public override string ValidatePropertyValue( object value)
        {
            return null;
        }
    }
}
