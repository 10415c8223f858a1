/*
 * Tests the validation rules and ValidationService<T>. A rule holds a PropertyValue, Check()
 * reports whether that value passes, and ValidationMessage is built from the property name given
 * to the constructor. The service holds rules created through Add against a BindableBase model,
 * and updates each rule's IsValid when Validate runs. Once ValidateOnChanges is true, it also
 * updates a rule when the model's property changes.
 */
using BriviTec.Mobile.Services;
using Prism.Mvvm;
using Xunit;

namespace BriviTec.Mobile.Tests
{
    public class ValidationTests
    {
        [Fact]
        public void IsNotNullOrEmptyRule_FailsOnNullBlankOrNonText()
        {
            var rule = new IsNotNullOrEmptyRule("UserName");

            // With PropertyValue never set, the rule checks null and fails. Whitespace and
            // non-string values fail too.
            Assert.False(rule.Check());
            rule.PropertyValue = "   ";
            Assert.False(rule.Check());
            rule.PropertyValue = 5;
            Assert.False(rule.Check());
            rule.PropertyValue = "a";
            Assert.True(rule.Check());
            Assert.Equal("UserName required!", rule.ValidationMessage);
        }

        [Fact]
        public void MinimumLengthRule_PassesFromThreeCharacters()
        {
            // "ab" fails and "abc" passes, so a length of exactly 3 is accepted.
            var rule = new MinimumLengthRule("Password") { PropertyValue = "ab" };

            Assert.False(rule.Check());
            rule.PropertyValue = "abc";
            Assert.True(rule.Check());
            Assert.Equal("Minimum length is 3", rule.ValidationMessage);
        }

        [Fact]
        public void MatchRule_ComparesWithTheOtherValueAtCheckTime()
        {
            var password = "secret";
            // The other value is read through the lambda at each Check, so changing the local
            // variable afterwards flips the result without touching the rule.
            var rule = new MatchRule("ConfirmPassword", () => password) { PropertyValue = "secret" };

            Assert.True(rule.Check());
            password = "changed";
            Assert.False(rule.Check());
            Assert.Equal("ConfirmPassword does not match!", rule.ValidationMessage);
        }

        [Fact]
        public void EmailRule_WantsANameAnAtAndADottedDomain()
        {
            var rule = new EmailRule("Email");

            // Null fails, a domain with no dot fails, and a space before the @ fails.
            Assert.False(rule.Check());
            rule.PropertyValue = "juan@example";
            Assert.False(rule.Check());
            rule.PropertyValue = "juan dela@example.ph";
            Assert.False(rule.Check());
            rule.PropertyValue = "juan@example.ph";
            Assert.True(rule.Check());
        }

        [Fact]
        public void ValidationService_ChecksEveryRule_AndChecksOnChangesOnlyOnceAskedTo()
        {
            var form = new Form();
            var service = new ValidationService<Form>(form, false);
            var nameRule = service.Add(e => new IsNotNullOrEmptyRule(nameof(Form.Name)));
            var emailRule = service.Add(e => new EmailRule(nameof(Form.Email)));

            form.Name = "Juan";
            Assert.True(nameRule.IsValid);
            // Validate returns false because Email is still null. It marks the email rule invalid
            // and leaves the name rule valid.
            Assert.False(service.Validate());
            Assert.True(nameRule.IsValid);
            Assert.False(emailRule.IsValid);

            // From here on, setting a property re-checks its rule straight away, without a call to
            // Validate.
            service.ValidateOnChanges = true;
            form.Email = "juan@example.ph";
            Assert.True(emailRule.IsValid);
            Assert.True(service.Validate());
        }

        /// <summary>
        /// Prism's SetProperty raises PropertyChanged only when the value actually changes, and the
        /// service reacts to that event.
        /// </summary>
        private class Form : BindableBase
        {
            private string _name;
            private string _email;

            public string Name
            {
                get => _name;
                set => SetProperty(ref _name, value);
            }

            public string Email
            {
                get => _email;
                set => SetProperty(ref _email, value);
            }
        }
    }
}
