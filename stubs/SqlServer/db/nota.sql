-- Stand-in for the SQL Server objects of the credit/debit note screen (G_Nota): the issuing company and its authorised
-- document types, clients and consumption points, invoices and notes, as BD_Empresa, BD_Cliente, BD_Factura and BD_Nota read them.

CREATE TABLE tipo_dt (cod_tipo SMALLINT PRIMARY KEY, descripcion NVARCHAR(80));
INSERT INTO tipo_dt VALUES (30,'Factura'),(32,'FacturaNoAfectaOExenta'),(33,'FacturaElectrónica'),(34,'FacturaNoAfectaOExentaElectrónica'),
 (43,'LiquidaciónFacturaElectrónica'),(45,'FacturaDeCompra'),(46,'FacturaDeCompraElectrónica'),(50,'GuíaDeDespacho'),(52,'GuíaDeDespachoElectrónica'),
 (55,'NotaDeDébito'),(56,'NotaDeDébitoElectrónica'),(60,'NotaDeCrédito'),(61,'NotaDeCréditoElectrónica'),(101,'FacturaDeExportación'),
 (102,'FacturaDeVentaExentaAZonaFrancaPrimaria'),(104,'NotaDeDébitoDeExportación'),(106,'NotaDeCréditoDeExportación'),
 (110,'FacturaDeExportaciónElectrónica'),(111,'NotaDeDébitoDeExportaciónElectrónica'),(112,'NotaDeCréditoDeExportaciónElectrónica');

CREATE TABLE empresa (cod_empresa SMALLINT PRIMARY KEY, cod_certificado INT, razon_social NVARCHAR(100), rut INT, dv CHAR(1),
 nombre_fantasia NVARCHAR(100), giro NVARCHAR(100), direccion_facturacion NVARCHAR(100), comuna_facturacion NVARCHAR(50),
 facturacion_electronica BIT, fecha_resolucion_sii DATETIME, numero_resolucion_sii NVARCHAR(10), codigo_sucursal_sii NVARCHAR(10),
 nombre_sucursal_sii NVARCHAR(50), codigo_actividad_economica NVARCHAR(10), sitio_web NVARCHAR(200), contacto NVARCHAR(100),
 telefono NVARCHAR(30), vigente BIT);
INSERT INTO empresa VALUES (1, 1, 'Alimentos del Sur S.A.', 76123456, '0', 'Alimentos del Sur', 'Elaboración de comidas y platos preparados',
 'Av. Industrial 1500', 'Santiago', 1, '2014-08-01 00:00:00', '0', '0', 'Santiago Centro', '107500', 'http://127.0.0.1:14350',
 'Administración', '+56 2 2000 0000', 1);
CREATE VIEW getEmpresas AS SELECT cod_empresa AS [Código Empresa], cod_certificado AS [Código Certificado], razon_social AS [Razón Social],
 CAST(rut || '-' || dv AS NVARCHAR(12)) AS [Rut Empresa], CAST(rut || '-' || dv AS NVARCHAR(12)) AS [Rut], nombre_fantasia AS [Nombre Fantasía], giro AS [Giro],
 direccion_facturacion AS [Dirección Facturación], comuna_facturacion AS [Comuna Facturación], facturacion_electronica AS [Facturación Electrónica],
 fecha_resolucion_sii AS [Fecha Resolución SII], numero_resolucion_sii AS [Número Resolución SII], codigo_sucursal_sii AS [Código Sucursal SII],
 nombre_sucursal_sii AS [Nombre Sucursal SII], codigo_actividad_economica AS [Código Actividad Económica], sitio_web AS [Sitio Web],
 contacto AS [Contacto], telefono AS [Teléfono], vigente AS [Vigente] FROM empresa;

CREATE TABLE documento_autorizado (cod_empresa SMALLINT, cod_tipo SMALLINT, PRIMARY KEY (cod_empresa, cod_tipo));
INSERT INTO documento_autorizado VALUES (1,33),(1,34),(1,52),(1,55),(1,56),(1,60),(1,61);
CREATE VIEW getDocumentosAutorizados AS SELECT d.cod_empresa AS [Código Empresa], e.nombre_fantasia AS [Empresa], d.cod_tipo AS [Código TipoDT],
 d.cod_tipo AS [Tipo Documento], t.descripcion AS [Desc. Tipo Documento]
 FROM documento_autorizado d JOIN empresa e ON e.cod_empresa = d.cod_empresa JOIN tipo_dt t ON t.cod_tipo = d.cod_tipo;

