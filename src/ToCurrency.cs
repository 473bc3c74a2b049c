using System.Globalization;

public static class CurrencyExtensions
{
	static string[] units = { "K", "M", "B", "T" };

	/// <summary>
	/// Below 1,000 the whole number as it is; from 1,000 on one decimal with K, M, B or T, so 1234 reads 1.2K.
	/// </summary>
	public static string ToCurrency( this double value )
	{
		if ( value < 1000 )
		{
			return value.ToString( "0", CultureInfo.InvariantCulture );
		}
		int unit = -1;
		while ( value >= 1000 && unit < units.Length - 1 )
		{
			value /= 1000;
			unit++;
		}
		return value.ToString( "0.0", CultureInfo.InvariantCulture ) + units[unit];
	}
}
