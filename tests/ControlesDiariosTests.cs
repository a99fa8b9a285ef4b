/*
 * Runs the daily checks program end to end against the PostgreSQL database of client.exe.config.
 * It then asserts on the rows the program leaves in its tables, on its trace file and on what a
 * local SMTP server receives. Each test starts from emptied tables and one seeded company with one
 * warning recipient. The Sql helper opens its own connection, so it sees only what the program has
 * committed. Parallel runs are off because every test shares these tables, the trace file and the
 * static settings file name.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using GeneXus.Application;
using GeneXus.Configuration;
using GeneXus.Data;
using GeneXus.Programs;
using Npgsql;
using Xunit;

[assembly: CollectionBehavior( DisableTestParallelization = true)]

namespace GeneXus.Programs.Tests {
	/// <summary>
	/// Runs the checks as the program runs, through Main with the settings of client.exe.config, on a
	/// company of each test's own: ACME SA, id 1, whose first recipient is uno@example.com.
	/// </summary>
	public class ControlesDiariosTests {
		static DateTime today = DateTime.Today;

		/// <summary>
		/// xUnit builds a new instance for each test, so this reset runs before every one.
		/// </summary>
		public ControlesDiariosTests( )
		{
			foreach ( string table in new[] { "ReporteDiario", "MailMensaje", "FEFactura", "Certificado", "CAES", "EmpresaParametro", "Empresa", "Parametros" } )
				Sql( "DELETE FROM " + table);
			Sql( "INSERT INTO Empresa VALUES ($1, $2, $3)", 1L, "ACME SA", "acme@example.com");
			Parm( "EMAIL_DESTINATARIO_AVISOS", "uno@example.com");
			Parametro( "ENVIA_CONTROLES_DIARIOS_SIEMPRE", "0");
			File.Delete( "AControlesDiarios.log");
		}

		static List<object[]> Sql( string sql, params object[] values )
		{
			// Reset on each call because some tests point this static name at a missing database.
			Config.ConfigFileName = "client.exe.config";
			using NpgsqlConnection connection = new NpgsqlConnection( Config.AppSettings()["Connection-Default"]);
			connection.Open();
			using NpgsqlCommand command = new NpgsqlCommand( sql, connection);
			foreach ( object value in values )
				command.Parameters.Add( new NpgsqlParameter { Value = value });
			List<object[]> rows = new List<object[]>();
			using NpgsqlDataReader reader = command.ExecuteReader();
			while ( reader.Read() )
			{
				object[] row = new object[reader.FieldCount];
				reader.GetValues( row);
				rows.Add( row);
			}
			return rows;
		}

		static void Parametro( string code, string value ) => Sql( "INSERT INTO Parametros VALUES ($1, $2)", code, value);

		static void Parm( string code, string value ) => Sql( "INSERT INTO EmpresaParametro VALUES (1, $1, $2)", code, value);

		/// <summary>
		/// days is an offset from today, -1 meaning yesterday; a null estado is bound as DBNull, so
		/// the column gets SQL NULL.
		/// </summary>
		static void Invoice( int days, long id, short sincronizada, string estado ) => Sql( "INSERT INTO FEFactura(EmpresaId, FEFechaAlta, FECabId, FEFacturaSincronizada, FECabEstadoFactura) VALUES (1, $1, $2, $3, $4)", DateOnly.FromDateTime( today.AddDays( days)), id, sincronizada, estado ?? (object)DBNull.Value);

		static void Cae( short tipo, int uas, int diasVenc, string estado ) => Sql( "INSERT INTO CAES(EmpresaId, CAERucE, CAETCFE, CAESerie, CAEDNro, CAEHNro, CAEUAS, CAEFVD, CAEEstado) VALUES (1, 210000, $1, 'A', 1, 1000, $2, $3, $4)", tipo, uas, DateOnly.FromDateTime( today.AddDays( diasVenc)), estado);

		static int Run( string settings = "client.exe.config" ) => acontrolesdiarios.Main( new[] { "\\config:" + settings });

		/// <summary>
		/// The queued mails, by id: to, subject, body.
		/// </summary>
		static string[] Mails( ) => Sql( "SELECT MailMensajeTo || '|' || MailMensajeSubject || '|' || MailMensajeBodyHtml FROM MailMensaje ORDER BY MailMensajeId").Select( r => (string)r[0]).ToArray();

		static string NoDatabase( )
		{
			File.WriteAllText( "nodb.config", File.ReadAllText( "client.exe.config").Replace( "Database=facturacion", "Database=nosuchdb"));
			return "nodb.config";
		}

		static void WaitFor( Func<bool> done )
		{
			// Polls every 100 ms, up to 300 times or about 30 seconds, then asserts once more so a
			// timeout fails the test.
			for ( int i = 0; i < 300 && !done(); i++ )
				Thread.Sleep( 100);
			Assert.True( done());
		}

		[Fact]
		public void MainQueuesWarningsAndReturns1WithoutDatabase( )
		{
			Sql( "INSERT INTO Certificado VALUES (1, 'TP1', 'CN=ACME', $1, 1)", DateOnly.FromDateTime( today.AddDays( 5)));
			Assert.Equal( 0, Run());
			Assert.Equal( new[] { "acme@example.com|uno@example.com|S|0" }, Sql( "SELECT MailMensajeFrom || '|' || MailMensajeTo || '|' || MailMensajeEntradaSalida || '|' || MailMensajeProcesado FROM MailMensaje").Select( r => (string)r[0]));
			// When the database cannot be opened, Main is expected to return 1 rather than throw.
			Assert.Equal( 1, Run( NoDatabase()));
		}

		[Fact]
		public void StoresMissingParametersKeepsStoredOnesAndLeavesItsTrace( )
		{
			Assert.Equal( 0, Run());
			// Sorted by the joined text; three codes are added with their default values and the
			// seeded 0 is kept.
			Assert.Equal( new[] { "CTRLES DIARIOS.ACTUALIZA COMP.RECHAZADO=1", "CTRLES DIARIOS.ACTUALIZA SOBRE RECHAZADO=1", "ENVIA_CONTROLES_DIARIOS_SIEMPRE=0", "MAILS SIN PROCESAR. INFORMA DESDE=60" }, Sql( "SELECT ParametroCode || '=' || ParametroValor FROM Parametros ORDER BY 1").Select( r => (string)r[0]));
			string log = File.ReadAllText( "AControlesDiarios.log");
			// The program's trace lines land in AControlesDiarios.log in the current folder.
			Assert.Contains( "antes de empresa", log);
			Assert.Contains( "fin empresa", log);
		}

		[Fact]
		public void CaeExpiryFlagsTheCaesWithinCaeDiasVencOnce( )
		{
			Parametro( "CAE_DIAS_VENC", "10");
			Cae( 101, 0, 5, "A");
			// With CAE_DIAS_VENC at 10, the CAE ending in 5 days is inside the window and the one
			// ending in 20 is not.
			Cae( 102, 0, 20, "A");
			Assert.Equal( 0, Run());
			// The second run queues nothing new: type 101 already has CAEProximoVencimiento 1 from
			// the first run.
			Assert.Equal( 0, Run());
			Assert.Equal( new[] { "uno@example.com|Empresa: ACME SA. SE APROXIMA VENCIMIENTO DE CAE,  TIPO DE CFE : 101|VERIFIQUE VENCIMIENTOS DE CAES Y DE SER NECESARIO SOLICITE NUEVO CAE,  TIPO DE CFE : 101" }, Mails());
			Assert.Equal( new[] { "101=1", "102=0" }, Sql( "SELECT CAETCFE || '=' || CAEProximoVencimiento FROM CAES ORDER BY 1").Select( r => (string)r[0]));
		}

		[Fact]
		public void CaeNumberingUsesTheCompanyThresholdElseTheGlobalOne( )
		{
			Parm( "CAE_NUM_FIN_111", "100");
			Parametro( "CAE_NUM_FIN", "50");
			Cae( 111, 920, 100, "A");
			Cae( 101, 960, 100, "A");
			Cae( 102, 900, 100, "A");
			Cae( 103, 999, 100, "B");
			// With 1000 as the last number, type 111 has 1000 - 920 = 80 left, within its company
			// threshold of 100. Type 101 has 40, within the global 50, and 102 has 100, over 50.
			// 103 is close to its end, but its state is B, so it is not flagged.
			Assert.Equal( 0, Run());
			Assert.Equal( new[] { "101=1", "102=0", "103=0", "111=1" }, Sql( "SELECT CAETCFE || '=' || CAEFinalizandoNumerador FROM CAES ORDER BY 1").Select( r => (string)r[0]));
			Assert.Equal( new[] { "uno@example.com|Empresa: ACME SA. SE AGOTAN NUMERADORES DE CAE,  TIPO DE CFE : 101|VERIFIQUE NUMERADORES DE CAES Y DE SER NECESARIO SOLICITE NUEVO CAE,  TIPO DE CFE : 101", "uno@example.com|Empresa: ACME SA. SE AGOTAN NUMERADORES DE CAE,  TIPO DE CFE : 111|VERIFIQUE NUMERADORES DE CAES Y DE SER NECESARIO SOLICITE NUEVO CAE,  TIPO DE CFE : 111" }, Mails().OrderBy( m => m));
		}

		[Fact]
		public void CertificatesWarnOfActiveOnesEndingWithin30Days( )
		{
			// TP1 is active and ends in 10 days; TP2 ends then too, but its last column is 0; TP3
			// is active but ends in 40 days, past the 30-day window.
			Sql( "INSERT INTO Certificado VALUES (1, 'TP1', 'CN=ACME', $1, 1), (1, 'TP2', 'CN=VIEJO', $1, 0), (1, 'TP3', 'CN=LEJANO', $2, 1)", DateOnly.FromDateTime( today.AddDays( 10)), DateOnly.FromDateTime( today.AddDays( 40)));
			Assert.Equal( 0, Run());
			Assert.Equal( new[] { "uno@example.com|Empresa: ACME SA. SE APROXIMA VENCIMIENTO DE CERTIFICADO , FECHA DE VENCIMIENTO: " + today.AddDays( 10).ToString( "dd'/'MM'/'yy") + "|VERIFIQUE VENCIMIENTO DE CERTIFICADOS,  CERTIFICADO : CN=ACME" }, Mails());
		}

		[Fact]
		public void InvoicesWarnOfUnsynchronizedOnlyWhenAskedAndOfRejectedOnce( )
		{
			Invoice( -1, 1, 0, null);
			Invoice( -1, 2, 1, "BE");
			Invoice( -1, 3, 1, "BS");
			Invoice( -1, 4, 1, "EF");
			Invoice( -1, 5, 1, "OK");
			Invoice( 0, 6, 0, "BE");
			// A daily report for yesterday keeps the 365-day check from queuing its own mail.
			Sql( "INSERT INTO ReporteDiario VALUES (1, $1)", DateOnly.FromDateTime( today.AddDays( -1)));
			Assert.Equal( 0, Run());
			Assert.Equal( new[] { "FACTURA CON FECABID =  : 2 DGI RECHAZO COMPROBANTE ", "FACTURA CON FECABID =  : 3 SE RECHAZO SOBRE POR PARTE DE DGI  ", "FACTURA CON FECABID =  : 4 SE GENERO ERROR AL FIRMAR " }, Mails().Select( m => m.Split( '|')[2]));
			// Reporting invoice 2 sets FEFinInterfase to E, and the second run leaves it out while
			// 3 and 4 are reported again.
			Assert.Equal( "E", Sql( "SELECT FEFinInterfase FROM FEFactura WHERE FECabId = 2")[0][0]);
			Sql( "DELETE FROM MailMensaje");
			// With SINCRONIZARFACTURAS at 1, invoice 1, which has FEFacturaSincronizada 0, is
			// reported too.
			Parametro( "SINCRONIZARFACTURAS", "1");
			Assert.Equal( 0, Run());
			Assert.Equal( new[] { "FACTURA CON FECABID =  : 1 NO FUE SINCRONIZADA ", "FACTURA CON FECABID =  : 3 SE RECHAZO SOBRE POR PARTE DE DGI  ", "FACTURA CON FECABID =  : 4 SE GENERO ERROR AL FIRMAR " }, Mails().Select( m => m.Split( '|')[2]));
		}

		[Fact]
		public void WarningsAreQueuedOnePerEntryOrJoinedInOneMail( )
		{
			// A blank second recipient is skipped, so mails go to the first and third only.
			Parm( "EMAIL_DESTINATARIO_AVISOS_2", " ");
			Parm( "EMAIL_DESTINATARIO_AVISOS_3", "tres@example.com");
			Sql( "INSERT INTO Certificado VALUES (1, 'TP1', 'CN=UNO', $1, 1), (1, 'TP2', 'CN=DOS', $1, 1)", DateOnly.FromDateTime( today));
			string subject = "Empresa: ACME SA. SE APROXIMA VENCIMIENTO DE CERTIFICADO , FECHA DE VENCIMIENTO: " + today.ToString( "dd'/'MM'/'yy");
			Assert.Equal( 0, Run());
			Assert.Equal( new[] { "uno@example.com|" + subject + "|VERIFIQUE VENCIMIENTO DE CERTIFICADOS,  CERTIFICADO : CN=UNO", "tres@example.com|" + subject + "|VERIFIQUE VENCIMIENTO DE CERTIFICADOS,  CERTIFICADO : CN=UNO", "uno@example.com|" + subject + "|VERIFIQUE VENCIMIENTO DE CERTIFICADOS,  CERTIFICADO : CN=DOS", "tres@example.com|" + subject + "|VERIFIQUE VENCIMIENTO DE CERTIFICADOS,  CERTIFICADO : CN=DOS" }, Mails());
			// Ids 1 to 4 follow from each insert taking the company's highest id plus 1 on an
			// emptied table.
			Assert.Equal( new[] { 1L, 2L, 3L, 4L }, Sql( "SELECT MailMensajeId FROM MailMensaje ORDER BY 1").Select( r => (long)r[0]));
			Sql( "DELETE FROM MailMensaje");
			Parametro( "UNICOMAIL", "1");
			Assert.Equal( 0, Run());
			string body = "VERIFIQUE VENCIMIENTO DE CERTIFICADOS,  CERTIFICADO : CN=UNO" + Environment.NewLine + "VERIFIQUE VENCIMIENTO DE CERTIFICADOS,  CERTIFICADO : CN=DOS" + Environment.NewLine;
			// With UNICOMAIL at 1, each recipient gets a single mail whose body joins both
			// warnings, each followed by a newline.
			Assert.Equal( new[] { "uno@example.com|Advertencias o Errores Varios - Facturación Electrónica|" + body, "tres@example.com|" + subject + "|" + body }, Mails());
			Sql( "DELETE FROM Certificado");
			Sql( "DELETE FROM MailMensaje");
			Assert.Equal( 0, Run());
			Assert.Empty( Mails());
		}

		[Fact]
		public void MailBacklogOverTheThresholdIsMailedAtOnce( )
		{
			TcpListener free = new TcpListener( IPAddress.Loopback, 0);
			free.Start();
			int port = ((IPEndPoint)free.LocalEndpoint).Port;
			free.Stop();
			string maildir = Path.Combine( Path.GetTempPath(), "controles-" + port);
			using Process smtp = Process.Start( "/usr/bin/python3", "-m aiosmtpd -n -l 127.0.0.1:" + port + " -c aiosmtpd.handlers.Mailbox " + maildir);
			try
			{
				// Process.Start returns before the server listens, so this waits until a TCP
				// connection is accepted.
				WaitFor( ( ) => { try { new TcpClient( "127.0.0.1", port).Dispose(); return true; } catch ( SocketException ) { return false; } });
				Parm( "EMAIL_DESTINATARIO_AVISOS_2", "dos@example.com");
				Parm( "SMTP_HOST", "localhost");
				Parm( "SMTP_PORT", port.ToString());
				Parm( "SMTP_USER", "avisos@example.com");
				Parametro( "MAILS SIN PROCESAR. INFORMA DESDE", "3");
				// Four queued rows, only the first with 1 in the last column, which the warning
				// counts as one mail with error.
				for ( int id = 1; id <= 4; id++ )
					Sql( "INSERT INTO MailMensaje VALUES (1, $1, 'a', 'b', now(), now(), 'S', 0, 's', 'b', 'u', 'e', $2)", (long)id, (short)(id == 1 ? 1 : 0));
				Assert.Equal( 0, Run());
				string[] sent = Directory.GetFiles( Path.Combine( maildir, "new")).Select( f => File.ReadAllText( f).Replace( "=\n", "")).ToArray();
				// 4 unsent mails exceed the threshold of 3, so one HTML mail goes out over SMTP to
				// each of the two recipients.
				Assert.Equal( 2, sent.Length);
				Assert.Contains( sent, m => m.Contains( "To: uno@example.com"));
				Assert.Contains( sent, m => m.Contains( "To: dos@example.com"));
				Assert.All( sent, m => Assert.Contains( "Content-Type: text/html", m));
				Assert.All( sent, m => Assert.Contains( "hay 4 mails sin enviar. Por favor revisar los motivos.", m));
				Assert.All( sent, m => Assert.Contains( "de esos mails hay 1 mails con ERROR.", m));
				Sql( "DELETE FROM MailMensaje WHERE MailMensajeId = 4");
				Assert.Equal( 0, Run());
				// With 3 left, the count no longer exceeds 3, so the folder still holds only the
				// first run's two files.
				Assert.Equal( 2, Directory.GetFiles( Path.Combine( maildir, "new")).Length);
			}
			finally
			{
				smtp.Kill();
				Directory.Delete( maildir, true);
			}
		}

		[Fact]
		public void DaysWithInvoicesAndNoDailyReportAreListedOldestFirst( )
		{
			Invoice( -400, 1, 1, null);
			Invoice( -3, 2, 1, null);
			Invoice( -2, 3, 1, null);
			Invoice( -1, 4, 1, null);
			// Day -400 is before today - 365 and day 0 is not before today, so both fall outside
			// the check; -2 has a report, leaving -3 and -1, oldest first.
			Invoice( 0, 5, 1, null);
			Sql( "INSERT INTO ReporteDiario VALUES (1, $1)", DateOnly.FromDateTime( today.AddDays( -2)));
			Assert.Equal( 0, Run());
			Assert.Equal( new[] { "uno@example.com|Empresa: ACME SA. CHEQUEO DE REPORTES DIARIOS DE LOS ULTIMOS 365 DIAS. SOLO INFORMA IRREGULARIDADES|NO SE ENVIO REPORTE DIARIO DEL " + today.AddDays( -3).ToString( "dd'/'MM'/'yy") + Environment.NewLine + "NO SE ENVIO REPORTE DIARIO DEL " + today.AddDays( -1).ToString( "dd'/'MM'/'yy") + Environment.NewLine }, Mails());
			Sql( "DELETE FROM MailMensaje");
			Sql( "INSERT INTO ReporteDiario VALUES (1, $1), (1, $2)", DateOnly.FromDateTime( today.AddDays( -3)), DateOnly.FromDateTime( today.AddDays( -1)));
			Assert.Equal( 0, Run());
			Assert.Empty( Mails());
		}

		[Fact]
		public void InlineRunUsesTheCallersContextAndLeavesItOpen( )
		{
			Invoice( -1, 7, 1, "EF");
			Sql( "INSERT INTO ReporteDiario VALUES (1, $1)", DateOnly.FromDateTime( today.AddDays( -1)));
			GxContext context = new GxContext();
			DataStoreUtil.LoadDataStores( context);
			// Reading Transaction opens the connection now, so the test can check afterwards that
			// the run reused it and did not replace or close it.
			NpgsqlConnection connection = context.GetDataStore( "Default").Transaction.Connection;
			new acontrolesdiarios( context).execute();
			Assert.Same( connection, context.GetDataStore( "Default").Transaction.Connection);
			// Sql uses its own connection, so seeing this row means the inline run committed it;
			// the subject pads the id with spaces and the body does not.
			Assert.Equal( new[] { "uno@example.com|Empresa: ACME SA. ERROR FACTURA CON FECABID =  :               7 SE GENERO ERROR AL FIRMAR |FACTURA CON FECABID =  : 7 SE GENERO ERROR AL FIRMAR " }, Mails());
			context.CloseConnections();
		}

		[Fact]
		public void SubmittedRunTakesTheCallersSettingsAndQueuesItsWarnings( )
		{
			Invoice( -1, 8, 1, "EF");
			Sql( "INSERT INTO ReporteDiario VALUES (1, $1)", DateOnly.FromDateTime( today.AddDays( -1)));
			GxContext context = new GxContext();
			DataStoreUtil.LoadDataStores( context);
			// The settings file now names a missing database, so the submitted run can reach the
			// real one only through the settings it takes from the caller's context.
			Config.ConfigFileName = NoDatabase();
			new acontrolesdiarios( context).executeSubmit();
			// executeSubmit returns before the work ends, so the test waits for the last trace
			// line.
			WaitFor( ( ) => File.Exists( "AControlesDiarios.log") && File.ReadAllText( "AControlesDiarios.log").Contains( "fin empresa"));
			Assert.Equal( new[] { "uno@example.com|Empresa: ACME SA. ERROR FACTURA CON FECABID =  :               8 SE GENERO ERROR AL FIRMAR |FACTURA CON FECABID =  : 8 SE GENERO ERROR AL FIRMAR " }, Mails());
		}
	}
}