CREATE TABLE cliente (cod_cliente INT PRIMARY KEY, razon_social NVARCHAR(100), giro NVARCHAR(100), nombre_fantasia NVARCHAR(100), rut INT,
 dv CHAR(1), direccion_facturacion NVARCHAR(100), comuna_facturacion NVARCHAR(50), ciudad_facturacion NVARCHAR(50), telefono NVARCHAR(30),
 email NVARCHAR(100), factor_precio DECIMAL(6,3), observacion NVARCHAR(200), vigente BIT);
CREATE VIEW getClientes AS SELECT cod_cliente AS [Código Cliente], razon_social AS [Razón Social], nombre_fantasia AS [Nombre Fantasía],
 CAST(rut || '-' || dv AS NVARCHAR(12)) AS [Rut], giro AS [Giro], direccion_facturacion AS [Dirección Facturación], comuna_facturacion AS [Comuna Facturación],
 ciudad_facturacion AS [Ciudad Facturación], telefono AS [Teléfono], email AS [Email], factor_precio AS [Factor Precio],
 observacion AS [Observación], vigente AS [Vigente] FROM cliente;
CREATE TABLE punto_consumo (cod_punto INT PRIMARY KEY, cod_cliente INT, nombre NVARCHAR(100), direccion NVARCHAR(100), comuna NVARCHAR(50),
 retiro BIT, id_punto_cliente NVARCHAR(20), dias_margen_consumo DECIMAL(5,0), observacion NVARCHAR(200), vigente BIT);
CREATE VIEW getPuntosConsumo AS SELECT p.cod_punto AS [Código Punto], p.cod_cliente AS [Código Cliente], c.nombre_fantasia AS [Cliente],
 c.razon_social AS [Razón Social Cliente], p.nombre AS [Punto Consumo], p.direccion AS [Dirección], p.comuna AS [Comuna], p.retiro AS [Retiro],
 p.id_punto_cliente AS [ID Punto Cliente], p.dias_margen_consumo AS [Días Margen Consumo], p.observacion AS [Observación], p.vigente AS [Vigente]
 FROM punto_consumo p JOIN cliente c ON c.cod_cliente = p.cod_cliente;

-- Facturas: copian los datos del cliente al emitirse
CREATE TABLE factura (cod_factura INT PRIMARY KEY, cod_cliente INT, cod_punto INT, numero_factura INT, electronica BIT, fecha DATETIME,
 neto BIGINT, iva BIGINT, otros_impuestos BIGINT, otros_impuestos_recuperables BIGINT, total BIGINT, exenta BIT, fecha_impresion DATETIME,
 observacion NVARCHAR(200), orden_compra NVARCHAR(20), fecha_oc DATETIME, nota_pedido NVARCHAR(20), fecha_nota_pedido DATETIME, rut_cliente INT,
 dv_cliente CHAR(1), razon_social_cliente NVARCHAR(100), giro NVARCHAR(100), telefono NVARCHAR(30), direccion NVARCHAR(100), comuna NVARCHAR(50),
 vigente BIT, cod_enviodte INT, total_exento BIGINT, tipo_dt SMALLINT, dte TEXT, ted TEXT, tipo_venta SMALLINT, ajuste_iva SMALLINT,
 iva_no_retenido BIGINT, valor_neto_comision BIGINT, valor_exento_comision BIGINT, iva_comision BIGINT, indicador_servicio SMALLINT,
 tipo_despacho SMALLINT, chofer NVARCHAR(100), rut_chofer NVARCHAR(15), patente NVARCHAR(10), patente_carro NVARCHAR(10),
 rut_transportista NVARCHAR(15), fecha_salida DATETIME, fecha_llegada DATETIME, forma_pago SMALLINT, dias_credito SMALLINT, fecha_vencimiento DATETIME);
