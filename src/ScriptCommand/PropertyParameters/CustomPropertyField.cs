/*
 * Wraps a view model that supplies its own editor, passing only the Custom field type and the
 * owning command to PropertyField, with no name, description or bound property.
 */
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ViewModels.Interfaces;

namespace LanraRa.ScriptCommand.PropertyParameters
{
    public class CustomPropertyField : PropertyField
    {
        private readonly IParameterViewModel _viewModel;

        public CustomPropertyField(IParameterViewModel viewModel,IScriptCommand command)
            : base(FieldType.Custom, command)
        {
            _viewModel = viewModel;
        }

        public IParameterViewModel ViewModel
        {
            get { return _viewModel; }
        }
    }
}
