/*
 * Runs a daily check for every company and turns what it finds into warning mails. It first
 * inserts four parameter rows and commits them. Then, for each Empresa row, it scans CAES,
 * Certificado, FEFactura and MailMensaje. Each finding adds a body and a subject to two parallel
 * collections, and the findings are queued as outgoing MailMensaje records for up to three
 * configured recipients. Query results pass from one-element P-prefixed buffers into A-prefixed
 * fields, which then serve as keys for the update statements in acontrolesdiarios__default.
 * initialize must run before executePrivate because it builds pr_default and sets Gx_date, which
 * every date filter uses.
 */
using System;
using System.Collections;
using GeneXus.Application;
using GeneXus.Data;
using GeneXus.Data.NTier;
using GeneXus.Procedure;
using GeneXus.Utils;

namespace GeneXus.Programs {
	/// <summary>
	/// Procedure that runs either standalone, through Main, or inside a caller's context. All
	/// working values are instance fields, so one instance handles one run.
	/// </summary>
	public class acontrolesdiarios : GXProcedure {

		/// <summary>
		/// Returns 0 when the run completes and 1 when any exception escapes it; the exception is
		/// written to the event log and to the console first.
		/// </summary>
		public static int Main( string[] args )
		{
			try
			{
				ArrayList gxv_args = new ArrayList();
				foreach (string arg in args)
				{
					// A "\config:" argument selects the configuration file. The prefix is 8
					// characters, so "\config:app.config" yields "app.config". Every other
					// argument is kept in order.
					if (arg.StartsWith("\\config:"))
					{
						GeneXus.Configuration.Config.ConfigFileName = arg.Substring(8);
					}
					else
					{
						gxv_args.Add(arg);
					}
				}
				args = (string[])gxv_args.ToArray(typeof(string));
				
				new acontrolesdiarios().executeCmdLine( args );
			}
			catch( Exception ex )
			{
				GXUtil.SaveToEventLog( "Design", ex );
				Console.WriteLine( ex.ToString() );
				return 1;
			}
			return 0;
		}

		/// <summary>
		/// Command-line entry used by Main; it runs the whole procedure synchronously on this
		/// instance.
		/// </summary>
		public void executeCmdLine( string[] args )
		{	
			execute();
		}

		/// <summary>
		/// Standalone constructor: it creates its own context and loads the data stores. IsMain is
		/// true, so cleanup closes the connections at the end.
		/// </summary>
		public acontrolesdiarios( )
		{
			context = new GxContext( );
			DataStoreUtil.LoadDataStores( context);
			dsDefault = context.GetDataStore("Default");
			IsMain = true;
			context.SetDefaultTheme("Classic");
		}

		/// <summary>
		/// Constructor for a caller that shares its context. IsMain is false, so cleanup commits
		/// but leaves the caller's connections open.
		/// </summary>
		public acontrolesdiarios( IGxContext context )
		{
			this.context = context;
			IsMain = false;
			dsDefault = context.GetDataStore("Default");
		}

		public void release( )
		{
		}

		/// <summary>
		/// initialize must come first: it creates pr_default, the buffers and Gx_date that
		/// executePrivate reads.
		/// </summary>
		public void execute( )
		{
			initialize();
			executePrivate();
		}

		/// <summary>
		/// Runs the procedure in the background. A fresh standalone instance copies the submit
		/// configuration from this context and is initialized here. Only executePrivate is queued
		/// on a thread-pool thread, so this method returns before any work is done.
		/// </summary>
		public void executeSubmit( )
		{
		acontrolesdiarios objacontrolesdiarios;
			objacontrolesdiarios = new acontrolesdiarios();
			objacontrolesdiarios.context.SetSubmitInitialConfig(context);
			objacontrolesdiarios.initialize();
			System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(executePrivateCatch), objacontrolesdiarios);
		}

		/// <summary>
		/// Pool callback. Any exception is logged and printed here instead of escaping the worker
		/// thread, so the caller of executeSubmit never sees it.
		/// </summary>
		void executePrivateCatch( object stateInfo )
		{
			try
			{
				((acontrolesdiarios)stateInfo).executePrivate();
			}
			catch ( Exception e )
			{
				GXUtil.SaveToEventLog("Design", e);
				System.Console.WriteLine(e.ToString());
			}
		}

