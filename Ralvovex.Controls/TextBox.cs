/*
 * Extends the WPF text box so edits are validated and then batched into a bubbling Updated event.
 * Each text change first raises Validate, whose handlers may clear IsValid on the args; an invalid
 * result sets IsInvalid and stops further handling of that change. Valid user edits increment a
 * counter and restart a dispatcher timer, and Updated fires when the counter reaches ChangeCount,
 * when the timer ticks after AutoUpdateDelay, or when focus leaves with edits pending.
 * ExternalText lets code push text in without it counting as an edit, or, with IsUpdatable set,
 * keep it apart from Text and flag IsUpdated.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;

namespace Ralvovex.Controls
{
    /// <summary>
    /// Stock TextBox with Label and more.
    /// </summary>
    public class TextBox : System.Windows.Controls.TextBox
    {
        /// <summary>
        /// Restarted on every counted edit, so it ticks only once AutoUpdateDelay passes with no
        /// further counted edit; OnUpdated stops it.
        /// </summary>
        private DispatcherTimer AutoUpdateTimer;
        /// <summary>
        /// Bubbles, so a parent element can handle Updated for all its text boxes in one place.
        /// </summary>
        public static RoutedEvent UpdatedEvent = EventManager.RegisterRoutedEvent("Updated", RoutingStrategy.Bubble, typeof (RoutedEventHandler), typeof (TextBox));
        public event RoutedEventHandler Updated { add { AddHandler(UpdatedEvent, value); } remove { RemoveHandler(UpdatedEvent, value); } }
        /// <summary>
        /// Every handler on the bubbling route sees the same args, so the last one to write IsValid
        /// decides the result.
        /// </summary>
        public static RoutedEvent ValidateEvent = EventManager.RegisterRoutedEvent("Validate", RoutingStrategy.Bubble, typeof (ValidateEventHandler), typeof (TextBox));
        public event ValidateEventHandler Validate { add { AddHandler(ValidateEvent, value); } remove { RemoveHandler(ValidateEvent, value); } }
        public delegate void ValidateEventHandler(object sender, ValidateEventArgs e);
        public static DependencyProperty LabelTextProperty = DependencyProperty.Register("LabelText", typeof (string), typeof (TextBox));
        public string LabelText { get { return (string)GetValue(LabelTextProperty); } set { SetValue(LabelTextProperty, value); } }
        public static DependencyProperty LabelTextColorProperty = DependencyProperty.Register("LabelTextColor", typeof (Brush), typeof (TextBox));
        public Brush LabelTextColor { get { return (Brush)GetValue(LabelTextColorProperty); } set { SetValue(LabelTextColorProperty, value); } }
        public static DependencyProperty IsUpdatableProperty = DependencyProperty.Register("IsUpdatable", typeof(bool), typeof(TextBox));
        public bool IsUpdatable { get { return (bool)GetValue(IsUpdatableProperty); } set { SetValue(IsUpdatableProperty, value); } }
        public static DependencyProperty IsRequiredProperty = DependencyProperty.Register("IsRequired", typeof(bool), typeof(TextBox));
        public bool IsRequired { get { return (bool)GetValue(IsRequiredProperty); } set { SetValue(IsRequiredProperty, value); } }
        /// <summary>
        /// Only code in this assembly holds these keys; outside it both values are read-only and
        /// start as false.
        /// </summary>
        internal static DependencyPropertyKey IsUpdatedPropertyKey = DependencyProperty.RegisterReadOnly("IsUpdated", typeof(bool), typeof(TextBox), new PropertyMetadata(false));
        internal static DependencyPropertyKey IsInvalidPropertyKey = DependencyProperty.RegisterReadOnly("IsInvalid", typeof(bool), typeof(TextBox), new PropertyMetadata(false));
        public static readonly DependencyProperty IsUpdatedProperty = IsUpdatedPropertyKey.DependencyProperty;
        public static readonly DependencyProperty IsInvalidProperty = IsInvalidPropertyKey.DependencyProperty;
        public bool IsUpdated { get { return (bool)GetValue(IsUpdatedProperty); } private set { SetValue(IsUpdatedPropertyKey, value); } }
        public bool IsInvalid { get { return (bool)GetValue(IsInvalidProperty); } private set { SetValue(IsInvalidPropertyKey, value); } }
        /// <summary>
        /// Refreshed on every text change; false exactly when Text is the empty string.
        /// </summary>
        private static DependencyPropertyKey HasTextPropertyKey = DependencyProperty.RegisterReadOnly("HasText", typeof (bool), typeof (TextBox), new PropertyMetadata(false));
        public static DependencyProperty HasTextProperty = HasTextPropertyKey.DependencyProperty;
        public bool HasText { get { return (bool)GetValue(HasTextProperty); } private set { SetValue(HasTextPropertyKey, value); } }
        /// <summary>
        /// Defaults to two seconds, which the constructor copies into the timer; later changes
        /// reach the timer through OnAutoUpdateDelayChanged.
        /// </summary>
        public static DependencyProperty AutoUpdateDelayProperty = DependencyProperty.Register("AutoUpdateDelay", typeof (Duration), typeof (TextBox), new FrameworkPropertyMetadata(new Duration(new TimeSpan(0, 0, 0, 2)), OnAutoUpdateDelayChanged));
        public Duration AutoUpdateDelay { get { return (Duration)GetValue(AutoUpdateDelayProperty); } set { SetValue(AutoUpdateDelayProperty, value); } }
        public static DependencyProperty ExternalTextProperty = DependencyProperty.Register("ExternalText", typeof(string), typeof(TextBox));
        /// <summary>
        /// With IsUpdatable false this is just Text, and setting it writes Text while
        /// UpdatingExternalText is raised, so the change is validated but not counted. With
        /// IsUpdatable true the value is stored on its own, IsUpdated is set, and Text keeps what
        /// was typed.
        /// </summary>
        public string ExternalText { get { if (IsUpdatable) return (string)GetValue(ExternalTextProperty); else return this.Text; } set { UpdatingExternalText = true; if (IsUpdatable == false) this.Text = value; else { SetValue(ExternalTextProperty, value); IsUpdated = true; } UpdatingExternalText = false; } }
        /// <summary>
        /// Counted edits that force Updated before the timer ticks; with the default of 5, the
        /// fifth quick valid change raises it at once.
        /// </summary>
        public static DependencyProperty ChangeCountProperty = DependencyProperty.Register("ChangeCount", typeof(int), typeof(TextBox), new FrameworkPropertyMetadata(5));
        public int ChangeCount { get { return (int)GetValue(ChangeCountProperty); } set { SetValue(ChangeCountProperty, value); } }
        /// <summary>
        /// Valid, non-external text changes since the last Updated; OnUpdated resets it to zero.
        /// </summary>
        private int UpdateCount = 0;
        /// <summary>
        /// True only while the ExternalText setter runs, so OnTextChanged can skip counting the
        /// change it triggers.
        /// </summary>
        private bool UpdatingExternalText = false;

        public static readonly DependencyProperty CornerRadiusProperty = DependencyProperty.Register("CornerRadius", typeof(CornerRadius), typeof(TextBox));
        public CornerRadius CornerRadius { get { return (CornerRadius)GetValue(CornerRadiusProperty); } set { SetValue(CornerRadiusProperty, value); } }
        public static DependencyProperty IsHaloEnabledProperty = DependencyProperty.Register("IsHaloEnabled", typeof(bool), typeof(TextBox));
        public bool IsHaloEnabled { get { return (bool)GetValue(IsHaloEnabledProperty); } set { SetValue(IsHaloEnabledProperty, value); } }

        static TextBox() { DefaultStyleKeyProperty.OverrideMetadata(typeof(TextBox), new FrameworkPropertyMetadata(typeof(TextBox))); }
        public TextBox()
        {
            AutoUpdateTimer = new DispatcherTimer(); 
            AutoUpdateTimer.Interval = AutoUpdateDelay.TimeSpan; 
            AutoUpdateTimer.Tick += OnAutoUpdateTimerTick;
        }

        /// <summary>
        /// Stopping the timer and clearing the count first keeps a pending tick or a later focus
        /// loss from raising Updated again for the same edits.
        /// </summary>
        protected virtual void OnUpdated() { AutoUpdateTimer.Stop(); UpdateCount = 0; RoutedEventArgs e = new RoutedEventArgs(UpdatedEvent, this); RaiseEvent(e); }
        /// <summary>
        /// The args start with IsValid true, so with no handlers the text passes; IsInvalid mirrors
        /// the final answer, which is also returned.
        /// </summary>
        public virtual bool OnValidate() { ValidateEventArgs e = new ValidateEventArgs(ValidateEvent, this); RaiseEvent(e); IsInvalid = !e.IsValid; return e.IsValid; }
        private void OnAutoUpdateTimerTick(object o, EventArgs e) { this.OnUpdated(); }
        /// <summary>
        /// Stopping drops a pending tick but keeps UpdateCount, so those edits still fire on the
        /// next counted change, tick or focus loss.
        /// </summary>
        private static void OnAutoUpdateDelayChanged(DependencyObject o, DependencyPropertyChangedEventArgs e) { TextBox p = o as TextBox; if (p != null) { p.AutoUpdateTimer.Interval = ((Duration)e.NewValue).TimeSpan; p.AutoUpdateTimer.Stop(); } }

        protected override void OnTextChanged(TextChangedEventArgs e) { base.OnTextChanged(e);
            HasText = (Text != "");
            // An invalid edit returns here without touching the count or the timer, so a timer
            // started by an earlier valid edit keeps running.
            if (OnValidate() == false) return;
            // Text set through ExternalText is validated above but never counted toward an update.
            if(UpdatingExternalText) return;
            // Example with ChangeCount 5 and the default delay: three quick edits leave
            // UpdateCount at 3 and the timer running, so Updated fires two seconds after the
            // third.
            AutoUpdateTimer.Stop(); UpdateCount++; if (UpdateCount >= ChangeCount) this.OnUpdated(); else AutoUpdateTimer.Start();
        }
        protected override void OnLostKeyboardFocus(System.Windows.Input.KeyboardFocusChangedEventArgs e)
        {
            base.OnLostKeyboardFocus(e);
            // Leaving the box flushes pending edits at once instead of waiting for the timer.
            if(UpdateCount!=0) OnUpdated();
        }
    }
    /// <summary>
    /// Carries the validation verdict along the Validate route; every constructor starts it as
    /// valid, so handlers only need to report failures.
    /// </summary>
    public class ValidateEventArgs : RoutedEventArgs
    {
        private bool isValid;
        public bool IsValid { get { return this.isValid; } set { this.isValid = value; } }
        public ValidateEventArgs() { IsValid=true; }
        public ValidateEventArgs(RoutedEvent routedEvent) : base(routedEvent) { IsValid = true; }
        public ValidateEventArgs(RoutedEvent routedEvent, object source) : base(routedEvent, source) { IsValid = true; }
    }
}
