/*
 * Mirrors a SoftwareVersion's five version parts (Major, Minor, Build, Revision and a string
 * Suffix) as WPF dependency properties, so they can take part in WPF binding. Values move between
 * the two types only through reflection on private instance fields named MajorField, MinorField,
 * BuildField, RevisionField and SuffixField. Both implicit operators first ask the application's
 * dispatcher whether the caller is on its thread. If not, they run the same copy synchronously on
 * that thread, because a DependencyObject may only be read or written on the thread that owns it.
 * The copying constructor does no such marshaling.
 */
using System;
using System.Windows;

namespace Ralvovex.Server.Common
{
    /// <summary>
    /// Being a DependencyObject, each instance is bound to the thread that created it, and GetValue
    /// or SetValue called from any other thread throws InvalidOperationException.
    /// </summary>
    public class SoftwareVersionWPF : DependencyObject
    {
        /// <summary>
        /// The registered names must stay equal to the CLR property names below, because WPF
        /// binding and XAML reach the values through GetValue and SetValue directly and skip the
        /// wrappers, so logic added to a wrapper would not run for bound updates.
        /// </summary>
        public static readonly DependencyProperty MajorProperty = DependencyProperty.Register("Major", typeof(int), typeof(SoftwareVersionWPF));
        public static readonly DependencyProperty MinorProperty = DependencyProperty.Register("Minor", typeof(int), typeof(SoftwareVersionWPF));
        public static readonly DependencyProperty BuildProperty = DependencyProperty.Register("Build", typeof(int), typeof(SoftwareVersionWPF));
        public static readonly DependencyProperty RevisionProperty = DependencyProperty.Register("Revision", typeof(int), typeof(SoftwareVersionWPF));
        /// <summary>
        /// No metadata is given, so unset properties read as the type default: 0 for the int parts
        /// and null for Suffix.
        /// </summary>
        public static readonly DependencyProperty SuffixProperty = DependencyProperty.Register("Suffix", typeof(string), typeof(SoftwareVersionWPF));

        public int Major
        {
            // The unboxing cast cannot fail here, since SetValue accepts only int values for
            // MajorProperty and an unset one yields 0.
            get { return ((int)this.GetValue(MajorProperty)); }
            set { this.SetValue(MajorProperty, value); }
        }

        public int Minor
        {
            get { return ((int)this.GetValue(MinorProperty)); }
            set { this.SetValue(MinorProperty, value); }
        }

        public int Build
        {
            get { return ((int)this.GetValue(BuildProperty)); }
            set { this.SetValue(BuildProperty, value); }
        }

        public int Revision
        {
            get { return ((int)this.GetValue(RevisionProperty)); }
            set { this.SetValue(RevisionProperty, value); }
        }

        public string Suffix
        {
            get { return ((string)this.GetValue(SuffixProperty)); }
            set { this.SetValue(SuffixProperty, value); }
        }

