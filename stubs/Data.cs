// Stands in for the runtime's data stores and statement provider, on PostgreSQL through Npgsql: only
// the members that the project's files call.
using System;
using System.Collections.Generic;
using GeneXus.Application;
using GeneXus.Configuration;
using Npgsql;

namespace GeneXus.Data {
	public interface IGxDataStore {
		string ConnectionString { get; set; }
		SmartCacheProvider SmartCacheProvider { get; }
		NpgsqlTransaction Transaction { get; }
		void Commit( );
		void Close( );
	}

	/// <summary>
	/// One connection, opened on first use, with a transaction that Commit ends and the next
	/// statement begins again.
	/// </summary>
	public class GxDataStore : IGxDataStore {
		NpgsqlConnection connection;
		NpgsqlTransaction transaction;
		public string ConnectionString { get; set; }
		public SmartCacheProvider SmartCacheProvider { get; } = new SmartCacheProvider();

		public NpgsqlTransaction Transaction
		{
			get
			{
				if ( connection == null )
				{
					NpgsqlConnection opened = new NpgsqlConnection( ConnectionString);
					opened.Open();
					connection = opened;
				}
				return transaction ??= connection.BeginTransaction();
			}
		}

		public void Commit( )
		{
			transaction?.Commit();
			transaction = null;
		}

		/// <summary>
		/// Closes the connection; what was not committed is rolled back.
		/// </summary>
		public void Close( )
		{
			connection?.Dispose();
			connection = null;
			transaction = null;
		}
	}

	/// <summary>
	/// Records when each table was last written.
	/// </summary>
	public class SmartCacheProvider {
		public Dictionary<string, DateTime> Updated = new Dictionary<string, DateTime>();

		public void SetUpdated( string table ) => Updated[table] = DateTime.Now;
	}

	public static class DataStoreUtil {
		/// <summary>
		/// Makes a data store for each Connection-NAME setting, named NAME.
		/// </summary>
		public static void LoadDataStores( IGxContext context )
		{
			foreach ( KeyValuePair<string, string> setting in Config.AppSettings() )
				if ( setting.Key.StartsWith( "Connection-") )
					context.DataStores[setting.Key.Substring( 11)] = new GxDataStore { ConnectionString = setting.Value };
		}
	}
}

namespace GeneXus.Data.NTier {
	public interface IDataStoreProvider {
		void execute( int cursor );
		void execute( int cursor, Object[] parms );
		void readNext( int cursor );
		short getStatus( int cursor );
		void close( int cursor );
	}

	/// <summary>
	/// The statements of a procedure and the copying of a row's columns into its buffers.
	/// </summary>
	public interface IDataStoreHelper {
		Cursor[] getCursors( );
		void getResults( int cursor, FieldGetter rslt, Object[] buf );
	}

	/// <summary>
	/// A statement: its SQL with parameters $1, $2..., whether it reads rows, and the positions of
	/// the parameters that take a null flag before their value.
	/// </summary>
	public class Cursor {
		public string Sql;
		public bool IsQuery;
		public int[] Nullable;

		public Cursor( string sql, bool isQuery, params int[] nullable )
		{
			Sql = sql;
			IsQuery = isQuery;
			Nullable = nullable;
		}
	}

	/// <summary>
	/// The columns of one row, by position; a null reads as the type's empty value.
	/// </summary>
	public class FieldGetter {
		object[] row;

		public FieldGetter( object[] row ) => this.row = row;
		public bool wasNull( int i ) => row[i] is DBNull;
		public long getLong( int i ) => wasNull( i) ? 0 : Convert.ToInt64( row[i]);
		public int getInt( int i ) => wasNull( i) ? 0 : Convert.ToInt32( row[i]);
		public short getShort( int i ) => wasNull( i) ? (short)0 : Convert.ToInt16( row[i]);
		public string getString( int i ) => wasNull( i) ? "" : Convert.ToString( row[i]);
		public DateTime getDate( int i ) => wasNull( i) ? DateTime.MinValue : row[i] is DateOnly date ? date.ToDateTime( TimeOnly.MinValue) : (DateTime)row[i];
	}

	/// <summary>
	/// Runs the helper's statements on the "Default" data store. A query's rows are read when it
	/// runs, so that other statements can run while its loop goes on; a write runs under a savepoint,
	/// so that a duplicate key gives status 1 and the transaction goes on.
	/// </summary>
	public class DataStoreProvider : IDataStoreProvider {
		IGxContext context;
		IDataStoreHelper helper;
		Cursor[] cursors;
		Object[][] buffers;
		List<object[]>[] rows;
		int[] next;
		short[] status;

		public DataStoreProvider( IGxContext context, IDataStoreHelper helper, Object[][] buffers )
		{
			this.context = context;
			this.helper = helper;
			this.buffers = buffers;
			cursors = helper.getCursors();
			rows = new List<object[]>[cursors.Length];
			next = new int[cursors.Length];
			status = new short[cursors.Length];
		}

		public void execute( int cursor ) => execute( cursor, new Object[0]);

		public void execute( int cursor, Object[] parms )
		{
			NpgsqlTransaction transaction = context.GetDataStore( "Default").Transaction;
			using NpgsqlCommand command = new NpgsqlCommand( cursors[cursor].Sql, transaction.Connection, transaction);
			for ( int i = 0, p = 0; i < parms.Length; p++ )
			{
				bool isNull = Array.IndexOf( cursors[cursor].Nullable, p) >= 0 && (bool)parms[i++];
				object value = parms[i++];
				command.Parameters.Add( new NpgsqlParameter { Value = isNull ? DBNull.Value : value });
			}
			status[cursor] = 0;
			if ( cursors[cursor].IsQuery )
			{
				rows[cursor] = new List<object[]>();
				next[cursor] = 0;
				using ( NpgsqlDataReader reader = command.ExecuteReader() )
				{
					while ( reader.Read() )
					{
						object[] row = new object[reader.FieldCount];
						reader.GetValues( row);
						rows[cursor].Add( row);
					}
				}
				readNext( cursor);
				return;
			}
			transaction.Save( "statement");
			try
			{
				command.ExecuteNonQuery();
				transaction.Release( "statement");
			}
			catch ( PostgresException e ) when ( e.SqlState == PostgresErrorCodes.UniqueViolation )
			{
				transaction.Rollback( "statement");
				status[cursor] = 1;
			}
		}

		/// <summary>
		/// Copies the next row into the cursor's buffers, or sets status 101 after the last one.
		/// </summary>
		public void readNext( int cursor )
		{
			if ( next[cursor] < rows[cursor].Count )
				helper.getResults( cursor, new FieldGetter( rows[cursor][next[cursor]++]), buffers[cursor]);
			else
				status[cursor] = 101;
		}

		public short getStatus( int cursor ) => status[cursor];

		public void close( int cursor ) => rows[cursor] = null;
	}
}