CREATE TABLE detalle_factura (cod_factura INT, cod_guia INT, cod_formato INT, descripcion NVARCHAR(100), cantidad DECIMAL(18,2),
 precio_neto DECIMAL(18,2), exento BIT, tamano DECIMAL(18,3), unidad_medida NVARCHAR(50), unidad_referencia NVARCHAR(20),
 cantidad_referencia DECIMAL(18,2), precio_referencia DECIMAL(18,2), indicador_agente_ret BIT, tipo_codigo NVARCHAR(10), valor_codigo NVARCHAR(35),
 cod_retencion_item INT, precio_otra_moneda DECIMAL(18,4), cod_otra_moneda NVARCHAR(3), factor_conversion DECIMAL(18,4),
 monto_item_otra_moneda DECIMAL(18,4), monto_descuento_item BIGINT, monto_recargo_item BIGINT);
CREATE TABLE factura_referencia (cod_factura INT, tipodt_ref SMALLINT, folio_ref NVARCHAR(18), fecha_ref DATETIME, razon_ref NVARCHAR(90),
 nombre_archivo NVARCHAR(150), archivo_pdf VARBINARY);
CREATE TABLE factura_impuesto (cod_factura INT, tipo_impuesto SMALLINT, descripcion_impuesto NVARCHAR(80), tasa_impuesto DECIMAL(6,2), monto_impuesto BIGINT);
CREATE TABLE factura_descuento (cod_factura INT, numero_linea SMALLINT, tipo_movimiento NVARCHAR(10), glosa NVARCHAR(45), tipo_valor NVARCHAR(10),
 valor DECIMAL(18,2), valor_otra_moneda DECIMAL(18,4), indicador_exencion SMALLINT);

CREATE VIEW getFactura AS SELECT f.cod_factura AS [Código Factura], f.numero_factura AS [Número Factura], f.tipo_dt AS [Tipo Documento],
 t.descripcion AS [Desc. Tipo Documento], f.electronica AS [Electrónica], f.fecha AS [Fecha Factura], f.cod_cliente AS [Código Cliente],
 f.cod_punto AS [Código Punto], CAST(f.rut_cliente || '-' || f.dv_cliente AS NVARCHAR(12)) AS [Rut], f.razon_social_cliente AS [Razón Social], f.giro AS [Giro],
 f.telefono AS [Teléfono], f.direccion AS [Dirección], f.comuna AS [Comuna], f.total_exento AS [Total Exento], f.neto AS [Neto], f.iva AS [Iva],
 f.ajuste_iva AS [Ajuste Iva], f.iva_no_retenido AS [IVA No Retenido], f.otros_impuestos AS [Otros Impuestos],
 f.otros_impuestos_recuperables AS [Otros Impuestos Recuperables], f.total AS [Total], f.exenta AS [Exenta],
 f.valor_neto_comision AS [Valor Neto Comisión], f.valor_exento_comision AS [Valor Exento Comisión], f.iva_comision AS [IVA Comisión],
 f.observacion AS [Observación], f.orden_compra AS [Orden Compra], f.fecha_oc AS [Fecha OC], f.nota_pedido AS [Nota Pedido],
 f.forma_pago AS [Forma Pago], f.fecha_vencimiento AS [Fecha Vencimiento], f.chofer AS [Chofer], f.rut_chofer AS [Rut Chofer],
 f.patente AS [Patente], f.patente_carro AS [Patente Carro], f.rut_transportista AS [Rut Transportista], f.fecha_impresion AS [Fecha Impresión],
 f.cod_enviodte AS [Código EnvioDTE], f.vigente AS [Vigente]
 FROM factura f LEFT JOIN tipo_dt t ON t.cod_tipo = f.tipo_dt;
CREATE VIEW getDetalleFactura AS SELECT cod_factura AS [Código Factura], descripcion AS [Descripción], cantidad AS [Cantidad],
 unidad_medida AS [Unidad Medida], precio_neto AS [Precio Neto], CAST(round(cantidad * precio_neto) AS BIGINT) AS [Total Unitario],
 exento AS [Exento], indicador_agente_ret AS [Indicador Agente Retenedor], tipo_codigo AS [Tipo Código], valor_codigo AS [Valor Código],
 cod_retencion_item AS [Código Retención Item], precio_otra_moneda AS [Precio Otra Moneda], cod_otra_moneda AS [Código Otra Moneda],
 factor_conversion AS [Factor Otra Moneda], monto_item_otra_moneda AS [Monto Item Otra Moneda] FROM detalle_factura;
