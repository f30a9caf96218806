/*
 * Wraps license-computer data in a WPF DependencyObject so it can be bound to controls, and
 * converts it to and from a LicenseComputer by reflection. Six of the seven values are dependency
 * properties; ID is a plain CLR property. Every conversion reads or writes LicenseComputer's
 * non-public instance fields by fixed names such as IDField, and silently skips any name that is
 * not found. Both implicit operators do their work on the application dispatcher thread, using a
 * blocking Dispatcher.Invoke when called from another thread. The constructor that takes a
 * LicenseComputer does the same copy on whatever thread calls it.
 */
using System;
using System.Windows;

namespace Ralvovex.Server.Licensing
{
    /// <summary>
    /// Wraps the license computer Class for use with WPF controls
    /// </summary>
    public class LicenseComputerWPF : DependencyObject
    {
        #region Properties
        /// <summary>
        /// Gets the Unique ID for this license computer
        /// </summary>
        public Guid ID
        {
            get { return m_ID; }
            set { m_ID = value; }
        }
        /// <summary>
        /// Backing store for ID. Because ID is not a dependency property, changing it raises no
        /// change notification, so a binding to ID does not refresh after a later assignment.
        /// </summary>
        private Guid m_ID;

        /// <summary>
        /// Gets the Local computer Name
        /// </summary>
        public String ComputerName
        {
            get { return (String)GetValue(ComputerNameProperty); }
            set { SetValue(ComputerNameProperty, value); }
        }
        /// <summary>
        /// Registered without property metadata, so the value is null until set; the other String
        /// properties below are registered the same way.
        /// </summary>
        public static readonly DependencyProperty ComputerNameProperty =
            DependencyProperty.Register("ComputerName", typeof(String), typeof(LicenseComputerWPF));

        /// <summary>
        /// Gets the Current Version installed on this computer
        /// </summary>
        public Common.SoftwareVersion CurrentVersion
        {
            get { return (Common.SoftwareVersion)GetValue(CurrentVersionProperty); }
            set { SetValue(CurrentVersionProperty, value); }
        }
        /// <summary>
        /// Registered without metadata, so until set it holds the default value for
        /// Common.SoftwareVersion.
        /// </summary>
        public static readonly DependencyProperty CurrentVersionProperty =
            DependencyProperty.Register("CurrentVersion", typeof(Common.SoftwareVersion), typeof(LicenseComputerWPF));

        /// <summary>
        /// Gets the Authorization Code associate with this license computer
        /// </summary>
        public String AuthorizationCode
        {
            get { return (String)GetValue(AuthorizationCodeProperty); }
            set { SetValue(AuthorizationCodeProperty, value); }
        }
        public static readonly DependencyProperty AuthorizationCodeProperty =
            DependencyProperty.Register("AuthorizationCode", typeof(String), typeof(LicenseComputerWPF));

        /// <summary>
        /// Gets the MAC addresses of the local computer's NICs
        /// </summary>
        public String MACAddresses
        {
            get { return (String)GetValue(MACAddressesProperty); }
            set { SetValue(MACAddressesProperty, value); }
        }
        public static readonly DependencyProperty MACAddressesProperty =
            DependencyProperty.Register("MACAddresses", typeof(String), typeof(LicenseComputerWPF));

        /// <summary>
        /// Gets the Local Computer's HDD serial number(s)
        /// </summary>
        public String HDDSerials
        {
            get { return (String)GetValue(HDDSerialsProperty); }
            set { SetValue(HDDSerialsProperty, value); }
        }
        public static readonly DependencyProperty HDDSerialsProperty =
            DependencyProperty.Register("HDDSerials", typeof(String), typeof(LicenseComputerWPF));

        /// <summary>
        /// Gets the Local Computer's Motherboard serial number
        /// </summary>
        public String MBSerial
        {
            get { return (String)GetValue(MBSerialProperty); }
            set { SetValue(MBSerialProperty, value); }
        }
        public static readonly DependencyProperty MBSerialProperty =
            DependencyProperty.Register("MBSerial", typeof(String), typeof(LicenseComputerWPF));
        #endregion

