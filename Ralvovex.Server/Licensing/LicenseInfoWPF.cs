/*
 * Mirrors a LicenseInfo object as a WPF DependencyObject, so that its key, computer counts,
 * expiration date, licensee and company names can be bound in the user interface, and converts
 * back the other way. Both directions copy values through reflection on LicenseInfo's non-public
 * fields, looked up by fixed names such as KeyField; renaming a field there makes that value stop
 * being copied without any error. The implicit operators run the copy on the application's
 * dispatcher thread, because dependency properties may only be read or written on the thread that
 * owns the object. The constructor that takes a LicenseInfo runs on whichever thread calls it.
 */
using System;
using System.Reflection;
using System.Windows;
using Ralvovex.Server.Licensing;
using System.Windows.Threading;

namespace Ralvovex.Server.Licensing
{
    /// <summary>
    /// Each value lives in a dependency property registered without metadata, so an unset property
    /// reads as null for strings, 0 for ints and DateTime.MinValue for the expiration.
    /// </summary>
    public class LicenseInfoWPF : DependencyObject
    {
        /// <summary>
        /// Data must not be null, since GetType is called on it at once. The new object belongs to
        /// the calling thread, so create it on the UI thread if it will be bound.
        /// </summary>
        public LicenseInfoWPF(LicenseInfo Data)
        {
            var t_DT = Data.GetType();
            // GetField with NonPublic and Instance finds instance fields, private ones included,
            // declared on the runtime type of Data. A null result means there is no such field,
            // and that property keeps its default.
            FieldInfo t_FI = t_DT.GetField("KeyField", BindingFlags.NonPublic | BindingFlags.Instance);

            if (t_FI != null)
            {
                try
                {
                    // A cast that does not match the field's actual type throws inside the try,
                    // and the empty catch leaves the property unset, so a mismatch shows only as a
                    // missing value.
                    string t_Val = (string)t_FI.GetValue(Data);
                    this.Key = t_Val;
                }
                catch { }
            }

            // The six lookups are independent; a failure in one does not stop the ones after it.
            t_FI = t_DT.GetField("ComputersField", BindingFlags.NonPublic | BindingFlags.Instance);

            if (t_FI != null)
            {
                try
                {
                    // Unboxing needs the boxed value to be exactly an int. A boxed long or a null,
                    // for example, throws, and Computers stays 0.
                    int t_Val = (int)t_FI.GetValue(Data);
                    this.Computers = t_Val;
                }
                catch { }
            }

            t_FI = t_DT.GetField("MaxComputersField", BindingFlags.NonPublic | BindingFlags.Instance);

            if (t_FI != null)
            {
                try
                {
                    int t_Val = (int)t_FI.GetValue(Data);
                    this.MaxComputers = t_Val;
                }
                catch { }
            }

            t_FI = t_DT.GetField("LicenseExpirationField", BindingFlags.NonPublic | BindingFlags.Instance);

            if (t_FI != null)
            {
                try
                {
                    // Likewise, a field that does not hold a DateTime leaves LicenseExpiration at
                    // DateTime.MinValue.
                    DateTime t_Val = (DateTime)t_FI.GetValue(Data);
                    this.LicenseExpiration = t_Val;
                }
                catch { }
            }

            t_FI = t_DT.GetField("LicenseeNameField", BindingFlags.NonPublic | BindingFlags.Instance);

            if (t_FI != null)
            {
                try
                {
                    string t_Val = (string)t_FI.GetValue(Data);
                    this.LicenseeName = t_Val;
                }
                catch { }
            }

            t_FI = t_DT.GetField("CompanyNameField", BindingFlags.NonPublic | BindingFlags.Instance);

            if (t_FI != null)
            {
                try
                {
                    string t_Val = (string)t_FI.GetValue(Data);
                    this.CompanyName = t_Val;
                }
                catch { }
            }
        }

        /// <summary>
        /// This constructor leaves every property at its registered default. The LicenseInfo-to-WPF
        /// operator uses it and fills the properties afterwards.
        /// </summary>
        public LicenseInfoWPF()
        {

        }

