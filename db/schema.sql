-- Tables of the daily electronic-invoicing checks.
SET client_min_messages = warning;
CREATE TABLE IF NOT EXISTS Parametros (
	ParametroCode varchar(40) PRIMARY KEY,
	ParametroValor varchar(256) NOT NULL
);
CREATE TABLE IF NOT EXISTS Empresa (
	EmpresaId bigint PRIMARY KEY,
	EmpresaRazonSocial varchar(100) NOT NULL,
	EmpresaCorreo varchar(100) NOT NULL
);
CREATE TABLE IF NOT EXISTS EmpresaParametro (
	EmpresaId bigint REFERENCES Empresa,
	EmpresaParametroCode varchar(40),
	EmpresaParametroValor varchar(256) NOT NULL,
	PRIMARY KEY (EmpresaId, EmpresaParametroCode)
);
CREATE TABLE IF NOT EXISTS CAES (
	EmpresaId bigint REFERENCES Empresa,
	CAERucE bigint,
	CAETCFE smallint,
	CAESerie varchar(2),
	CAEDNro int,
	CAEHNro int NOT NULL,
	CAEUAS int NOT NULL,
	CAEFVD date NOT NULL,
	CAEEstado char(1) NOT NULL,
	CAEProximoVencimiento smallint NOT NULL DEFAULT 0,
	CAEFinalizandoNumerador smallint NOT NULL DEFAULT 0,
	PRIMARY KEY (EmpresaId, CAERucE, CAETCFE, CAESerie, CAEDNro)
);
CREATE TABLE IF NOT EXISTS Certificado (
	EmpresaId bigint REFERENCES Empresa,
	CertificadoThumbPrint varchar(40),
	CertificadoSubject varchar(256) NOT NULL,
	CertificadoFechaFin date NOT NULL,
	CertificadoActivo smallint NOT NULL,
	PRIMARY KEY (EmpresaId, CertificadoThumbPrint)
);
CREATE TABLE IF NOT EXISTS FEFactura (
	EmpresaId bigint REFERENCES Empresa,
	FEFechaAlta date,
	FECabId bigint,
	FEFacturaSincronizada smallint,
	FECabTmstFirma timestamp,
	FECabEstadoFactura varchar(2),
	FEFinInterfase char(1),
	PRIMARY KEY (EmpresaId, FEFechaAlta, FECabId)
);
CREATE TABLE IF NOT EXISTS MailMensaje (
	EmpresaId bigint REFERENCES Empresa,
	MailMensajeId bigint,
	MailMensajeFrom varchar(100) NOT NULL,
	MailMensajeTo varchar(100) NOT NULL,
	MailMensajeFechaHoraEnvio timestamp NOT NULL,
	MailMensajeFechaHoraRecepcion timestamp NOT NULL,
	MailMensajeEntradaSalida char(1) NOT NULL,
	MailMensajeProcesado smallint NOT NULL,
	MailMensajeSubject varchar(256) NOT NULL,
	MailMensajeBodyHtml text NOT NULL,
	MailMensajeUniqueId varchar(256) NOT NULL,
	MailMensajeError text NOT NULL,
	MailMensajeErrorBool smallint NOT NULL DEFAULT 0,
	PRIMARY KEY (EmpresaId, MailMensajeId)
);
CREATE TABLE IF NOT EXISTS ReporteDiario (
	EmpresaId bigint REFERENCES Empresa,
	ReporteDiarioFecha date,
	PRIMARY KEY (EmpresaId, ReporteDiarioFecha)
);