		/// <summary>
		/// Per-company loop. Warnings are collected, a direct alert is sent when the outgoing
		/// backlog is too large, and the collected warnings are queued as mails. Data is committed
		/// after the parameter seeding and after each queued mail.
		/// </summary>
		void executePrivate( )
		{
			// Four inserts, each on its own cursor (0 to 3) with the same SQL. A status of 1 sets
			// Gx_err to 1 and the GXM_noupdate message; otherwise both are cleared. Processing
			// goes on either way, and each step overwrites Gx_emsg, so only the last outcome is
			// kept.
			A162ParametroCode = "ENVIA_CONTROLES_DIARIOS_SIEMPRE";
			A163ParametroValor = "1";
			pr_default.execute(0, new Object[] {A162ParametroCode, A163ParametroValor});
			pr_default.close(0);
			// Marks Parametros as changed for the smart cache after each insert.
			dsDefault.SmartCacheProvider.SetUpdated("Parametros");
			if ( (pr_default.getStatus(0) == 1) )
			{
				context.Gx_err = 1;
				Gx_emsg = context.GetMessage( "GXM_noupdate", "");
			}
			else
			{
				context.Gx_err = 0;
				Gx_emsg = "";
			}
			A162ParametroCode = "MAILS SIN PROCESAR. INFORMA DESDE";
			A163ParametroValor = "60";
			pr_default.execute(1, new Object[] {A162ParametroCode, A163ParametroValor});
			pr_default.close(1);
			dsDefault.SmartCacheProvider.SetUpdated("Parametros");
			if ( (pr_default.getStatus(1) == 1) )
			{
				context.Gx_err = 1;
				Gx_emsg = context.GetMessage( "GXM_noupdate", "");
			}
			else
			{
				context.Gx_err = 0;
				Gx_emsg = "";
			}
			A162ParametroCode = "CTRLES DIARIOS.ACTUALIZA COMP.RECHAZADO";
			A163ParametroValor = "1";
			pr_default.execute(2, new Object[] {A162ParametroCode, A163ParametroValor});
			pr_default.close(2);
			dsDefault.SmartCacheProvider.SetUpdated("Parametros");
			if ( (pr_default.getStatus(2) == 1) )
			{
				context.Gx_err = 1;
				Gx_emsg = context.GetMessage( "GXM_noupdate", "");
			}
			else
			{
				context.Gx_err = 0;
				Gx_emsg = "";
			}
			A162ParametroCode = "CTRLES DIARIOS.ACTUALIZA SOBRE RECHAZADO";
			A163ParametroValor = "1";
			pr_default.execute(3, new Object[] {A162ParametroCode, A163ParametroValor});
			pr_default.close(3);
			dsDefault.SmartCacheProvider.SetUpdated("Parametros");
			if ( (pr_default.getStatus(3) == 1) )
			{
				context.Gx_err = 1;
				Gx_emsg = context.GetMessage( "GXM_noupdate", "");
			}
			else
			{
				context.Gx_err = 0;
				Gx_emsg = "";
			}
			// Commits the seeded parameters before the prcgetparm reads below.
			context.CommitDataStores( "ControlesDiarios");
			// The day window is read as text, converted with "." as the decimal separator and cast
			// to short. It becomes $2 of cursor 5, so a value of 10 matches CAEs whose CAEFVD is
			// on or before today plus 10 days.
			new prcgetparm(context ).execute( "CAE_DIAS_VENC", out  AV8ParametroValor) ;
			AV9caeDiasVenc = (short)(NumberUtil.Val( AV8ParametroValor, "."));
			new prcdebugfile(context ).execute( AV40Pgmname, "antes de empresa") ;
			// Cursor 4 walks every Empresa row in EmpresaId order. A status of 101 ends this loop
			// and every inner loop.
			pr_default.execute(4);
			while ( (pr_default.getStatus(4) != 101) )
			{
				A1EmpresaId = P00316_A1EmpresaId[0];
				A170EmpresaRazonSocial = P00316_A170EmpresaRazonSocial[0];
				A174EmpresaCorreo = P00316_A174EmpresaCorreo[0];
				// Per-company state is reset here so that warnings, recipients and counters from
				// the previous company are not carried into this one's mails.
				AV11mensaje.Clear();
				AV12asunto.Clear();
				AV14CertificadoThumbPrint = "";
				AV17MailMensaje = new SdtMailMensaje(context);
				AV10caeNumeradoresPendientes = 0;
				AV18destinatario = "";
				AV20destinatario2 = "";
				AV23destinatario3 = "";
				AV19EmpresaCorreo = "";
				AV16i = 0;
				AV24mensajeConcatenado = "";
				AV25MensajeDesde = 0;
				AV8ParametroValor = "";
				AV22ResumenPendienteFecha = DateTime.MinValue;
				AV21ResumenPendienteSecuencia = 0;
				AV26SincronizarFacturas = 0;
				AV28STR = "";
				AV27unicoMail = 0;
				AV29varcharControl = "";
				new prcdebugfile(context ).execute( AV40Pgmname, "En empresa") ;
				// Set to 1 when cursor 5 returns at least one row, which decides whether cursor 7
				// runs.
				AV42GXLvl84 = 0;
				// Parameters bind in order as $1 company, $2 days and $3 date. Only rows whose
				// CAEProximoVencimiento is still 0 are selected.
				pr_default.execute(5, new Object[] {A1EmpresaId, AV9caeDiasVenc, Gx_date});
				while ( (pr_default.getStatus(5) != 101) )
				{
					A335CAEProximoVencimiento = P00317_A335CAEProximoVencimiento[0];
					A148CAEFVD = P00317_A148CAEFVD[0];
					A142CAETCFE = P00317_A142CAETCFE[0];
					A141CAERucE = P00317_A141CAERucE[0];
					A143CAESerie = P00317_A143CAESerie[0];
					A144CAEDNro = P00317_A144CAEDNro[0];
					AV42GXLvl84 = 1;
					new prcdebugfile(context ).execute( AV40Pgmname, "encuentra cae") ;
					// The flag is written back through cursor 6 using the full CAE key. Cursor 5
					// selects only rows where the flag is 0, so each CAE is warned about once
					// while the flag stays 1.
					A335CAEProximoVencimiento = 1;
					AV11mensaje.Add("VERIFIQUE VENCIMIENTOS DE CAES Y DE SER NECESARIO SOLICITE NUEVO CAE,  TIPO DE CFE : " + StringUtil.Str( A142CAETCFE, 3, 0), 0);
					AV12asunto.Add("Empresa: " + StringUtil.Trim( A170EmpresaRazonSocial) + ". SE APROXIMA VENCIMIENTO DE CAE,  TIPO DE CFE : " + StringUtil.Str( A142CAETCFE, 3, 0), 0);
					pr_default.execute(6, new Object[] {A335CAEProximoVencimiento, A1EmpresaId, A141CAERucE, A142CAETCFE, A143CAESerie, A144CAEDNro});
					pr_default.close(6);
					dsDefault.SmartCacheProvider.SetUpdated("CAES");
					pr_default.readNext(5);
				}
				pr_default.close(5);
				// When no CAE falls in the window, cursor 7 lists all of the company's CAEs only
				// to write each due date and flag to the debug file; nothing is changed.
				if ( AV42GXLvl84 == 0 )
				{
					new prcdebugfile(context ).execute( AV40Pgmname, "nada") ;
					pr_default.execute(7, new Object[] {A1EmpresaId});
					while ( (pr_default.getStatus(7) != 101) )
					{
						A148CAEFVD = P00319_A148CAEFVD[0];
						A335CAEProximoVencimiento = P00319_A335CAEProximoVencimiento[0];
						A141CAERucE = P00319_A141CAERucE[0];
						A142CAETCFE = P00319_A142CAETCFE[0];
						A143CAESerie = P00319_A143CAESerie[0];
						A144CAEDNro = P00319_A144CAEDNro[0];
						new prcdebugfile(context ).execute( AV40Pgmname, context.localUtil.DToC( A148CAEFVD, 2, "/")) ;
						new prcdebugfile(context ).execute( AV40Pgmname, StringUtil.Str( A335CAEProximoVencimiento, 1, 0)) ;
						pr_default.readNext(7);
					}
					pr_default.close(7);
				}
				// Cursor 8 checks the numbering range of each CAE in state 'A'. It does not filter
				// on CAEFinalizandoNumerador, so the warning repeats on every run while the
				// condition holds.
				pr_default.execute(8, new Object[] {A1EmpresaId});
				while ( (pr_default.getStatus(8) != 101) )
				{
					A336CAEFinalizandoNumerador = P003110_A336CAEFinalizandoNumerador[0];
					A150CAEEstado = P003110_A150CAEEstado[0];
					A142CAETCFE = P003110_A142CAETCFE[0];
					A149CAEUAS = P003110_A149CAEUAS[0];
					A145CAEHNro = P003110_A145CAEHNro[0];
					A141CAERucE = P003110_A141CAERucE[0];
					A143CAESerie = P003110_A143CAESerie[0];
					A144CAEDNro = P003110_A144CAEDNro[0];
					// Builds the per-type parameter name: a CAETCFE of 101 gives
					// "CAE_NUM_FIN_101", with the padding from Str removed by Trim.
					AV28STR = "CAE_NUM_FIN_" + StringUtil.Trim( StringUtil.Str( A142CAETCFE, 10, 0));
					new prcgetempresaparm(context ).execute( A1EmpresaId, AV28STR, out  AV8ParametroValor) ;
					AV10caeNumeradoresPendientes = (short)(NumberUtil.Val( AV8ParametroValor, "."));
					// A per-company value of 0 falls back to the global CAE_NUM_FIN parameter.
					if ( AV10caeNumeradoresPendientes == 0 )
					{
						new prcgetparm(context ).execute( "CAE_NUM_FIN", out  AV8ParametroValor) ;
						AV10caeNumeradoresPendientes = (short)(NumberUtil.Val( AV8ParametroValor, "."));
					}
					// Example: with CAEUAS 950, a margin of 100 and CAEHNro 1000, the check 1000
					// <= 1050 holds, so the flag is set and a warning is added. With CAEHNro 1100
					// it fails.
					if ( ( A145CAEHNro <= A149CAEUAS + AV10caeNumeradoresPendientes ) )
					{
						A336CAEFinalizandoNumerador = 1;
						AV11mensaje.Add("VERIFIQUE NUMERADORES DE CAES Y DE SER NECESARIO SOLICITE NUEVO CAE,  TIPO DE CFE : " + StringUtil.Str( A142CAETCFE, 3, 0), 0);
						AV12asunto.Add("Empresa: " + StringUtil.Trim( A170EmpresaRazonSocial) + ". SE AGOTAN NUMERADORES DE CAE,  TIPO DE CFE : " + StringUtil.Str( A142CAETCFE, 3, 0), 0);
					}
					// The update runs for every row. When the check fails,
					// A336CAEFinalizandoNumerador still holds the value read at the top of the
					// loop, so the row is written back unchanged.
					pr_default.execute(9, new Object[] {A336CAEFinalizandoNumerador, A1EmpresaId, A141CAERucE, A142CAETCFE, A143CAESerie, A144CAEDNro});
					pr_default.close(9);
					dsDefault.SmartCacheProvider.SetUpdated("CAES");
					pr_default.readNext(8);
				}
				pr_default.close(8);
				// Cursor 10 selects active certificates whose end date is on or before today plus
				// a fixed 30 days. Each one adds a warning. AV14CertificadoThumbPrint keeps only
				// the last thumbprint read.
				pr_default.execute(10, new Object[] {A1EmpresaId, Gx_date});
				while ( (pr_default.getStatus(10) != 101) )
				{
					A347CertificadoFechaFin = P003112_A347CertificadoFechaFin[0];
					A348CertificadoActivo = P003112_A348CertificadoActivo[0];
					A354CertificadoThumbPrint = P003112_A354CertificadoThumbPrint[0];
					A345CertificadoSubject = P003112_A345CertificadoSubject[0];
					AV14CertificadoThumbPrint = A354CertificadoThumbPrint;
					AV11mensaje.Add("VERIFIQUE VENCIMIENTO DE CERTIFICADOS,  CERTIFICADO : " + A345CertificadoSubject, 0);
					AV12asunto.Add("Empresa: " + StringUtil.Trim( A170EmpresaRazonSocial) + ". SE APROXIMA VENCIMIENTO DE CERTIFICADO , FECHA DE VENCIMIENTO: " + context.localUtil.DToC( A347CertificadoFechaFin, 2, "/"), 0);
					pr_default.readNext(10);
				}
				pr_default.close(10);
				// SINCRONIZARFACTURAS is read once per company. Only the value 1 enables the check
				// for invoices dated before today whose FEFacturaSincronizada is 0 or null.
				new prcgetparm(context ).execute( "SINCRONIZARFACTURAS", out  AV8ParametroValor) ;
				AV26SincronizarFacturas = (short)(NumberUtil.Val( AV8ParametroValor, "."));
				if ( AV26SincronizarFacturas == 1 )
				{
					pr_default.execute(11, new Object[] {A1EmpresaId, Gx_date});
					while ( (pr_default.getStatus(11) != 101) )
					{
						A324FEFacturaSincronizada = P003113_A324FEFacturaSincronizada[0];
						n324FEFacturaSincronizada = P003113_n324FEFacturaSincronizada[0];
						A102FECabTmstFirma = P003113_A102FECabTmstFirma[0];
						n102FECabTmstFirma = P003113_n102FECabTmstFirma[0];
						A3FECabId = P003113_A3FECabId[0];
						A2FEFechaAlta = P003113_A2FEFechaAlta[0];
						AV11mensaje.Add("FACTURA CON FECABID =  : " + StringUtil.Trim( StringUtil.Str( A3FECabId, 15, 0)) + " NO FUE SINCRONIZADA ", 0);
						AV12asunto.Add("Empresa: " + StringUtil.Trim( A170EmpresaRazonSocial) + ". ERROR FACTURA CON FECABID =  : " + StringUtil.Str( A3FECabId, 15, 0) + " NO FUE SINCRONIZADA", 0);
						pr_default.readNext(11);
					}
					pr_default.close(11);
				}
				// Cursor 12 selects invoices before today in state 'BE' whose FEFinInterfase is
				// not 'E'. Each one is warned about and then marked 'E' through cursor 13, so the
				// next run skips it.
				pr_default.execute(12, new Object[] {A1EmpresaId, Gx_date});
				while ( (pr_default.getStatus(12) != 101) )
				{
					A103FECabEstadoFactura = P003114_A103FECabEstadoFactura[0];
					n103FECabEstadoFactura = P003114_n103FECabEstadoFactura[0];
					A344FEFinInterfase = P003114_A344FEFinInterfase[0];
					n344FEFinInterfase = P003114_n344FEFinInterfase[0];
					A102FECabTmstFirma = P003114_A102FECabTmstFirma[0];
					n102FECabTmstFirma = P003114_n102FECabTmstFirma[0];
					A3FECabId = P003114_A3FECabId[0];
					A2FEFechaAlta = P003114_A2FEFechaAlta[0];
					AV11mensaje.Add("FACTURA CON FECABID =  : " + StringUtil.Trim( StringUtil.Str( A3FECabId, 15, 0)) + " DGI RECHAZO COMPROBANTE ", 0);
					AV12asunto.Add("Empresa: " + StringUtil.Trim( A170EmpresaRazonSocial) + ". ERROR FACTURA CON FECABID =  : " + StringUtil.Str( A3FECabId, 15, 0) + " DGI RECHAZO COMPROBANTE.", 0);
					A344FEFinInterfase = "E";
					// Clearing the null flag makes the update store 'E' instead of NULL. The
					// update's parameters are the null flag, the value, then the three key
					// columns.
					n344FEFinInterfase = false;
					pr_default.execute(13, new Object[] {n344FEFinInterfase, A344FEFinInterfase, A1EmpresaId, A2FEFechaAlta, A3FECabId});
					pr_default.close(13);
					dsDefault.SmartCacheProvider.SetUpdated("FEFactura");
					pr_default.readNext(12);
				}
				pr_default.close(12);
				// Cursors 14 ('BS') and 15 ('EF') only add warnings and change nothing. Matching
				// invoices are therefore reported again on every run while they keep that state.
				pr_default.execute(14, new Object[] {A1EmpresaId, Gx_date});
				while ( (pr_default.getStatus(14) != 101) )
				{
					A103FECabEstadoFactura = P003116_A103FECabEstadoFactura[0];
					n103FECabEstadoFactura = P003116_n103FECabEstadoFactura[0];
					A102FECabTmstFirma = P003116_A102FECabTmstFirma[0];
					n102FECabTmstFirma = P003116_n102FECabTmstFirma[0];
					A3FECabId = P003116_A3FECabId[0];
					A2FEFechaAlta = P003116_A2FEFechaAlta[0];
					AV11mensaje.Add("FACTURA CON FECABID =  : " + StringUtil.Trim( StringUtil.Str( A3FECabId, 15, 0)) + " SE RECHAZO SOBRE POR PARTE DE DGI  ", 0);
					AV12asunto.Add("Empresa: " + StringUtil.Trim( A170EmpresaRazonSocial) + ". ERROR FACTURA CON FECABID =  : " + StringUtil.Str( A3FECabId, 15, 0) + " SE RECHAZO SOBRE POR PARTE DE DGI  ", 0);
					pr_default.readNext(14);
				}
				pr_default.close(14);
				pr_default.execute(15, new Object[] {A1EmpresaId, Gx_date});
				while ( (pr_default.getStatus(15) != 101) )
				{
					A103FECabEstadoFactura = P003117_A103FECabEstadoFactura[0];
					n103FECabEstadoFactura = P003117_n103FECabEstadoFactura[0];
					A102FECabTmstFirma = P003117_A102FECabTmstFirma[0];
					n102FECabTmstFirma = P003117_n102FECabTmstFirma[0];
					A3FECabId = P003117_A3FECabId[0];
					A2FEFechaAlta = P003117_A2FEFechaAlta[0];
					AV11mensaje.Add("FACTURA CON FECABID =  : " + StringUtil.Trim( StringUtil.Str( A3FECabId, 15, 0)) + " SE GENERO ERROR AL FIRMAR ", 0);
					AV12asunto.Add("Empresa: " + StringUtil.Trim( A170EmpresaRazonSocial) + ". ERROR FACTURA CON FECABID =  : " + StringUtil.Str( A3FECabId, 15, 0) + " SE GENERO ERROR AL FIRMAR ", 0);
					pr_default.readNext(15);
				}
				pr_default.close(15);
				// Counts the company's outgoing MailMensaje rows with MailMensajeProcesado 0, and
				// separately those with MailMensajeErrorBool 1.
				AV33contarmails = 0;
				AV34contarmailserror = 0;
				pr_default.execute(16, new Object[] {A1EmpresaId});
				while ( (pr_default.getStatus(16) != 101) )
				{
					A288MailMensajeProcesado = P003118_A288MailMensajeProcesado[0];
					A287MailMensajeEntradaSalida = P003118_A287MailMensajeEntradaSalida[0];
					A326MailMensajeErrorBool = P003118_A326MailMensajeErrorBool[0];
					A282MailMensajeId = P003118_A282MailMensajeId[0];
					if ( A326MailMensajeErrorBool == 1 )
					{
						AV34contarmailserror = AV34contarmailserror+1;
					}
					AV33contarmails = AV33contarmails+1;
					pr_default.readNext(16);
				}
				pr_default.close(16);
				AV35EnviarMailDirecto = "N";
				// The threshold text is compared numerically. With the value "60" seeded above, 61
				// pending mails trigger the direct alert and 60 do not.
				new prcgetparm(context ).execute( "MAILS SIN PROCESAR. INFORMA DESDE", out  AV32cantmailsinprocesar) ;
				if ( AV33contarmails > NumberUtil.Val( AV32cantmailsinprocesar, "."))
				{
					AV35EnviarMailDirecto = "S";
					new prcgetempresaparm(context ).execute( A1EmpresaId, "EMAIL_DESTINATARIO_AVISOS", out  AV18destinatario) ;
					new prcgetempresaparm(context ).execute( A1EmpresaId, "EMAIL_DESTINATARIO_AVISOS_2", out  AV20destinatario2) ;
					new prcgetempresaparm(context ).execute( A1EmpresaId, "EMAIL_DESTINATARIO_AVISOS_3", out  AV23destinatario3) ;
					// The direct alert uses enviarcorreodatosenparam instead of the MailMensaje
					// queue. It is sent to each of the three company recipients that is not blank
					// after trimming.
					AV30asuntoX = "Empresa: " + StringUtil.Trim( A170EmpresaRazonSocial) + ". Bandeja de Salida con mas de " + StringUtil.Trim( AV32cantmailsinprocesar) + " sin enviar";
					AV31body = "En la bandeja de salida hay " + StringUtil.Trim( StringUtil.Str( AV33contarmails, 10, 0)) + " mails sin enviar. Por favor revisar los motivos." + StringUtil.NewLine() + "de esos mails hay " + StringUtil.Trim( StringUtil.Str( AV34contarmailserror, 10, 0)) + " mails con ERROR." + StringUtil.NewLine();
					if ( StringUtil.StrCmp(StringUtil.Trim( AV18destinatario), "") != 0 )
					{
						// GXt_int1 is reset to 1 before every call because it is passed by
						// reference and the callee may change it.
						GXt_int1 = 1;
						 new enviarcorreodatosenparam(context ).execute(  A1EmpresaId,  AV18destinatario,  "",  "", ref  AV30asuntoX, ref  AV31body, ref  GXt_int1) ;
					}
					if ( StringUtil.StrCmp(StringUtil.Trim( AV20destinatario2), "") != 0 )
					{
						GXt_int1 = 1;
						 new enviarcorreodatosenparam(context ).execute(  A1EmpresaId,  AV20destinatario2,  "",  "", ref  AV30asuntoX, ref  AV31body, ref  GXt_int1) ;
					}
					if ( StringUtil.StrCmp(StringUtil.Trim( AV23destinatario3), "") != 0 )
					{
						GXt_int1 = 1;
						 new enviarcorreodatosenparam(context ).execute(  A1EmpresaId,  AV23destinatario3,  "",  "", ref  AV30asuntoX, ref  AV31body, ref  GXt_int1) ;
					}
				}
				new prcdebugfile(context ).execute( AV40Pgmname, "DESPUES DE CHEQUEAR CORREOS ") ;
				new prcdebugfile(context ).execute( AV40Pgmname, "ANTES DE CHEQUEAR REPORTES 365 DIAS") ;
				// Returns the result of the yearly report check as text in AV29varcharControl. The
				// company id is passed by reference.
				new chequeoreportes365dias(context ).execute( ref  A1EmpresaId, out  AV29varcharControl) ;
				new prcdebugfile(context ).execute( AV40Pgmname, "DESPUES DE CHEQUEAR REPORTES 365 DIAS") ;
				new prcgetparm(context ).execute( "ENVIA_CONTROLES_DIARIOS_SIEMPRE", out  AV36EnviaSiempre) ;
				// With ENVIA_CONTROLES_DIARIOS_SIEMPRE at 1, this entry is added even when the
				// text is blank, so the company always has at least one warning and at least one
				// mail is queued.
				if ( ( StringUtil.StrCmp(StringUtil.Trim( AV29varcharControl), "") != 0 ) || ( NumberUtil.Val( AV36EnviaSiempre, ".") == 1) )
				{
					AV11mensaje.Add(AV29varcharControl, 0);
					AV12asunto.Add("Empresa: " + StringUtil.Trim( A170EmpresaRazonSocial) + ". CHEQUEO DE REPORTES DIARIOS DE LOS ULTIMOS 365 DIAS. SOLO INFORMA IRREGULARIDADES", 0);
				}
				// The company's own address becomes the sender of every queued mail.
				AV19EmpresaCorreo = A174EmpresaCorreo;
				new prcdebugfile(context ).execute( AV40Pgmname, "Recorriendo") ;
				// Recipients are read again here because the reads above only happen when the
				// backlog threshold is exceeded.
				new prcgetempresaparm(context ).execute( A1EmpresaId, "EMAIL_DESTINATARIO_AVISOS", out  AV18destinatario) ;
				new prcgetempresaparm(context ).execute( A1EmpresaId, "EMAIL_DESTINATARIO_AVISOS_2", out  AV20destinatario2) ;
				new prcgetempresaparm(context ).execute( A1EmpresaId, "EMAIL_DESTINATARIO_AVISOS_3", out  AV23destinatario3) ;
				new prcgetparm(context ).execute( "UNICOMAIL", out  AV8ParametroValor) ;
				AV27unicoMail = (short)(NumberUtil.Val( AV8ParametroValor, "."));
				// With UNICOMAIL other than 1, the loop below queues one message per entry per
				// recipient, starting at index 1. With UNICOMAIL 1, all entries are joined into
				// one body and the loop starts at Count, so it runs a single pass. For example,
				// with 3 entries it runs once at index 3 and the body holds all three lines. With
				// no entry it starts at 1 and runs no pass.
				AV25MensajeDesde = 1;
				if ( AV27unicoMail == 1 )
				{
					AV24mensajeConcatenado = "";
					AV25MensajeDesde = (short)(Math.Max( 1, AV11mensaje.Count));
					AV16i = 1;
					// Collection indices run from 1 through Count, so every entry is appended,
					// each followed by a line break.
					while ( AV16i <= AV11mensaje.Count )
					{
						AV24mensajeConcatenado = AV24mensajeConcatenado + ((string)AV11mensaje.Item(AV16i)) + StringUtil.NewLine();
						new prcdebugfile(context ).execute( AV40Pgmname, "agregando mensajes " + StringUtil.Str( AV16i, 4, 0)) ;
						AV16i = (short)(AV16i+1);
					}
				}
				new prcdebugfile(context ).execute( AV40Pgmname, "Sali agregando mensajes ") ;
				// Queues the mails: one pass per entry in separate mode, or a single pass in
				// single-mail mode, as described above.
				AV16i = AV25MensajeDesde;
				while ( AV16i <= AV11mensaje.Count )
				{
					new prcdebugfile(context ).execute( AV40Pgmname, StringUtil.Str( AV16i, 4, 0)) ;
					new prcdebugfile(context ).execute( AV40Pgmname, ((string)AV11mensaje.Item(AV16i))) ;
					// One SdtMailMensaje object is reused for every record. Each field is set
					// again before every Save, and prcgetnextmailmensajeid supplies a new id each
					// time.
					AV17MailMensaje.gxTpr_Empresaid = A1EmpresaId;
					new prcgetnextmailmensajeid(context ).execute(  A1EmpresaId, out  GXt_int2) ;
					AV17MailMensaje.gxTpr_Mailmensajeid = GXt_int2;
					AV17MailMensaje.gxTpr_Mailmensajefrom = AV19EmpresaCorreo;
					AV17MailMensaje.gxTpr_Mailmensajeto = AV18destinatario;
					AV17MailMensaje.gxTpr_Mailmensajefechahoraenvio = DateTime.MinValue;
					AV17MailMensaje.gxTpr_Mailmensajefechahorarecepcion = DateTime.MinValue;
					// Each record is outgoing and unprocessed, with empty send and receive times.
					// These are the same conditions that cursor 16 counts as backlog on the next
					// run.
					AV17MailMensaje.gxTpr_Mailmensajeentradasalida = "S";
					AV17MailMensaje.gxTpr_Mailmensajeprocesado = 0;
					// MensajeDesde is 1 in separate mode, or in single-mail mode with at most one
					// entry; then the entry's own subject is used. Example: single mode with 3
					// entries starts at 3, so the first recipient gets the generic subject.
					if ( AV25MensajeDesde == 1 )
					{
						AV17MailMensaje.gxTpr_Mailmensajesubject = (string)(AV12asunto.Item(AV16i));
					}
					else
					{
						AV17MailMensaje.gxTpr_Mailmensajesubject = "Advertencias o Errores Varios - Facturación Electrónica";
					}
					if ( AV27unicoMail == 1 )
					{
						AV17MailMensaje.gxTpr_Mailmensajebodyhtml = AV24mensajeConcatenado;
					}
					else
					{
						AV17MailMensaje.gxTpr_Mailmensajebodyhtml = (string)(AV11mensaje.Item(AV16i));
					}
					AV17MailMensaje.gxTpr_Mailmensajeuniqueid = "";
					AV17MailMensaje.gxTpr_Mailmensajeerror = "";
					AV17MailMensaje.Save();
					// Each saved record is committed right away, so mails queued before a later
					// failure stay stored.
					context.CommitDataStores( "ControlesDiarios");
					// The second and third recipients get a record only when their address is not
					// blank. Their subject is always the entry at the current index, in both
					// modes.
					if ( StringUtil.StrCmp(StringUtil.Trim( AV20destinatario2), "") != 0 )
					{
						AV17MailMensaje.gxTpr_Empresaid = A1EmpresaId;
						new prcgetnextmailmensajeid(context ).execute(  A1EmpresaId, out  GXt_int2) ;
						AV17MailMensaje.gxTpr_Mailmensajeid = GXt_int2;
						AV17MailMensaje.gxTpr_Mailmensajefrom = AV19EmpresaCorreo;
						AV17MailMensaje.gxTpr_Mailmensajeto = AV20destinatario2;
						AV17MailMensaje.gxTpr_Mailmensajefechahoraenvio = DateTime.MinValue;
						AV17MailMensaje.gxTpr_Mailmensajefechahorarecepcion = DateTime.MinValue;
						AV17MailMensaje.gxTpr_Mailmensajeentradasalida = "S";
						AV17MailMensaje.gxTpr_Mailmensajeprocesado = 0;
						AV17MailMensaje.gxTpr_Mailmensajesubject = (string)(AV12asunto.Item(AV16i));
						if ( AV27unicoMail == 1 )
						{
							AV17MailMensaje.gxTpr_Mailmensajebodyhtml = AV24mensajeConcatenado;
						}
						else
						{
							AV17MailMensaje.gxTpr_Mailmensajebodyhtml = (string)(AV11mensaje.Item(AV16i));
						}
						AV17MailMensaje.gxTpr_Mailmensajeuniqueid = "";
						AV17MailMensaje.gxTpr_Mailmensajeerror = "";
						AV17MailMensaje.Save();
						context.CommitDataStores( "ControlesDiarios");
					}
					if ( StringUtil.StrCmp(StringUtil.Trim( AV23destinatario3), "") != 0 )
					{
						AV17MailMensaje.gxTpr_Empresaid = A1EmpresaId;
						new prcgetnextmailmensajeid(context ).execute(  A1EmpresaId, out  GXt_int2) ;
						AV17MailMensaje.gxTpr_Mailmensajeid = GXt_int2;
						AV17MailMensaje.gxTpr_Mailmensajefrom = AV19EmpresaCorreo;
						AV17MailMensaje.gxTpr_Mailmensajeto = AV23destinatario3;
						AV17MailMensaje.gxTpr_Mailmensajefechahoraenvio = DateTime.MinValue;
						AV17MailMensaje.gxTpr_Mailmensajefechahorarecepcion = DateTime.MinValue;
						AV17MailMensaje.gxTpr_Mailmensajeentradasalida = "S";
						AV17MailMensaje.gxTpr_Mailmensajeprocesado = 0;
						AV17MailMensaje.gxTpr_Mailmensajesubject = (string)(AV12asunto.Item(AV16i));
						if ( AV27unicoMail == 1 )
						{
							AV17MailMensaje.gxTpr_Mailmensajebodyhtml = AV24mensajeConcatenado;
						}
						else
						{
							AV17MailMensaje.gxTpr_Mailmensajebodyhtml = (string)(AV11mensaje.Item(AV16i));
						}
						AV17MailMensaje.gxTpr_Mailmensajeuniqueid = "";
						AV17MailMensaje.gxTpr_Mailmensajeerror = "";
						AV17MailMensaje.Save();
						context.CommitDataStores( "ControlesDiarios");
					}
					AV16i = (short)(AV16i+1);
				}
				// Moves to the next company once this company's mails are queued.
				pr_default.readNext(4);
			}
			pr_default.close(4);
			new prcdebugfile(context ).execute( AV40Pgmname, "fin empresa") ;
			// Ends the run through cleanup, whether it was started by execute or by executeSubmit.
			cleanup();
		}

