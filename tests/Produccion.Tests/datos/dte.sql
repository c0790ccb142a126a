-- Electronic notes (DteTests): one client, in the SII's registry of electronic taxpayers, with an invoice to refer to.
-- The certificate and the folio authorisations are made by the tests (stubs/Sii/crear_certificados.sh).
INSERT INTO cliente VALUES (951, 'Cliente Prueba DTE S.A.', 'Comercio', 'Prueba DTE', 15151515, '0', 'Calle Dos 2', 'Santiago', 'Santiago', '333', NULL, 1, NULL, 1);
INSERT INTO contribuyente_electronico VALUES ('15151515-0', 'Cliente Prueba DTE S.A.', 'dte@pruebadte.example');
INSERT INTO factura (cod_factura, cod_cliente, numero_factura, electronica, fecha, neto, iva, total, exenta, rut_cliente, dv_cliente, razon_social_cliente,
 giro, telefono, direccion, comuna, vigente, total_exento, tipo_dt) VALUES
 (951, 951, 95001, 1, '2025-11-05 00:00:00', 20000, 3800, 23800, 0, 15151515, '0', 'Cliente Prueba DTE S.A.', 'Comercio', '333', 'Calle Dos 2', 'Santiago', 1, 0, 33);
INSERT INTO detalle_factura (cod_factura, descripcion, cantidad, precio_neto, exento) VALUES (951, 'Producto C', 20, 1000, 0);