        /// <summary>
        /// The registered name must match the CLR property name, so that bindings and the property
        /// system refer to the same property.
        /// </summary>
        public static readonly DependencyProperty KeyProperty = DependencyProperty.Register("Key", typeof(string), typeof(LicenseInfoWPF));

        public string Key
        {
            get
            {
                return (string)GetValue(KeyProperty);
            }
            set
            {
                SetValue(KeyProperty, value);
            }
        }

        /// <summary>
        /// Computers is an int count here, read from a field named ComputersField; if that field
        /// holds another type, the cast fails and the count stays 0.
        /// </summary>
        public static readonly DependencyProperty ComputersProperty = DependencyProperty.Register("Computers", typeof(int), typeof(LicenseInfoWPF));

        public int Computers
        {
            get
            {
                return (int)GetValue(ComputersProperty);
            }
            set
            {
                SetValue(ComputersProperty, value);
            }
        }


        public static readonly DependencyProperty MaxComputersProperty = DependencyProperty.Register("MaxComputers", typeof(int), typeof(LicenseInfoWPF));

        public int MaxComputers
        {
            get
            {
                return (int)GetValue(MaxComputersProperty)   ;
            }
            set
            {
                SetValue(MaxComputersProperty, value);
            }
        }

        
        /// <summary>
        /// DateTime.MinValue is both the default and the value shown after a failed copy.
        /// </summary>
        public static readonly DependencyProperty LicenseExpirationProperty = DependencyProperty.Register("LicenseExpiration", typeof(DateTime), typeof(LicenseInfoWPF));

        public DateTime LicenseExpiration
        {
            get
            {
                return (DateTime)GetValue(LicenseExpirationProperty);
            }
            set
            {
                SetValue(LicenseExpirationProperty, value);
            }
        }


        public static readonly DependencyProperty LicenseeNameProperty = DependencyProperty.Register("LicenseeName", typeof(string), typeof(LicenseInfoWPF));
        
        public string LicenseeName
        {
            get
            {
                return (string)GetValue(LicenseeNameProperty);
            }
            set
            {
                SetValue(LicenseeNameProperty, value);
            }
        }


        /// <summary>
        /// CompanyName is read from CompanyNameField when that field exists; otherwise it stays
        /// null.
        /// </summary>
        public static readonly DependencyProperty CompanyNameProperty = DependencyProperty.Register("CompanyName", typeof(string), typeof(LicenseInfoWPF));

        public string CompanyName
        {
            get
            {
                return (string)GetValue(CompanyNameProperty);
            }
            set
            {
                SetValue(CompanyNameProperty, value);
            }
        }

