/*
 * Tracks validity and unsaved edits for one bindable view model. It listens to the model's
 * PropertyChanged events and copies each changed value into the rule registered for that property;
 * when ValidateOnChanges is on, it rechecks that rule and recomputes IsValid. Validate rechecks
 * every rule on demand, and Clear stops listening. HasChanges turns true on any change and is
 * reset once shortly after construction.
 */
using Prism.Mvvm;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BriviTec.Mobile.Services
{
    public class ValidationService<T> : BindableBase where T : BindableBase
    {
        public bool IsValid
        {
            get => _isValid;
            set => SetProperty(ref _isValid, value);
        }

        public bool HasChanges
        {
            get => _hasChanges;
            set => SetProperty(ref _hasChanges, value);
        }

        public bool ValidateOnChanges
        {
            get => _validateOnChanges;
            set => SetProperty(ref _validateOnChanges, value);
        }

        /// <summary>
        /// Holds this instance's subscriptions, so Clear leaves other instances validating.
        /// </summary>
        private readonly CompositeDisposable EventSubscriptions = new CompositeDisposable();
        private readonly T _bindable;
        private readonly IList<IValidationRule> _validationRules;
        private bool _validateOnChanges;
        private bool _hasChanges;
        private bool _isValid = true;

        public ValidationService(T bindable, bool validateOnChanges = true)
        {
            _bindable = bindable;
            ValidateOnChanges = validateOnChanges;
            _validationRules = new List<IValidationRule>();
            // The subscription starts before any rule exists, so changes raised before Add only
            // set HasChanges, and an added rule holds no value until its property changes again.
            SetSubscriptionOnObservables();
            SetInitialValue();
        }

        /// <summary>
        /// The binding sets initial values, so we do not care about that,
        /// so we set initial value to False
        /// </summary>
        private void  SetInitialValue()
        {
            // This runs fire-and-forget: the reset happens once, about 200 ms after construction,
            // and is posted to the main thread; any change arriving after that keeps HasChanges
            // true.
            Task.Factory.StartNew(async () =>
            {
                await Task.Delay(200);
                Device.BeginInvokeOnMainThread(() =>
                {
                    HasChanges = false;
                });
            });
        }

        public IValidationRule Add(Func<T, IValidationRule> validationRulePredicate)
        {
            var rule = validationRulePredicate(_bindable);
            _validationRules.Add(rule);
            // Rules start with IsValid true and no value, so adding one does not lower IsValid
            // until that rule is checked.
            IsValid = _validationRules.All(e => e.IsValid);
            return rule;
        }

        /// <summary>
        /// Validates the rules
        /// </summary>
        /// <returns>True if all rules were met</returns>
        public bool Validate()
        {
            foreach (var validationRule in _validationRules)
            {
                // Each rule checks the value it last received; a rule whose property never changed
                // still holds null and, for the rule types here, fails.
                validationRule.Check();
            }

            return IsValid = _validationRules.All(e => e.IsValid);
        }

        /// <summary>
        /// Observers the PropertyChanges on the bindable object
        /// </summary>
        public void SetSubscriptionOnObservables()
        {
            var disposable = Observable
                .FromEventPattern<PropertyChangedEventHandler, PropertyChangedEventArgs>(
                x => _bindable.PropertyChanged += x,
                x => _bindable.PropertyChanged -= x)
                .Subscribe(SubscribeValidateOnChanges);
            EventSubscriptions.Add(disposable);
        }

        private void SubscribeValidateOnChanges(System.Reactive.EventPattern<PropertyChangedEventArgs> x)
        {
            foreach (var validationRule in _validationRules)
            {
                // Only the first rule registered for a property receives its value, because both
                // break statements below end the loop after it.
                if (x.EventArgs.PropertyName != validationRule.PropertyName)
                    continue;

                // The value is read by reflection from the sender's runtime type; when there is no
                // public property of that name, it stays null.
                var targetProperty = x.Sender.GetType().GetProperty(x.EventArgs.PropertyName);
                var propertyValue = targetProperty?.GetValue(x.Sender, null);
                validationRule.PropertyValue = propertyValue;

                if (!ValidateOnChanges)
                    break;

                validationRule.Check();
                IsValid = _validationRules.All(e => e.IsValid);
                break;
            }

            // Set on every property change, including properties that no rule watches.
            HasChanges = true;
        }

        /// <summary>
        /// Clears all subscription events on this instance
        /// </summary>
        public void Clear()
        {
            EventSubscriptions.Clear();
        }
    }
}
