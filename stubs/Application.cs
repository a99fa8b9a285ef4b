// Stands in for the runtime's settings, context and procedure classes: only the members that the
// project's files call.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using GeneXus.Data;

namespace GeneXus.Configuration {
	/// <summary>
	/// The settings file: client.exe.config unless \config: names another.
	/// </summary>
	public static class Config {
		public static string ConfigFileName = "client.exe.config";

		/// <summary>
		/// The keys and values of the file's appSettings.
		/// </summary>
		public static Dictionary<string, string> AppSettings( )
		{
			return XDocument.Load( ConfigFileName).Descendants( "appSettings").Elements( "add").ToDictionary( e => (string)e.Attribute( "key"), e => (string)e.Attribute( "value"));
		}
	}
}

namespace GeneXus.Application {
	public interface IGxContext {
		short Gx_err { get; set; }
		LocalUtil localUtil { get; }
		Dictionary<string, IGxDataStore> DataStores { get; }
		IGxDataStore GetDataStore( string name );
		void SetDefaultTheme( string theme );
		void SetSubmitInitialConfig( IGxContext caller );
		string GetMessage( string id, string lang );
		void CommitDataStores( string name );
		void CloseConnections( );
	}

	/// <summary>
	/// Holds the data stores of one run, each with its own connection and transaction.
	/// </summary>
	public class GxContext : IGxContext {
		static Dictionary<string, string> messages = new Dictionary<string, string> { { "GXM_noupdate", "El registro ya existe y no fue modificado" } };
		public short Gx_err { get; set; }
		public LocalUtil localUtil { get; } = new LocalUtil();
		public Dictionary<string, IGxDataStore> DataStores { get; } = new Dictionary<string, IGxDataStore>();
		public string Theme { get; private set; }

		public IGxDataStore GetDataStore( string name ) => DataStores[name];

		public void SetDefaultTheme( string theme ) => Theme = theme;

		/// <summary>
		/// Takes the caller's data store settings, so a submitted run works on the caller's databases.
		/// </summary>
		public void SetSubmitInitialConfig( IGxContext caller )
		{
			foreach ( KeyValuePair<string, IGxDataStore> store in caller.DataStores )
			{
				if ( !DataStores.ContainsKey( store.Key) )
					DataStores[store.Key] = new GxDataStore();
				DataStores[store.Key].ConnectionString = store.Value.ConnectionString;
			}
		}

		/// <summary>
		/// The text of a message id; the id itself when it has none.
		/// </summary>
		public string GetMessage( string id, string lang ) => messages.TryGetValue( id, out string text) ? text : id;

		public void CommitDataStores( string name )
		{
			foreach ( IGxDataStore store in DataStores.Values )
				store.Commit();
		}

		public void CloseConnections( )
		{
			foreach ( IGxDataStore store in DataStores.Values )
				store.Close();
		}
	}

	public class LocalUtil {
		/// <summary>
		/// The date as dd/mm/yy with the given separator; format 2 is the only one the project uses.
		/// </summary>
		public string DToC( DateTime date, int format, string separator ) => date.ToString( "dd'" + separator + "'MM'" + separator + "'yy", CultureInfo.InvariantCulture);
	}
}

namespace GeneXus.Procedure {
	using GeneXus.Application;

	public abstract class GXProcedure {
		public IGxContext context;
		public bool IsMain;

		public virtual void initialize( )
		{
		}

		/// <summary>
		/// Never ends the process: the inline and submitted runs go on in their caller, and Main returns.
		/// </summary>
		public void exitApplication( )
		{
		}
	}
}