CREATE VIEW getReferenciasFactura AS SELECT r.cod_factura AS [Código Factura], r.tipodt_ref AS [Tipo Documento], t.descripcion AS [Desc. Tipo Documento],
 r.folio_ref AS [Número Documento], r.fecha_ref AS [Fecha Documento], r.razon_ref AS [Razón Referencia], r.nombre_archivo AS [Nombre Archivo]
 FROM factura_referencia r LEFT JOIN tipo_dt t ON t.cod_tipo = r.tipodt_ref;
CREATE VIEW getFacturaImpuesto AS SELECT cod_factura AS [Código Factura], tipo_impuesto AS [Tipo Impuesto], descripcion_impuesto AS [Descripción Impuesto],
 tasa_impuesto AS [Tasa Impuesto], monto_impuesto AS [Monto Impuesto] FROM factura_impuesto;
CREATE VIEW getFacturaDescuentos AS SELECT cod_factura AS [Código Factura], numero_linea AS [Número Línea], tipo_movimiento AS [Tipo Movimiento],
 glosa AS [Glosa], tipo_valor AS [Tipo Valor], valor AS [Valor], valor_otra_moneda AS [Valor Otra Moneda], indicador_exencion AS [Indicador Exención]
 FROM factura_descuento;

-- Notas de crédito y débito (setNota y sus procedimientos)
CREATE TABLE nota (cod_nota INT PRIMARY KEY, cod_cliente INT, cod_enviodte INT, numero_nota INT, nota_electronica BIT, neto BIGINT, iva BIGINT,
 exenta BIT, otros_impuestos BIGINT, otros_impuestos_recuperables BIGINT, total BIGINT, fecha_nota DATETIME, observacion NVARCHAR(500),
 debito_credito CHAR(1), vigente BIT, tipo_dt SMALLINT, dte TEXT, ted TEXT, total_exento BIGINT, ajuste_iva SMALLINT, direccion NVARCHAR(100),
 comuna NVARCHAR(50), fecha_impresion DATETIME, numero_designado INT, iva_no_retenido BIGINT, valor_neto_comision BIGINT,
 valor_exento_comision BIGINT, iva_comision BIGINT, UNIQUE (tipo_dt, numero_nota));
CREATE TABLE detalle_nota (cod_nota INT, descripcion NVARCHAR(100), cantidad DECIMAL(18,2), precio_unitario DECIMAL(18,2) NOT NULL, exento BIT,
 unidad_medida NVARCHAR(50), indicador_agente_ret BIT, tipo_codigo NVARCHAR(10), valor_codigo NVARCHAR(35), cod_retencion_item INT,
 precio_otra_moneda DECIMAL(18,4), cod_otra_moneda NVARCHAR(3), factor_conversion DECIMAL(18,4), monto_item_otra_moneda DECIMAL(18,4));
CREATE TABLE nota_referencia (cod_nota INT, cod_factura INT, cod_nota_referencia INT, cod_referencia_sii SMALLINT, tipodt_ref SMALLINT,
 folio_ref NVARCHAR(18), fecha_ref DATETIME, razon_ref NVARCHAR(90), nombre_archivo NVARCHAR(250), archivo VARBINARY);
CREATE TABLE nota_impuesto (cod_nota INT, tipo_impuesto SMALLINT, descripcion_impuesto NVARCHAR(80), tasa_impuesto DECIMAL(6,2), monto_impuesto BIGINT);
CREATE TABLE nota_descuento (cod_nota INT, numero_linea SMALLINT, tipo_movimiento NVARCHAR(10), glosa NVARCHAR(45), tipo_valor NVARCHAR(10),
 valor DECIMAL(18,2), valor_otra_moneda DECIMAL(18,4), indicador_exencion SMALLINT);

-- El cliente de una nota: el registrado o, si no lo está, el de la primera factura que referencia
CREATE VIEW notaCliente AS SELECT n.cod_nota, CAST(coalesce(c.rut || '-' || c.dv, f.rut_cliente || '-' || f.dv_cliente) AS NVARCHAR(12)) AS rut,
 CAST(coalesce(c.razon_social, f.razon_social_cliente) AS NVARCHAR(100)) AS razon_social, CAST(coalesce(c.giro, f.giro) AS NVARCHAR(100)) AS giro,
 CAST(coalesce(c.telefono, f.telefono) AS NVARCHAR(30)) AS telefono,
 c.nombre_fantasia, c.email FROM nota n LEFT JOIN cliente c ON c.cod_cliente = n.cod_cliente
 LEFT JOIN factura f ON f.cod_factura = (SELECT min(r.cod_factura) FROM nota_referencia r WHERE r.cod_nota = n.cod_nota);

