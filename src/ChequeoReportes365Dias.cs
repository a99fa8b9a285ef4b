using System;
using GeneXus.Application;
using GeneXus.Data.NTier;
using GeneXus.Procedure;
using GeneXus.Utils;

namespace GeneXus.Programs {
	/// <summary>
	/// Checks the last 365 days, Gx_date - 365 to Gx_date - 1: one line "NO SE ENVIO REPORTE DIARIO DEL
	/// dd/mm/yy" for each day on which the company has invoices and no daily report, oldest first; ""
	/// when there is none. The company id is handed back as it came.
	/// </summary>
	public class chequeoreportes365dias : GXProcedure {
		public chequeoreportes365dias( IGxContext context )
		{
			this.context = context;
			IsMain = false;
		}

		public void execute( ref long aP0_EmpresaId, out string aP1_Control )
		{
			this.AV8EmpresaId = aP0_EmpresaId;
			initialize();
			executePrivate();
			aP0_EmpresaId = this.AV8EmpresaId;
			aP1_Control = this.AV9Control;
		}

		void executePrivate( )
		{
			pr_default.execute(0, new Object[] {AV8EmpresaId, Gx_date});
			while ( (pr_default.getStatus(0) != 101) )
			{
				A2FEFechaAlta = P00042_A2FEFechaAlta[0];
				AV9Control = AV9Control + "NO SE ENVIO REPORTE DIARIO DEL " + context.localUtil.DToC( A2FEFechaAlta, 2, "/") + StringUtil.NewLine();
				pr_default.readNext(0);
			}
			pr_default.close(0);
		}

		public override void initialize( )
		{
			AV9Control = "";
			A2FEFechaAlta = DateTime.MinValue;
			P00042_A2FEFechaAlta = new DateTime[] {DateTime.MinValue} ;
			pr_default = new DataStoreProvider(context, new chequeoreportes365dias__default(),
				new Object[][] {
					new Object[] {
					P00042_A2FEFechaAlta
					}
				}
			);
			Gx_date = DateTimeUtil.Today( context);
		}

		private long AV8EmpresaId ;
		private string AV9Control ;
		private DateTime A2FEFechaAlta ;
		private DateTime Gx_date ;
		private IDataStoreProvider pr_default ;
		private DateTime[] P00042_A2FEFechaAlta ;
	}

	public class chequeoreportes365dias__default : IDataStoreHelper
	{
		public Cursor[] getCursors( )
		{
			return new Cursor[] {
				new Cursor("SELECT DISTINCT FEFechaAlta FROM FEFactura f WHERE EmpresaId = $1 AND FEFechaAlta >= $2::date - 365 AND FEFechaAlta < $2::date AND NOT EXISTS (SELECT 1 FROM ReporteDiario r WHERE r.EmpresaId = f.EmpresaId AND r.ReporteDiarioFecha = f.FEFechaAlta) ORDER BY FEFechaAlta", true)
			};
		}

		public void getResults( int cursor, FieldGetter rslt, Object[] buf )
		{
			((DateTime[]) buf[0])[0] = rslt.getDate(0) ;
		}
	}
}
