using System;
using System.Windows;
using System.Windows.Interop;
using System.Globalization;

namespace Ralvovex.Controls
{
#if SILVERLIGHT == false
    #region InputBox (.NET)
    public partial class InputBox
    {
        private void Window_SourceInitialized(object sender, EventArgs e)
        {
            WindowInteropHelper Helper = new WindowInteropHelper(this);
            System.Windows.Forms.Screen MonitorInfo = System.Windows.Forms.Screen.FromHandle(Helper.Handle);
            this.MaxHeight = Convert.ToDouble(decimal.Round(MonitorInfo.WorkingArea.Height / 2, 0, MidpointRounding.ToEven));
            this.MaxWidth = Convert.ToDouble(decimal.Round(MonitorInfo.WorkingArea.Width / 3, 0, MidpointRounding.ToEven));

            MessageValue.Focus();
        }

        private void MessageValue_Validate(object sender, ValidateEventArgs e)
        {
            try
            {
                if (InputType == InputBoxType.String)
                {
                    if (MessageValue.Text == "")
                    {
                        e.IsValid = false;
                        OK.IsEnabled = false;
                        return;
                    }
                    Value = MessageValue.Text;
                }
                else if (InputType == InputBoxType.DateTime)
                {
                    CultureInfo CI = System.Globalization.CultureInfo.CurrentCulture;
                    Value = DateTime.ParseExact(MessageValue.Text, InputFormat, CI);
                }
                else if (InputType == InputBoxType.Short)         { Value = Convert.ToInt16(MessageValue.Text);
                } else if (InputType == InputBoxType.Integer)     { Value = Convert.ToInt32(MessageValue.Text);
                } else if (InputType == InputBoxType.Long)        { Value = Convert.ToInt64(MessageValue.Text);
                } else if (InputType == InputBoxType.UShort)      { Value = Convert.ToUInt16(MessageValue.Text);
                } else if (InputType == InputBoxType.UInteger)    { Value = Convert.ToUInt32(MessageValue.Text);
                } else if (InputType == InputBoxType.ULong)       { Value = Convert.ToUInt64(MessageValue.Text);
                } else if (InputType == InputBoxType.Float)       { Value = Convert.ToSingle(MessageValue.Text);
                } else if (InputType == InputBoxType.Double)      { Value = Convert.ToDouble(MessageValue.Text);
                } else if (InputType == InputBoxType.Decimal)     { Value = decimal.Parse(MessageValue.Text); }
            } catch {
                e.IsValid = false;
                OK.IsEnabled = false;
                return;
            }
            OK.IsEnabled = true;
        }

        private void OK_Click(object sender, RoutedEventArgs e) {
            if (!IsDialog) FinishedAction(Value);
            Result = MessageBoxResult.OK;
            this.Close();
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            if (!IsDialog) FinishedAction(null);
            Result = MessageBoxResult.Cancel;
            this.Close();
        }

        #region .NET Run Static Methods

        public static void Show(Action<object> FinishedAction, string Message, bool ShowInTaskbar) {
            InputBox IB = new InputBox(null, Message, ShowInTaskbar, "Input", InputBoxType.String, "", "", "", 0, MessageBoxOptions.None, FinishedAction);
            IB.Show();
        }

        public static void Show(Action<object> FinishedAction, Window Owner, string Message, bool ShowInTaskbar) {
            InputBox IB = new InputBox(Owner, Message, ShowInTaskbar, "Input", InputBoxType.String, "", "", "", 0, MessageBoxOptions.None, FinishedAction);
            IB.Show();
        }

        public static void Show(Action<object> FinishedAction, string Message, string Caption, bool ShowInTaskbar) {
            InputBox IB = new InputBox(null, Message, ShowInTaskbar, Caption, InputBoxType.String, "", "", "", 0, MessageBoxOptions.None, FinishedAction);
            IB.Show();
        }

        public static void Show(Action<object> FinishedAction, Window Owner, string Message, string Caption,  bool ShowInTaskbar) {
            InputBox IB = new InputBox(Owner, Message, ShowInTaskbar, Caption, InputBoxType.String, "", "", "", 0, MessageBoxOptions.None, FinishedAction);
            IB.Show();
        }

        public static void Show(Action<object> FinishedAction, string Message, string Caption, bool ShowInTaskbar,
                                       InputBoxType InputType, string InputFormat) {
            InputBox IB = new InputBox(null, Message, ShowInTaskbar, Caption, InputType,
                                       InputFormat, "", "", 0, MessageBoxOptions.None, FinishedAction);
            IB.Show();
        }

        public static void Show(Action<object> FinishedAction, Window Owner, string Message, string Caption, bool ShowInTaskbar,
                                       InputBoxType InputType, string InputFormat) {
            InputBox IB = new InputBox(Owner, Message, ShowInTaskbar, Caption, InputType,
                                       InputFormat, "", "", 0, MessageBoxOptions.None, FinishedAction);
            IB.Show();
        }

