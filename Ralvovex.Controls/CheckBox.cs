/*
 * Adds an IsRequired dependency property to the WPF check box and gives the type its own default
 * style.
 */
using System.Windows;
using System.Windows.Controls;

namespace Ralvovex.Controls
{
    /// <summary>
    /// Stock CheckBox with Requirement.
    /// </summary>
    public class CheckBox : System.Windows.Controls.CheckBox
    {
        public static DependencyProperty IsRequiredProperty = DependencyProperty.Register("IsRequired", typeof(bool), typeof(CheckBox));
        public bool IsRequired { get { return (bool)GetValue(IsRequiredProperty); } set { SetValue(IsRequiredProperty, value); } }
        /// <summary>
        /// Without this override, WPF would apply the base check box's style.
        /// </summary>
        static CheckBox() { DefaultStyleKeyProperty.OverrideMetadata(typeof(CheckBox), new FrameworkPropertyMetadata(typeof(CheckBox))); }
    }
}
