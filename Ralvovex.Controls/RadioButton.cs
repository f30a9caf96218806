/*
 * Extends the WPF radio button with a bindable IsRequired flag and a default style looked up under
 * its own type.
 */
using System.Windows;
using System.Windows.Controls;

namespace Ralvovex.Controls
{
    /// <summary>
    /// Stock RadioButton with Requirement.
    /// </summary>
    public class RadioButton : System.Windows.Controls.RadioButton
    {
        public static DependencyProperty IsRequiredProperty = DependencyProperty.Register("IsRequired", typeof(bool), typeof(RadioButton));
        public bool IsRequired { get { return (bool)GetValue(IsRequiredProperty); } set { SetValue(IsRequiredProperty, value); } }
        /// <summary>
        /// Points the default style key at this type, so its implicit style replaces the base radio
        /// button's one.
        /// </summary>
        static RadioButton() { DefaultStyleKeyProperty.OverrideMetadata(typeof(RadioButton), new FrameworkPropertyMetadata(typeof(RadioButton))); }
    }
}