        public static void Show(Action<object> FinishedAction, string Message, string Caption, bool ShowInTaskbar,
                                       InputBoxType InputType, string InputFormat, string TitleIcon) {
            InputBox IB = new InputBox(null, Message, ShowInTaskbar, Caption, InputType,
                                       InputFormat, TitleIcon, "", 0, MessageBoxOptions.None, FinishedAction);
            IB.Show();
        }

        public static void Show(Action<object> FinishedAction, Window Owner, string Message, string Caption, bool ShowInTaskbar,
                                       InputBoxType InputType, string InputFormat, string TitleIcon) {
            InputBox IB = new InputBox(Owner, Message, ShowInTaskbar, Caption, InputType,
                                       InputFormat, TitleIcon, "", 0, MessageBoxOptions.None, FinishedAction);
            IB.Show();
        }

        public static void Show(Action<object> FinishedAction, String Message, string Caption, bool ShowInTaskbar,
                                       InputBoxType InputType, string InputFormat, string TitleIcon, string MessageIcon) {
            InputBox IB = new InputBox(null, Message, ShowInTaskbar, Caption, InputType,
                                       InputFormat, TitleIcon, MessageIcon, 0, MessageBoxOptions.None, FinishedAction);
            IB.Show();
        }

       public static void Show(Action<object> FinishedAction, Window Owner, String Message, string Caption, bool ShowInTaskbar,
                                       InputBoxType InputType, string InputFormat, string TitleIcon, string MessageIcon) {
            InputBox IB = new InputBox(Owner, Message, ShowInTaskbar, Caption, InputType,
                                       InputFormat, TitleIcon, MessageIcon, 0, MessageBoxOptions.None, FinishedAction);
            IB.Show();
        }

        public static void Show(Action<object> FinishedAction, String Message, string Caption, bool ShowInTaskbar,
                                       InputBoxType InputType, string InputFormat, string TitleIcon, string MessageIcon,
                                       double MinWidth) {
            InputBox IB = new InputBox(null, Message, ShowInTaskbar, Caption, InputType,
                                       InputFormat, TitleIcon, MessageIcon, MinWidth, MessageBoxOptions.None, FinishedAction);
            IB.Show();
        }

        public static void Show(Action<object> FinishedAction, Window Owner, String Message, string Caption, bool ShowInTaskbar,
                                       InputBoxType InputType, string InputFormat, string TitleIcon, string MessageIcon,
                                       double MinWidth) {
            InputBox IB = new InputBox(Owner, Message, ShowInTaskbar, Caption, InputType,
                                       InputFormat, TitleIcon, MessageIcon, MinWidth, MessageBoxOptions.None, FinishedAction);
            IB.Show();
        }

        public static void Show(Action<object> FinishedAction, String Message, string Caption, bool ShowInTaskbar,
                                       InputBoxType InputType, string InputFormat, string TitleIcon, string MessageIcon,
                                       double MinWidth, MessageBoxOptions Options) {
            InputBox IB = new InputBox(null, Message, ShowInTaskbar, Caption, InputType,
                                       InputFormat, TitleIcon, MessageIcon, MinWidth, Options, FinishedAction);
            IB.Show();
        }

        public static void Show(Action<object> FinishedAction, Window Owner, String Message, string Caption, bool ShowInTaskbar,
                                       InputBoxType InputType, string InputFormat, string TitleIcon, string MessageIcon,
                                       double MinWidth, MessageBoxOptions Options) {
            InputBox IB = new InputBox(Owner, Message, ShowInTaskbar, Caption, InputType,
                                       InputFormat, TitleIcon, MessageIcon, MinWidth, Options, FinishedAction);
            IB.Show();
        }

        public static object ShowDialog(string Message, bool ShowInTaskbar) {
            InputBox IB = new InputBox(null, Message, ShowInTaskbar, "Input", InputBoxType.String, "", "", "", 0, MessageBoxOptions.None, null);
            IB.ShowDialog();
            return IB.Result == MessageBoxResult.OK ? IB.Value : null;
        }

        public static object ShowDialog(Window Owner, string Message, bool ShowInTaskbar) {
            InputBox IB = new InputBox(Owner, Message, ShowInTaskbar, "Input", InputBoxType.String, "", "", "", 0, MessageBoxOptions.None, null);
            IB.ShowDialog();
            return IB.Result == MessageBoxResult.OK ? IB.Value : null;
        }

        public static object ShowDialog(string Message, string Caption, bool ShowInTaskbar) {
            InputBox IB = new InputBox(null, Message, ShowInTaskbar, Caption, InputBoxType.String, "", "", "", 0, MessageBoxOptions.None, null);
            IB.ShowDialog();
            return IB.Result == MessageBoxResult.OK ? IB.Value : null;
        }

        public static object ShowDialog(Window Owner, string Message, string Caption, bool ShowInTaskbar) {
            InputBox IB = new InputBox(Owner, Message, ShowInTaskbar, Caption, InputBoxType.String, "", "", "", 0, MessageBoxOptions.None, null);
            IB.ShowDialog();
            return IB.Result == MessageBoxResult.OK ? IB.Value : null;
        }

