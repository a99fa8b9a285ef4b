/*
 * Reads one company parameter by company id and code with a single query and hands its value back
 * through the out argument. execute copies the inputs into fields, initialize sets the result to
 * "" and binds the one-element buffer to cursor 0, and executePrivate runs the query and takes the
 * value of the first row read, when there is one.
 */
using System;
using GeneXus.Application;
using GeneXus.Data.NTier;
using GeneXus.Procedure;

namespace GeneXus.Programs {
	/// <summary>
	/// Returns the stored value of one of a company's own parameters, or "" when it has no row.
	/// </summary>
	public class prcgetempresaparm : GXProcedure {
		public prcgetempresaparm( IGxContext context )
		{
			this.context = context;
			IsMain = false;
		}

		public void execute( long aP0_EmpresaId, string aP1_EmpresaParametroCode, out string aP2_EmpresaParametroValor )
		{
			this.AV8EmpresaId = aP0_EmpresaId;
			this.AV9EmpresaParametroCode = aP1_EmpresaParametroCode;
			// initialize runs on each call, so a code with no row returns "" even when the same
			// instance found a value before.
			initialize();
			executePrivate();
			aP2_EmpresaParametroValor = this.AV10EmpresaParametroValor;
		}

		void executePrivate( )
		{
			pr_default.execute(0, new Object[] {AV8EmpresaId, AV9EmpresaParametroCode});
			// Status 101 right after execute means no row matched; with several rows only the
			// first is used.
			if ( (pr_default.getStatus(0) != 101) )
			{
				AV10EmpresaParametroValor = P00022_A167EmpresaParametroValor[0];
			}
			pr_default.close(0);
		}

		public override void initialize( )
		{
			AV10EmpresaParametroValor = "";
			P00022_A167EmpresaParametroValor = new string[] {""} ;
			pr_default = new DataStoreProvider(context, new prcgetempresaparm__default(),
				new Object[][] {
					new Object[] {
					P00022_A167EmpresaParametroValor
					}
				}
			);
		}

		private long AV8EmpresaId ;
		private string AV9EmpresaParametroCode ;
		private string AV10EmpresaParametroValor ;
		private IDataStoreProvider pr_default ;
		private string[] P00022_A167EmpresaParametroValor ;
	}

	public class prcgetempresaparm__default : IDataStoreHelper
	{
		public Cursor[] getCursors( )
		{
			return new Cursor[] {
				new Cursor("SELECT EmpresaParametroValor FROM EmpresaParametro WHERE EmpresaId = $1 AND EmpresaParametroCode = $2", true)
			};
		}

		public void getResults( int cursor, FieldGetter rslt, Object[] buf )
		{
			((string[]) buf[0])[0] = rslt.getString(0) ;
		}
	}
}
