/*
 * Validation rule that fails when the watched value is null, is not a string, or holds only
 * whitespace; ValidationService hands it the property's value and calls Check, whose result also
 * lands in the bindable IsValid.
 */
using Prism.Mvvm;

namespace BriviTec.Mobile.Services
{
    public class IsNotNullOrEmptyRule : BindableBase, IValidationRule
    {
        private string _validationMessage;

        public string ValidationMessage
        {
            get
            {
                // The default message is built lazily from PropertyName, e.g. "Email required!",
                // and is rebuilt whenever a blank message is set.
                if (string.IsNullOrWhiteSpace(_validationMessage))
                    _validationMessage = $"{PropertyName} required!";

                return _validationMessage;
            }
            set => SetProperty(ref _validationMessage, value);
        }

        public string PropertyName { get; }
        public object PropertyValue { get; set; }

        private bool _isValid = true;

        public bool IsValid
        {
            get => _isValid;
            set => SetProperty(ref _isValid, value);
        }

        public IsNotNullOrEmptyRule(string propertyName)
        {
            PropertyName = propertyName;
        }

        public bool Check()
        {
            if (PropertyValue == null)
                return IsValid = false;

            var str = PropertyValue as string;
            return IsValid = !string.IsNullOrWhiteSpace(str);
        }
    }
}
