/*
 * Drives the login page. The login command first checks that the username and password are not
 * empty, then steps a progress value, calls the authentication service, and on success resets
 * navigation to the main page stack. Any exception from authentication is toasted and logged, and
 * the finally block always clears IsAuthenticating. The validation rules are created once in the
 * constructor, the placeholders are filled on each navigation to the page and blanked when a login
 * starts, and the validation service is cleared when Prism destroys the page.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using BriviTec.Mobile.Services;
using BriviTec.Mobile.Services.Interfaces;
using BriviTec.Mobile.ViewModels.Base;
using Prism.Commands;
using Prism.Navigation;

namespace BriviTec.Mobile.ViewModels
{
    public class LoginPageViewModel : BaseNavigationViewModel
    {
        /// <summary>
        /// Lazy, so the authentication service is resolved only on the first attempt that passes
        /// validation.
        /// </summary>
        readonly Lazy<IAuthenticationService> _authenticationService;
        readonly IUserDialogs _userDialogs;
        readonly ILoggerService _loggerService;

        /// <summary>
        /// The validation service and the two rules it returns are exposed as bindable properties,
        /// so bindings can reach each rule separately.
        /// </summary>
        ValidationService<LoginPageViewModel> _validationService;
        IValidationRule _notEmptyUsernameRule;
        IValidationRule _notEmptyPasswordRule;

        string _userName;
        string _password;

        string _userNamePlaceHolder;
        string _passwordPlaceHolder;

        bool _isAuthenticating;

        double _processPercent;

        public LoginPageViewModel(
            INavigationService navigationService,
            Lazy<IAuthenticationService> authenticationService,
            IUserDialogs userDialogs,
            ILoggerService loggerService)
            : base(navigationService)
        {
            _authenticationService = authenticationService;
            _userDialogs = userDialogs;
            _loggerService = loggerService;

            LoginCommand = new DelegateCommand(AuthenticateUser);
            CreateAccountCommand = new DelegateCommand(NavigateCreateUserPage);

            // Runs after the commands are created; the null check inside SetValidations makes any
            // repeat call harmless.
            SetValidations();
        }

        public ICommand LoginCommand { get; }

        public ICommand CreateAccountCommand { get; }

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

        public ValidationService<LoginPageViewModel> ValidationService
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

        public bool IsAuthenticating
        {
            get => _isAuthenticating;
            set => SetProperty(ref _isAuthenticating, value);
        }

        public double ProcessPercent
        {
            get => _processPercent;
            set => SetProperty(ref _processPercent, value);
        }

        /// <summary>
        /// Restores the placeholder text each time the page is shown, undoing the blanking that
        /// happens when a login starts.
        /// </summary>
        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            SetDefaultValues();
        }

        public override void Destroy()
        {
            ValidationService.Clear();
        }

        /// <summary>
        /// Async void because a DelegateCommand invokes it, so no caller can observe an exception
        /// and every error has to be caught here.
        /// </summary>
        private async void AuthenticateUser()
        {
            
            try
            {
                IsAuthenticating = true;
                // Progress moves through 0.2, 0.3, 0.5 and 0.75 in fixed 300 ms steps before the
                // request, then to 1 after it. That adds about 0.9 s before the server call
                // starts, and the values do not reflect real request progress.
                ProcessPercent = 0.2;

                // The placeholders are blanked even when validation then fails, and they come back
                // only on the next OnNavigatedTo.
                SetPlaceholderValueWhenValidated();

                // Set on every attempt and never reset anywhere in this class, so once the first
                // attempt is made it stays on for the life of the view model.
                ValidationService.ValidateOnChanges = true;
                // On failed validation the method returns from inside the try block, so the
                // finally block still clears IsAuthenticating.
                if (!ValidationService.Validate())
                {
                    return;
                }

                await Task.Delay(300);
                ProcessPercent = 0.3;

                await Task.Delay(300);
                ProcessPercent = 0.5;

                await Task.Delay(300);
                ProcessPercent = 0.75;

                var isValidated = await _authenticationService.Value
                    .AuthenticateUser(UserName, Password);

                // Reached only when authentication returns normally. A rejected login throws and
                // jumps to the catch block, leaving the percent at 0.75.
                ProcessPercent = 1;

                if (isValidated)
                {
                    await NavigationService.NavigateAsync("app:///MainPage/BaseNavigationPage/MainSearchMenuPage");
                }
            }
            catch (Exception ex)
            {
                // For a rejected login this message is the server's description; it is shown to
                // the user and logged together with the exception.
                _userDialogs.Toast(ex.Message);
                _loggerService.Error(ex.Message, ex);
            }
            finally
            {
                IsAuthenticating = false;
            }
        }

        private void NavigateCreateUserPage()
        {
            // Relative navigation pushes the create-account page on top of the login page; the
            // returned task is not awaited.
            NavigationService.NavigateAsync("CreateAccountPage");
        }

        private void SetDefaultValues()
        {
            UserNamePlaceHolder = "Username";
            PasswordPlaceHolder = "Password";
        }

        private void SetPlaceholderValueWhenValidated()
        {
            UserNamePlaceHolder = string.Empty;
            PasswordPlaceHolder = string.Empty;
        }

        private void SetValidations()
        {
            // Guard that makes the rules get added only once per instance.
            if (ValidationService != null) return;

            ValidationService = new ValidationService<LoginPageViewModel>(this, false);

            // The names given to the rules match this class's UserName and Password properties.
            NotEmptyUsernameRule = ValidationService.Add(
                e => new IsNotNullOrEmptyRule("UserName"));

            NotEmptyPasswordRule = ValidationService.Add(
                e => new IsNotNullOrEmptyRule("Password"));
        }
    }
}