CREATE VIEW getNota AS SELECT n.cod_nota AS [Código Nota], n.numero_nota AS [Número Nota], n.tipo_dt AS [Tipo Documento],
 t.descripcion AS [Desc. Tipo Documento], n.nota_electronica AS [Electrónica], n.debito_credito AS [Débito Crédito], n.fecha_nota AS [Fecha Nota],
 n.cod_cliente AS [Código Cliente], k.rut AS [Rut Cliente], k.razon_social AS [Razón Social Cliente], n.direccion AS [Dirección], n.comuna AS [Comuna],
 n.total_exento AS [Total Exento], n.neto AS [Neto], n.iva AS [Iva], n.ajuste_iva AS [Ajuste Iva], n.iva_no_retenido AS [IVA No Retenido],
 n.otros_impuestos AS [Otros Impuestos], n.otros_impuestos_recuperables AS [Otros Impuestos Recuperables], n.total AS [Total], n.exenta AS [Exenta],
 n.valor_neto_comision AS [Valor Neto Comisión], n.valor_exento_comision AS [Valor Exento Comisión], n.iva_comision AS [IVA Comisión],
 n.observacion AS [Observación], n.numero_designado AS [Número Designado], n.fecha_impresion AS [Fecha Impresión],
 n.cod_enviodte AS [Código EnvioDTE], n.vigente AS [Vigente]
 FROM nota n JOIN notaCliente k ON k.cod_nota = n.cod_nota LEFT JOIN tipo_dt t ON t.cod_tipo = n.tipo_dt;
CREATE VIEW getDetalleNota AS SELECT cod_nota AS [Código Nota], descripcion AS [Descripción], cantidad AS [Cantidad], unidad_medida AS [Unidad Medida],
 precio_unitario AS [Precio Unitario], CAST(round(cantidad * precio_unitario) AS BIGINT) AS [Total Unitario], exento AS [Exento],
 indicador_agente_ret AS [Indicador Agente Retenedor], tipo_codigo AS [Tipo Código], valor_codigo AS [Valor Código],
 cod_retencion_item AS [Código Retención Item], precio_otra_moneda AS [Precio Otra Moneda], cod_otra_moneda AS [Código Otra Moneda],
 factor_conversion AS [Factor Otra Moneda], monto_item_otra_moneda AS [Monto Item Otra Moneda] FROM detalle_nota;
CREATE VIEW getNotaReferencias AS SELECT r.cod_nota AS [Código Nota], r.cod_factura AS [Código Factura], r.cod_nota_referencia AS [Código Nota Referencia],
 r.cod_referencia_sii AS [Código Referencia SII], r.tipodt_ref AS [Tipo Documento], t.descripcion AS [Desc. Tipo Documento],
 r.folio_ref AS [Número Documento], r.fecha_ref AS [Fecha Documento], r.razon_ref AS [Razón Referencia], r.nombre_archivo AS [Nombre Archivo],
 r.archivo AS [Archivo PDF] FROM nota_referencia r LEFT JOIN tipo_dt t ON t.cod_tipo = r.tipodt_ref;
CREATE VIEW getNotaImpuestos AS SELECT i.cod_nota AS [Código Nota], i.tipo_impuesto AS [Tipo Impuesto], i.descripcion_impuesto AS [Descripción Impuesto],
 i.tasa_impuesto AS [Tasa Impuesto], CAST((SELECT sum(round(d.cantidad * d.precio_unitario)) FROM detalle_nota d
 WHERE d.cod_nota = i.cod_nota AND d.cod_retencion_item = i.tipo_impuesto) AS BIGINT) AS [Base Imponible], i.monto_impuesto AS [Monto Impuesto]
 FROM nota_impuesto i;
CREATE VIEW getNotaDescuentos AS SELECT cod_nota AS [Código Nota], numero_linea AS [Número Línea], tipo_movimiento AS [Tipo Movimiento], glosa AS [Glosa],
 tipo_valor AS [Tipo Valor], valor AS [Valor], valor_otra_moneda AS [Valor Otra Moneda], indicador_exencion AS [Indicador Exención] FROM nota_descuento;
