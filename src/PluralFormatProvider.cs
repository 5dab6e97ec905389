/*
 * Formats an int with a singular;plural pair, so {0:file;files} gives "1 file" or "3 files", and 0
 * gives "0 files".
 */
using System;

public class PluralFormatProvider : IFormatProvider, ICustomFormatter
{
	public object GetFormat( Type formatType )
	{
		return this;
	}

	public string Format( string format, object arg, IFormatProvider formatProvider )
	{
		string[] pluralOptions = format.Split( ';' );
		string option = (int)arg == 1 ? pluralOptions[0] : pluralOptions[1];
		return (int)arg + " " + option;
	}
}
