// Stands in for the runtime's text, number, date, log and collection helpers: only the members that
// the project's files call.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using GeneXus.Application;

namespace GeneXus.Utils {
	public static class StringUtil {
		/// <summary>
		/// The value rounded to decimals places, right-aligned in length characters.
		/// </summary>
		public static string Str( decimal value, int length, int decimals ) => Math.Round( value, decimals).ToString( "F" + decimals, CultureInfo.InvariantCulture).PadLeft( length);
		public static string Trim( string text ) => text.Trim();
		public static int StrCmp( string a, string b ) => string.CompareOrdinal( a, b);
		public static string NewLine( ) => Environment.NewLine;
	}

	public static class NumberUtil {
		/// <summary>
		/// The number at the start of the text, with the given decimal point; 0 when there is none.
		/// </summary>
		public static decimal Val( string text, string point )
		{
			Match number = Regex.Match( text, @"^\s*[-+]?\d+(" + Regex.Escape( point) + @"\d+)?");
			return number.Success ? decimal.Parse( number.Value.Replace( point, "."), NumberStyles.Float, CultureInfo.InvariantCulture) : 0;
		}
	}

	public static class DateTimeUtil {
		public static DateTime Today( IGxContext context ) => DateTime.SpecifyKind( DateTime.Today, DateTimeKind.Unspecified);
	}

	public static class GXUtil {
		/// <summary>
		/// Writes the exception, with its source, to standard error.
		/// </summary>
		public static void SaveToEventLog( string source, Exception e ) => Console.Error.WriteLine( source + ": " + e);
	}

	public interface IGxCollection {
		int Count { get; }
		void Add( object item, int index );
		object Item( int index );
		void Clear( );
	}

	/// <summary>
	/// A list whose items are numbered from 1.
	/// </summary>
	public class GxSimpleCollection : IGxCollection {
		List<object> items = new List<object>();
		public int Count => items.Count;

		/// <summary>
		/// Appends the item; index 0, the only one the project passes, asks for that.
		/// </summary>
		public void Add( object item, int index ) => items.Add( item);

		public object Item( int index ) => items[index - 1];
		public void Clear( ) => items.Clear();
	}

	[AttributeUsage( AttributeTargets.Field)]
	public class ObjectCollectionAttribute : Attribute {
		public Type ItemType { get; set; }
	}
}
