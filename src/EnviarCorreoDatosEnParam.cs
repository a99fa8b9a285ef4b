using System;
using System.Net;
using System.Net.Mail;
using GeneXus.Application;
using GeneXus.Procedure;
using GeneXus.Utils;

namespace GeneXus.Programs {
	/// <summary>
	/// Sends one mail at once over SMTP with the company parameters SMTP_HOST, SMTP_PORT, SMTP_USER,
	/// which is also the From address, and SMTP_PASSWORD, whose credentials are given only when it is
	/// not blank. Html 1 sends the body as HTML. A failed send is logged and the caller goes on.
	/// </summary>
	public class enviarcorreodatosenparam : GXProcedure {
		public enviarcorreodatosenparam( IGxContext context )
		{
			this.context = context;
			IsMain = false;
		}

		public void execute( long aP0_EmpresaId, string aP1_To, string aP2_CC, string aP3_BCC, ref string aP4_Asunto, ref string aP5_Body, ref short aP6_Html )
		{
			this.AV8EmpresaId = aP0_EmpresaId;
			this.AV9To = aP1_To;
			this.AV10CC = aP2_CC;
			this.AV11BCC = aP3_BCC;
			this.AV12Asunto = aP4_Asunto;
			this.AV13Body = aP5_Body;
			this.AV14Html = aP6_Html;
			initialize();
			executePrivate();
			aP4_Asunto = this.AV12Asunto;
			aP5_Body = this.AV13Body;
			aP6_Html = this.AV14Html;
		}

		void executePrivate( )
		{
			new prcgetempresaparm(context ).execute( AV8EmpresaId, "SMTP_HOST", out  AV15SmtpHost) ;
			new prcgetempresaparm(context ).execute( AV8EmpresaId, "SMTP_PORT", out  AV16SmtpPort) ;
			new prcgetempresaparm(context ).execute( AV8EmpresaId, "SMTP_USER", out  AV17SmtpUser) ;
			new prcgetempresaparm(context ).execute( AV8EmpresaId, "SMTP_PASSWORD", out  AV18SmtpPassword) ;
			try
			{
				using MailMessage message = new MailMessage( StringUtil.Trim( AV17SmtpUser), AV9To, AV12Asunto, AV13Body);
				message.IsBodyHtml = ( AV14Html == 1 );
				if ( StringUtil.StrCmp(StringUtil.Trim( AV10CC), "") != 0 )
				{
					message.CC.Add( AV10CC);
				}
				if ( StringUtil.StrCmp(StringUtil.Trim( AV11BCC), "") != 0 )
				{
					message.Bcc.Add( AV11BCC);
				}
				using SmtpClient client = new SmtpClient( StringUtil.Trim( AV15SmtpHost), (int)(NumberUtil.Val( AV16SmtpPort, ".")));
				if ( StringUtil.StrCmp(StringUtil.Trim( AV18SmtpPassword), "") != 0 )
				{
					client.Credentials = new NetworkCredential( StringUtil.Trim( AV17SmtpUser), AV18SmtpPassword);
				}
				client.Send( message);
			}
			catch ( Exception e )
			{
				GXUtil.SaveToEventLog( "EnviarCorreoDatosEnParam", e);
			}
		}

		private short AV14Html ;
		private long AV8EmpresaId ;
		private string AV9To ;
		private string AV10CC ;
		private string AV11BCC ;
		private string AV12Asunto ;
		private string AV13Body ;
		private string AV15SmtpHost ;
		private string AV16SmtpPort ;
		private string AV17SmtpUser ;
		private string AV18SmtpPassword ;
	}
}