        public static object ShowDialog(string Message, string Caption, bool ShowInTaskbar,
                                       InputBoxType InputType, string InputFormat) {
            InputBox IB = new InputBox(null, Message, ShowInTaskbar, Caption, InputType,
                                       InputFormat, "", "", 0, MessageBoxOptions.None, null);
            IB.ShowDialog();
            return IB.Result == MessageBoxResult.OK ? IB.Value : null;
        }

        public static object ShowDialog(Window Owner, string Message, string Caption, bool ShowInTaskbar,
                                       InputBoxType InputType, string InputFormat) {
            InputBox IB = new InputBox(Owner, Message, ShowInTaskbar, Caption, InputType,
                                       InputFormat, "", "", 0, MessageBoxOptions.None, null);
            IB.ShowDialog();
            return IB.Result == MessageBoxResult.OK ? IB.Value : null;
        }

        public static object ShowDialog(string Message, string Caption, bool ShowInTaskbar,
                                       InputBoxType InputType, string InputFormat, string TitleIcon) {
            InputBox IB = new InputBox(null, Message, ShowInTaskbar, Caption, InputType,
                                       InputFormat, TitleIcon, "", 0, MessageBoxOptions.None, null);
            IB.ShowDialog();
            return IB.Result == MessageBoxResult.OK ? IB.Value : null;
        }

        public static object ShowDialog(Window Owner, string Message, string Caption, bool ShowInTaskbar,
                                       InputBoxType InputType, string InputFormat, string TitleIcon) {
            InputBox IB = new InputBox(Owner, Message, ShowInTaskbar, Caption, InputType,
                                       InputFormat, TitleIcon, "", 0, MessageBoxOptions.None, null);
            IB.ShowDialog();
            return IB.Result == MessageBoxResult.OK ? IB.Value : null;
        }

        public static object ShowDialog(string Message, string Caption, bool ShowInTaskbar,
                                        InputBoxType InputType, string InputFormat, string TitleIcon, string MessageIcon) {
            InputBox IB = new InputBox(null, Message, ShowInTaskbar, Caption, InputType,
                                       InputFormat, TitleIcon, MessageIcon, 0, MessageBoxOptions.None, null);
            IB.ShowDialog();
            return IB.Result == MessageBoxResult.OK ? IB.Value : null;
        }

        public static object ShowDialog(Window Owner, string Message, string Caption, bool ShowInTaskbar,
                                        InputBoxType InputType, string InputFormat, string TitleIcon, string MessageIcon) {
            InputBox IB = new InputBox(Owner, Message, ShowInTaskbar, Caption, InputType,
                                       InputFormat, TitleIcon, MessageIcon, 0, MessageBoxOptions.None, null);
            IB.ShowDialog();
            return IB.Result == MessageBoxResult.OK ? IB.Value : null;
        }

        public static object ShowDialog(string Message, string Caption, bool ShowInTaskbar,
                                        InputBoxType InputType, string InputFormat, string TitleIcon, string MessageIcon,
                                        double MinWidth) {
            InputBox IB = new InputBox(null, Message, ShowInTaskbar, Caption, InputType,
                                       InputFormat, TitleIcon, MessageIcon, MinWidth, MessageBoxOptions.None, null);
            IB.ShowDialog();
            return IB.Result == MessageBoxResult.OK ? IB.Value : null;
        }

        public static object ShowDialog(Window Owner, string Message, string Caption, bool ShowInTaskbar,
                                        InputBoxType InputType, string InputFormat, string TitleIcon, string MessageIcon,
                                        double MinWidth) {
            InputBox IB = new InputBox(Owner, Message, ShowInTaskbar, Caption, InputType,
                                       InputFormat, TitleIcon, MessageIcon, MinWidth, MessageBoxOptions.None, null);
            IB.ShowDialog();
            return IB.Result == MessageBoxResult.OK ? IB.Value : null;
        }

        public static object ShowDialog(string Message, string Caption, bool ShowInTaskbar,
                                        InputBoxType InputType, string InputFormat, string TitleIcon, string MessageIcon,
                                        double MinWidth, MessageBoxOptions Options) {
            InputBox IB = new InputBox(null, Message, ShowInTaskbar, Caption, InputType,
                                       InputFormat, TitleIcon, MessageIcon, MinWidth, Options, null);
            IB.ShowDialog();
            return IB.Result == MessageBoxResult.OK ? IB.Value : null;
        }

        public static object ShowDialog(Window Owner, string Message, string Caption, bool ShowInTaskbar,
                                        InputBoxType InputType, string InputFormat, string TitleIcon, string MessageIcon,
                                        double MinWidth, MessageBoxOptions Options) {
            InputBox IB = new InputBox(Owner, Message, ShowInTaskbar, Caption, InputType,
                                       InputFormat, TitleIcon, MessageIcon, MinWidth, Options, null);
            IB.ShowDialog();
            return IB.Result == MessageBoxResult.OK ? IB.Value : null;
        }

        #endregion
    }
    #endregion
#endif
}
