/*
 * Validation rule that passes when the watched value is a string at least MinimumLength characters
 * long, which is three unless the caller changes it after construction.
 */
using Prism.Mvvm;

namespace BriviTec.Mobile.Services
{
    public class MinimumLengthRule : BindableBase, IValidationRule
    {
        private string _validationMessage;
        private bool _isValid = true;

        public string ValidationMessage
        {
            get
            {
                if (string.IsNullOrWhiteSpace(_validationMessage))
                    _validationMessage = $"Minimum length is {MinimumLength}";

                return _validationMessage;
            }
            set => SetProperty(ref _validationMessage, value);
        }

        public string PropertyName { get; }
        public object PropertyValue { get; set; }
        public int MinimumLength { get; set; }

        public bool IsValid
        {
            get => _isValid;
            set => SetProperty(ref _isValid, value);
        }

        public MinimumLengthRule(string propertyName)
        {
            PropertyName = propertyName;
            MinimumLength = 3;
        }

        public bool Check()
        {
            if (PropertyValue == null)
                return IsValid = false;

            var str = PropertyValue as string;
            // A non-string value gives null, and the lifted comparison null >= n is false; with
            // the default 3, "ab" fails and "abc" passes, and whitespace counts toward the length.
            return IsValid = str?.Length >= MinimumLength;
        }
    }
}