        #region Casting Operators
        /// <summary>
        /// LicenseComputer class protected fields do not deserialize via the WCF client proxy
        /// Supporting mechanism to deserialize the LicenseComputer Class via the WCF in WPF
        /// </summary>
        public static implicit operator LicenseComputer(LicenseComputerWPF Data)
        {
            // Fields are looked up on the declared LicenseComputer type, not on a runtime type
            // taken from Data. A null Data therefore does not fail here but at the first found
            // field, when its property is read from Data.
            Type t_DT = typeof(LicenseComputer);

            // Reading Data's dependency properties needs the dispatcher thread; true means the
            // caller is already on it, so the copy runs inline. Application.Current must be
            // non-null, so this needs a running WPF Application.
            if (Application.Current.Dispatcher.CheckAccess())
            {
                System.Reflection.FieldInfo tfi = null;

                LicenseComputer t_Record = new LicenseComputer();

                // Each lookup asks for a non-public instance field by exact name; a null result
                // skips that value and leaves the record's default. SetValue is not inside
                // try/catch here, so a field whose type cannot take the value makes the whole
                // conversion throw.
                tfi = t_DT.GetField("IDField", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                // ID comes from the plain CLR property, which needs no thread access, unlike the
                // six dependency-property reads that follow.
                if (tfi != null) tfi.SetValue(t_Record, Data.ID);

                tfi = t_DT.GetField("ComputerNameField", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                if (tfi != null) tfi.SetValue(t_Record, Data.ComputerName);
                tfi = t_DT.GetField("CurrentVersionField", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                if (tfi != null) tfi.SetValue(t_Record, Data.CurrentVersion);
                tfi = t_DT.GetField("AuthorizationCodeField", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                if (tfi != null) tfi.SetValue(t_Record, Data.AuthorizationCode);
                tfi = t_DT.GetField("MACAddressesField", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                if (tfi != null) tfi.SetValue(t_Record, Data.MACAddresses);
                tfi = t_DT.GetField("HDDSerialsField", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                if (tfi != null) tfi.SetValue(t_Record, Data.HDDSerials);
                tfi = t_DT.GetField("MBSerialField", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                if (tfi != null) tfi.SetValue(t_Record, Data.MBSerial);

                // Returns a record holding the values of every field name that was found; absent
                // names leave LicenseComputer's own defaults.
                return t_Record;
            }
            else
            {
                // From any other thread, Invoke queues the same copy at Normal priority and blocks
                // the caller until the UI thread has run it, then returns the record it built. The
                // empty array is the argument list for the parameterless Func. This delegate
                // repeats the inline steps, so a field added to one branch must be added to the
                // other.
                return (LicenseComputer)Application.Current.Dispatcher.Invoke(new Func<LicenseComputer>(delegate
                {
                    System.Reflection.FieldInfo tfi = null;

                    LicenseComputer t_Record = new LicenseComputer();

                    // Same field names and order as the inline branch; keep the two lists
                    // identical.
                    tfi = t_DT.GetField("IDField", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                    if (tfi != null) tfi.SetValue(t_Record, Data.ID);

                    tfi = t_DT.GetField("ComputerNameField", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                    if (tfi != null) tfi.SetValue(t_Record, Data.ComputerName);
                    tfi = t_DT.GetField("CurrentVersionField", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                    if (tfi != null) tfi.SetValue(t_Record, Data.CurrentVersion);
                    tfi = t_DT.GetField("AuthorizationCodeField", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                    if (tfi != null) tfi.SetValue(t_Record, Data.AuthorizationCode);
                    tfi = t_DT.GetField("MACAddressesField", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                    if (tfi != null) tfi.SetValue(t_Record, Data.MACAddresses);
                    tfi = t_DT.GetField("HDDSerialsField", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                    if (tfi != null) tfi.SetValue(t_Record, Data.HDDSerials);
                    tfi = t_DT.GetField("MBSerialField", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                    if (tfi != null) tfi.SetValue(t_Record, Data.MBSerial);

                    // This value becomes the result of Invoke, which the cast above turns back
                    // into a LicenseComputer.
                    return t_Record;
                }),
                System.Windows.Threading.DispatcherPriority.Normal, new Object[0]);
            }

        }

        /// <summary>
        /// Supporting mechanism to deserialize the LicenseComputer Class via the WCF in WPF
        /// </summary>
        public static implicit operator LicenseComputerWPF(LicenseComputer Data)
        {
            // Unlike the other operator, fields are looked up on Data's runtime type, so a null
            // Data throws NullReferenceException here, before any thread check.
            Type t_DT = Data.GetType();

            // The new wrapper is created on the dispatcher thread so that it belongs to that
            // thread and controls there can bind to it; true means the caller is already there.
            if (Application.Current.Dispatcher.CheckAccess())
            {
                LicenseComputerWPF record = new LicenseComputerWPF();

                // Each field gets its own try/catch that discards any exception, so one bad value
                // leaves only that property at its default while the rest are still copied.
                // Example: if IDField holds a boxed Guid, it is unboxed into ID; if it holds
                // another type, the cast throws, is swallowed, and ID stays Guid.Empty.
                System.Reflection.FieldInfo tFI = t_DT.GetField("IDField", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                if (tFI != null)
                {
                    try
                    {
                        Guid v_ID = (Guid)tFI.GetValue(Data);
                        record.ID = v_ID;
                    }
                    catch { }
                }

                // String fields are cast directly; a null field value passes the cast and sets the
                // property to null.
                tFI = t_DT.GetField("ComputerNameField", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                if (tFI != null)
                {
                    try
                    {
                        String v_ComputerName = (String)tFI.GetValue(Data);
                        record.ComputerName = v_ComputerName;
                    }
                    catch { }
                }

                tFI = t_DT.GetField("CurrentVersionField", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                if (tFI != null)
                {
                    try
                    {
                        // The cast must match the stored type exactly; if it does not, the
                        // exception is swallowed and CurrentVersion keeps its default.
                        Ralvovex.Server.Common.SoftwareVersion v_CurrentVersion = (Ralvovex.Server.Common.SoftwareVersion)tFI.GetValue(Data);
                        record.CurrentVersion = v_CurrentVersion;
                    }
                    catch { }
                }

                tFI = t_DT.GetField("AuthorizationCodeField", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                if (tFI != null)
                {
                    try
                    {
                        String v_AuthorizationCode = (String)tFI.GetValue(Data);
                        record.AuthorizationCode = v_AuthorizationCode;
                    }
                    catch { }
                }

                tFI = t_DT.GetField("MACAddressesField", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                if (tFI != null)
                {
                    try
                    {
                        String v_MACAddresses = (String)tFI.GetValue(Data);
                        record.MACAddresses = v_MACAddresses;
                    }
                    catch { }
                }

                tFI = t_DT.GetField("HDDSerialsField", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                if (tFI != null)
                {
                    try
                    {
                        String v_HDDSerials = (String)tFI.GetValue(Data);
                        record.HDDSerials = v_HDDSerials;
                    }
                    catch { }
                }

                tFI = t_DT.GetField("MBSerialField", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                if (tFI != null)
                {
                    try
                    {
                        String v_MBSerial = (String)tFI.GetValue(Data);
                        record.MBSerial = v_MBSerial;
                    }
                    catch { }
                }

                // Never throws for a missing or mismatched field; such properties simply keep
                // their defaults.
                return record;
            }
            else
            {
                // From a worker thread, the copy runs synchronously on the UI thread, so the
                // returned object is owned by that thread, not by the caller. The caller can keep
                // the reference but must go through the dispatcher to read its dependency
                // properties.
                return (LicenseComputerWPF)Application.Current.Dispatcher.Invoke(new Func<LicenseComputerWPF>(delegate
                {
                    // Created inside the delegate so that it belongs to the dispatcher thread
                    // rather than to the calling thread.
                    LicenseComputerWPF record = new LicenseComputerWPF();

                    // Mirrors the inline branch field for field; any change there must be repeated
                    // here.
                    System.Reflection.FieldInfo tFI = t_DT.GetField("IDField", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                    if (tFI != null)
                    {
                        try
                        {
                            Guid v_ID = (Guid)tFI.GetValue(Data);
                            record.ID = v_ID;
                        }
                        catch { }
                    }

                    tFI = t_DT.GetField("ComputerNameField", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                    if (tFI != null)
                    {
                        try
                        {
                            String v_ComputerName = (String)tFI.GetValue(Data);
                            record.ComputerName = v_ComputerName;
                        }
                        catch { }
                    }

                    tFI = t_DT.GetField("CurrentVersionField", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                    if (tFI != null)
                    {
                        try
                        {
                            Ralvovex.Server.Common.SoftwareVersion v_CurrentVersion = (Ralvovex.Server.Common.SoftwareVersion)tFI.GetValue(Data);
                            record.CurrentVersion = v_CurrentVersion;
                        }
                        catch { }
                    }

                    tFI = t_DT.GetField("AuthorizationCodeField", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                    if (tFI != null)
                    {
                        try
                        {
                            String v_AuthorizationCode = (String)tFI.GetValue(Data);
                            record.AuthorizationCode = v_AuthorizationCode;
                        }
                        catch { }
                    }

                    tFI = t_DT.GetField("MACAddressesField", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                    if (tFI != null)
                    {
                        try
                        {
                            String v_MACAddresses = (String)tFI.GetValue(Data);
                            record.MACAddresses = v_MACAddresses;
                        }
                        catch { }
                    }

                    tFI = t_DT.GetField("HDDSerialsField", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                    if (tFI != null)
                    {
                        try
                        {
                            String v_HDDSerials = (String)tFI.GetValue(Data);
                            record.HDDSerials = v_HDDSerials;
                        }
                        catch { }
                    }

                    tFI = t_DT.GetField("MBSerialField", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                    if (tFI != null)
                    {
                        try
                        {
                            String v_MBSerial = (String)tFI.GetValue(Data);
                            record.MBSerial = v_MBSerial;
                        }
                        catch { }
                    }

                    // Handed back as the Invoke result and cast to LicenseComputerWPF by the
                    // caller of the delegate.
                    return record;
                }),
                System.Windows.Threading.DispatcherPriority.Normal, new Object[0]);
            }
        }
        #endregion

        /// <summary>
        /// Performs the same reflective copy as the LicenseComputer-to-wrapper operator but without
        /// any dispatcher check, so the instance belongs to whatever thread runs this constructor.
        /// A null Data throws at GetType.
        /// </summary>
        public LicenseComputerWPF(LicenseComputer Data)
        {
            Type t_DT = Data.GetType();

            // Exceptions from each cast or property set are caught and discarded, so a failed
            // field is skipped rather than failing construction; a field not found on the runtime
            // type is also skipped.
            System.Reflection.FieldInfo tFI = t_DT.GetField("IDField", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            if (tFI != null)
            {
                try
                {
                    Guid v_ID = (Guid)tFI.GetValue(Data);
                    this.ID = v_ID;
                }
                catch { }
            }

            tFI = t_DT.GetField("ComputerNameField", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            if (tFI != null)
            {
                try
                {
                    String v_ComputerName = (String)tFI.GetValue(Data);
                    this.ComputerName = v_ComputerName;
                }
                catch { }
            }

            // As in the operator, CurrentVersion is set only if the stored value casts to
            // Common.SoftwareVersion.
            tFI = t_DT.GetField("CurrentVersionField", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            if (tFI != null)
            {
                try
                {
                    Ralvovex.Server.Common.SoftwareVersion v_CurrentVersion = (Ralvovex.Server.Common.SoftwareVersion)tFI.GetValue(Data);
                    this.CurrentVersion = v_CurrentVersion;
                }
                catch { }
            }

            tFI = t_DT.GetField("AuthorizationCodeField", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            if (tFI != null)
            {
                try
                {
                    String v_AuthorizationCode = (String)tFI.GetValue(Data);
                    this.AuthorizationCode = v_AuthorizationCode;
                }
                catch { }
            }

            tFI = t_DT.GetField("MACAddressesField", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            if (tFI != null)
            {
                try
                {
                    String v_MACAddresses = (String)tFI.GetValue(Data);
                    this.MACAddresses = v_MACAddresses;
                }
                catch { }
            }

            tFI = t_DT.GetField("HDDSerialsField", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            if (tFI != null)
            {
                try
                {
                    String v_HDDSerials = (String)tFI.GetValue(Data);
                    this.HDDSerials = v_HDDSerials;
                }
                catch { }
            }

            // Last field copied; anything not found or not castable above remains at its default
            // after the constructor returns.
            tFI = t_DT.GetField("MBSerialField", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            if (tFI != null)
            {
                try
                {
                    String v_MBSerial = (String)tFI.GetValue(Data);
                    this.MBSerial = v_MBSerial;
                }
                catch { }
            }
        }

        /// <summary>
        /// Leaves ID as Guid.Empty and every dependency property at its registered default; both
        /// implicit operators start from this state before filling in fields.
        /// </summary>
        public LicenseComputerWPF()
        {
            return;
        }
    }
}
