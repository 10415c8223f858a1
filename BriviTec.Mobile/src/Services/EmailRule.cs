/*
 * One validation rule for an e-mail field: the owner sets PropertyValue, calls Check, and binds to
 * IsValid and ValidationMessage, which raise change notifications through BindableBase.
 */
using Prism.Mvvm;
using System.Text.RegularExpressions;

namespace BriviTec.Mobile.Services
{
    public class EmailRule : BindableBase, IValidationRule
    {
        private static readonly Regex EmailPattern = new Regex(@"^[^@\s]+@[^@\s]+\.[^@\s]+$");
        private string _validationMessage;
        private bool _isValid = true;

        public string ValidationMessage
        {
            get
            {
                // A null or blank message falls back to one built from PropertyName, e.g. "Email
                // is not valid!" for the name Email, and that text is then kept.
                if (string.IsNullOrWhiteSpace(_validationMessage))
                    _validationMessage = $"{PropertyName} is not valid!";

                return _validationMessage;
            }
            set => SetProperty(ref _validationMessage, value);
        }

        public string PropertyName { get; }
        public object PropertyValue { get; set; }

        public bool IsValid
        {
            get => _isValid;
            set => SetProperty(ref _isValid, value);
        }

        public EmailRule(string propertyName)
        {
            PropertyName = propertyName;
        }

        public bool Check()
        {
            // A name, an @ and a domain with a dot, without spaces; a non-string value fails.
            return IsValid = PropertyValue is string str && EmailPattern.IsMatch(str);
        }
    }
}
