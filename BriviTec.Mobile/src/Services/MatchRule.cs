/*
 * Validation rule that passes only when the watched value equals the string a callback returns;
 * the callback is read at each Check, so the rule follows the other field's current value.
 */
using Prism.Mvvm;
using System;

namespace BriviTec.Mobile.Services
{
    public class MatchRule : BindableBase, IValidationRule
    {
        private string _validationMessage;
        private readonly Func<string> _getMatchValue;
        private bool _isValid = true;

        public string ValidationMessage
        {
            get
            {
                if (string.IsNullOrWhiteSpace(_validationMessage))
                    _validationMessage = $"{PropertyName} does not match!";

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

        public MatchRule(string propertyName, Func<string> getMatchValue)
        {
            _getMatchValue = getMatchValue;

            PropertyName = propertyName;
        }

        public bool Check()
        {
            if (PropertyValue == null)
                return IsValid = false;

            // Ordinal string equality, so "abc" against "abc" passes and "abc" against "ABC"
            // fails; a non-string value becomes null and matches only a null callback result.
            return IsValid = _getMatchValue.Invoke() == PropertyValue as string;
        }
    }
}
