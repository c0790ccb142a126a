-- Note screen (G_Nota): one client with two invoices to refer to.
INSERT INTO cliente VALUES (901, 'Cliente Prueba Nota S.A.', 'Comercio', 'Prueba Nota', 11111111, '1', 'Calle Uno 1', 'Santiago', 'Santiago', '222', NULL, 1, NULL, 1);
INSERT INTO factura (cod_factura, cod_cliente, numero_factura, electronica, fecha, neto, iva, total, exenta, rut_cliente, dv_cliente, razon_social_cliente,
 giro, telefono, direccion, comuna, vigente, total_exento, tipo_dt) VALUES
 (901, 901, 90001, 1, '2025-11-03 00:00:00', 10000, 1900, 11900, 0, 11111111, '1', 'Cliente Prueba Nota S.A.', 'Comercio', '222', 'Calle Uno 1', 'Santiago', 1, 0, 33),
 (902, 901, 90002, 1, '2025-11-04 00:00:00', 5000, 950, 5950, 0, 11111111, '1', 'Cliente Prueba Nota S.A.', 'Comercio', '222', 'Calle Uno 1', 'Santiago', 1, 0, 33);
INSERT INTO detalle_factura (cod_factura, descripcion, cantidad, precio_neto, exento) VALUES (901, 'Producto A', 10, 1000, 0), (902, 'Producto B', 5, 1000, 0);
