/*
 * Validation rule for an optional email field. Null or empty input passes; any other text must
 * pass Utils.IsValidMail, or the rule fails with an "Invalid email" message.
 */
using FTM.Shared;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;

namespace FTM.UI.TreeSharingModule
{
    public class ValidateEmail : ValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            if (string.IsNullOrEmpty(value?.ToString()))
            {
                return new ValidationResult(true, null);
            }
            if (!Utils.IsValidMail(value.ToString()))
            {
                return new ValidationResult(false, "Invalid email");
            }
            return new ValidationResult(true, null);
        }
    }
}