        /// <summary>
        /// Builds a new SoftwareVersion from this object's current property values; being implicit,
        /// it runs on every plain assignment such as SoftwareVersion v = wpfVersion, including a
        /// possible cross-thread dispatch.
        /// </summary>
        public static implicit operator SoftwareVersion(SoftwareVersionWPF Data)
        {
            // Reading Data's dependency properties is allowed only on the owning thread; this
            // check relies on Data belonging to the application's main dispatcher and on
            // Application.Current being non-null.
            if (Application.Current.Dispatcher.CheckAccess())
            {
                Type t_DT = typeof(SoftwareVersion);
                // Created with its parameterless constructor, so any of the five fields not found
                // by name keeps whatever value that constructor gave it.
                SoftwareVersion t_Data = new SoftwareVersion();
                System.Reflection.FieldInfo t_MajorField = t_DT.GetField("MajorField", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
                // Unlike the reverse conversion there is no try/catch here, so a field whose type
                // cannot take the value makes FieldInfo.SetValue throw ArgumentException to the
                // caller.
                if (t_MajorField != null) t_MajorField.SetValue(t_Data, Data.Major);
                System.Reflection.FieldInfo t_MinorField = t_DT.GetField("MinorField", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
                if (t_MinorField != null) t_MinorField.SetValue(t_Data, Data.Minor);
                System.Reflection.FieldInfo t_BuildField = t_DT.GetField("BuildField", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
                if (t_BuildField != null) t_BuildField.SetValue(t_Data, Data.Build);
                System.Reflection.FieldInfo t_RevisionField = t_DT.GetField("RevisionField", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
                if (t_RevisionField != null) t_RevisionField.SetValue(t_Data, Data.Revision);
                System.Reflection.FieldInfo t_SuffixField = t_DT.GetField("SuffixField", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
                if (t_SuffixField != null) t_SuffixField.SetValue(t_Data, Data.Suffix);
                return t_Data;
            }
            else return (SoftwareVersion)Application.Current.Dispatcher.Invoke(new Func<SoftwareVersion>(() =>
            {
                // Same steps as the branch above; a change to one copy must be made in both, and
                // in the reverse operator and the constructor too.
                Type t_DT = typeof(SoftwareVersion);
                SoftwareVersion t_Data = new SoftwareVersion();
                System.Reflection.FieldInfo t_MajorField = t_DT.GetField("MajorField", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
                if (t_MajorField != null) t_MajorField.SetValue(t_Data, Data.Major);
                System.Reflection.FieldInfo t_MinorField = t_DT.GetField("MinorField", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
                if (t_MinorField != null) t_MinorField.SetValue(t_Data, Data.Minor);
                System.Reflection.FieldInfo t_BuildField = t_DT.GetField("BuildField", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
                if (t_BuildField != null) t_BuildField.SetValue(t_Data, Data.Build);
                System.Reflection.FieldInfo t_RevisionField = t_DT.GetField("RevisionField", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
                if (t_RevisionField != null) t_RevisionField.SetValue(t_Data, Data.Revision);
                System.Reflection.FieldInfo t_SuffixField = t_DT.GetField("SuffixField", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
                if (t_SuffixField != null) t_SuffixField.SetValue(t_Data, Data.Suffix);
                return t_Data;
            }), System.Windows.Threading.DispatcherPriority.Normal);
        }

        /// <summary>
        /// Builds a new SoftwareVersionWPF from Data's private fields; parts whose field is missing
        /// or holds an unexpected type are left at 0, or null for Suffix, instead of failing.
        /// </summary>
        public static implicit operator SoftwareVersionWPF(SoftwareVersion Data)
        {
            if (Application.Current.Dispatcher.CheckAccess())
            {
                // Fields are looked up on the runtime type of Data, and a null Data throws
                // NullReferenceException here.
                Type t_DT = Data.GetType();
                // Created on the current thread, which the check above showed to be the dispatcher
                // thread, so it can be set and later read there.
                SoftwareVersionWPF t_Data = new SoftwareVersionWPF();
                System.Reflection.FieldInfo t_MajorField = t_DT.GetField("MajorField", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
                if (t_MajorField != null)
                {
                    // The unboxing cast throws InvalidCastException if MajorField is not an int,
                    // and the empty catch swallows it so the remaining parts are still copied.
                    try
                    {
                        int t_Major = (int)t_MajorField.GetValue(Data);
                        t_Data.Major = t_Major;
                    }
                    catch
                    {
                    }
                }
                System.Reflection.FieldInfo t_MinorField = t_DT.GetField("MinorField", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
                if (t_MinorField != null)
                {
                    try
                    {
                        int t_Minor = (int)t_MinorField.GetValue(Data);
                        t_Data.Minor = t_Minor;
                    }
                    catch
                    {
                    }
                }
                System.Reflection.FieldInfo t_BuildField = t_DT.GetField("BuildField", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
                if (t_BuildField != null)
                {
                    try
                    {
                        int t_Build = (int)t_BuildField.GetValue(Data);
                        t_Data.Build = t_Build;
                    }
                    catch
                    {
                    }
                }
                System.Reflection.FieldInfo t_RevisionField = t_DT.GetField("RevisionField", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
                if (t_RevisionField != null)
                {
                    try
                    {
                        int t_Revision = (int)t_RevisionField.GetValue(Data);
                        t_Data.Revision = t_Revision;
                    }
                    catch
                    {
                    }
                }
                System.Reflection.FieldInfo t_SuffixField = t_DT.GetField("SuffixField", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
                if (t_SuffixField != null)
                {
                    try
                    {
                        // A null field value casts without error and leaves Suffix null; a
                        // non-string value is swallowed by the catch.
                        string t_Suffix = (string)t_SuffixField.GetValue(Data);
                        t_Data.Suffix = t_Suffix;
                    }
                    catch
                    {
                    }
                }
                // Example: with MajorField 2, MinorField 5, RevisionField 7, SuffixField "beta"
                // and no BuildField, the result has Major 2, Minor 5, Build 0, Revision 7 and
                // Suffix "beta".
                return t_Data;
            }
            else return (SoftwareVersionWPF)Application.Current.Dispatcher.Invoke(new Func<SoftwareVersionWPF>(() =>
            {
                // Same field-by-field copy as the branch above.
                Type t_DT = Data.GetType();
                SoftwareVersionWPF t_Data = new SoftwareVersionWPF();
                System.Reflection.FieldInfo t_MajorField = t_DT.GetField("MajorField", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
                if (t_MajorField != null)
                {
                    try
                    {
                        int t_Major = (int)t_MajorField.GetValue(Data);
                        t_Data.Major = t_Major;
                    }
                    catch
                    {
                    }
                }
                System.Reflection.FieldInfo t_MinorField = t_DT.GetField("MinorField", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
                if (t_MinorField != null)
                {
                    try
                    {
                        int t_Minor = (int)t_MinorField.GetValue(Data);
                        t_Data.Minor = t_Minor;
                    }
                    catch
                    {
                    }
                }
                System.Reflection.FieldInfo t_BuildField = t_DT.GetField("BuildField", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
                if (t_BuildField != null)
                {
                    try
                    {
                        int t_Build = (int)t_BuildField.GetValue(Data);
                        t_Data.Build = t_Build;
                    }
                    catch
                    {
                    }
                }
                System.Reflection.FieldInfo t_RevisionField = t_DT.GetField("RevisionField", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
                if (t_RevisionField != null)
                {
                    try
                    {
                        int t_Revision = (int)t_RevisionField.GetValue(Data);
                        t_Data.Revision = t_Revision;
                    }
                    catch
                    {
                    }
                }
                System.Reflection.FieldInfo t_SuffixField = t_DT.GetField("SuffixField", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
                if (t_SuffixField != null)
                {
                    try
                    {
                        string t_Suffix = (string)t_SuffixField.GetValue(Data);
                        t_Data.Suffix = t_Suffix;
                    }
                    catch
                    {
                    }
                }
                return t_Data;
            }), System.Windows.Threading.DispatcherPriority.Normal);
        }

        /// <summary>
        /// Copies the five parts the same way as the operator but without any dispatcher check, so
        /// the instance belongs to whichever thread calls this constructor and is usable only
        /// there.
        /// </summary>
        public SoftwareVersionWPF(SoftwareVersion Data)
        {
            // A null Data throws NullReferenceException here; each missing field or failed cast
            // leaves its part at the default.
            Type t_DT = Data.GetType();
            System.Reflection.FieldInfo t_MajorField = t_DT.GetField("MajorField", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            if (t_MajorField != null)
            {
                try
                {
                    int t_Major = (int)t_MajorField.GetValue(Data);
                    this.Major = t_Major;
                }
                catch
                {
                }
            }
            System.Reflection.FieldInfo t_MinorField = t_DT.GetField("MinorField", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            if (t_MinorField != null)
            {
                try
                {
                    int t_Minor = (int)t_MinorField.GetValue(Data);
                    this.Minor = t_Minor;
                }
                catch
                {
                }
            }
            System.Reflection.FieldInfo t_BuildField = t_DT.GetField("BuildField", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            if (t_BuildField != null)
            {
                try
                {
                    int t_Build = (int)t_BuildField.GetValue(Data);
                    this.Build = t_Build;
                }
                catch
                {
                }
            }
            System.Reflection.FieldInfo t_RevisionField = t_DT.GetField("RevisionField", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            if (t_RevisionField != null)
            {
                try
                {
                    int t_Revision = (int)t_RevisionField.GetValue(Data);
                    this.Revision = t_Revision;
                }
                catch
                {
                }
            }
            System.Reflection.FieldInfo t_SuffixField = t_DT.GetField("SuffixField", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            if (t_SuffixField != null)
            {
                try
                {
                    string t_Suffix = (string)t_SuffixField.GetValue(Data);
                    this.Suffix = t_Suffix;
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Leaves all five properties at their defaults; the SoftwareVersion-to-WPF operator starts
        /// from an instance made this way and then fills it in.
        /// </summary>
        public SoftwareVersionWPF()
            : base()
        {

        }
    }
}
