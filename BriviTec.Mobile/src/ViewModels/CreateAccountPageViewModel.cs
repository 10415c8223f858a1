/*
 * View model for an account-creation form. It holds the typed values, placeholder texts and pick
 * lists as bindable properties, checks them through a ValidationService that has one rule per
 * field, then maps itself to a UserInfo and hands that to the registration service. The
 * constructor builds the commands and the rules once, and OnNavigatedTo refills placeholders and
 * lists each time the page is shown. RegisterCommand clears the placeholders and validates. Only
 * on success does it show a loading dialog, register, report the outcome and navigate back.
 * Destroy calls Clear on the same ValidationService.
 */
using Acr.UserDialogs;
using BriviTec.Mobile.Models;
using BriviTec.Mobile.Services;
using BriviTec.Mobile.Services.Interfaces;
using BriviTec.Mobile.ViewModels.Base;
using Prism.Commands;
using Prism.Navigation;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace BriviTec.Mobile.ViewModels
{
    /// <summary>
    /// Page state lives entirely in properties whose setters go through SetProperty, so every
    /// change raises a property-changed notification for bound views.
    /// </summary>
    public class CreateAccountPageViewModel : BaseNavigationViewModel
    {
        private readonly IAutoMapperService _autoMapperService;
        private readonly IRegistrationService _registrationService;
        private readonly ILoggerService _loggerService;
        private readonly IUserDialogs _userDialogs;
        /// <summary>
        /// Created once by SetValidations and shared by every rule below; Destroy and RegisterUser
        /// both use it, so they rely on the constructor having run SetValidations.
        /// </summary>
        private ValidationService<CreateAccountPageViewModel> _validationService;
        /// <summary>
        /// Each rule field keeps the object returned by ValidationService.Add for one input,
        /// exposed through a bindable property in the validation region.
        /// </summary>
        private IValidationRule _notEmptyUsernameRule;
        private IValidationRule _notEmptyPasswordRule;
        private IValidationRule _matchConfirmPasswordRule;
        private IValidationRule _notEmptyFirstNameRule;
        private IValidationRule _notEmptyMiddleNameRule;
        private IValidationRule _notEmptyLastNameRule;
        private IValidationRule _notEmptyGenderRule;
        private IValidationRule _notEmptyOccupationRule;
        private IValidationRule _emailRule;
        private IValidationRule _specifyOccupationRule;
        private string _userName;
        private string _password;
        private string _confirmPassword;
        private string _firstName;
        private string _middleName;
        private string _lastName;
        private string _gender;
        private string _occupation;
        private string _specifyOccupation;
        /// <summary>
        /// Driven by the Occupation setter rather than by the user: false for "Student", true for
        /// any other value.
        /// </summary>
        private bool _isShowSpecifyOccupation;
        private string _email;
        private string _userNamePlaceHolder;
        private string _passwordPlaceHolder;
        private string _confirmPasswordPlaceHolder;
        private string _firstNamePlaceHolder;
        private string _middleNamePlaceHolder;
        private string _lastNamePlaceHolder;
        private string _emailPlaceHolder;
        private string _genderPlaceHolder;
        private string _occupationPlaceHolder;
        private string _specifyOccupationPlaceHolder;
        private ObservableCollection<string> _genderList;
        private ObservableCollection<string> _occupationList;

        public CreateAccountPageViewModel(
            INavigationService navigationService,
            IRegistrationService registrationService,
            IAutoMapperService autoMapperService,
            ILoggerService loggerService,
            IUserDialogs userDialogs)
            : base(navigationService)
        {
            _registrationService = registrationService;
            _autoMapperService = autoMapperService;
            _loggerService = loggerService;
            _userDialogs = userDialogs;
            // DelegateCommand calls RegisterUser and GoBackPreviousPage directly and does not wait
            // for their awaits to finish.
            RegisterCommand = new DelegateCommand(RegisterUser);
            BackCommand = new DelegateCommand(GoBackPreviousPage);
            // Rules are built here, before any navigation, so ValidationService is never null by
            // the time OnNavigatedTo, RegisterUser or Destroy runs.
            SetValidations();

        }

        public System.Windows.Input.ICommand RegisterCommand { get; }

        public System.Windows.Input.ICommand BackCommand { get; }

        #region Validation Region Properties
        public ValidationService<CreateAccountPageViewModel> ValidationService
        {
            get => _validationService;
            set => SetProperty(ref _validationService, value);
        }

        public IValidationRule NotEmptyUsernameRule
        {
            get => _notEmptyUsernameRule;
            set => SetProperty(ref _notEmptyUsernameRule, value);
        }

        public IValidationRule NotEmptyPasswordRule
        {
            get => _notEmptyPasswordRule;
            set => SetProperty(ref _notEmptyPasswordRule, value);
        }

        public IValidationRule MatchConfirmPasswordRule
        {
            get => _matchConfirmPasswordRule;
            set => SetProperty(ref _matchConfirmPasswordRule, value);
        }

        public IValidationRule NotEmptyFirstNameRule
        {
            get => _notEmptyFirstNameRule;
            set => SetProperty(ref _notEmptyFirstNameRule, value);
        }

        public IValidationRule NotEmptyMiddleNameRule
        {
            get => _notEmptyMiddleNameRule;
            set => SetProperty(ref _notEmptyMiddleNameRule, value);
        }

        public IValidationRule NotEmptyLastNameRule
        {
            get => _notEmptyLastNameRule;
            set => SetProperty(ref _notEmptyLastNameRule, value);
        }

        public IValidationRule NotEmptyGenderRule
        {
            get => _notEmptyGenderRule;
            set => SetProperty(ref _notEmptyGenderRule, value);
        }

        public IValidationRule NotEmptyOccupationRule
        {
            get => _notEmptyOccupationRule;
            set => SetProperty(ref _notEmptyOccupationRule, value);
        }

        public IValidationRule EmailRule
        {
            get => _emailRule;
            set => SetProperty(ref _emailRule, value);
        }

        public IValidationRule SpecifyOccupationRule
        {
            get => _specifyOccupationRule;
            set => SetProperty(ref _specifyOccupationRule, value);
        }
        #endregion


        #region Input Properties
        public string UserName
        {
            get => _userName;
            set => SetProperty(ref _userName, value);
        }

        public string Password
        {
            get => _password;
            set => SetProperty(ref _password, value);
        }

        public string ConfirmPassword
        {
            get => _confirmPassword;
            set => SetProperty(ref _confirmPassword, value);
        }

        public string FirstName
        {
            get => _firstName;
            set => SetProperty(ref _firstName, value);
        }

        public string MiddleName
        {
            get => _middleName;
            set => SetProperty(ref _middleName, value);
        }

        public string LastName
        {
            get => _lastName;
            set => SetProperty(ref _lastName, value);
        }

        public string Gender
        {
            get => _gender;
            set => SetProperty(ref _gender, value);
        }

        public string Occupation
        {
            get => _occupation;
            set
            {
                // SetProperty's result is ignored, so the branch below runs on every assignment,
                // even when the value is unchanged.
                SetProperty(ref _occupation, value);

                // C# string equality is exact and case-sensitive, so "student" or null falls into
                // the else branch.
                if (value == "Student")
                {
                    IsShowSpecifyOccupation = false;
                    // Filling SpecifyOccupation with "Student" gives the SpecifyOccupation rule a
                    // value even though its entry is hidden.
                    SpecifyOccupation = "Student";
                }
                else
                {
                    // This placeholder is set only here. SetDefaultValues and
                    // SetPlaceholderValueWhenValidated never touch it, so it stays null until an
                    // occupation is chosen.
                    SpecifyOccupationPlaceHolder = "Please Specify Occupation";
                    // Picking another occupation discards any text typed earlier. For example,
                    // switching from "Others" to "Health Professional" empties the field again.
                    SpecifyOccupation = string.Empty;
                    IsShowSpecifyOccupation = true;
                }
            }
        }

        public string SpecifyOccupation
        {
            get => _specifyOccupation;
            set => SetProperty(ref _specifyOccupation, value);
        }

        public bool IsShowSpecifyOccupation
        {
            get => _isShowSpecifyOccupation;
            set => SetProperty(ref _isShowSpecifyOccupation, value);
        }

        public string Email
        {
            get => _email;
            set => SetProperty(ref _email, value);
        }

        #endregion 

        #region Placeholder 
        public string UserNamePlaceHolder
        {
            get => _userNamePlaceHolder;
            set => SetProperty(ref _userNamePlaceHolder, value);
        }

        public string PasswordPlaceHolder
        {
            get => _passwordPlaceHolder;
            set => SetProperty(ref _passwordPlaceHolder, value);
        }

        public string ConfirmPasswordPlaceHolder
        {
            get => _confirmPasswordPlaceHolder;
            set => SetProperty(ref _confirmPasswordPlaceHolder, value);
        }

        public string FirstNamePlaceHolder
        {
            get => _firstNamePlaceHolder;
            set => SetProperty(ref _firstNamePlaceHolder, value);
        }

        public string MiddleNamePlaceHolder
        {
            get => _middleNamePlaceHolder;
            set => SetProperty(ref _middleNamePlaceHolder, value);
        }

        public string LastNamePlaceHolder
        {
            get => _lastNamePlaceHolder;
            set => SetProperty(ref _lastNamePlaceHolder, value);
        }

        public string EmailPlaceHolder
        {
            get => _emailPlaceHolder;
            set => SetProperty(ref _emailPlaceHolder, value);
        }

        public string GenderPlaceHolder
        {
            get => _genderPlaceHolder;
            set => SetProperty(ref _genderPlaceHolder, value);
        }

        public string OccupationPlaceHolder
        {
            get => _occupationPlaceHolder;
            set => SetProperty(ref _occupationPlaceHolder, value);
        }

        public string SpecifyOccupationPlaceHolder
        {
            get => _specifyOccupationPlaceHolder;
            set => SetProperty(ref _specifyOccupationPlaceHolder, value);
        }
        #endregion

        public ObservableCollection<string> GenderList
        {
            get => _genderList;
            set => SetProperty(ref _genderList, value);
        }

        public ObservableCollection<string> OccupationList
        {
            get => _occupationList;
            set => SetProperty(ref _occupationList, value);
        }

        /// <summary>
        /// Navigation parameters are ignored. Placeholders and lists are reset on each visit, but
        /// typed input values are left as they were.
        /// </summary>
        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            SetDefaultValues();
        }

        /// <summary>
        /// Clear is called without a null check, which relies on the constructor having created the
        /// service.
        /// </summary>
        public override void Destroy()
        {
            ValidationService.Clear();
        }

        /// <summary>
        /// Fills nine placeholders. It does not fill SpecifyOccupationPlaceHolder, which the
        /// Occupation setter handles.
        /// </summary>
        private void SetDefaultValues()
        {
            UserNamePlaceHolder = "Username";
            PasswordPlaceHolder = "Password";
            ConfirmPasswordPlaceHolder = "Confirm Password";
            FirstNamePlaceHolder = "First Name";
            MiddleNamePlaceHolder = "Middle Name";
            LastNamePlaceHolder = "Last Name";
            GenderPlaceHolder = "Gender";
            OccupationPlaceHolder = "Occupation";
            EmailPlaceHolder = "Email";
            // A new collection instance replaces the old one on every navigation, so bindings pick
            // up the new object through SetProperty's notification.
            GenderList = new ObservableCollection<string>(new List<string>
            {
                "Male", "Female"
            });

            OccupationList = new ObservableCollection<string>(new List<string>
            {
                "Student",
                "Health Professional",
                "Non-Health Professional",
                "Others"
            });
        }

        /// <summary>
        /// Runs at the start of every register attempt and empties the same nine placeholders
        /// SetDefaultValues filled. They stay empty until the next OnNavigatedTo.
        /// </summary>
        private void SetPlaceholderValueWhenValidated()
        {
            UserNamePlaceHolder = string.Empty;
            PasswordPlaceHolder = string.Empty;
            ConfirmPasswordPlaceHolder = string.Empty;
            FirstNamePlaceHolder = string.Empty;
            MiddleNamePlaceHolder = string.Empty;
            LastNamePlaceHolder = string.Empty;
            GenderPlaceHolder = string.Empty;
            OccupationPlaceHolder = string.Empty;
            EmailPlaceHolder = string.Empty;
        }

        /// <summary>
        /// The null check means repeated calls add no duplicate rules; only the first call builds
        /// them.
        /// </summary>
        private void SetValidations()
        {
            if (ValidationService == null)
            {
                // The service receives this view model so the rule factories below can read its
                // properties through the lambda parameter.
                ValidationService = new ValidationService<CreateAccountPageViewModel>(this, false);

                // Each rule is given the target property's name through nameof, so renaming a
                // property updates the rule with it.
                NotEmptyUsernameRule = ValidationService.Add(e => new IsNotNullOrEmptyRule(nameof(UserName)));

                // Password is checked with MinimumLengthRule rather than IsNotNullOrEmptyRule, so
                // its rule depends on MinimumLengthRule's own threshold.
                NotEmptyPasswordRule = ValidationService.Add(e => new MinimumLengthRule(nameof(Password)));

                // The delegate reads e.Password when the rule runs, not when it is created, so
                // ConfirmPassword is compared against the password as it is at validation time.
                // This rule also replaces its default message with a custom one.
                MatchConfirmPasswordRule
                    = ValidationService.Add(e => new MatchRule(nameof(ConfirmPassword), () => e.Password)
                    {
                        ValidationMessage = "Password does not matched!"
                    });

                NotEmptyFirstNameRule = ValidationService.Add(e => new IsNotNullOrEmptyRule(nameof(FirstName)));

                NotEmptyMiddleNameRule = ValidationService.Add(e => new IsNotNullOrEmptyRule(nameof(MiddleName)));

                NotEmptyLastNameRule = ValidationService.Add(e => new IsNotNullOrEmptyRule(nameof(LastName)));

                NotEmptyGenderRule = ValidationService.Add(e => new IsNotNullOrEmptyRule(nameof(Gender)));

                NotEmptyOccupationRule = ValidationService.Add(e => new IsNotNullOrEmptyRule(nameof(Occupation)));

                EmailRule = ValidationService.Add(e => new EmailRule(nameof(Email)));

                // SpecifyOccupation uses the same length rule as Password; when "Student" is
                // chosen, the setter has already filled it.
                SpecifyOccupationRule = ValidationService.Add(e => new MinimumLengthRule(nameof(SpecifyOccupation)));
            }
        }

        private void GoBackPreviousPage()
        {
            // The returned task is not awaited, so this method finishes before navigation
            // completes.
            NavigationService.GoBackAsync();
        }

        /// <summary>
        /// Order matters here: clear placeholders, enable change validation, validate, and only
        /// then start the busy dialog and the network call.
        /// </summary>
        private async void RegisterUser()
        {
            SetPlaceholderValueWhenValidated();

            // Set on the first attempt and never reset, so it stays true for the rest of this view
            // model's life.
            ValidationService.ValidateOnChanges = true;

            // A failed check returns early, with no dialog, no registration and no navigation; the
            // user stays on the form to correct it.
            if (!ValidationService.Validate())
            {
                return;
            }

            // The loading handle is hidden in both the success and failure paths before any other
            // dialog appears.
            var loading = _userDialogs.Loading("Creating an account please wait...");

            try
            {
                // Maps the whole view model to UserInfo; which properties reach the registration
                // call depends on the mapping configured in the mapper service.
                var mapUserInfo = _autoMapperService.Map<CreateAccountPageViewModel, UserInfo>(this);
                await _registrationService.RegisterNewUser(mapUserInfo);

                #region Notify user to login
                loading.Hide();
                // The alert is awaited, so the navigation below waits until the user dismisses it.
                await _userDialogs.AlertAsync("Succesfully created Account", "Success");
                #endregion
            }
            catch (System.Exception err)
            {
                #region Notify user of the failure
                loading.Hide();
                // The toast is not awaited; the error is logged right after it, using the
                // exception's message together with the exception itself.
                _userDialogs.Toast("Something went wrong, Please contact your administrator!");
                #endregion
                _loggerService.Error(err.Message, err);
            }

            // Reached after both success and failure, so a failed registration still leaves the
            // page; only validation failure keeps the user here.
            await NavigationService.GoBackAsync();
        }
        
    }
}