		/// <summary>
		/// Makes a final commit, closes connections only for a standalone instance, and then exits
		/// the procedure.
		/// </summary>
		public void cleanup( )
		{
			context.CommitDataStores( "ControlesDiarios");
			CloseOpenCursors();
			if ( IsMain )
			{
				context.CloseConnections();
			}
			exitApplication();
		}

		/// <summary>
		/// Has nothing to close, because every cursor is closed inline right after its loop.
		/// </summary>
		protected void CloseOpenCursors( )
		{
		}

		/// <summary>
		/// Resets the working fields and builds pr_default. The outer array has one entry per
		/// statement, in cursor-number order. The entries for inserts and updates (0 to 3, 6, 9 and
		/// 13) are empty because those statements return no rows.
		/// </summary>
		public override void initialize( )
		{
			A162ParametroCode = "";
			A163ParametroValor = "";
			Gx_emsg = "";
			AV8ParametroValor = "";
			AV40Pgmname = "";
			P00316_A1EmpresaId = new long[1] ;
			P00316_A170EmpresaRazonSocial = new string[] {""} ;
			P00316_A174EmpresaCorreo = new string[] {""} ;
			A170EmpresaRazonSocial = "";
			A174EmpresaCorreo = "";
			AV11mensaje = new GxSimpleCollection();
			AV12asunto = new GxSimpleCollection();
			AV14CertificadoThumbPrint = "";
			AV17MailMensaje = new SdtMailMensaje(context);
			AV18destinatario = "";
			AV20destinatario2 = "";
			AV23destinatario3 = "";
			AV19EmpresaCorreo = "";
			AV24mensajeConcatenado = "";
			AV22ResumenPendienteFecha = DateTime.MinValue;
			AV28STR = "";
			AV29varcharControl = "";
			Gx_date = DateTime.MinValue;
			P00317_A1EmpresaId = new long[1] ;
			P00317_A335CAEProximoVencimiento = new short[1] ;
			P00317_A148CAEFVD = new DateTime[] {DateTime.MinValue} ;
			P00317_A142CAETCFE = new short[1] ;
			P00317_A141CAERucE = new long[1] ;
			P00317_A143CAESerie = new string[] {""} ;
			P00317_A144CAEDNro = new int[1] ;
			A148CAEFVD = DateTime.MinValue;
			A143CAESerie = "";
			P00319_A1EmpresaId = new long[1] ;
			P00319_A148CAEFVD = new DateTime[] {DateTime.MinValue} ;
			P00319_A335CAEProximoVencimiento = new short[1] ;
			P00319_A141CAERucE = new long[1] ;
			P00319_A142CAETCFE = new short[1] ;
			P00319_A143CAESerie = new string[] {""} ;
			P00319_A144CAEDNro = new int[1] ;
			P003110_A1EmpresaId = new long[1] ;
			P003110_A336CAEFinalizandoNumerador = new short[1] ;
			P003110_A150CAEEstado = new string[] {""} ;
			P003110_A142CAETCFE = new short[1] ;
			P003110_A149CAEUAS = new int[1] ;
			P003110_A145CAEHNro = new int[1] ;
			P003110_A141CAERucE = new long[1] ;
			P003110_A143CAESerie = new string[] {""} ;
			P003110_A144CAEDNro = new int[1] ;
			A150CAEEstado = "";
			P003112_A1EmpresaId = new long[1] ;
			P003112_A347CertificadoFechaFin = new DateTime[] {DateTime.MinValue} ;
			P003112_A348CertificadoActivo = new short[1] ;
			P003112_A354CertificadoThumbPrint = new string[] {""} ;
			P003112_A345CertificadoSubject = new string[] {""} ;
			A347CertificadoFechaFin = DateTime.MinValue;
			A354CertificadoThumbPrint = "";
			A345CertificadoSubject = "";
			P003113_A1EmpresaId = new long[1] ;
			P003113_A324FEFacturaSincronizada = new short[1] ;
			P003113_n324FEFacturaSincronizada = new bool[] {false} ;
			P003113_A102FECabTmstFirma = new DateTime[] {DateTime.MinValue} ;
			P003113_n102FECabTmstFirma = new bool[] {false} ;
			P003113_A3FECabId = new long[1] ;
			P003113_A2FEFechaAlta = new DateTime[] {DateTime.MinValue} ;
			A102FECabTmstFirma = DateTime.MinValue;
			A2FEFechaAlta = DateTime.MinValue;
			P003114_A1EmpresaId = new long[1] ;
			P003114_A103FECabEstadoFactura = new string[] {""} ;
			P003114_n103FECabEstadoFactura = new bool[] {false} ;
			P003114_A344FEFinInterfase = new string[] {""} ;
			P003114_n344FEFinInterfase = new bool[] {false} ;
			P003114_A102FECabTmstFirma = new DateTime[] {DateTime.MinValue} ;
			P003114_n102FECabTmstFirma = new bool[] {false} ;
			P003114_A3FECabId = new long[1] ;
			P003114_A2FEFechaAlta = new DateTime[] {DateTime.MinValue} ;
			A103FECabEstadoFactura = "";
			A344FEFinInterfase = "";
			P003116_A1EmpresaId = new long[1] ;
			P003116_A103FECabEstadoFactura = new string[] {""} ;
			P003116_n103FECabEstadoFactura = new bool[] {false} ;
			P003116_A102FECabTmstFirma = new DateTime[] {DateTime.MinValue} ;
			P003116_n102FECabTmstFirma = new bool[] {false} ;
			P003116_A3FECabId = new long[1] ;
			P003116_A2FEFechaAlta = new DateTime[] {DateTime.MinValue} ;
			P003117_A1EmpresaId = new long[1] ;
			P003117_A103FECabEstadoFactura = new string[] {""} ;
			P003117_n103FECabEstadoFactura = new bool[] {false} ;
			P003117_A102FECabTmstFirma = new DateTime[] {DateTime.MinValue} ;
			P003117_n102FECabTmstFirma = new bool[] {false} ;
			P003117_A3FECabId = new long[1] ;
			P003117_A2FEFechaAlta = new DateTime[] {DateTime.MinValue} ;
			P003118_A1EmpresaId = new long[1] ;
			P003118_A288MailMensajeProcesado = new short[1] ;
			P003118_A287MailMensajeEntradaSalida = new string[] {""} ;
			P003118_A326MailMensajeErrorBool = new short[1] ;
			P003118_A282MailMensajeId = new long[1] ;
			A287MailMensajeEntradaSalida = "";
			AV35EnviarMailDirecto = "";
			AV32cantmailsinprocesar = "";
			AV30asuntoX = "";
			AV31body = "";
			AV36EnviaSiempre = "";
			// getResults fills the first element of each array listed here, in the same order. A
			// row read through cursor n is therefore visible in these fields right after execute
			// or readNext.
			pr_default = new DataStoreProvider(context, new acontrolesdiarios__default(),
				new Object[][] {
					new Object[] {
					}
					, new Object[] {
					}
					, new Object[] {
					}
					, new Object[] {
					}
					, new Object[] {
					P00316_A1EmpresaId, P00316_A170EmpresaRazonSocial, P00316_A174EmpresaCorreo
					}
					, new Object[] {
					P00317_A1EmpresaId, P00317_A335CAEProximoVencimiento, P00317_A148CAEFVD, P00317_A142CAETCFE, P00317_A141CAERucE, P00317_A143CAESerie, P00317_A144CAEDNro
					}
					, new Object[] {
					}
					, new Object[] {
					P00319_A1EmpresaId, P00319_A148CAEFVD, P00319_A335CAEProximoVencimiento, P00319_A141CAERucE, P00319_A142CAETCFE, P00319_A143CAESerie, P00319_A144CAEDNro
					}
					, new Object[] {
					P003110_A1EmpresaId, P003110_A336CAEFinalizandoNumerador, P003110_A150CAEEstado, P003110_A142CAETCFE, P003110_A149CAEUAS, P003110_A145CAEHNro, P003110_A141CAERucE, P003110_A143CAESerie, P003110_A144CAEDNro
					}
					, new Object[] {
					}
					, new Object[] {
					P003112_A1EmpresaId, P003112_A347CertificadoFechaFin, P003112_A348CertificadoActivo, P003112_A354CertificadoThumbPrint, P003112_A345CertificadoSubject
					}
					, new Object[] {
					P003113_A1EmpresaId, P003113_A324FEFacturaSincronizada, P003113_n324FEFacturaSincronizada, P003113_A102FECabTmstFirma, P003113_n102FECabTmstFirma, P003113_A3FECabId, P003113_A2FEFechaAlta
					}
					, new Object[] {
					P003114_A1EmpresaId, P003114_A103FECabEstadoFactura, P003114_n103FECabEstadoFactura, P003114_A344FEFinInterfase, P003114_n344FEFinInterfase, P003114_A102FECabTmstFirma, P003114_n102FECabTmstFirma, P003114_A3FECabId, P003114_A2FEFechaAlta
					}
					, new Object[] {
					}
					, new Object[] {
					P003116_A1EmpresaId, P003116_A103FECabEstadoFactura, P003116_n103FECabEstadoFactura, P003116_A102FECabTmstFirma, P003116_n102FECabTmstFirma, P003116_A3FECabId, P003116_A2FEFechaAlta
					}
					, new Object[] {
					P003117_A1EmpresaId, P003117_A103FECabEstadoFactura, P003117_n103FECabEstadoFactura, P003117_A102FECabTmstFirma, P003117_n102FECabTmstFirma, P003117_A3FECabId, P003117_A2FEFechaAlta
					}
					, new Object[] {
					P003118_A1EmpresaId, P003118_A288MailMensajeProcesado, P003118_A287MailMensajeEntradaSalida, P003118_A326MailMensajeErrorBool, P003118_A282MailMensajeId
					}
				}
			);
			// Today's date from the context, set once per run; every date filter in the cursors
			// compares against it.
			Gx_date = DateTimeUtil.Today( context);
			// Name written with each debug-file entry.
			AV40Pgmname = "AControlesDiarios";
			context.Gx_err = 0;
		}

