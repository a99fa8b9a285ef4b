using System;
using GeneXus.Application;
using GeneXus.Data.NTier;
using GeneXus.Procedure;

namespace GeneXus.Programs {
	/// <summary>
	/// Returns the id of the company's next MailMensaje row: its highest id plus 1, or 1 when it has none.
	/// </summary>
	public class prcgetnextmailmensajeid : GXProcedure {
		public prcgetnextmailmensajeid( IGxContext context )
		{
			this.context = context;
			IsMain = false;
		}

		public void execute( long aP0_EmpresaId, out long aP1_MailMensajeId )
		{
			this.AV8EmpresaId = aP0_EmpresaId;
			initialize();
			executePrivate();
			aP1_MailMensajeId = this.AV9MailMensajeId;
		}

		void executePrivate( )
		{
			pr_default.execute(0, new Object[] {AV8EmpresaId});
			AV9MailMensajeId = P00032_A282MailMensajeId[0]+1;
			pr_default.close(0);
		}

		public override void initialize( )
		{
			P00032_A282MailMensajeId = new long[1] ;
			pr_default = new DataStoreProvider(context, new prcgetnextmailmensajeid__default(),
				new Object[][] {
					new Object[] {
					P00032_A282MailMensajeId
					}
				}
			);
		}

		private long AV8EmpresaId ;
		private long AV9MailMensajeId ;
		private IDataStoreProvider pr_default ;
		private long[] P00032_A282MailMensajeId ;
	}

	public class prcgetnextmailmensajeid__default : IDataStoreHelper
	{
		public Cursor[] getCursors( )
		{
			return new Cursor[] {
				new Cursor("SELECT MAX(MailMensajeId) FROM MailMensaje WHERE EmpresaId = $1", true)
			};
		}

		/// <summary>
		/// A company with no rows reads a null maximum, which is 0.
		/// </summary>
		public void getResults( int cursor, FieldGetter rslt, Object[] buf )
		{
			((long[]) buf[0])[0] = rslt.getLong(0) ;
		}
	}
}
