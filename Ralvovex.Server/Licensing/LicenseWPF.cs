/*
 * Wraps the values of a License in a WPF DependencyObject so they can be bound to WPF controls,
 * and converts them back. Values move between the two types by reflection: each one is read from
 * or written to a non-public instance field of License whose name is the property name plus
 * "Field", so the copy code depends on those field names and not on any property of License.
 * Sixteen values are dependency properties, while ID and CustomerID live in plain fields. The
 * constructor copies on the calling thread. The two implicit operators run the same copy, but
 * first move onto the Application.Current dispatcher thread when called from another thread,
 * because a DependencyObject may only be read or written on the thread that owns it.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Reflection;
using System.Windows.Threading;

namespace Ralvovex.Server.Licensing
{
    /// <summary>
    /// A DependencyObject is tied to the thread that creates it, so every dependency-property
    /// getter and setter below must run on that thread. An instance built by the LicenseWPF
    /// implicit operator is always created on the application dispatcher thread.
    /// </summary>
    public class LicenseWPF : DependencyObject
    {

        /// <summary>
        /// Registered without metadata, so until a value is set the property reads as Guid.Empty.
        /// The registered name "ProductID" has to match the CLR wrapper's name, because WPF
        /// bindings and XAML find the dependency property by that name.
        /// </summary>
        public static readonly DependencyProperty ProductIDProperty =
          DependencyProperty.Register("ProductID", typeof(Guid), typeof(LicenseWPF)
        );

        /// <summary>
        /// Reference-typed and registered without metadata, so it reads as null until it is set. A
        /// null copied from LicenseeNameField is stored as null.
        /// </summary>
        public static readonly DependencyProperty LicenseeNameProperty =
          DependencyProperty.Register("LicenseeName", typeof(string), typeof(LicenseWPF)
        );

        /// <summary>
        /// Same pattern as LicenseeName: a string with a null default. The copy code passes the
        /// value through unchanged in both directions.
        /// </summary>
        public static readonly DependencyProperty KeyProperty =
          DependencyProperty.Register("Key", typeof(string), typeof(LicenseWPF)
        );

        /// <summary>
        /// Defaults to 0 when never set, for example when License has no MaxComputersField or its
        /// value is not a boxed int.
        /// </summary>
        public static readonly DependencyProperty MaxComputersProperty =
          DependencyProperty.Register("MaxComputers", typeof(int), typeof(LicenseWPF)
        );

        /// <summary>
        /// The value is a plain List, not an observable collection. Assigning a new list raises a
        /// property change, but adding or removing entries in place does not, so a bound view only
        /// refreshes when the whole list is replaced.
        /// </summary>
        public static readonly DependencyProperty ComputersProperty =
          DependencyProperty.Register("Computers", typeof(List<LicenseComputer>), typeof(LicenseWPF)
        );

        /// <summary>
        /// All boolean dependency properties here default to false. When a conversion cannot read
        /// the matching field, false is what the copy ends up with.
        /// </summary>
        public static readonly DependencyProperty IsRenewableProperty =
          DependencyProperty.Register("IsRenewable", typeof(bool), typeof(LicenseWPF)
        );

        public static readonly DependencyProperty IsAutoRenewableProperty =
          DependencyProperty.Register("IsAutoRenewable", typeof(bool), typeof(LicenseWPF)
        );

        /// <summary>
        /// Defaults to DateTime.MinValue. The value is copied as it is stored, with no conversion
        /// of Kind or time zone.
        /// </summary>
        public static readonly DependencyProperty LastRenewalDateProperty =
          DependencyProperty.Register("LastRenewalDate", typeof(DateTime), typeof(LicenseWPF)
        );

        /// <summary>
        /// Defaults to TimeSpan.Zero when never set.
        /// </summary>
        public static readonly DependencyProperty RenewalDurationProperty =
          DependencyProperty.Register("RenewalDuration", typeof(TimeSpan), typeof(LicenseWPF)
        );

        /// <summary>
        /// The support flags and dates below follow the same rules as the renewal values above:
        /// they are registered without metadata and default to false, DateTime.MinValue or
        /// TimeSpan.Zero.
        /// </summary>
        public static readonly DependencyProperty IsSupportProperty =
          DependencyProperty.Register("IsSupport", typeof(bool), typeof(LicenseWPF)
        );

        public static readonly DependencyProperty IsSupportAutoRenewableProperty =
          DependencyProperty.Register("IsSupportAutoRenewable", typeof(bool), typeof(LicenseWPF)
        );

        /// <summary>
        /// Copied like LastRenewalDate, as the stored DateTime value with nothing changed.
        /// </summary>
        public static readonly DependencyProperty LastSupportRenewalDateProperty =
          DependencyProperty.Register("LastSupportRenewalDate", typeof(DateTime), typeof(LicenseWPF)
        );

        public static readonly DependencyProperty SupportRenewalDurationProperty =
          DependencyProperty.Register("SupportRenewalDuration", typeof(TimeSpan), typeof(LicenseWPF)
        );

        /// <summary>
        /// The three support flags from here to SupportServicePacksProperty are independent
        /// booleans. No code in this class links them to each other or to IsSupport.
        /// </summary>
        public static readonly DependencyProperty SupportHotFixesProperty =
          DependencyProperty.Register("SupportHotFixes", typeof(bool), typeof(LicenseWPF)
        );

        public static readonly DependencyProperty SupportSecurityFixesProperty =
          DependencyProperty.Register("SupportSecurityFixes", typeof(bool), typeof(LicenseWPF)
        );

        public static readonly DependencyProperty SupportServicePacksProperty =
          DependencyProperty.Register("SupportServicePacks", typeof(bool), typeof(LicenseWPF)
        );

        /// <summary>
        /// Plain backing field, outside the dependency property system.
        /// </summary>
        Guid _ID;
        /// <summary>
        /// A plain CLR property, not a dependency property. Setting it does not go through
        /// SetValue, so it raises no property-change notification, and a binding that targets it
        /// will not see later changes.
        /// </summary>
        public Guid ID
        {
            get { return _ID; }
            set { _ID = value; }
        }

        Guid _CustomerID;
        /// <summary>
        /// Stored like ID in an ordinary field. It has no registered dependency property and sends
        /// no change notification.
        /// </summary>
        public Guid CustomerID
        {
            get { return _CustomerID; }
            set { _CustomerID = value; }
        }

        /// <summary>
        /// The getter unboxes the value that GetValue returns. Like every dependency-property
        /// wrapper here, it must be called on the thread that owns this object.
        /// </summary>
        public Guid ProductID
        {
            get { return (Guid)GetValue(ProductIDProperty); }
            set { SetValue(ProductIDProperty, value); }
        }

        public string LicenseeName
        {
            get { return (string)GetValue(LicenseeNameProperty); }
            set { SetValue(LicenseeNameProperty, value); }
        }

        public string Key
        {
            get { return (string)GetValue(KeyProperty); }
            set { SetValue(KeyProperty, value); }
        }

        public int MaxComputers
        {
            get { return (int)GetValue(MaxComputersProperty); }
            set { SetValue(MaxComputersProperty, value); }
        }

        /// <summary>
        /// Returns the list instance that is stored, not a copy. Changes made through this
        /// reference change the list this object holds.
        /// </summary>
        public List<LicenseComputer> Computers
        {
            get { return (List<LicenseComputer>)GetValue(ComputersProperty); }
            set { SetValue(ComputersProperty, value); }
        }

        public bool IsRenewable
        {
            get { return (bool)GetValue(IsRenewableProperty); }
            set { SetValue(IsRenewableProperty, value); }
        }

        public bool IsAutoRenewable
        {
            get { return (bool)GetValue(IsAutoRenewableProperty); }
            set { SetValue(IsAutoRenewableProperty, value); }
        }

        public DateTime LastRenewalDate
        {
            get { return (DateTime)GetValue(LastRenewalDateProperty); }
            set { SetValue(LastRenewalDateProperty, value); }
        }

        public TimeSpan RenewalDuration
        {
            get { return (TimeSpan)GetValue(RenewalDurationProperty); }
            set { SetValue(RenewalDurationProperty, value); }
        }

        public bool IsSupport
        {
            get { return (bool)GetValue(IsSupportProperty); }
            set { SetValue(IsSupportProperty, value); }
        }

        public bool IsSupportAutoRenewable
        {
            get { return (bool)GetValue(IsSupportAutoRenewableProperty); }
            set { SetValue(IsSupportAutoRenewableProperty, value); }
        }

        public DateTime LastSupportRenewalDate
        {
            get { return (DateTime)GetValue(LastSupportRenewalDateProperty); }
            set { SetValue(LastSupportRenewalDateProperty, value); }
        }

        public TimeSpan SupportRenewalDuration
        {
            get { return (TimeSpan)GetValue(SupportRenewalDurationProperty); }
            set { SetValue(SupportRenewalDurationProperty, value); }
        }

        public bool SupportHotFixes
        {
            get { return (bool)GetValue(SupportHotFixesProperty); }
            set { SetValue(SupportHotFixesProperty, value); }
        }

        public bool SupportSecurityFixes
        {
            get { return (bool)GetValue(SupportSecurityFixesProperty); }
            set { SetValue(SupportSecurityFixesProperty, value); }
        }

        public bool SupportServicePacks
        {
            get { return (bool)GetValue(SupportServicePacksProperty); }
            set { SetValue(SupportServicePacksProperty, value); }
        }

        /// <summary>
        /// Builds the wrapper from a License on the calling thread, which then owns the new object.
        /// Data must not be null, because Data.GetType() throws on null. Each value is copied on
        /// its own, so a missing or mistyped field leaves only that property at its default and the
        /// copy goes on.
        /// </summary>
        public LicenseWPF(License Data)
        {
            // Uses the runtime type of Data, so the field lookups run against whatever type the
            // object actually is.
            Type t_DT = Data.GetType();

            // GetField returns null when no non-public instance field has this exact name. In that
            // case the whole block is skipped and ID stays Guid.Empty.
            FieldInfo f_ID = t_DT.GetField("IDField", BindingFlags.NonPublic | BindingFlags.Instance);
            if (f_ID != null)
            {
                try
                {
                    // The unboxing cast throws if the field holds another type or is null. The
                    // empty catch then swallows the exception, so ID keeps its previous value
                    // instead of the constructor failing.
                    Guid v_ID = (Guid)f_ID.GetValue(Data);

                    this.ID = v_ID;
                }
                catch { }
            }

            FieldInfo f_CustomerID = t_DT.GetField("CustomerIDField", BindingFlags.NonPublic | BindingFlags.Instance);
            if (f_CustomerID != null)
            {
                try
                {
                    Guid v_CustomerID = (Guid)f_CustomerID.GetValue(Data);

                    this.CustomerID = v_CustomerID;
                }
                catch { }
            }

            FieldInfo f_ProductID = t_DT.GetField("ProductIDField", BindingFlags.NonPublic | BindingFlags.Instance);
            if (f_ProductID != null)
            {
                try
                {
                    Guid v_ProductID = (Guid)f_ProductID.GetValue(Data);

                    this.ProductID = v_ProductID;
                }
                catch { }
            }

            // Unlike the Guid fields, a null in LicenseeNameField passes the string cast and is
            // stored as null. Only a non-string value lands in the catch.
            FieldInfo f_LicenseeName = t_DT.GetField("LicenseeNameField", BindingFlags.NonPublic | BindingFlags.Instance);
            if (f_LicenseeName != null)
            {
                try
                {
                    string v_LicenseeName = (string)f_LicenseeName.GetValue(Data);

                    this.LicenseeName = v_LicenseeName;
                }
                catch { }
            }

            FieldInfo f_Key = t_DT.GetField("KeyField", BindingFlags.NonPublic | BindingFlags.Instance);
            if (f_Key != null)
            {
                try
                {
                    string v_Key = (string)f_Key.GetValue(Data);

                    this.Key = v_Key;
                }
                catch { }
            }

            FieldInfo f_MaxComputers = t_DT.GetField("MaxComputersField", BindingFlags.NonPublic | BindingFlags.Instance);
            if (f_MaxComputers != null)
            {
                try
                {
                    // Unboxing requires the field to hold exactly an int. A long or short field
                    // value would throw here and leave MaxComputers at 0.
                    int v_MaxComputers = (int)f_MaxComputers.GetValue(Data);

                    this.MaxComputers = v_MaxComputers;
                }
                catch { }
            }

            // Computers gets no try/catch around the read. The "as" cast below turns a wrong type
            // into null instead of throwing.
            FieldInfo f_Computers = t_DT.GetField("ComputersField", BindingFlags.NonPublic | BindingFlags.Instance);
            if (f_Computers != null)
            {
                // A null field, or a value that is not a List<LicenseComputer>, gives null here.
                // Computers then stays null rather than becoming an empty list.
                List<LicenseComputer> v_Computers = f_Computers.GetValue(Data) as List<LicenseComputer>;

                if (v_Computers != null)
                {
                    // A new list, so adding or removing entries on this object later does not
                    // change the list held by the source License, and the reverse also holds.
                    this.Computers = new List<LicenseComputer>();

                    // Entries are added in source order. A source with 3 entries gives a Computers
                    // list with 3 entries.
                    foreach (LicenseComputer i in v_Computers)
                    {
                        try
                        {
                            this.Computers.Add(i);
                        }
                        catch { }
                    }
                }
            }

            // The same read, cast, assign and catch pattern repeats for each remaining field.
            // Every field stands alone, so one failure never affects the others.
            FieldInfo f_IsRenewable = t_DT.GetField("IsRenewableField", BindingFlags.NonPublic | BindingFlags.Instance);
            if (f_IsRenewable != null)
            {
                try
                {
                    bool v_IsRenewable = (bool)f_IsRenewable.GetValue(Data);

                    this.IsRenewable = v_IsRenewable;
                }
                catch { }
            }

            FieldInfo f_IsAutoRenewable = t_DT.GetField("IsAutoRenewableField", BindingFlags.NonPublic | BindingFlags.Instance);
            if (f_IsAutoRenewable != null)
            {
                try
                {
                    bool v_IsAutoRenewable = (bool)f_IsAutoRenewable.GetValue(Data);

                    this.IsAutoRenewable = v_IsAutoRenewable;
                }
                catch { }
            }

            // The cast needs a boxed DateTime. A null or differently typed field leaves
            // LastRenewalDate at DateTime.MinValue.
            FieldInfo f_LastRenewalDate = t_DT.GetField("LastRenewalDateField", BindingFlags.NonPublic | BindingFlags.Instance);
            if (f_LastRenewalDate != null)
            {
                try
                {
                    DateTime v_LastRenewalDate = (DateTime)f_LastRenewalDate.GetValue(Data);

                    this.LastRenewalDate = v_LastRenewalDate;
                }
                catch { }
            }

            // The field must hold a TimeSpan. Otherwise RenewalDuration keeps TimeSpan.Zero.
            FieldInfo f_RenewalDuration = t_DT.GetField("RenewalDurationField", BindingFlags.NonPublic | BindingFlags.Instance);
            if (f_RenewalDuration != null)
            {
                try
                {
                    TimeSpan v_RenewalDuration = (TimeSpan)f_RenewalDuration.GetValue(Data);

                    this.RenewalDuration = v_RenewalDuration;
                }
                catch { }
            }

            FieldInfo f_IsSupport = t_DT.GetField("IsSupportField", BindingFlags.NonPublic | BindingFlags.Instance);
            if (f_IsSupport != null)
            {
                try
                {
                    bool v_IsSupport = (bool)f_IsSupport.GetValue(Data);

                    this.IsSupport = v_IsSupport;
                }
                catch { }
            }

            // These support values are copied in the same order as their registrations. The order
            // has no effect, because each assignment is independent.
            FieldInfo f_IsSupportAutoRenewable = t_DT.GetField("IsSupportAutoRenewableField", BindingFlags.NonPublic | BindingFlags.Instance);
            if (f_IsSupportAutoRenewable != null)
            {
                try
                {
                    bool v_IsSupportAutoRenewable = (bool)f_IsSupportAutoRenewable.GetValue(Data);

                    this.IsSupportAutoRenewable = v_IsSupportAutoRenewable;
                }
                catch { }
            }

            FieldInfo f_LastSupportRenewalDate = t_DT.GetField("LastSupportRenewalDateField", BindingFlags.NonPublic | BindingFlags.Instance);
            if (f_LastSupportRenewalDate != null)
            {
                try
                {
                    DateTime v_LastSupportRenewalDate = (DateTime)f_LastSupportRenewalDate.GetValue(Data);

                    this.LastSupportRenewalDate = v_LastSupportRenewalDate;
                }
                catch { }
            }

            FieldInfo f_SupportRenewalDuration = t_DT.GetField("SupportRenewalDurationField", BindingFlags.NonPublic | BindingFlags.Instance);
            if (f_SupportRenewalDuration != null)
            {
                try
                {
                    TimeSpan v_SupportRenewalDuration = (TimeSpan)f_SupportRenewalDuration.GetValue(Data);

                    this.SupportRenewalDuration = v_SupportRenewalDuration;
                }
                catch { }
            }

            FieldInfo f_SupportHotFixes = t_DT.GetField("SupportHotFixesField", BindingFlags.NonPublic | BindingFlags.Instance);
            if (f_SupportHotFixes != null)
            {
                try
                {
                    bool v_SupportHotFixes = (bool)f_SupportHotFixes.GetValue(Data);

                    this.SupportHotFixes = v_SupportHotFixes;
                }
                catch { }
            }

            FieldInfo f_SupportSecurityFixes = t_DT.GetField("SupportSecurityFixesField", BindingFlags.NonPublic | BindingFlags.Instance);
            if (f_SupportSecurityFixes != null)
            {
                try
                {
                    bool v_SupportSecurityFixes = (bool)f_SupportSecurityFixes.GetValue(Data);

                    this.SupportSecurityFixes = v_SupportSecurityFixes;
                }
                catch { }
            }

            // The last value copied. After this block the constructor returns and the object holds
            // whatever could be read.
            FieldInfo f_SupportServicePacks = t_DT.GetField("SupportServicePacksField", BindingFlags.NonPublic | BindingFlags.Instance);
            if (f_SupportServicePacks != null)
            {
                try
                {
                    bool v_SupportServicePacks = (bool)f_SupportServicePacks.GetValue(Data);

                    this.SupportServicePacks = v_SupportServicePacks;
                }
                catch { }
            }
        }

        /// <summary>
        /// Leaves every property at its registered default and ID and CustomerID at Guid.Empty. The
        /// LicenseWPF implicit operator uses it before filling in values.
        /// </summary>
        public LicenseWPF() { }

        /// <summary>
        /// Builds a new License from the wrapper. Because the wrapper's dependency properties can
        /// only be read on the thread that owns it, the work runs on Application.Current's
        /// dispatcher thread. This assumes the wrapper was created there. Data must not be null,
        /// since the first Data.ID access would throw. Application.Current must also be set, or the
        /// dispatcher lookup throws.
        /// </summary>
        public static implicit operator License(LicenseWPF Data)
        {
            // CheckAccess is true when the caller is already on the dispatcher thread. In that
            // case the copy runs inline and no cross-thread call is needed.
            if (Application.Current.Dispatcher.CheckAccess())
            {
                // Uses the declared License type rather than a runtime type, because the target
                // object is created here as exactly a License.
                Type t_DT = typeof(License);

                // Requires License to have a parameterless constructor that this code can reach.
                // All fields not written below keep the values that constructor gives them.
                License v_Data = new License();

                FieldInfo f_ID = t_DT.GetField("IDField", BindingFlags.NonPublic | BindingFlags.Instance);
                // Unlike the reads in the other direction, writes are not wrapped in try/catch. A
                // field whose type does not accept the value makes SetValue throw, and that
                // exception leaves the operator with no License returned.
                if (f_ID != null) f_ID.SetValue(v_Data, Data.ID);

                FieldInfo f_CustomerID = t_DT.GetField("CustomerIDField", BindingFlags.NonPublic | BindingFlags.Instance);
                if (f_CustomerID != null) f_CustomerID.SetValue(v_Data, Data.CustomerID);

                FieldInfo f_ProductID = t_DT.GetField("ProductIDField", BindingFlags.NonPublic | BindingFlags.Instance);
                if (f_ProductID != null) f_ProductID.SetValue(v_Data, Data.ProductID);

                FieldInfo f_LicenseeName = t_DT.GetField("LicenseeNameField", BindingFlags.NonPublic | BindingFlags.Instance);
                // A null LicenseeName is written as null. Reflection accepts null for a string
                // field.
                if (f_LicenseeName != null) f_LicenseeName.SetValue(v_Data, Data.LicenseeName);

                FieldInfo f_Key = t_DT.GetField("KeyField", BindingFlags.NonPublic | BindingFlags.Instance);
                if (f_Key != null) f_Key.SetValue(v_Data, Data.Key);

                FieldInfo f_MaxComputers = t_DT.GetField("MaxComputersField", BindingFlags.NonPublic | BindingFlags.Instance);
                // The int is boxed for SetValue and written into the field only when its type
                // accepts an int.
                if (f_MaxComputers != null) f_MaxComputers.SetValue(v_Data, Data.MaxComputers);

                FieldInfo f_Computers = t_DT.GetField("ComputersField", BindingFlags.NonPublic | BindingFlags.Instance);
                // When ComputersField exists, this conversion always stores a list, even if
                // Data.Computers is null.
                if (f_Computers != null)
                {
                    List<LicenseComputer> v_Computers = new List<LicenseComputer>();

                    // The list is stored before it is filled. This works because the field holds
                    // the same reference, so the entries added below show up in the License.
                    f_Computers.SetValue(v_Data, v_Computers);

                    // Example: a wrapper with Computers == null gives a License with an empty
                    // list. Converting that License back gives a wrapper with an empty list, not
                    // null, so a null does not survive a round trip.
                    if (Data.Computers != null)
                    {
                        foreach (LicenseComputer i in Data.Computers)
                        {
                            try
                            {
                                // The License receives a new list, so later edits to the wrapper's
                                // Computers do not reach this License.
                                v_Computers.Add(i);
                            }
                            catch { }
                        }
                    }
                }

                FieldInfo f_IsRenewable = t_DT.GetField("IsRenewableField", BindingFlags.NonPublic | BindingFlags.Instance);
                // The remaining values are written one by one. A missing field is skipped quietly,
                // while a type mismatch throws as described above.
                if (f_IsRenewable != null) f_IsRenewable.SetValue(v_Data, Data.IsRenewable);

                FieldInfo f_IsAutoRenewable = t_DT.GetField("IsAutoRenewableField", BindingFlags.NonPublic | BindingFlags.Instance);
                if (f_IsAutoRenewable != null) f_IsAutoRenewable.SetValue(v_Data, Data.IsAutoRenewable);

                FieldInfo f_LastRenewalDate = t_DT.GetField("LastRenewalDateField", BindingFlags.NonPublic | BindingFlags.Instance);
                // The DateTime is written exactly as stored, including a default of
                // DateTime.MinValue if the wrapper never received a date.
                if (f_LastRenewalDate != null) f_LastRenewalDate.SetValue(v_Data, Data.LastRenewalDate);

                FieldInfo f_RenewalDuration = t_DT.GetField("RenewalDurationField", BindingFlags.NonPublic | BindingFlags.Instance);
                if (f_RenewalDuration != null) f_RenewalDuration.SetValue(v_Data, Data.RenewalDuration);

                FieldInfo f_IsSupport = t_DT.GetField("IsSupportField", BindingFlags.NonPublic | BindingFlags.Instance);
                if (f_IsSupport != null) f_IsSupport.SetValue(v_Data, Data.IsSupport);

                FieldInfo f_IsSupportAutoRenewable = t_DT.GetField("IsSupportAutoRenewableField", BindingFlags.NonPublic | BindingFlags.Instance);
                if (f_IsSupportAutoRenewable != null) f_IsSupportAutoRenewable.SetValue(v_Data, Data.IsSupportAutoRenewable);

                FieldInfo f_LastSupportRenewalDate = t_DT.GetField("LastSupportRenewalDateField", BindingFlags.NonPublic | BindingFlags.Instance);
                if (f_LastSupportRenewalDate != null) f_LastSupportRenewalDate.SetValue(v_Data, Data.LastSupportRenewalDate);

                FieldInfo f_SupportRenewalDuration = t_DT.GetField("SupportRenewalDurationField", BindingFlags.NonPublic | BindingFlags.Instance);
                // SupportRenewalDuration is TimeSpan.Zero here unless something set it on the
                // wrapper.
                if (f_SupportRenewalDuration != null) f_SupportRenewalDuration.SetValue(v_Data, Data.SupportRenewalDuration);

                FieldInfo f_SupportHotFixes = t_DT.GetField("SupportHotFixesField", BindingFlags.NonPublic | BindingFlags.Instance);
                if (f_SupportHotFixes != null) f_SupportHotFixes.SetValue(v_Data, Data.SupportHotFixes);

                FieldInfo f_SupportSecurityFixes = t_DT.GetField("SupportSecurityFixesField", BindingFlags.NonPublic | BindingFlags.Instance);
                if (f_SupportSecurityFixes != null) f_SupportSecurityFixes.SetValue(v_Data, Data.SupportSecurityFixes);

                FieldInfo f_SupportServicePacks = t_DT.GetField("SupportServicePacksField", BindingFlags.NonPublic | BindingFlags.Instance);
                if (f_SupportServicePacks != null) f_SupportServicePacks.SetValue(v_Data, Data.SupportServicePacks);

                // The License returned is fully separate from the wrapper. Apart from the shared
                // list entries, nothing links the two afterwards.
                return v_Data;
            }
            else
            {
                // Invoke runs the delegate on the dispatcher thread and blocks the caller until it
                // finishes. Its object result is cast back to License, and exceptions thrown
                // inside are rethrown to the caller. If the dispatcher thread is itself waiting on
                // this caller, the two wait on each other.
                return (License)Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, (Func<License>)delegate
                {
                    // This body repeats the inline branch above step for step. A field added to
                    // one branch must also be added here, or the result will depend on which
                    // thread performed the conversion.
                    Type t_DT = typeof(License);

                    // Created on the dispatcher thread. A License is not a DependencyObject, so it
                    // can be handed back to the calling thread and used there.
                    License v_Data = new License();

                    FieldInfo f_ID = t_DT.GetField("IDField", BindingFlags.NonPublic | BindingFlags.Instance);
                    if (f_ID != null) f_ID.SetValue(v_Data, Data.ID);

                    FieldInfo f_CustomerID = t_DT.GetField("CustomerIDField", BindingFlags.NonPublic | BindingFlags.Instance);
                    if (f_CustomerID != null) f_CustomerID.SetValue(v_Data, Data.CustomerID);

                    FieldInfo f_ProductID = t_DT.GetField("ProductIDField", BindingFlags.NonPublic | BindingFlags.Instance);
                    if (f_ProductID != null) f_ProductID.SetValue(v_Data, Data.ProductID);

                    FieldInfo f_LicenseeName = t_DT.GetField("LicenseeNameField", BindingFlags.NonPublic | BindingFlags.Instance);
                    if (f_LicenseeName != null) f_LicenseeName.SetValue(v_Data, Data.LicenseeName);

                    FieldInfo f_Key = t_DT.GetField("KeyField", BindingFlags.NonPublic | BindingFlags.Instance);
                    if (f_Key != null) f_Key.SetValue(v_Data, Data.Key);

                    FieldInfo f_MaxComputers = t_DT.GetField("MaxComputersField", BindingFlags.NonPublic | BindingFlags.Instance);
                    if (f_MaxComputers != null) f_MaxComputers.SetValue(v_Data, Data.MaxComputers);

                    FieldInfo f_Computers = t_DT.GetField("ComputersField", BindingFlags.NonPublic | BindingFlags.Instance);
                    // The same list handling as the inline branch: an empty list is always set
                    // first and then filled from Data.Computers when that is not null.
                    if (f_Computers != null)
                    {
                        List<LicenseComputer> v_Computers = new List<LicenseComputer>();

                        f_Computers.SetValue(v_Data, v_Computers);

                        if (Data.Computers != null)
                        {
                            foreach (LicenseComputer i in Data.Computers)
                            {
                                try
                                {
                                    v_Computers.Add(i);
                                }
                                catch { }
                            }
                        }
                    }

                    FieldInfo f_IsRenewable = t_DT.GetField("IsRenewableField", BindingFlags.NonPublic | BindingFlags.Instance);
                    // The flags from here on are read from the wrapper on its owning thread and
                    // written into the License fields.
                    if (f_IsRenewable != null) f_IsRenewable.SetValue(v_Data, Data.IsRenewable);

                    FieldInfo f_IsAutoRenewable = t_DT.GetField("IsAutoRenewableField", BindingFlags.NonPublic | BindingFlags.Instance);
                    if (f_IsAutoRenewable != null) f_IsAutoRenewable.SetValue(v_Data, Data.IsAutoRenewable);

                    FieldInfo f_LastRenewalDate = t_DT.GetField("LastRenewalDateField", BindingFlags.NonPublic | BindingFlags.Instance);
                    if (f_LastRenewalDate != null) f_LastRenewalDate.SetValue(v_Data, Data.LastRenewalDate);

                    FieldInfo f_RenewalDuration = t_DT.GetField("RenewalDurationField", BindingFlags.NonPublic | BindingFlags.Instance);
                    if (f_RenewalDuration != null) f_RenewalDuration.SetValue(v_Data, Data.RenewalDuration);

                    FieldInfo f_IsSupport = t_DT.GetField("IsSupportField", BindingFlags.NonPublic | BindingFlags.Instance);
                    if (f_IsSupport != null) f_IsSupport.SetValue(v_Data, Data.IsSupport);

                    FieldInfo f_IsSupportAutoRenewable = t_DT.GetField("IsSupportAutoRenewableField", BindingFlags.NonPublic | BindingFlags.Instance);
                    if (f_IsSupportAutoRenewable != null) f_IsSupportAutoRenewable.SetValue(v_Data, Data.IsSupportAutoRenewable);

                    FieldInfo f_LastSupportRenewalDate = t_DT.GetField("LastSupportRenewalDateField", BindingFlags.NonPublic | BindingFlags.Instance);
                    if (f_LastSupportRenewalDate != null) f_LastSupportRenewalDate.SetValue(v_Data, Data.LastSupportRenewalDate);

                    FieldInfo f_SupportRenewalDuration = t_DT.GetField("SupportRenewalDurationField", BindingFlags.NonPublic | BindingFlags.Instance);
                    if (f_SupportRenewalDuration != null) f_SupportRenewalDuration.SetValue(v_Data, Data.SupportRenewalDuration);

                    FieldInfo f_SupportHotFixes = t_DT.GetField("SupportHotFixesField", BindingFlags.NonPublic | BindingFlags.Instance);
                    if (f_SupportHotFixes != null) f_SupportHotFixes.SetValue(v_Data, Data.SupportHotFixes);

                    FieldInfo f_SupportSecurityFixes = t_DT.GetField("SupportSecurityFixesField", BindingFlags.NonPublic | BindingFlags.Instance);
                    if (f_SupportSecurityFixes != null) f_SupportSecurityFixes.SetValue(v_Data, Data.SupportSecurityFixes);

                    FieldInfo f_SupportServicePacks = t_DT.GetField("SupportServicePacksField", BindingFlags.NonPublic | BindingFlags.Instance);
                    if (f_SupportServicePacks != null) f_SupportServicePacks.SetValue(v_Data, Data.SupportServicePacks);

                    // The result goes back through Invoke to the thread that asked for the
                    // conversion.
                    return v_Data;
                });
            }
        }

        /// <summary>
        /// Builds a wrapper from a License, creating it on Application.Current's dispatcher thread
        /// so the result can be bound by UI on that thread. When called from another thread, the
        /// caller gets back an object it cannot read or write directly and must marshal to the
        /// dispatcher to use. Data must not be null.
        /// </summary>
        public static implicit operator LicenseWPF(License Data)
        {
            // On the dispatcher thread the copy runs inline. The rest of this branch matches the
            // LicenseWPF(License) constructor except that it fills a fresh instance.
            if (Application.Current.Dispatcher.CheckAccess())
            {
                // Runtime type of Data, as in the constructor, so the lookup uses the same rules
                // in both paths.
                Type t_DT = Data.GetType();

                // Created on the current (dispatcher) thread, which becomes its owner.
                LicenseWPF v_Data = new LicenseWPF();

                FieldInfo f_ID = t_DT.GetField("IDField", BindingFlags.NonPublic | BindingFlags.Instance);
                if (f_ID != null)
                {
                    try
                    {
                        // A wrong field type or a null value throws on unboxing and is caught, so
                        // ID stays Guid.Empty.
                        Guid v_ID = (Guid)f_ID.GetValue(Data);

                        v_Data.ID = v_ID;
                    }
                    catch { }
                }

                FieldInfo f_CustomerID = t_DT.GetField("CustomerIDField", BindingFlags.NonPublic | BindingFlags.Instance);
                if (f_CustomerID != null)
                {
                    try
                    {
                        Guid v_CustomerID = (Guid)f_CustomerID.GetValue(Data);

                        v_Data.CustomerID = v_CustomerID;
                    }
                    catch { }
                }

                FieldInfo f_ProductID = t_DT.GetField("ProductIDField", BindingFlags.NonPublic | BindingFlags.Instance);
                if (f_ProductID != null)
                {
                    try
                    {
                        Guid v_ProductID = (Guid)f_ProductID.GetValue(Data);

                        v_Data.ProductID = v_ProductID;
                    }
                    catch { }
                }

                FieldInfo f_LicenseeName = t_DT.GetField("LicenseeNameField", BindingFlags.NonPublic | BindingFlags.Instance);
                if (f_LicenseeName != null)
                {
                    try
                    {
                        string v_LicenseeName = (string)f_LicenseeName.GetValue(Data);

                        v_Data.LicenseeName = v_LicenseeName;
                    }
                    catch { }
                }

                FieldInfo f_Key = t_DT.GetField("KeyField", BindingFlags.NonPublic | BindingFlags.Instance);
                if (f_Key != null)
                {
                    try
                    {
                        string v_Key = (string)f_Key.GetValue(Data);

                        v_Data.Key = v_Key;
                    }
                    catch { }
                }

                // A failed read leaves MaxComputers at 0.
                FieldInfo f_MaxComputers = t_DT.GetField("MaxComputersField", BindingFlags.NonPublic | BindingFlags.Instance);
                if (f_MaxComputers != null)
                {
                    try
                    {
                        int v_MaxComputers = (int)f_MaxComputers.GetValue(Data);

                        v_Data.MaxComputers = v_MaxComputers;
                    }
                    catch { }
                }

                FieldInfo f_Computers = t_DT.GetField("ComputersField", BindingFlags.NonPublic | BindingFlags.Instance);
                if (f_Computers != null)
                {
                    // A missing or non-list field leaves the new wrapper's Computers null.
                    List<LicenseComputer> v_Computers = f_Computers.GetValue(Data) as List<LicenseComputer>;

                    if (v_Computers != null)
                    {
                        // A new list, so later edits on the wrapper and on the source License stay
                        // separate.
                        v_Data.Computers = new List<LicenseComputer>();

                        foreach (LicenseComputer i in v_Computers)
                        {
                            try
                            {
                                v_Data.Computers.Add(i);
                            }
                            catch { }
                        }
                    }
                }

                // The remaining blocks copy each value independently, swallowing read failures, in
                // the same order as the constructor.
                FieldInfo f_IsRenewable = t_DT.GetField("IsRenewableField", BindingFlags.NonPublic | BindingFlags.Instance);
                if (f_IsRenewable != null)
                {
                    try
                    {
                        bool v_IsRenewable = (bool)f_IsRenewable.GetValue(Data);

                        v_Data.IsRenewable = v_IsRenewable;
                    }
                    catch { }
                }

                FieldInfo f_IsAutoRenewable = t_DT.GetField("IsAutoRenewableField", BindingFlags.NonPublic | BindingFlags.Instance);
                if (f_IsAutoRenewable != null)
                {
                    try
                    {
                        bool v_IsAutoRenewable = (bool)f_IsAutoRenewable.GetValue(Data);

                        v_Data.IsAutoRenewable = v_IsAutoRenewable;
                    }
                    catch { }
                }

                // A missing LastRenewalDateField leaves DateTime.MinValue here.
                FieldInfo f_LastRenewalDate = t_DT.GetField("LastRenewalDateField", BindingFlags.NonPublic | BindingFlags.Instance);
                if (f_LastRenewalDate != null)
                {
                    try
                    {
                        DateTime v_LastRenewalDate = (DateTime)f_LastRenewalDate.GetValue(Data);

                        v_Data.LastRenewalDate = v_LastRenewalDate;
                    }
                    catch { }
                }

                FieldInfo f_RenewalDuration = t_DT.GetField("RenewalDurationField", BindingFlags.NonPublic | BindingFlags.Instance);
                if (f_RenewalDuration != null)
                {
                    try
                    {
                        TimeSpan v_RenewalDuration = (TimeSpan)f_RenewalDuration.GetValue(Data);

                        v_Data.RenewalDuration = v_RenewalDuration;
                    }
                    catch { }
                }

                FieldInfo f_IsSupport = t_DT.GetField("IsSupportField", BindingFlags.NonPublic | BindingFlags.Instance);
                if (f_IsSupport != null)
                {
                    try
                    {
                        bool v_IsSupport = (bool)f_IsSupport.GetValue(Data);

                        v_Data.IsSupport = v_IsSupport;
                    }
                    catch { }
                }

                FieldInfo f_IsSupportAutoRenewable = t_DT.GetField("IsSupportAutoRenewableField", BindingFlags.NonPublic | BindingFlags.Instance);
                if (f_IsSupportAutoRenewable != null)
                {
                    try
                    {
                        bool v_IsSupportAutoRenewable = (bool)f_IsSupportAutoRenewable.GetValue(Data);

                        v_Data.IsSupportAutoRenewable = v_IsSupportAutoRenewable;
                    }
                    catch { }
                }

                FieldInfo f_LastSupportRenewalDate = t_DT.GetField("LastSupportRenewalDateField", BindingFlags.NonPublic | BindingFlags.Instance);
                if (f_LastSupportRenewalDate != null)
                {
                    try
                    {
                        DateTime v_LastSupportRenewalDate = (DateTime)f_LastSupportRenewalDate.GetValue(Data);

                        v_Data.LastSupportRenewalDate = v_LastSupportRenewalDate;
                    }
                    catch { }
                }

                FieldInfo f_SupportRenewalDuration = t_DT.GetField("SupportRenewalDurationField", BindingFlags.NonPublic | BindingFlags.Instance);
                if (f_SupportRenewalDuration != null)
                {
                    try
                    {
                        TimeSpan v_SupportRenewalDuration = (TimeSpan)f_SupportRenewalDuration.GetValue(Data);

                        v_Data.SupportRenewalDuration = v_SupportRenewalDuration;
                    }
                    catch { }
                }

                FieldInfo f_SupportHotFixes = t_DT.GetField("SupportHotFixesField", BindingFlags.NonPublic | BindingFlags.Instance);
                if (f_SupportHotFixes != null)
                {
                    try
                    {
                        bool v_SupportHotFixes = (bool)f_SupportHotFixes.GetValue(Data);

                        v_Data.SupportHotFixes = v_SupportHotFixes;
                    }
                    catch { }
                }

                FieldInfo f_SupportSecurityFixes = t_DT.GetField("SupportSecurityFixesField", BindingFlags.NonPublic | BindingFlags.Instance);
                if (f_SupportSecurityFixes != null)
                {
                    try
                    {
                        bool v_SupportSecurityFixes = (bool)f_SupportSecurityFixes.GetValue(Data);

                        v_Data.SupportSecurityFixes = v_SupportSecurityFixes;
                    }
                    catch { }
                }

                // The last field. After this the wrapper holds every value that could be read.
                FieldInfo f_SupportServicePacks = t_DT.GetField("SupportServicePacksField", BindingFlags.NonPublic | BindingFlags.Instance);
                if (f_SupportServicePacks != null)
                {
                    try
                    {
                        bool v_SupportServicePacks = (bool)f_SupportServicePacks.GetValue(Data);

                        v_Data.SupportServicePacks = v_SupportServicePacks;
                    }
                    catch { }
                }

                // Returned directly, because the caller is already on the owning thread and can
                // use the object.
                return v_Data;
            }
            else
            {
                // Called off the dispatcher thread: the wrapper has to be created on the
                // dispatcher, because a DependencyObject created on a worker thread would be owned
                // by that worker and could not be bound by the UI. The caller blocks until the
                // copy finishes.
                return (LicenseWPF)Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, (Func<LicenseWPF>)delegate
                {
                    Type t_DT = Data.GetType();

                    // This is the construction that fixes the owner thread: it runs inside the
                    // delegate, so the dispatcher thread owns the result.
                    LicenseWPF v_Data = new LicenseWPF();

                    // From here the body repeats the inline branch. Keep the two branches in step
                    // when adding or renaming fields.
                    FieldInfo f_ID = t_DT.GetField("IDField", BindingFlags.NonPublic | BindingFlags.Instance);
                    if (f_ID != null)
                    {
                        try
                        {
                            Guid v_ID = (Guid)f_ID.GetValue(Data);

                            v_Data.ID = v_ID;
                        }
                        catch { }
                    }

                    FieldInfo f_CustomerID = t_DT.GetField("CustomerIDField", BindingFlags.NonPublic | BindingFlags.Instance);
                    if (f_CustomerID != null)
                    {
                        try
                        {
                            Guid v_CustomerID = (Guid)f_CustomerID.GetValue(Data);

                            v_Data.CustomerID = v_CustomerID;
                        }
                        catch { }
                    }

                    FieldInfo f_ProductID = t_DT.GetField("ProductIDField", BindingFlags.NonPublic | BindingFlags.Instance);
                    if (f_ProductID != null)
                    {
                        try
                        {
                            Guid v_ProductID = (Guid)f_ProductID.GetValue(Data);

                            v_Data.ProductID = v_ProductID;
                        }
                        catch { }
                    }

                    FieldInfo f_LicenseeName = t_DT.GetField("LicenseeNameField", BindingFlags.NonPublic | BindingFlags.Instance);
                    if (f_LicenseeName != null)
                    {
                        try
                        {
                            string v_LicenseeName = (string)f_LicenseeName.GetValue(Data);

                            v_Data.LicenseeName = v_LicenseeName;
                        }
                        catch { }
                    }

                    FieldInfo f_Key = t_DT.GetField("KeyField", BindingFlags.NonPublic | BindingFlags.Instance);
                    if (f_Key != null)
                    {
                        try
                        {
                            string v_Key = (string)f_Key.GetValue(Data);

                            v_Data.Key = v_Key;
                        }
                        catch { }
                    }

                    FieldInfo f_MaxComputers = t_DT.GetField("MaxComputersField", BindingFlags.NonPublic | BindingFlags.Instance);
                    if (f_MaxComputers != null)
                    {
                        try
                        {
                            int v_MaxComputers = (int)f_MaxComputers.GetValue(Data);

                            v_Data.MaxComputers = v_MaxComputers;
                        }
                        catch { }
                    }

                    FieldInfo f_Computers = t_DT.GetField("ComputersField", BindingFlags.NonPublic | BindingFlags.Instance);
                    // The same list rules as above: null or a wrong type leaves Computers null,
                    // otherwise the wrapper gets a new list with the same entries in order.
                    if (f_Computers != null)
                    {
                        List<LicenseComputer> v_Computers = f_Computers.GetValue(Data) as List<LicenseComputer>;

                        if (v_Computers != null)
                        {
                            v_Data.Computers = new List<LicenseComputer>();

                            foreach (LicenseComputer i in v_Computers)
                            {
                                try
                                {
                                    v_Data.Computers.Add(i);
                                }
                                catch { }
                            }
                        }
                    }

                    FieldInfo f_IsRenewable = t_DT.GetField("IsRenewableField", BindingFlags.NonPublic | BindingFlags.Instance);
                    if (f_IsRenewable != null)
                    {
                        try
                        {
                            bool v_IsRenewable = (bool)f_IsRenewable.GetValue(Data);

                            v_Data.IsRenewable = v_IsRenewable;
                        }
                        catch { }
                    }

                    FieldInfo f_IsAutoRenewable = t_DT.GetField("IsAutoRenewableField", BindingFlags.NonPublic | BindingFlags.Instance);
                    if (f_IsAutoRenewable != null)
                    {
                        try
                        {
                            bool v_IsAutoRenewable = (bool)f_IsAutoRenewable.GetValue(Data);

                            v_Data.IsAutoRenewable = v_IsAutoRenewable;
                        }
                        catch { }
                    }

                    // Date and duration reads follow the same rule as elsewhere: on failure they
                    // keep DateTime.MinValue or TimeSpan.Zero.
                    FieldInfo f_LastRenewalDate = t_DT.GetField("LastRenewalDateField", BindingFlags.NonPublic | BindingFlags.Instance);
                    if (f_LastRenewalDate != null)
                    {
                        try
                        {
                            DateTime v_LastRenewalDate = (DateTime)f_LastRenewalDate.GetValue(Data);

                            v_Data.LastRenewalDate = v_LastRenewalDate;
                        }
                        catch { }
                    }

                    FieldInfo f_RenewalDuration = t_DT.GetField("RenewalDurationField", BindingFlags.NonPublic | BindingFlags.Instance);
                    if (f_RenewalDuration != null)
                    {
                        try
                        {
                            TimeSpan v_RenewalDuration = (TimeSpan)f_RenewalDuration.GetValue(Data);

                            v_Data.RenewalDuration = v_RenewalDuration;
                        }
                        catch { }
                    }

                    FieldInfo f_IsSupport = t_DT.GetField("IsSupportField", BindingFlags.NonPublic | BindingFlags.Instance);
                    if (f_IsSupport != null)
                    {
                        try
                        {
                            bool v_IsSupport = (bool)f_IsSupport.GetValue(Data);

                            v_Data.IsSupport = v_IsSupport;
                        }
                        catch { }
                    }

                    FieldInfo f_IsSupportAutoRenewable = t_DT.GetField("IsSupportAutoRenewableField", BindingFlags.NonPublic | BindingFlags.Instance);
                    if (f_IsSupportAutoRenewable != null)
                    {
                        try
                        {
                            bool v_IsSupportAutoRenewable = (bool)f_IsSupportAutoRenewable.GetValue(Data);

                            v_Data.IsSupportAutoRenewable = v_IsSupportAutoRenewable;
                        }
                        catch { }
                    }

                    FieldInfo f_LastSupportRenewalDate = t_DT.GetField("LastSupportRenewalDateField", BindingFlags.NonPublic | BindingFlags.Instance);
                    if (f_LastSupportRenewalDate != null)
                    {
                        try
                        {
                            DateTime v_LastSupportRenewalDate = (DateTime)f_LastSupportRenewalDate.GetValue(Data);

                            v_Data.LastSupportRenewalDate = v_LastSupportRenewalDate;
                        }
                        catch { }
                    }

                    FieldInfo f_SupportRenewalDuration = t_DT.GetField("SupportRenewalDurationField", BindingFlags.NonPublic | BindingFlags.Instance);
                    if (f_SupportRenewalDuration != null)
                    {
                        try
                        {
                            TimeSpan v_SupportRenewalDuration = (TimeSpan)f_SupportRenewalDuration.GetValue(Data);

                            v_Data.SupportRenewalDuration = v_SupportRenewalDuration;
                        }
                        catch { }
                    }

                    FieldInfo f_SupportHotFixes = t_DT.GetField("SupportHotFixesField", BindingFlags.NonPublic | BindingFlags.Instance);
                    if (f_SupportHotFixes != null)
                    {
                        try
                        {
                            bool v_SupportHotFixes = (bool)f_SupportHotFixes.GetValue(Data);

                            v_Data.SupportHotFixes = v_SupportHotFixes;
                        }
                        catch { }
                    }

                    FieldInfo f_SupportSecurityFixes = t_DT.GetField("SupportSecurityFixesField", BindingFlags.NonPublic | BindingFlags.Instance);
                    if (f_SupportSecurityFixes != null)
                    {
                        try
                        {
                            bool v_SupportSecurityFixes = (bool)f_SupportSecurityFixes.GetValue(Data);

                            v_Data.SupportSecurityFixes = v_SupportSecurityFixes;
                        }
                        catch { }
                    }

                    // The last support flag copied inside the delegate.
                    FieldInfo f_SupportServicePacks = t_DT.GetField("SupportServicePacksField", BindingFlags.NonPublic | BindingFlags.Instance);
                    if (f_SupportServicePacks != null)
                    {
                        try
                        {
                            bool v_SupportServicePacks = (bool)f_SupportServicePacks.GetValue(Data);

                            v_Data.SupportServicePacks = v_SupportServicePacks;
                        }
                        catch { }
                    }

                    // Returned through Invoke as an object and cast back to LicenseWPF by the
                    // caller's statement.
                    return v_Data;
                });
            }
        }
    }
}