		/// <summary>
		/// AV9caeDiasVenc holds the day window for CAE due dates, from CAE_DIAS_VENC.
		/// </summary>
		private short AV9caeDiasVenc ;
		private short AV10caeNumeradoresPendientes ;
		/// <summary>
		/// Loop index over the warning collections; it starts at 1, as the collections do.
		/// </summary>
		private short AV16i ;
		/// <summary>
		/// First index the queueing loop uses: 1 in separate mode, or Count in single-mail mode.
		/// </summary>
		private short AV25MensajeDesde ;
		private short AV21ResumenPendienteSecuencia ;
		private short AV26SincronizarFacturas ;
		private short AV27unicoMail ;
		/// <summary>
		/// Found-row flag for cursor 5; 0 means no CAE fell in the window.
		/// </summary>
		private short AV42GXLvl84 ;
		private short A335CAEProximoVencimiento ;
		private short A142CAETCFE ;
		private short A336CAEFinalizandoNumerador ;
		private short A348CertificadoActivo ;
		private short A324FEFacturaSincronizada ;
		private short A288MailMensajeProcesado ;
		private short A326MailMensajeErrorBool ;
		/// <summary>
		/// Temporary passed by reference to enviarcorreodatosenparam.
		/// </summary>
		private short GXt_int1 ;
		private int A144CAEDNro ;
		private int A149CAEUAS ;
		private int A145CAEHNro ;
		private int AV33contarmails ;
		private int AV34contarmailserror ;
		/// <summary>
		/// Key of the current company, bound as $1 in every per-company cursor and update.
		/// </summary>
		private long A1EmpresaId ;
		private long A141CAERucE ;
		private long A3FECabId ;
		private long A282MailMensajeId ;
		/// <summary>
		/// Temporary that receives the next mail id.
		/// </summary>
		private long GXt_int2 ;
		private string Gx_emsg ;
		private string AV40Pgmname ;
		private string AV28STR ;
		private string A103FECabEstadoFactura ;
		private string A344FEFinInterfase ;
		/// <summary>
		/// Key columns of the current CAE row (company, CAERucE, CAETCFE, CAESerie, CAEDNro)
		/// identify the row that cursors 6 and 9 update.
		/// </summary>
		private string A287MailMensajeEntradaSalida ;
		private string AV35EnviarMailDirecto ;
		private string AV32cantmailsinprocesar ;
		private DateTime A102FECabTmstFirma ;
		private DateTime AV22ResumenPendienteFecha ;
		private DateTime Gx_date ;
		private DateTime A148CAEFVD ;
		private DateTime A347CertificadoFechaFin ;
		private DateTime A2FEFechaAlta ;
		/// <summary>
		/// Null flags for the nullable FEFactura columns, filled by getResults with wasNull.
		/// </summary>
		private bool n324FEFacturaSincronizada ;
		private bool n102FECabTmstFirma ;
		private bool n103FECabEstadoFactura ;
		private bool n344FEFinInterfase ;
		private string A162ParametroCode ;
		private string A163ParametroValor ;
		private string AV8ParametroValor ;
		private string A170EmpresaRazonSocial ;
		private string A174EmpresaCorreo ;
		private string AV14CertificadoThumbPrint ;
		private string AV18destinatario ;
		private string AV20destinatario2 ;
		private string AV23destinatario3 ;
		private string AV19EmpresaCorreo ;
		private string AV24mensajeConcatenado ;
		private string AV29varcharControl ;
		private string A143CAESerie ;
		private string A150CAEEstado ;
		private string A354CertificadoThumbPrint ;
		private string A345CertificadoSubject ;
		private string AV30asuntoX ;
		private string AV31body ;
		private string AV36EnviaSiempre ;
		private IGxDataStore dsDefault ;
		private IDataStoreProvider pr_default ;
		/// <summary>
		/// Result buffers for cursor 4, one element each, overwritten on every row.
		/// </summary>
		private long[] P00316_A1EmpresaId ;
		private string[] P00316_A170EmpresaRazonSocial ;
		private string[] P00316_A174EmpresaCorreo ;
		private long[] P00317_A1EmpresaId ;
		private short[] P00317_A335CAEProximoVencimiento ;
		private DateTime[] P00317_A148CAEFVD ;
		private short[] P00317_A142CAETCFE ;
		private long[] P00317_A141CAERucE ;
		private string[] P00317_A143CAESerie ;
		private int[] P00317_A144CAEDNro ;
		private long[] P00319_A1EmpresaId ;
		private DateTime[] P00319_A148CAEFVD ;
		private short[] P00319_A335CAEProximoVencimiento ;
		private long[] P00319_A141CAERucE ;
		private short[] P00319_A142CAETCFE ;
		private string[] P00319_A143CAESerie ;
		private int[] P00319_A144CAEDNro ;
		private long[] P003110_A1EmpresaId ;
		private short[] P003110_A336CAEFinalizandoNumerador ;
		private string[] P003110_A150CAEEstado ;
		private short[] P003110_A142CAETCFE ;
		private int[] P003110_A149CAEUAS ;
		private int[] P003110_A145CAEHNro ;
		private long[] P003110_A141CAERucE ;
		private string[] P003110_A143CAESerie ;
		private int[] P003110_A144CAEDNro ;
		private long[] P003112_A1EmpresaId ;
		private DateTime[] P003112_A347CertificadoFechaFin ;
		private short[] P003112_A348CertificadoActivo ;
		private string[] P003112_A354CertificadoThumbPrint ;
		private string[] P003112_A345CertificadoSubject ;
		private long[] P003113_A1EmpresaId ;
		private short[] P003113_A324FEFacturaSincronizada ;
		private bool[] P003113_n324FEFacturaSincronizada ;
		private DateTime[] P003113_A102FECabTmstFirma ;
		private bool[] P003113_n102FECabTmstFirma ;
		private long[] P003113_A3FECabId ;
		private DateTime[] P003113_A2FEFechaAlta ;
		private long[] P003114_A1EmpresaId ;
		private string[] P003114_A103FECabEstadoFactura ;
		private bool[] P003114_n103FECabEstadoFactura ;
		private string[] P003114_A344FEFinInterfase ;
		private bool[] P003114_n344FEFinInterfase ;
		private DateTime[] P003114_A102FECabTmstFirma ;
		private bool[] P003114_n102FECabTmstFirma ;
		private long[] P003114_A3FECabId ;
		private DateTime[] P003114_A2FEFechaAlta ;
		private long[] P003116_A1EmpresaId ;
		private string[] P003116_A103FECabEstadoFactura ;
		private bool[] P003116_n103FECabEstadoFactura ;
		private DateTime[] P003116_A102FECabTmstFirma ;
		private bool[] P003116_n102FECabTmstFirma ;
		private long[] P003116_A3FECabId ;
		private DateTime[] P003116_A2FEFechaAlta ;
		private long[] P003117_A1EmpresaId ;
		private string[] P003117_A103FECabEstadoFactura ;
		private bool[] P003117_n103FECabEstadoFactura ;
		private DateTime[] P003117_A102FECabTmstFirma ;
		private bool[] P003117_n102FECabTmstFirma ;
		private long[] P003117_A3FECabId ;
		private DateTime[] P003117_A2FEFechaAlta ;
		private long[] P003118_A1EmpresaId ;
		private short[] P003118_A288MailMensajeProcesado ;
		private string[] P003118_A287MailMensajeEntradaSalida ;
		private short[] P003118_A326MailMensajeErrorBool ;
		private long[] P003118_A282MailMensajeId ;
		/// <summary>
		/// Warning bodies. Every Add here is paired with an Add to AV12asunto, so both collections
		/// always hold the same count and matching indices.
		/// </summary>
		[ObjectCollection(ItemType=typeof( string ))]
		private IGxCollection AV11mensaje ;
		/// <summary>
		/// Subject for the warning at the same index in AV11mensaje.
		/// </summary>
		[ObjectCollection(ItemType=typeof( string ))]
		private IGxCollection AV12asunto ;
		/// <summary>
		/// Single mail record reused for every Save in the queueing loop.
		/// </summary>
		private SdtMailMensaje AV17MailMensaje ;
	}

	/// <summary>
	/// The statements of acontrolesdiarios, by number, and the copying of each row's columns into the
	/// buffers that initialize binds.
	/// </summary>
	public class acontrolesdiarios__default : IDataStoreHelper
	{
		/// <summary>
		/// The array index is the cursor number used with pr_default. The $n placeholders take the
		/// parameters in the order they are passed. In "$3::date + $2", an integer number of days
		/// is added to the date.
		/// </summary>
		public Cursor[] getCursors( )
		{
			return new Cursor[] {
				new Cursor("INSERT INTO Parametros(ParametroCode, ParametroValor) VALUES($1, $2)", false)
				,new Cursor("INSERT INTO Parametros(ParametroCode, ParametroValor) VALUES($1, $2)", false)
				,new Cursor("INSERT INTO Parametros(ParametroCode, ParametroValor) VALUES($1, $2)", false)
				,new Cursor("INSERT INTO Parametros(ParametroCode, ParametroValor) VALUES($1, $2)", false)
				,new Cursor("SELECT EmpresaId, EmpresaRazonSocial, EmpresaCorreo FROM Empresa ORDER BY EmpresaId", true)
				,new Cursor("SELECT EmpresaId, CAEProximoVencimiento, CAEFVD, CAETCFE, CAERucE, CAESerie, CAEDNro FROM CAES WHERE EmpresaId = $1 AND CAEProximoVencimiento = 0 AND CAEFVD <= $3::date + $2 ORDER BY EmpresaId, CAERucE, CAETCFE, CAESerie, CAEDNro", true)
				,new Cursor("UPDATE CAES SET CAEProximoVencimiento=$1 WHERE EmpresaId = $2 AND CAERucE = $3 AND CAETCFE = $4 AND CAESerie = $5 AND CAEDNro = $6", false)
				,new Cursor("SELECT EmpresaId, CAEFVD, CAEProximoVencimiento, CAERucE, CAETCFE, CAESerie, CAEDNro FROM CAES WHERE EmpresaId = $1 ORDER BY EmpresaId, CAERucE, CAETCFE, CAESerie, CAEDNro", true)
				,new Cursor("SELECT EmpresaId, CAEFinalizandoNumerador, CAEEstado, CAETCFE, CAEUAS, CAEHNro, CAERucE, CAESerie, CAEDNro FROM CAES WHERE EmpresaId = $1 AND CAEEstado = 'A' ORDER BY EmpresaId, CAERucE, CAETCFE, CAESerie, CAEDNro", true)
				,new Cursor("UPDATE CAES SET CAEFinalizandoNumerador=$1 WHERE EmpresaId = $2 AND CAERucE = $3 AND CAETCFE = $4 AND CAESerie = $5 AND CAEDNro = $6", false)
				,new Cursor("SELECT EmpresaId, CertificadoFechaFin, CertificadoActivo, CertificadoThumbPrint, CertificadoSubject FROM Certificado WHERE EmpresaId = $1 AND CertificadoActivo = 1 AND CertificadoFechaFin <= $2::date + 30 ORDER BY EmpresaId, CertificadoThumbPrint", true)
				,new Cursor("SELECT EmpresaId, FEFacturaSincronizada, FECabTmstFirma, FECabId, FEFechaAlta FROM FEFactura WHERE EmpresaId = $1 AND FEFechaAlta < $2::date AND (FEFacturaSincronizada = 0 OR FEFacturaSincronizada IS NULL) ORDER BY EmpresaId, FEFechaAlta, FECabId", true)
				,new Cursor("SELECT EmpresaId, FECabEstadoFactura, FEFinInterfase, FECabTmstFirma, FECabId, FEFechaAlta FROM FEFactura WHERE EmpresaId = $1 AND FEFechaAlta < $2::date AND FECabEstadoFactura = 'BE' AND (FEFinInterfase IS NULL OR FEFinInterfase <> 'E') ORDER BY EmpresaId, FEFechaAlta, FECabId", true)
				,new Cursor("UPDATE FEFactura SET FEFinInterfase=$1 WHERE EmpresaId = $2 AND FEFechaAlta = $3::date AND FECabId = $4", false, 0)
				,new Cursor("SELECT EmpresaId, FECabEstadoFactura, FECabTmstFirma, FECabId, FEFechaAlta FROM FEFactura WHERE EmpresaId = $1 AND FEFechaAlta < $2::date AND FECabEstadoFactura = 'BS' ORDER BY EmpresaId, FEFechaAlta, FECabId", true)
				,new Cursor("SELECT EmpresaId, FECabEstadoFactura, FECabTmstFirma, FECabId, FEFechaAlta FROM FEFactura WHERE EmpresaId = $1 AND FEFechaAlta < $2::date AND FECabEstadoFactura = 'EF' ORDER BY EmpresaId, FEFechaAlta, FECabId", true)
				,new Cursor("SELECT EmpresaId, MailMensajeProcesado, MailMensajeEntradaSalida, MailMensajeErrorBool, MailMensajeId FROM MailMensaje WHERE EmpresaId = $1 AND MailMensajeEntradaSalida = 'S' AND MailMensajeProcesado = 0 ORDER BY EmpresaId, MailMensajeId", true)
			};
		}

		/// <summary>
		/// Copies the current row's columns into the buffers registered for that cursor. Each
		/// buffer position matches its column, except where a null flag is inserted right after a
		/// column.
		/// </summary>
		public void getResults( int cursor, FieldGetter rslt, Object[] buf )
		{
			// Cursors with no case here are the inserts and updates, which return no rows.
			switch ( cursor )
			{
				case 4 :
					((long[]) buf[0])[0] = rslt.getLong(0) ;
					((string[]) buf[1])[0] = rslt.getString(1) ;
					((string[]) buf[2])[0] = rslt.getString(2) ;
					return;
				case 5 :
					((long[]) buf[0])[0] = rslt.getLong(0) ;
					((short[]) buf[1])[0] = rslt.getShort(1) ;
					((DateTime[]) buf[2])[0] = rslt.getDate(2) ;
					((short[]) buf[3])[0] = rslt.getShort(3) ;
					((long[]) buf[4])[0] = rslt.getLong(4) ;
					((string[]) buf[5])[0] = rslt.getString(5) ;
					((int[]) buf[6])[0] = rslt.getInt(6) ;
					return;
				case 7 :
					((long[]) buf[0])[0] = rslt.getLong(0) ;
					((DateTime[]) buf[1])[0] = rslt.getDate(1) ;
					((short[]) buf[2])[0] = rslt.getShort(2) ;
					((long[]) buf[3])[0] = rslt.getLong(3) ;
					((short[]) buf[4])[0] = rslt.getShort(4) ;
					((string[]) buf[5])[0] = rslt.getString(5) ;
					((int[]) buf[6])[0] = rslt.getInt(6) ;
					return;
				case 8 :
					((long[]) buf[0])[0] = rslt.getLong(0) ;
					((short[]) buf[1])[0] = rslt.getShort(1) ;
					((string[]) buf[2])[0] = rslt.getString(2) ;
					((short[]) buf[3])[0] = rslt.getShort(3) ;
					((int[]) buf[4])[0] = rslt.getInt(4) ;
					((int[]) buf[5])[0] = rslt.getInt(5) ;
					((long[]) buf[6])[0] = rslt.getLong(6) ;
					((string[]) buf[7])[0] = rslt.getString(7) ;
					((int[]) buf[8])[0] = rslt.getInt(8) ;
					return;
				case 10 :
					((long[]) buf[0])[0] = rslt.getLong(0) ;
					((DateTime[]) buf[1])[0] = rslt.getDate(1) ;
					((short[]) buf[2])[0] = rslt.getShort(2) ;
					((string[]) buf[3])[0] = rslt.getString(3) ;
					((string[]) buf[4])[0] = rslt.getString(4) ;
					return;
				case 11 :
					((long[]) buf[0])[0] = rslt.getLong(0) ;
					((short[]) buf[1])[0] = rslt.getShort(1) ;
					((bool[]) buf[2])[0] = rslt.wasNull(1) ;
					((DateTime[]) buf[3])[0] = rslt.getDate(2) ;
					((bool[]) buf[4])[0] = rslt.wasNull(2) ;
					((long[]) buf[5])[0] = rslt.getLong(3) ;
					((DateTime[]) buf[6])[0] = rslt.getDate(4) ;
					return;
				case 12 :
					((long[]) buf[0])[0] = rslt.getLong(0) ;
					((string[]) buf[1])[0] = rslt.getString(1) ;
					((bool[]) buf[2])[0] = rslt.wasNull(1) ;
					((string[]) buf[3])[0] = rslt.getString(2) ;
					((bool[]) buf[4])[0] = rslt.wasNull(2) ;
					((DateTime[]) buf[5])[0] = rslt.getDate(3) ;
					((bool[]) buf[6])[0] = rslt.wasNull(3) ;
					((long[]) buf[7])[0] = rslt.getLong(4) ;
					((DateTime[]) buf[8])[0] = rslt.getDate(5) ;
					return;
				// Cursors 14 and 15 select the same columns, so they share one copy layout.
				case 14 :
				case 15 :
					((long[]) buf[0])[0] = rslt.getLong(0) ;
					((string[]) buf[1])[0] = rslt.getString(1) ;
					((bool[]) buf[2])[0] = rslt.wasNull(1) ;
					((DateTime[]) buf[3])[0] = rslt.getDate(2) ;
					((bool[]) buf[4])[0] = rslt.wasNull(2) ;
					((long[]) buf[5])[0] = rslt.getLong(3) ;
					((DateTime[]) buf[6])[0] = rslt.getDate(4) ;
					return;
				// Only the error flag is used by the caller; it counts every row and the rows
				// whose flag is 1.
				case 16 :
					((long[]) buf[0])[0] = rslt.getLong(0) ;
					((short[]) buf[1])[0] = rslt.getShort(1) ;
					((string[]) buf[2])[0] = rslt.getString(2) ;
					((short[]) buf[3])[0] = rslt.getShort(3) ;
					((long[]) buf[4])[0] = rslt.getLong(4) ;
					return;
			}
		}
	}

}
