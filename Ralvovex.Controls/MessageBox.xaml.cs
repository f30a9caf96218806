using System;
using System.Reflection;
using System.Drawing;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Interop;

namespace Ralvovex.Controls
{
    /// <summary>
    /// Interaction logic for MessageBox.xaml
    /// </summary>
    public partial class MessageBox : Window
    {
        /// <summary>
        /// Holds a value only when a callback was supplied. The click handlers call it only while
        /// IsDialog is false, and IsDialog turns false only when this is assigned.
        /// </summary>
        private System.Action<MessageBoxResult> FinishedAction;

        /// <summary>
        /// Description of user's button press.
        /// </summary>
        internal MessageBoxResult Result { get; private set; }
        /// <summary>
        /// True for windows shown through ShowDialog, where the answer is read from Result. False
        /// once a callback is supplied, and the answer then goes to FinishedAction.
        /// </summary>
        private bool IsDialog { get; set; }

        /// <summary>
        /// Private constructor for generating a MessageBox.
        /// </summary>
        private MessageBox()
        {
            // This constructor leaves every button collapsed and Result at None. The static Show
            // and ShowModeless methods use the full constructor instead.
            InitializeComponent();
        }

        /// <summary>
        /// Private constructor with complete initialization arguments.
        /// </summary>
        /// <param name="Message">Text of the message to display.</param>
        /// <param name="Caption">Title of the MessageBox.</param>
        /// <param name="Buttons">Buttons to display.</param>
        /// <param name="Icon">Icon to display.</param>
        /// <param name="DefaultResult">The MessageBoxResult to set the default button to.</param>
        /// <param name="Options">Specifies if the message should be right aligned and if the messsage is to read right to left.</param>
        private MessageBox(Window Owner, string Message, string Caption, MessageBoxButton Buttons, MessageBoxImage Icon, MessageBoxResult DefaultResult, MessageBoxOptions Options, Action<MessageBoxResult> FinishedAction)
        {
            InitializeComponent();

            // The window icon is taken from the entry executable's associated icon, so it matches
            // the host application rather than this library.
            System.Drawing.Icon icon = System.Drawing.Icon.ExtractAssociatedIcon(Assembly.GetEntryAssembly().Location);
            // Converts the GDI icon handle into a WPF image source. Int32Rect.Empty keeps the
            // whole icon.
            this.Icon = Imaging.CreateBitmapSourceFromHIcon(
                icon.Handle,
                Int32Rect.Empty,
                System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
            icon.Dispose();

            // A null owner is allowed. The CenterScreen placement set in the XAML then stays in
            // effect.
            this.Owner = Owner;

            if (Owner != null)
            {
                this.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            }

            this.MessageText.Text = Message;
            this.Title = Caption;

            // When no default is given, each button set falls back to the value assigned in its
            // branch: OK for OK, Cancel for OKCancel and YesNoCancel, No for YesNo. A default that
            // names no visible button, such as Yes with OKCancel, makes OK or Yes the Enter
            // button.
            if (Buttons == MessageBoxButton.OK)
            {
                if (DefaultResult == MessageBoxResult.None) DefaultResult = MessageBoxResult.OK;
                OK.Visibility = System.Windows.Visibility.Visible;
                OK.IsDefault = true;
            }
            else if (Buttons == MessageBoxButton.OKCancel)
            {
                if (DefaultResult == MessageBoxResult.None) DefaultResult = MessageBoxResult.Cancel;
                OK.Visibility = System.Windows.Visibility.Visible;
                Cancel.Visibility = System.Windows.Visibility.Visible;
                if (DefaultResult != MessageBoxResult.Cancel)
                    OK.IsDefault = true;
                else
                    Cancel.IsDefault = true;
                // IsCancel makes Escape click this button, so Escape runs Cancel_Click and reports
                // Cancel. The OK-only set has no cancel button, so Escape does nothing there.
                Cancel.IsCancel = true;
            }
            else if (Buttons == MessageBoxButton.YesNo)
            {
                if (DefaultResult == MessageBoxResult.None) DefaultResult = MessageBoxResult.No;
                Yes.Visibility = System.Windows.Visibility.Visible;
                No.Visibility = System.Windows.Visibility.Visible;
                if (DefaultResult != MessageBoxResult.No)
                    Yes.IsDefault = true;
                else
                    No.IsDefault = true;
                // This set has no Cancel button, so Escape maps to No instead.
                No.IsCancel = true;
            }
            else if (Buttons == MessageBoxButton.YesNoCancel)
            {
                if (DefaultResult == MessageBoxResult.None) DefaultResult = MessageBoxResult.Cancel;
                Yes.Visibility = System.Windows.Visibility.Visible;
                No.Visibility = System.Windows.Visibility.Visible;
                Cancel.Visibility = System.Windows.Visibility.Visible;
                // Any default other than No or Cancel, OK included, makes Yes the Enter button.
                if (DefaultResult != MessageBoxResult.No && DefaultResult != MessageBoxResult.Cancel)
                    Yes.IsDefault = true;
                else if (DefaultResult == MessageBoxResult.No)
                    No.IsDefault = true;
                else if (DefaultResult == MessageBoxResult.Cancel)
                    Cancel.IsDefault = true;
                Cancel.IsCancel = true;
            }

            // MessageBoxImage.Error and Stop share Hand's value, Warning shares Exclamation's, and
            // Information shares Asterisk's, so those names pick the same images. Any other value
            // collapses the image. Its Auto column then takes no width, which removes the 32-unit
            // image and its 10-unit right margin, 42 in all.
            if (Icon == MessageBoxImage.None)
                this.MessageImage.Visibility = System.Windows.Visibility.Collapsed;
            else if (Icon == MessageBoxImage.Hand)
                this.MessageImage.Source = new BitmapImage(new Uri("pack://application:,,,/Ralvovex.Controls;component/Resources/Error32.png"));
            else if (Icon == MessageBoxImage.Question)
                this.MessageImage.Source = new BitmapImage(new Uri("pack://application:,,,/Ralvovex.Controls;component/Resources/Help32.png"));
            else if (Icon == MessageBoxImage.Exclamation)
                this.MessageImage.Source = new BitmapImage(new Uri("pack://application:,,,/Ralvovex.Controls;component/Resources/Warning32.png"));
            else if (Icon == MessageBoxImage.Asterisk)
                this.MessageImage.Source = new BitmapImage(new Uri("pack://application:,,,/Ralvovex.Controls;component/Resources/Info32.png"));
            else
                this.MessageImage.Visibility = System.Windows.Visibility.Collapsed;

            // Result starts at the resolved default, so a window closed without any button click
            // (title bar close, Alt+F4) reports that value. For MessageBoxButton.OK with no
            // default given, that value is OK. Only the four button handlers call FinishedAction,
            // so such a close never reaches the callback.
            this.Result = DefaultResult;

            // Options is a flag set. RightAlign and RtlReading may be combined, and each one is
            // tested on its own.
            if ((Options & MessageBoxOptions.RightAlign) == MessageBoxOptions.RightAlign)
            {
                // Only the message text changes alignment; the button row keeps the alignment set
                // in the XAML.
                this.MessageText.TextAlignment = TextAlignment.Right;
            }

            if ((Options & MessageBoxOptions.RtlReading) == MessageBoxOptions.RtlReading)
            {
                // This mirrors the whole window: the icon moves to the right of the text, and the
                // button row, aligned Right in the XAML, ends up on the left.
                this.FlowDirection = System.Windows.FlowDirection.RightToLeft;
                this.MessageText.FlowDirection = System.Windows.FlowDirection.RightToLeft;
            }

            // The box is modal unless a callback is supplied. If ShowModeless is passed a null
            // callback, this stays true: the window still opens without blocking, but it reports
            // its choice to no one.
            IsDialog = true;

            if (FinishedAction != null)
            {
                this.FinishedAction = FinishedAction;
                IsDialog = false;
                ShowInTaskbar = false;
            }
        }

        /// <summary>
        /// Runs once the window handle exists, because Screen.FromHandle needs that handle to find
        /// the monitor the window opened on. The auto-sized window is then capped to half the
        /// working-area height and a third of its width, and TextWrapping in the XAML wraps long
        /// messages inside that width.
        /// </summary>
        private void Window_SourceInitialized(object sender, EventArgs e)
        {
            System.Windows.Interop.WindowInteropHelper helper = new System.Windows.Interop.WindowInteropHelper(this);
            System.Windows.Forms.Screen screen = System.Windows.Forms.Screen.FromHandle(helper.Handle);
            // Both divisions are integer divisions done before the decimal conversion. For
            // example, a 1040-high area gives a MaxHeight of 520, and a 1366-wide area gives a
            // MaxWidth of 455 rather than 455.33.
            this.MaxHeight = Convert.ToDouble(decimal.Round(screen.WorkingArea.Height / 2, 0, MidpointRounding.ToEven));
            this.MaxWidth = Convert.ToDouble(decimal.Round(screen.WorkingArea.Width / 3, 0, MidpointRounding.ToEven));
        }

        private void Yes_Click(object sender, RoutedEventArgs e)
        {
            // Result is set before the callback runs, so Result and the callback report the same
            // choice. The callback runs while the window is still open. If the callback throws,
            // Close is skipped.
            Result = MessageBoxResult.Yes;
            if (!IsDialog)
                FinishedAction(Result);
            Close();
        }

        private void No_Click(object sender, RoutedEventArgs e)
        {
            Result = MessageBoxResult.No;
            if (!IsDialog)
                FinishedAction(Result);
            Close();
        }

        private void OK_Click(object sender, RoutedEventArgs e)
        {
            Result = MessageBoxResult.OK;
            if (!IsDialog)
                FinishedAction(Result);
            Close();
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            // Escape also lands here in every button set that has a Cancel button.
            Result = MessageBoxResult.Cancel;
            if (!IsDialog)
                FinishedAction(Result);
            Close();
        }

        /// <summary>
        /// Displays a message box that has a message and returns a result.
        /// </summary>
        /// <param name="Message">A string that specifies the text to display.</param>
        /// <returns>A MessageBoxResult value that specifies which message box button is clicked by the user.</returns>
        public static MessageBoxResult Show(string Message)
        {
            // The static Show methods take arguments, so they stand beside the inherited instance
            // Show rather than hiding it. Each returns only after the window closes. The bool?
            // returned by ShowDialog is ignored, and Result carries the answer. The caption
            // defaults to "Message" and the buttons to OK.
            MessageBox msgbx = new MessageBox(null, Message, "Message", MessageBoxButton.OK, MessageBoxImage.None, MessageBoxResult.None, MessageBoxOptions.None, null);
            msgbx.ShowDialog();
            return msgbx.Result;
        }

        /// <summary>
        /// Displays a message box that has a message and returns a result.
        /// </summary>
        /// <param name="Owner">Window that will own the modal dialog box.</param>
        /// <param name="Message">A string that specifies the text to display.</param>
        /// <returns>A MessageBoxResult value that specifies which message box button is clicked by the user.</returns>
        public static MessageBoxResult Show(Window Owner, string Message)
        {
            // With an owner, the box centers on that window and stays above it.
            MessageBox msgbx = new MessageBox(Owner, Message, "Message", MessageBoxButton.OK, MessageBoxImage.None, MessageBoxResult.None, MessageBoxOptions.None, null);
            msgbx.ShowDialog();
            return msgbx.Result;
        }

        /// <summary>
        /// Displays a message box that has a message and title bar caption; and returns a result.
        /// </summary>
        /// <param name="Message">A string that specifies the text to display.</param>
        /// <param name="Caption">A string that specifies the title bar caption to display.</param>
        /// <returns>A MessageBoxResult value that specifies which message box button is clicked by the user.</returns>
        public static MessageBoxResult Show(string Message, string Caption)
        {
            MessageBox msgbx = new MessageBox(null, Message, Caption, MessageBoxButton.OK, MessageBoxImage.None, MessageBoxResult.None, MessageBoxOptions.None, null);
            msgbx.ShowDialog();
            return msgbx.Result;
        }

        /// <summary>
        /// Displays a message box that has a message and title bar caption; and returns a result.
        /// </summary>
        /// <param name="Owner">Window that will own the modal dialog box.</param>
        /// <param name="Message">A string that specifies the text to display.</param>
        /// <param name="Caption">A string that specifies the title bar caption to display.</param>
        /// <returns>A MessageBoxResult value that specifies which message box button is clicked by the user.</returns>
        public static MessageBoxResult Show(Window Owner, string Message, string Caption)
        {
            MessageBox msgbx = new MessageBox(Owner, Message, Caption, MessageBoxButton.OK, MessageBoxImage.None, MessageBoxResult.None, MessageBoxOptions.None, null);
            msgbx.ShowDialog();
            return msgbx.Result;
        }

        /// <summary>
        /// Displays a message box that has a message and title bar caption; and returns a result.
        /// </summary>
        /// <param name="Message">A string that specifies the text to display.</param>
        /// <param name="Caption">A string that specifies the title bar caption to display.</param>
        /// <param name="Buttons">A MessageBoxButton value that specifies which button or buttons to display.</param>
        /// <returns>A MessageBoxResult value that specifies which message box button is clicked by the user.</returns>
        public static MessageBoxResult Show(string Message, string Caption, MessageBoxButton Buttons)
        {
            // With DefaultResult None, the constructor's fallback for this button set decides
            // which button Enter presses.
            MessageBox msgbx = new MessageBox(null, Message, Caption, Buttons, MessageBoxImage.None, MessageBoxResult.None, MessageBoxOptions.None, null);
            msgbx.ShowDialog();
            return msgbx.Result;
        }

        /// <summary>
        /// Displays a message box that has a message and title bar caption; and returns a result.
        /// </summary>
        /// <param name="Owner">Window that will own the modal dialog box.</param>
        /// <param name="Message">A string that specifies the text to display.</param>
        /// <param name="Caption">A string that specifies the title bar caption to display.</param>
        /// <param name="Buttons">A MessageBoxButton value that specifies which button or buttons to display.</param>
        /// <returns>A MessageBoxResult value that specifies which message box button is clicked by the user.</returns>
        public static MessageBoxResult Show(Window Owner, string Message, string Caption, MessageBoxButton Buttons)
        {
            MessageBox msgbx = new MessageBox(Owner, Message, Caption, Buttons, MessageBoxImage.None, MessageBoxResult.None, MessageBoxOptions.None, null);
            msgbx.ShowDialog();
            return msgbx.Result;
        }

        /// <summary>
        /// Displays a message box that has a message and title bar caption; and returns a result.
        /// </summary>
        /// <param name="Message">A string that specifies the text to display.</param>
        /// <param name="Caption">A string that specifies the title bar caption to display.</param>
        /// <param name="Buttons">A MessageBoxButton value that specifies which button or buttons to display.</param>
        /// <param name="Icon">A MessageBoxImage value that specifies the icon to display.</param>
        /// <returns>A MessageBoxResult value that specifies which message box button is clicked by the user.</returns>
        public static MessageBoxResult Show(string Message, string Caption, MessageBoxButton Buttons, MessageBoxImage Icon)
        {
            // Icon values outside the four mapped ones show no image.
            MessageBox msgbx = new MessageBox(null, Message, Caption, Buttons, Icon, MessageBoxResult.None, MessageBoxOptions.None, null);
            msgbx.ShowDialog();
            return msgbx.Result;
        }

        /// <summary>
        /// Displays a message box that has a message and title bar caption; and returns a result.
        /// </summary>
        /// <param name="Owner">Window that will own the modal dialog box.</param>
        /// <param name="Message">A string that specifies the text to display.</param>
        /// <param name="Caption">A string that specifies the title bar caption to display.</param>
        /// <param name="Buttons">A MessageBoxButton value that specifies which button or buttons to display.</param>
        /// <param name="Icon">A MessageBoxImage value that specifies the icon to display.</param>
        /// <returns>A MessageBoxResult value that specifies which message box button is clicked by the user.</returns>
        public static MessageBoxResult Show(Window Owner, string Message, string Caption, MessageBoxButton Buttons, MessageBoxImage Icon)
        {
            MessageBox msgbx = new MessageBox(Owner, Message, Caption, Buttons, Icon, MessageBoxResult.None, MessageBoxOptions.None, null);
            msgbx.ShowDialog();
            return msgbx.Result;
        }

        /// <summary>
        /// Displays a message box that has a message and title bar caption; and returns a result.
        /// </summary>
        /// <param name="Message">A string that specifies the text to display.</param>
        /// <param name="Caption">A string that specifies the title bar caption to display.</param>
        /// <param name="Buttons">A MessageBoxButton value that specifies which button or buttons to display.</param>
        /// <param name="Icon">A MessageBoxImage value that specifies the icon to display.</param>
        /// <param name="DefaultResult">A MessageBoxResult value that specifies the default result of the message box.</param>
        /// <returns>A MessageBoxResult value that specifies which message box button is clicked by the user.</returns>
        public static MessageBoxResult Show(string Message, string Caption, MessageBoxButton Buttons, MessageBoxImage Icon, MessageBoxResult DefaultResult)
        {
            // DefaultResult also becomes the reported result when the window closes without a
            // button click.
            MessageBox msgbx = new MessageBox(null, Message, Caption, Buttons, Icon, DefaultResult, MessageBoxOptions.None, null);
            msgbx.ShowDialog();
            return msgbx.Result;
        }

        /// <summary>
        /// Displays a message box that has a message and title bar caption; and returns a result.
        /// </summary>
        /// <param name="Owner">Window that will own the modal dialog box.</param>
        /// <param name="Message">A string that specifies the text to display.</param>
        /// <param name="Caption">A string that specifies the title bar caption to display.</param>
        /// <param name="Buttons">A MessageBoxButton value that specifies which button or buttons to display.</param>
        /// <param name="Icon">A MessageBoxImage value that specifies the icon to display.</param>
        /// <param name="DefaultResult">A MessageBoxResult value that specifies the default result of the message box.</param>
        /// <returns>A MessageBoxResult value that specifies which message box button is clicked by the user.</returns>
        public static MessageBoxResult Show(Window Owner, string Message, string Caption, MessageBoxButton Buttons, MessageBoxImage Icon, MessageBoxResult DefaultResult)
        {
            MessageBox msgbx = new MessageBox(Owner, Message, Caption, Buttons, Icon, DefaultResult, MessageBoxOptions.None, null);
            msgbx.ShowDialog();
            return msgbx.Result;
        }

        /// <summary>
        /// Displays a message box that has a message and title bar caption; and returns a result.
        /// </summary>
        /// <param name="Message">A string that specifies the text to display.</param>
        /// <param name="Caption">A string that specifies the title bar caption to display.</param>
        /// <param name="Buttons">A MessageBoxButton value that specifies which button or buttons to display.</param>
        /// <param name="Icon">A MessageBoxImage value that specifies the icon to display.</param>
        /// <param name="DefaultResult">A MessageBoxResult value that specifies the default result of the message box.</param>
        /// <param name="Options">A MessageBoxOptions value object that specifies the options.</param>
        /// <returns>A MessageBoxResult value that specifies which message box button is clicked by the user.</returns>
        public static MessageBoxResult Show(string Message, string Caption, MessageBoxButton Buttons, MessageBoxImage Icon, MessageBoxResult DefaultResult, MessageBoxOptions Options)
        {
            // Options can right-align the text, mirror the window, or do both.
            MessageBox msgbx = new MessageBox(null, Message, Caption, Buttons, Icon, DefaultResult, Options, null);
            msgbx.ShowDialog();
            return msgbx.Result;
        }

        /// <summary>
        /// Displays a message box that has a message and title bar caption; and returns a result.
        /// </summary>
        /// <param name="Owner">Window that will own the modal dialog box.</param>
        /// <param name="Message">A string that specifies the text to display.</param>
        /// <param name="Caption">A string that specifies the title bar caption to display.</param>
        /// <param name="Buttons">A MessageBoxButton value that specifies which button or buttons to display.</param>
        /// <param name="Icon">A MessageBoxImage value that specifies the icon to display.</param>
        /// <param name="DefaultResult">A MessageBoxResult value that specifies the default result of the message box.</param>
        /// <param name="Options">A MessageBoxOptions value object that specifies the options.</param>
        /// <returns>A MessageBoxResult value that specifies which message box button is clicked by the user.</returns>
        public static MessageBoxResult Show(Window Owner, string Message, string Caption, MessageBoxButton Buttons, MessageBoxImage Icon, MessageBoxResult DefaultResult, MessageBoxOptions Options)
        {
            MessageBox msgbx = new MessageBox(Owner, Message, Caption, Buttons, Icon, DefaultResult, Options, null);
            msgbx.ShowDialog();
            return msgbx.Result;
        }

        /// <summary>
        /// Displays a modeless message box that has a message.
        /// </summary>
        /// <param name="FinishedAction">Action to perform when the message box has finished displaying.</param>
        /// <param name="Message">A string that specifies the text to display.</param>
        public static void ShowModeless(Action<MessageBoxResult> FinishedAction, string Message)
        {
            // This returns as soon as the window is shown, and WPF keeps the open window alive.
            // FinishedAction runs only when one of the four buttons is clicked.
            MessageBox msgbx = new MessageBox(null, Message, "Message", MessageBoxButton.OK, MessageBoxImage.None, MessageBoxResult.None, MessageBoxOptions.None, FinishedAction);
            // No parameterless Show is declared in this class, so this call binds to the inherited
            // Window.Show, which returns at once.
            msgbx.Show();
        }

        /// <summary>
        /// Displays a modeless message box that has a message.
        /// </summary>
        /// <param name="FinishedAction">Action to perform when the message box has finished displaying.</param>
        /// <param name="Owner">Window that will own the modeless dialog box.</param>
        /// <param name="Message">A string that specifies the text to display.</param>
        public static void ShowModeless(Action<MessageBoxResult> FinishedAction, Window Owner, string Message)
        {
            // With an owner, the box centers on that window, and it closes when the owner closes.
            // The callback is not called in that case.
            MessageBox msgbx = new MessageBox(Owner, Message, "Message", MessageBoxButton.OK, MessageBoxImage.None, MessageBoxResult.None, MessageBoxOptions.None, FinishedAction);
            msgbx.Show();
        }

        /// <summary>
        /// Displays a modeless message box that has a message and title bar caption.
        /// </summary>
        /// <param name="FinishedAction">Action to perform when the message box has finished displaying.</param>
        /// <param name="Message">A string that specifies the text to display.</param>
        /// <param name="Caption">A string that specifies the title bar caption to display.</param>
        public static void ShowModeless(Action<MessageBoxResult> FinishedAction, string Message, string Caption)
        {
            MessageBox msgbx = new MessageBox(null, Message, Caption, MessageBoxButton.OK, MessageBoxImage.None, MessageBoxResult.None, MessageBoxOptions.None, FinishedAction);
            msgbx.Show();
        }

        /// <summary>
        /// Displays a modeless message box that has a message and title bar caption.
        /// </summary>
        /// <param name="FinishedAction">Action to perform when the message box has finished displaying.</param>
        /// <param name="Owner">Window that will own the modeless dialog box.</param>
        /// <param name="Message">A string that specifies the text to display.</param>
        /// <param name="Caption">A string that specifies the title bar caption to display.</param>
        public static void ShowModeless(Action<MessageBoxResult> FinishedAction, Window Owner, string Message, string Caption)
        {
            MessageBox msgbx = new MessageBox(Owner, Message, Caption, MessageBoxButton.OK, MessageBoxImage.None, MessageBoxResult.None, MessageBoxOptions.None, FinishedAction);
            msgbx.Show();
        }

        /// <summary>
        /// Displays a modeless message box that has a message and title bar caption.
        /// </summary>
        /// <param name="FinishedAction">Action to perform when the message box has finished displaying.</param>
        /// <param name="Message">A string that specifies the text to display.</param>
        /// <param name="Caption">A string that specifies the title bar caption to display.</param>
        /// <param name="Buttons">A MessageBoxButton value that specifies which button or buttons to display.</param>
        public static void ShowModeless(Action<MessageBoxResult> FinishedAction, string Message, string Caption, MessageBoxButton Buttons)
        {
            MessageBox msgbx = new MessageBox(null, Message, Caption, Buttons, MessageBoxImage.None, MessageBoxResult.None, MessageBoxOptions.None, FinishedAction);
            msgbx.Show();
        }

        /// <summary>
        /// Displays a modeless message box that has a message and title bar caption.
        /// </summary>
        /// <param name="FinishedAction">Action to perform when the message box has finished displaying.</param>
        /// <param name="Owner">Window that will own the modeless dialog box.</param>
        /// <param name="Message">A string that specifies the text to display.</param>
        /// <param name="Caption">A string that specifies the title bar caption to display.</param>
        /// <param name="Buttons">A MessageBoxButton value that specifies which button or buttons to display.</param>
        public static void ShowModeless(Action<MessageBoxResult> FinishedAction, Window Owner, string Message, string Caption, MessageBoxButton Buttons)
        {
            MessageBox msgbx = new MessageBox(Owner, Message, Caption, Buttons, MessageBoxImage.None, MessageBoxResult.None, MessageBoxOptions.None, FinishedAction);
            msgbx.Show();
        }

        /// <summary>
        /// Displays a modeless message box that has a message and title bar caption.
        /// </summary>
        /// <param name="FinishedAction">Action to perform when the message box has finished displaying.</param>
        /// <param name="Message">A string that specifies the text to display.</param>
        /// <param name="Caption">A string that specifies the title bar caption to display.</param>
        /// <param name="Buttons">A MessageBoxButton value that specifies which button or buttons to display.</param>
        /// <param name="Icon">A MessageBoxImage value that specifies the icon to display.</param>
        public static void ShowModeless(Action<MessageBoxResult> FinishedAction, string Message, string Caption, MessageBoxButton Buttons, MessageBoxImage Icon)
        {
            MessageBox msgbx = new MessageBox(null, Message, Caption, Buttons, Icon, MessageBoxResult.None, MessageBoxOptions.None, FinishedAction);
            msgbx.Show();
        }

        /// <summary>
        /// Displays a modeless message box that has a message and title bar caption.
        /// </summary>
        /// <param name="FinishedAction">Action to perform when the message box has finished displaying.</param>
        /// <param name="Owner">Window that will own the modeless dialog box.</param>
        /// <param name="Message">A string that specifies the text to display.</param>
        /// <param name="Caption">A string that specifies the title bar caption to display.</param>
        /// <param name="Buttons">A MessageBoxButton value that specifies which button or buttons to display.</param>
        /// <param name="Icon">A MessageBoxImage value that specifies the icon to display.</param>
        public static void ShowModeless(Action<MessageBoxResult> FinishedAction, Window Owner, string Message, string Caption, MessageBoxButton Buttons, MessageBoxImage Icon)
        {
            MessageBox msgbx = new MessageBox(Owner, Message, Caption, Buttons, Icon, MessageBoxResult.None, MessageBoxOptions.None, FinishedAction);
            msgbx.Show();
        }

        /// <summary>
        /// Displays a modeless message box that has a message and title bar caption.
        /// </summary>
        /// <param name="FinishedAction">Action to perform when the message box has finished displaying.</param>
        /// <param name="Message">A string that specifies the text to display.</param>
        /// <param name="Caption">A string that specifies the title bar caption to display.</param>
        /// <param name="Buttons">A MessageBoxButton value that specifies which button or buttons to display.</param>
        /// <param name="Icon">A MessageBoxImage value that specifies the icon to display.</param>
        /// <param name="DefaultResult">A MessageBoxResult value that specifies the default result of the message box.</param>
        public static void ShowModeless(Action<MessageBoxResult> FinishedAction, string Message, string Caption, MessageBoxButton Buttons, MessageBoxImage Icon, MessageBoxResult DefaultResult)
        {
            MessageBox msgbx = new MessageBox(null, Message, Caption, Buttons, Icon, DefaultResult, MessageBoxOptions.None, FinishedAction);
            msgbx.Show();
        }

        /// <summary>
        /// Displays a modeless message box that has a message and title bar caption.
        /// </summary>
        /// <param name="FinishedAction">Action to perform when the message box has finished displaying.</param>
        /// <param name="Owner">Window that will own the modeless dialog box.</param>
        /// <param name="Message">A string that specifies the text to display.</param>
        /// <param name="Caption">A string that specifies the title bar caption to display.</param>
        /// <param name="Buttons">A MessageBoxButton value that specifies which button or buttons to display.</param>
        /// <param name="Icon">A MessageBoxImage value that specifies the icon to display.</param>
        /// <param name="DefaultResult">A MessageBoxResult value that specifies the default result of the message box.</param>
        public static void ShowModeless(Action<MessageBoxResult> FinishedAction, Window Owner, string Message, string Caption, MessageBoxButton Buttons, MessageBoxImage Icon, MessageBoxResult DefaultResult)
        {
            MessageBox msgbx = new MessageBox(Owner, Message, Caption, Buttons, Icon, DefaultResult, MessageBoxOptions.None, FinishedAction);
            msgbx.Show();
        }

        /// <summary>
        /// Displays a modeless message box that has a message and title bar caption.
        /// </summary>
        /// <param name="FinishedAction">Action to perform when the message box has finished displaying.</param>
        /// <param name="Message">A string that specifies the text to display.</param>
        /// <param name="Caption">A string that specifies the title bar caption to display.</param>
        /// <param name="Buttons">A MessageBoxButton value that specifies which button or buttons to display.</param>
        /// <param name="Icon">A MessageBoxImage value that specifies the icon to display.</param>
        /// <param name="DefaultResult">A MessageBoxResult value that specifies the default result of the message box.</param>
        /// <param name="Options">A MessageBoxOptions value object that specifies the options.</param>
        public static void ShowModeless(Action<MessageBoxResult> FinishedAction, string Message, string Caption, MessageBoxButton Buttons, MessageBoxImage Icon, MessageBoxResult DefaultResult, MessageBoxOptions Options)
        {
            MessageBox msgbx = new MessageBox(null, Message, Caption, Buttons, Icon, DefaultResult, Options, FinishedAction);
            msgbx.Show();
        }

        /// <summary>
        /// Displays a modeless message box that has a message and title bar caption.
        /// </summary>
        /// <param name="FinishedAction">Action to perform when the message box has finished displaying.</param>
        /// <param name="Owner">Window that will own the modeless dialog box.</param>
        /// <param name="Message">A string that specifies the text to display.</param>
        /// <param name="Caption">A string that specifies the title bar caption to display.</param>
        /// <param name="Buttons">A MessageBoxButton value that specifies which button or buttons to display.</param>
        /// <param name="Icon">A MessageBoxImage value that specifies the icon to display.</param>
        /// <param name="DefaultResult">A MessageBoxResult value that specifies the default result of the message box.</param>
        /// <param name="Options">A MessageBoxOptions value object that specifies the options.</param>
        public static void ShowModeless(Action<MessageBoxResult> FinishedAction, Window Owner, string Message, string Caption, MessageBoxButton Buttons, MessageBoxImage Icon, MessageBoxResult DefaultResult, MessageBoxOptions Options)
        {
            MessageBox msgbx = new MessageBox(Owner, Message, Caption, Buttons, Icon, DefaultResult, Options, FinishedAction);
            msgbx.Show();
        }
    }
}
