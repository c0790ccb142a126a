-- Stand-in for the SQL Server objects of the electronic documents (DTE): the companies' digital certificates, the SII's folio
-- authorisations (CAF), the sends to the SII and the mail settings, as BD_Certificado, BD_Autorizacion and BD_EnvioDTE read them.
-- The certificate and CAF rows are made for each run by stubs/Sii/crear_certificados.sh (not kept in the repository).

CREATE TABLE certificado (cod_certificado INT PRIMARY KEY, nombre NVARCHAR(100), rut_certificado NVARCHAR(12), certificado VARBINARY(MAX),
 contrasena NVARCHAR(200), huella_digital NVARCHAR(40), valido_desde DATETIME, valido_hasta DATETIME, vigente BIT);
CREATE VIEW getCertificados AS SELECT cod_certificado AS [Código Certificado], nombre AS [Nombre Certificado], rut_certificado AS [Rut Certificado],
 certificado AS [Certificado], contrasena AS [Contraseña Certificado], huella_digital AS [Huella Digital], valido_desde AS [Válido Desde],
 valido_hasta AS [Válido Hasta], vigente AS [Vigente] FROM certificado;

CREATE TABLE autorizacion (cod_autorizacion INTEGER PRIMARY KEY, cod_empresa SMALLINT, tipo_dt SMALLINT, folio_desde INT, folio_hasta INT,
 fecha_autorizacion DATETIME, xml TEXT, vigente BIT);
CREATE VIEW getAutorizaciones AS SELECT a.cod_autorizacion AS [Código Autorización], e.nombre_fantasia AS [Empresa], a.tipo_dt AS [Tipo DT],
 a.folio_desde AS [Folio Desde], a.folio_hasta AS [Folio Hasta], a.fecha_autorizacion AS [Fecha Autorización], a.xml AS [XML], a.vigente AS [Vigente]
 FROM autorizacion a JOIN empresa e ON e.cod_empresa = a.cod_empresa;

CREATE TABLE envio_dte (cod_enviodte INTEGER PRIMARY KEY, enviodte TEXT, rut_emisor NVARCHAR(12), razon_social_emisor NVARCHAR(100),
 rut_envia NVARCHAR(12), rut_receptor NVARCHAR(12), rut_cliente NVARCHAR(12), razon_social_cliente NVARCHAR(100), email_cliente NVARCHAR(100),
 respuesta_xml TEXT, status INT, trackid NVARCHAR(20), fecha_envio DATETIME, errores TEXT, resultado_xml TEXT, estado_sii NVARCHAR(10),
 glosa_sii NVARCHAR(200), vigente BIT);
CREATE VIEW getEnvioDTE AS SELECT d.cod_enviodte AS [Código EnvioDTE], d.enviodte AS [EnvioDTE], d.rut_emisor AS [Rut Emisor],
 d.razon_social_emisor AS [Razón Social Emisor], d.rut_envia AS [Rut Envía], d.rut_receptor AS [Rut Receptor], d.rut_cliente AS [Rut Cliente],
 d.razon_social_cliente AS [Razón Social Cliente], d.email_cliente AS [Email Cliente], d.respuesta_xml AS [Respuesta XML], d.status AS [Status],
 d.trackid AS [Track ID], d.fecha_envio AS [Fecha Envío], d.errores AS [Errores], d.estado_sii AS [Estado SII], d.glosa_sii AS [Glosa SII],
 d.resultado_xml AS [Resultado XML], e.cod_certificado AS [Código Certificado], e.sitio_web AS [Sitio Web], d.vigente AS [Vigente]
 FROM envio_dte d LEFT JOIN empresa e ON e.rut || '-' || e.dv = d.rut_emisor;

CREATE TABLE correo_dte (cod_empresa SMALLINT PRIMARY KEY, servidor NVARCHAR(100), puerto INT, ssl BIT, usuario NVARCHAR(100),
 contrasena NVARCHAR(200), remitente NVARCHAR(100));
INSERT INTO correo_dte VALUES (1, '127.0.0.1', 14325, 0, '', '', 'dte@alimentosdelsur.example');
CREATE VIEW getCorreoDTE AS SELECT CAST(e.rut || '-' || e.dv AS NVARCHAR(12)) AS [Rut Empresa], c.servidor AS [Servidor], c.puerto AS [Puerto],
 c.ssl AS [SSL], c.usuario AS [Usuario], c.contrasena AS [Contraseña], c.remitente AS [Remitente]
 FROM correo_dte c JOIN empresa e ON e.cod_empresa = c.cod_empresa;

-- The SII's registry of electronic taxpayers with their exchange e-mail (BD_Cliente.getEmailFacturacionDTE).
CREATE TABLE contribuyente_electronico (rut NVARCHAR(12) PRIMARY KEY, razon_social NVARCHAR(100), email_intercambio NVARCHAR(100));
CREATE VIEW getContribuyentesElectronicos AS SELECT rut AS [Rut], razon_social AS [Razón Social], email_intercambio AS [Email Intercambio]
 FROM contribuyente_electronico;
