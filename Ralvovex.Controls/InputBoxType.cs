namespace Ralvovex.Controls
{
    /// <summary>
    /// The kind of value an InputBox asks for; the typed text is converted to it.
    /// </summary>
    public enum InputBoxType
    {
        String,
        DateTime,
        Short,
        Integer,
        Long,
        UShort,
        UInteger,
        ULong,
        Float,
        Double,
        Decimal
    }
}
