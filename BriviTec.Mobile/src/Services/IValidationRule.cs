namespace BriviTec.Mobile.Services
{
    /// <summary>
    /// Validation rule used in <see cref="Validatable{T}" />
    /// </summary>
    public interface IValidationRule
    {
        /// <summary>
        /// Gets or sets the validation message.
        /// </summary>
        string ValidationMessage { get; set; }
        /// <summary>
        /// Gets the name of the property.
        /// </summary>
        string PropertyName { get; }
        /// <summary>
        /// Gets or sets the value of the property.
        /// </summary>
        object PropertyValue { get; set; }
        /// <summary>
        /// Gets or sets the a value indicating whether the rule is valid or not.
        /// </summary>
        bool IsValid { get; set; }
        
        /// <summary>
        /// Checks the rule and validates the current <see cref="IValidationRule.PropertyValue"/>
        /// </summary>
        /// <returns></returns>
        bool Check();
    }
}
