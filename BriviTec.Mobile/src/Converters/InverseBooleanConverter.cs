/*
 * Negates bool binding values in both directions, so a view can bind to a flag's opposite.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BriviTec.Mobile.Converters
{
    public class InverseBooleanConverter : IValueConverter
    {
        /// <summary>
        /// Value must be a bool; null or another type throws on the cast.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            => !(bool)value;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            => !(bool)value;
    }
}
