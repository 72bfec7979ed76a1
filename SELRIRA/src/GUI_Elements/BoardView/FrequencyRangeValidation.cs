/*
 * Checks entered text as a number between Minimum and Maximum inclusive, returning either a format
 * error or a range message.
 */
using System;
using System.Windows.Controls;
using System.Globalization;

namespace SELRIRA.GUI_Elements.BoardView
{
    public class FrequencyRangeValidation : ValidationRule
    {
        public int Minimum { get; set; }
        public int Maximum { get; set; }
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            double frequency = 0.0;

            try
            {
                // Empty text is not parsed and is range-checked as 0.0; a null or non-string value
                // throws here and gets the format error.
                if (((string)value).Length > 0)
                    frequency = Double.Parse((String)value);
            }
            catch (Exception ex)
            {
                return new ValidationResult(false, "Invalid number format.");
            }

            if ((frequency < Minimum) || (frequency > Maximum))
            {
                return new ValidationResult(false,
                  String.Format("Please enter a frequency in the range: {0}-{1}.", Minimum, Maximum));
            }

            return ValidationResult.ValidResult;
        }
    }
}