-- Una fila por línea del detalle, con la empresa emisora (la de facturación electrónica)
CREATE VIEW getNotaImprime AS SELECT n.cod_nota AS [Código Nota], n.numero_nota AS [Número Nota], n.tipo_dt AS [Tipo Documento], n.fecha_nota AS [Fecha Nota],
 CAST(e.rut || '-' || e.dv AS NVARCHAR(12)) AS [Rut Empresa], e.razon_social AS [Razón Social Empresa], e.giro AS [Giro Empresa],
 CAST(e.direccion_facturacion || ', ' || e.comuna_facturacion AS NVARCHAR(160)) AS [Dirección Empresa], e.nombre_sucursal_sii AS [Nombre Sucursal SII],
 k.rut AS [Rut Cliente], k.razon_social AS [Razón Social Cliente], k.giro AS [Giro Cliente], k.telefono AS [Teléfono Cliente], k.email AS [Email Cliente],
 n.direccion AS [Dirección Cliente], n.comuna AS [Comuna Cliente], d.cantidad AS [Cantidad], d.descripcion AS [Descripción],
 d.precio_unitario AS [Precio Unitario], CAST(round(d.cantidad * d.precio_unitario) AS BIGINT) AS [Total Unitario],
 n.total_exento AS [Total Exento], n.neto AS [Neto], n.iva AS [Iva], n.otros_impuestos AS [Otros Impuestos],
 n.otros_impuestos_recuperables AS [Otros Impuestos Recuperables], n.total AS [Total], n.exenta AS [Exenta], n.observacion AS [Observación],
 n.dte AS [DTE], n.ted AS [TED], n.vigente AS [Vigente]
 FROM nota n JOIN notaCliente k ON k.cod_nota = n.cod_nota LEFT JOIN detalle_nota d ON d.cod_nota = n.cod_nota
 LEFT JOIN empresa e ON e.cod_empresa = (SELECT min(cod_empresa) FROM empresa WHERE facturacion_electronica = 1 AND vigente = 1);

-- Facturas y notas juntas, como documentos a los que una nota hace referencia
CREATE VIEW getNotasFacturas AS
 SELECT f.cod_factura AS [Código Documento], e.nombre_fantasia AS [Empresa Emisora], f.cod_cliente AS [Código Cliente], c.nombre_fantasia AS [Cliente],
 CAST(f.rut_cliente || '-' || f.dv_cliente AS NVARCHAR(12)) AS [Rut Cliente], f.razon_social_cliente AS [Razón Social Cliente], f.giro AS [Giro Cliente],
 f.telefono AS [Teléfono Cliente], f.direccion AS [Dirección], f.comuna AS [Comuna], f.electronica AS [Electrónica], f.tipo_dt AS [Tipo Documento],
 t.descripcion AS [Desc. Tipo Documento], f.numero_factura AS [Número Documento], f.fecha AS [Fecha Documento], f.total_exento AS [Total Exento],
 f.neto AS [Neto], f.iva AS [Iva], f.otros_impuestos AS [Otros Impuestos], f.otros_impuestos_recuperables AS [Otros Impuestos Recuperables],
 f.total AS [Total], f.exenta AS [Exenta], f.fecha_impresion AS [Fecha Impresión], f.vigente AS [Vigente]
 FROM factura f LEFT JOIN cliente c ON c.cod_cliente = f.cod_cliente LEFT JOIN tipo_dt t ON t.cod_tipo = f.tipo_dt
 LEFT JOIN empresa e ON e.cod_empresa = (SELECT min(cod_empresa) FROM empresa WHERE facturacion_electronica = 1 AND vigente = 1)
 UNION ALL
 SELECT n.cod_nota, e.nombre_fantasia, n.cod_cliente, k.nombre_fantasia, k.rut, k.razon_social, k.giro, k.telefono, n.direccion, n.comuna,
 n.nota_electronica, n.tipo_dt, t.descripcion, n.numero_nota, n.fecha_nota, n.total_exento, n.neto, n.iva, n.otros_impuestos,
 n.otros_impuestos_recuperables, n.total, n.exenta, n.fecha_impresion, n.vigente
 FROM nota n JOIN notaCliente k ON k.cod_nota = n.cod_nota LEFT JOIN tipo_dt t ON t.cod_tipo = n.tipo_dt
 LEFT JOIN empresa e ON e.cod_empresa = (SELECT min(cod_empresa) FROM empresa WHERE facturacion_electronica = 1 AND vigente = 1);
