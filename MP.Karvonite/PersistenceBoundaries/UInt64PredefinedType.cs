/*
 * Parses and formats UInt64 values with the invariant culture, so the text does not vary with the
 * machine's locale.
 */
using System;
using System.Globalization;

#pragma warning disable 1591

namespace MP.Karvonite.PersistenceBoundaries
{
	internal sealed class UInt64PredefinedType : PredefinedType
	{
		internal UInt64PredefinedType(int id) : base(id, typeof(UInt64))
		{
		}

		internal override bool CanTryParse
		{
			get
			{
				return true;
			}
		}

		internal override object TryParse(string value, out bool succeeded)
		{
			UInt64 result;
			// NumberStyles.Integer allows surrounding whitespace and a sign, but values such as
			// "-1" fail; on failure the boxed result is 0.
			succeeded = UInt64.TryParse(value, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out result);
			return result;
		}

		internal override object Parse(string value)
		{
			return UInt64.Parse(value, NumberStyles.Integer, NumberFormatInfo.InvariantInfo);
		}

		internal override string Serialize(object instance)
		{
			return ((UInt64)instance).ToString(NumberFormatInfo.InvariantInfo);
		}
	}
}
