using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Data;

namespace Ralvovex.Controls
{
    /// <summary>
    /// Gives true when the bound value and the ComparisonBinding's Comparand satisfy its Operator.
    /// </summary>
    internal class ComparisonConverter : IValueConverter
    {
        private ComparisonBinding _binding;

        public ComparisonConverter(ComparisonBinding binding)
        {
            _binding = binding;
        }

        /// <summary>
        /// A Comparand written in XAML arrives as text, so it is first converted to the value's type.
        /// A null on either side is only equal to another null and never orders.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            object comparand = _binding.Comparand;
            if (value != null && comparand != null && !value.GetType().IsInstanceOfType(comparand))
            {
                TypeConverter converter = TypeDescriptor.GetConverter(value.GetType());
                comparand = converter.CanConvertFrom(comparand.GetType())
                    ? converter.ConvertFrom(null, culture, comparand)
                    : System.Convert.ChangeType(comparand, value.GetType(), culture);
            }

            if (_binding.Operator == ComparisonOperators.EQ) return Equals(value, comparand);
            if (_binding.Operator == ComparisonOperators.NEQ) return !Equals(value, comparand);
            if (value == null || comparand == null) return false;

            int order = ((IComparable)value).CompareTo(comparand);
            switch (_binding.Operator)
            {
                case ComparisonOperators.LT: return order < 0;
                case ComparisonOperators.LTE: return order <= 0;
                case ComparisonOperators.GT: return order > 0;
                default: return order >= 0;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