        /// <summary>
        /// Builds a new LicenseInfo and writes each mirrored value into its non-public field by
        /// name. Reading dependency properties needs the owning thread, so a caller that is not on
        /// the application's dispatcher thread has the same work run there through a blocking
        /// Dispatcher.Invoke at Normal priority, and gets its result back. Application.Current must
        /// be non-null.
        /// </summary>
        public static implicit operator LicenseInfo(LicenseInfoWPF Data)
        {
            if (System.Windows.Application.Current.Dispatcher.CheckAccess())
            {
                // typeof(LicenseInfo) is used here, so fields are looked up on that exact type
                // rather than on the runtime type of any instance.
                var t_DT = typeof(LicenseInfo);

                LicenseInfo t_Out = new LicenseInfo();

                FieldInfo t_FI = t_DT.GetField("KeyField", BindingFlags.NonPublic | BindingFlags.Instance);

                // Unlike the reading direction, this has no try/catch: SetValue with a value the
                // field's type cannot accept throws ArgumentException out to the caller.
                if (t_FI != null)
                    t_FI.SetValue(t_Out, Data.Key);

                t_FI = t_DT.GetField("ComputersField", BindingFlags.NonPublic | BindingFlags.Instance);

                if (t_FI != null)
                    t_FI.SetValue(t_Out, Data.Computers);

                t_FI = t_DT.GetField("MaxComputersField", BindingFlags.NonPublic | BindingFlags.Instance);

                if (t_FI != null)
                    t_FI.SetValue(t_Out, Data.MaxComputers);

                t_FI = t_DT.GetField("LicenseExpirationField", BindingFlags.NonPublic | BindingFlags.Instance);

                if (t_FI != null)
                    t_FI.SetValue(t_Out, Data.LicenseExpiration);

                t_FI = t_DT.GetField("LicenseeNameField", BindingFlags.NonPublic | BindingFlags.Instance);

                if (t_FI != null)
                    t_FI.SetValue(t_Out, Data.LicenseeName);

                t_FI = t_DT.GetField("CompanyNameField", BindingFlags.NonPublic | BindingFlags.Instance);

                if (t_FI != null)
                    t_FI.SetValue(t_Out, Data.CompanyName);

                return t_Out;
            }
            else
                return (LicenseInfo)System.Windows.Application.Current.Dispatcher.Invoke((Func<LicenseInfo>)(() =>
                {
                    // This repeats the direct branch above on the dispatcher thread, so any change
                    // to one copy has to be made in the other. Exceptions thrown here come back
                    // out of Invoke on the calling thread.
                    var t_DT = typeof(LicenseInfo);

                    LicenseInfo t_Out = new LicenseInfo();
                    FieldInfo t_FI = t_DT.GetField("KeyField", BindingFlags.NonPublic | BindingFlags.Instance);

                    if (t_FI != null)
                        t_FI.SetValue(t_Out, Data.Key);

                    t_FI = t_DT.GetField("ComputersField", BindingFlags.NonPublic | BindingFlags.Instance);

                    if (t_FI != null)
                        t_FI.SetValue(t_Out, Data.Computers);

                    t_FI = t_DT.GetField("MaxComputersField", BindingFlags.NonPublic | BindingFlags.Instance);

                    if (t_FI != null)
                        t_FI.SetValue(t_Out, Data.MaxComputers);

                    t_FI = t_DT.GetField("LicenseExpirationField", BindingFlags.NonPublic | BindingFlags.Instance);

                    if (t_FI != null)
                        t_FI.SetValue(t_Out, Data.LicenseExpiration);

                    t_FI = t_DT.GetField("LicenseeNameField", BindingFlags.NonPublic | BindingFlags.Instance);

                    if (t_FI != null)
                        t_FI.SetValue(t_Out, Data.LicenseeName);

                    t_FI = t_DT.GetField("CompanyNameField", BindingFlags.NonPublic | BindingFlags.Instance);

                    if (t_FI != null)
                        t_FI.SetValue(t_Out, Data.CompanyName);

                    return t_Out;
                }), DispatcherPriority.Normal);
        }

