namespace Ralvovex.Controls
{
    /// <summary>
    /// How a ComparisonBinding compares the bound value with its Comparand.
    /// </summary>
    public enum ComparisonOperators
    {
        EQ,
        NEQ,
        LT,
        LTE,
        GT,
        GTE
    }
}
