/*
 * Binds a path on the element that owns the binding and passes the value through a
 * ComparisonConverter built with this binding; the parameterless form compares with EQ against a
 * null Comparand.
 */
using System;
using System.Windows.Data;
using System.Windows.Markup;

namespace Ralvovex.Controls
{
    public class ComparisonBinding : Binding
    {
        #region Properties
        private ComparisonOperators _operator = ComparisonOperators.EQ;
        public ComparisonOperators Operator { get { return _operator; } set { _operator = value; } }

        private Object _comparand = null;
        public Object Comparand { get { return _comparand; } set { _comparand = value; } }
        #endregion Properties

        #region Constructors
        public ComparisonBinding()
            : this(null, ComparisonOperators.EQ, null)
        {
        }

        public ComparisonBinding(string path, ComparisonOperators op, Object comparand)
            : base(path)
        {
            // Self resolves the path on the target element, not its DataContext.
            RelativeSource = RelativeSource.Self;
            Comparand = comparand;
            Operator = op;
            // The converter holds this binding itself, so later changes to Operator or Comparand,
            // such as XAML setters after the parameterless constructor, are on the object it
            // holds.
            Converter = new ComparisonConverter(this);
        }
        #endregion Constructors
    }
}