        /// <summary>
        /// Converts in reverse, creating the LicenseInfoWPF on the application's dispatcher thread
        /// so the result can be bound in the UI even when the operator is called from a worker
        /// thread. It uses the runtime type of Data and the same swallow-on-failure reads as the
        /// constructor, so a missing or mismatched field leaves its default.
        /// </summary>
        public static implicit operator LicenseInfoWPF(LicenseInfo Data)
        {
            if (System.Windows.Application.Current.Dispatcher.CheckAccess())
            {
                var t_DT = Data.GetType();
                // The object is created inside the branch that already runs on the dispatcher
                // thread, which makes that thread its owner.
                LicenseInfoWPF t_Out = new LicenseInfoWPF();
                FieldInfo t_FI = t_DT.GetField("KeyField", BindingFlags.NonPublic | BindingFlags.Instance);

                if (t_FI != null)
                {
                    try
                    {
                        string t_Val = (string)t_FI.GetValue(Data);
                        t_Out.Key = t_Val;
                    }
                    catch { }
                }

                t_FI = t_DT.GetField("ComputersField", BindingFlags.NonPublic | BindingFlags.Instance);

                if (t_FI != null)
                {
                    try
                    {
                        int t_Val = (int)t_FI.GetValue(Data);
                        t_Out.Computers = t_Val;
                    }
                    catch { }
                }

                t_FI = t_DT.GetField("MaxComputersField", BindingFlags.NonPublic | BindingFlags.Instance);

                if (t_FI != null)
                {
                    try
                    {
                        int t_Val = (int)t_FI.GetValue(Data);
                        t_Out.MaxComputers = t_Val;
                    }
                    catch { }
                }

                t_FI = t_DT.GetField("LicenseExpirationField", BindingFlags.NonPublic | BindingFlags.Instance);

                if (t_FI != null)
                {
                    try
                    {
                        DateTime t_Val = (DateTime)t_FI.GetValue(Data);
                        t_Out.LicenseExpiration = t_Val;
                    }
                    catch { }
                }

                t_FI = t_DT.GetField("LicenseeNameField", BindingFlags.NonPublic | BindingFlags.Instance);

                if (t_FI != null)
                {
                    try
                    {
                        string t_Val = (string)t_FI.GetValue(Data);
                        t_Out.LicenseeName = t_Val;
                    }
                    catch { }
                }

                t_FI = t_DT.GetField("CompanyNameField", BindingFlags.NonPublic | BindingFlags.Instance);

                if (t_FI != null)
                {
                    try
                    {
                        string t_Val = (string)t_FI.GetValue(Data);
                        t_Out.CompanyName = t_Val;
                    }
                    catch { }
                }

                return t_Out;
            }
            else
                return (LicenseInfoWPF)System.Windows.Application.Current.Dispatcher.Invoke((Func<LicenseInfoWPF>)(() =>
                {
                    // This runs on the dispatcher thread through Invoke. A null Data throws here,
                    // and the exception surfaces from Invoke on the caller's thread.
                    var t_DT = Data.GetType();
                    LicenseInfoWPF t_Out = new LicenseInfoWPF();
                    FieldInfo t_FI = t_DT.GetField("KeyField", BindingFlags.NonPublic | BindingFlags.Instance);

                    if (t_FI != null)
                    {
                        try
                        {
                            string t_Val = (string)t_FI.GetValue(Data);
                            t_Out.Key = t_Val;
                        }
                        catch { }
                    }

                    t_FI = t_DT.GetField("ComputersField", BindingFlags.NonPublic | BindingFlags.Instance);

                    if (t_FI != null)
                    {
                        try
                        {
                            int t_Val = (int)t_FI.GetValue(Data);
                            t_Out.Computers = t_Val;
                        }
                        catch { }
                    }

                    t_FI = t_DT.GetField("MaxComputersField", BindingFlags.NonPublic | BindingFlags.Instance);

                    if (t_FI != null)
                    {
                        try
                        {
                            int t_Val = (int)t_FI.GetValue(Data);
                            t_Out.MaxComputers = t_Val;
                        }
                        catch { }
                    }

                    t_FI = t_DT.GetField("LicenseExpirationField", BindingFlags.NonPublic | BindingFlags.Instance);

                    if (t_FI != null)
                    {
                        try
                        {
                            DateTime t_Val = (DateTime)t_FI.GetValue(Data);
                            t_Out.LicenseExpiration = t_Val;
                        }
                        catch { }
                    }

                    t_FI = t_DT.GetField("LicenseeNameField", BindingFlags.NonPublic | BindingFlags.Instance);

                    if (t_FI != null)
                    {
                        try
                        {
                            string t_Val = (string)t_FI.GetValue(Data);
                            t_Out.LicenseeName = t_Val;
                        }
                        catch { }
                    }

                    t_FI = t_DT.GetField("CompanyNameField", BindingFlags.NonPublic | BindingFlags.Instance);

                    if (t_FI != null)
                    {
                        try
                        {
                            string t_Val = (string)t_FI.GetValue(Data);
                            t_Out.CompanyName = t_Val;
                        }
                        catch { }
                    }

                    // The returned object is owned by the dispatcher thread, so reading its
                    // properties directly from the worker thread that called the operator throws
                    // InvalidOperationException.
                    return t_Out;
                }), DispatcherPriority.Normal);
        }
    }
}
