using System;
using System.Globalization;
using System.Linq;
using System.Windows.Controls;

namespace UI.Core.ValidationRules
{
    /// <summary>
    /// Valid when the value is a non-empty string of hex digits of even length, so that it gives
    /// whole bytes.
    /// </summary>
    public class HexValidationRule : ValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            return value is string text && text.Length > 0 && text.Length % 2 == 0 && text.All(Uri.IsHexDigit)
                ? ValidationResult.ValidResult
                : new ValidationResult(false, "Expected an even number of hex digits");
        }
    }
}
