/*
 * Carries the columns of one mail row as plain properties and writes them with a single INSERT
 * when Save is called. The provider runs the insert on the "Default" data store inside its open
 * transaction under a savepoint, so other connections see the row only once the context commits.
 * Save then marks the MailMensaje table as written and copies the statement status into the
 * context's Gx_err.
 */
using System;
using GeneXus.Application;
using GeneXus.Data.NTier;

namespace GeneXus.Programs {
	/// <summary>
	/// The MailMensaje business component: one mail row, which Save inserts in the context's
	/// transaction for the caller to commit. A duplicate key leaves Gx_err at 1.
	/// </summary>
	public class SdtMailMensaje {
		public SdtMailMensaje( IGxContext context )
		{
			this.context = context;
			pr_default = new DataStoreProvider(context, new sdtmailmensaje__default(), new Object[][] { new Object[] {} });
		}

		public void Save( )
		{
			// The values must follow the order of $1 to $12 in the insert; no position is marked
			// nullable, so each one is bound as given.
			pr_default.execute(0, new Object[] {gxTpr_Empresaid, gxTpr_Mailmensajeid, gxTpr_Mailmensajefrom, gxTpr_Mailmensajeto, gxTpr_Mailmensajefechahoraenvio, gxTpr_Mailmensajefechahorarecepcion, gxTpr_Mailmensajeentradasalida, gxTpr_Mailmensajeprocesado, gxTpr_Mailmensajesubject, gxTpr_Mailmensajebodyhtml, gxTpr_Mailmensajeuniqueid, gxTpr_Mailmensajeerror});
			pr_default.close(0);
			context.GetDataStore("Default").SmartCacheProvider.SetUpdated("MailMensaje");
			// Read after close, which only drops the cursor's row list and keeps its status, so
			// this is 0 on success.
			context.Gx_err = pr_default.getStatus(0);
		}

		public long gxTpr_Empresaid { get; set; }
		public long gxTpr_Mailmensajeid { get; set; }
		public string gxTpr_Mailmensajefrom { get; set; }
		public string gxTpr_Mailmensajeto { get; set; }
		public DateTime gxTpr_Mailmensajefechahoraenvio { get; set; }
		public DateTime gxTpr_Mailmensajefechahorarecepcion { get; set; }
		public string gxTpr_Mailmensajeentradasalida { get; set; }
		public short gxTpr_Mailmensajeprocesado { get; set; }
		public string gxTpr_Mailmensajesubject { get; set; }
		public string gxTpr_Mailmensajebodyhtml { get; set; }
		public string gxTpr_Mailmensajeuniqueid { get; set; }
		public string gxTpr_Mailmensajeerror { get; set; }
		private IGxContext context ;
		private IDataStoreProvider pr_default ;
	}

	public class sdtmailmensaje__default : IDataStoreHelper
	{
		public Cursor[] getCursors( )
		{
			return new Cursor[] {
				new Cursor("INSERT INTO MailMensaje(EmpresaId, MailMensajeId, MailMensajeFrom, MailMensajeTo, MailMensajeFechaHoraEnvio, MailMensajeFechaHoraRecepcion, MailMensajeEntradaSalida, MailMensajeProcesado, MailMensajeSubject, MailMensajeBodyHtml, MailMensajeUniqueId, MailMensajeError) VALUES($1, $2, $3, $4, $5, $6, $7, $8, $9, $10, $11, $12)", false)
			};
		}

		/// <summary>
		/// The insert reads no rows.
		/// </summary>
		public void getResults( int cursor, FieldGetter rslt, Object[] buf )
		{
		}
	}
}
