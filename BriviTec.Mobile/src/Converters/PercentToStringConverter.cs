using System;
using System.Globalization;
using Xamarin.Forms;

namespace BriviTec.Mobile.Converters
{
    /// <summary>
    /// Converts a given percentage value (0.0 - 1.0) to a string 
    /// </summary>
    public class PercentToStringConverter : IValueConverter
    {
        /// <summary>
        /// Converts the element to it's respective value
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The cast throws unless value is a boxed double.
            var val = (double)value;
            // Multiplies by 100 with no rounding, e.g. 0.25 gives "25 %"; the number is formatted
            // with the current culture, not the culture argument.
            return $"{val * 100} %";
        }

        /// <summary>
        /// Obvious but this is a one-way binding
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            => null;
    }
}
