/*
 * Reads one global parameter by code from Parametros and hands its value back through the out
 * argument. The flow matches the company lookup: initialize sets the result to "" and binds the
 * buffer, then executePrivate runs the query and copies the first row's value if there is one.
 */
using System;
using GeneXus.Application;
using GeneXus.Data.NTier;
using GeneXus.Procedure;

namespace GeneXus.Programs {
	/// <summary>
	/// Returns the stored value of a global parameter, or "" when the code has no row.
	/// </summary>
	public class prcgetparm : GXProcedure {
		public prcgetparm( IGxContext context )
		{
			this.context = context;
			IsMain = false;
		}

		public void execute( string aP0_ParametroCode, out string aP1_ParametroValor )
		{
			this.AV8ParametroCode = aP0_ParametroCode;
			initialize();
			executePrivate();
			aP1_ParametroValor = this.AV9ParametroValor;
		}

		void executePrivate( )
		{
			pr_default.execute(0, new Object[] {AV8ParametroCode});
			// Anything but 101 means a row was read into the buffer; otherwise the "" from
			// initialize stays.
			if ( (pr_default.getStatus(0) != 101) )
			{
				AV9ParametroValor = P00012_A163ParametroValor[0];
			}
			pr_default.close(0);
		}

		public override void initialize( )
		{
			AV9ParametroValor = "";
			P00012_A163ParametroValor = new string[] {""} ;
			pr_default = new DataStoreProvider(context, new prcgetparm__default(),
				new Object[][] {
					new Object[] {
					P00012_A163ParametroValor
					}
				}
			);
		}

		private string AV8ParametroCode ;
		private string AV9ParametroValor ;
		private IDataStoreProvider pr_default ;
		private string[] P00012_A163ParametroValor ;
	}

	public class prcgetparm__default : IDataStoreHelper
	{
		public Cursor[] getCursors( )
		{
			return new Cursor[] {
				new Cursor("SELECT ParametroValor FROM Parametros WHERE ParametroCode = $1", true)
			};
		}

		/// <summary>
		/// A NULL value reads as "" through FieldGetter, the same result as a missing row.
		/// </summary>
		public void getResults( int cursor, FieldGetter rslt, Object[] buf )
		{
			((string[]) buf[0])[0] = rslt.getString(0) ;
		}
	}
}
