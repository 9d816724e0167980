/*
 * A WPF validation rule that passes only non-empty strings and fails null, empty or non-string
 * values, with no error content.
 */
using System;
using System.Windows.Controls;
using System.Globalization;

namespace FTM.UI.Extra.FSLogin
{
    public class EmptyStringValidationRule : ValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            // The as-cast turns non-string values into null, so they fail as well.
            string strValue = value as string;
            return new ValidationResult(!String.IsNullOrEmpty(strValue), null);
        }
    }
}
