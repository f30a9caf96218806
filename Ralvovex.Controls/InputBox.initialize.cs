using System;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Ralvovex.Controls
{
#if SILVERLIGHT == false
    #region InputBox (.NET)
    public partial class InputBox : Window
    {
        #region Private members

        private System.Action<object> FinishedAction;

        #region Private properties

        private bool IsDialog { get; set; }
        private InputBoxType InputType { get; set; }
        private string InputFormat { get; set; }

        #endregion

        #endregion

        #region Public properties

        internal MessageBoxResult Result { get; private set; }
        public object Value { get; private set; }

        #endregion

        #region Constructors

        private InputBox()
        {
            InitializeComponent();
        }

        private InputBox(Window Owner, string Message, bool ShowInTaskbar, string Caption,
                         InputBoxType InputType, string InputFormat, string TitleIcon, string MessageIcon,
                         double MinWidth, MessageBoxOptions Options, Action<object> FinishedAction)
        {
            Result = MessageBoxResult.Cancel;
            Value = null;
            InitializeComponent();
            this.Owner = Owner;
            if (Owner != null) { WindowStartupLocation = WindowStartupLocation.CenterOwner; }
            MessageText.Text = Message;
            this.ShowInTaskbar = ShowInTaskbar;
            this.Title = Caption;
            this.InputType = InputType;
            this.InputFormat = InputFormat;
            if (InputType == InputBoxType.String && InputFormat != "")
            {
                try
                {
                    MessageValue.MaxLength = Convert.ToInt32(InputFormat);
                } catch (Exception ex) {
                    throw new ArgumentException("The input format must be an integer when the input type is String.", ex);
                }
            }

            if (TitleIcon != "")
            {
                Icon = new BitmapImage(new Uri(TitleIcon));
            } else {
                System.Drawing.Icon AssocIcon = System.Drawing.Icon.ExtractAssociatedIcon(
                    System.Reflection.Assembly.GetEntryAssembly().Location
                );
                Icon = Imaging.CreateBitmapSourceFromHIcon(AssocIcon.Handle, Int32Rect.Empty,
                                                           BitmapSizeOptions.FromEmptyOptions());
                AssocIcon.Dispose();
            }

            if (MessageIcon == "") {
                this.MessageImage.Visibility = Visibility.Hidden;
            } else {
                MessageImage.Source = new BitmapImage(new Uri(MessageIcon));
            }

            if ((Options & MessageBoxOptions.RightAlign) == MessageBoxOptions.RightAlign) {
                MessageText.TextAlignment = TextAlignment.Right;
                MessageValue.TextAlignment = TextAlignment.Right;
            }

            if ((Options & MessageBoxOptions.RtlReading) == MessageBoxOptions.RtlReading) {
                this.FlowDirection = System.Windows.FlowDirection.RightToLeft;
                MessageText.FlowDirection = System.Windows.FlowDirection.RightToLeft;
                MessageValue.FlowDirection = System.Windows.FlowDirection.RightToLeft;
            }

            if (MinWidth > this.MinWidth) { this.MinWidth = MinWidth; }

            IsDialog = true;
            if (FinishedAction != null) {
                this.FinishedAction = FinishedAction;
                IsDialog = false;
                this.ShowInTaskbar = false;
            }
        }

        #endregion
    }
    #endregion
#endif
}
