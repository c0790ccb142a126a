-- Demo data for the note screen (G_Nota): clients, consumption points and invoices to refer to.
INSERT INTO cliente VALUES (1, 'Casino Los Andes Ltda.', 'Servicios de alimentación', 'Casino Los Andes', 96511222, '7', 'Camino Real 250', 'Maipú',
 'Santiago', '+56 2 2345 6789', 'compras@losandes.example', 1, NULL, 1),
 (2, 'Colegio San Martín S.A.', 'Educación', 'Colegio San Martín', 77345678, 'K', 'Los Aromos 1020', 'Ñuñoa', 'Santiago', '+56 2 2765 4321',
 'pagos@sanmartin.example', 1, NULL, 1);
INSERT INTO punto_consumo VALUES (1, 1, 'Planta Maipú', 'Camino Real 250', 'Maipú', 0, 'PM-01', 2, NULL, 1),
 (2, 1, 'Bodega Pudahuel', 'Av. Aeropuerto 900', 'Pudahuel', 0, 'BP-02', 2, NULL, 1),
 (3, 2, 'Casino Colegio', 'Los Aromos 1020', 'Ñuñoa', 0, NULL, 1, NULL, 1);
INSERT INTO factura (cod_factura, cod_cliente, cod_punto, numero_factura, electronica, fecha, neto, iva, otros_impuestos, otros_impuestos_recuperables,
 total, exenta, fecha_impresion, rut_cliente, dv_cliente, razon_social_cliente, giro, telefono, direccion, comuna, vigente, total_exento, tipo_dt,
 ajuste_iva, iva_no_retenido, valor_neto_comision, valor_exento_comision, iva_comision) VALUES
 (1, 1, 1, 1501, 1, '2025-11-03 00:00:00', 250000, 47500, 0, 0, 297500, 0, '2025-11-03 10:00:00', 96511222, '7', 'Casino Los Andes Ltda.',
  'Servicios de alimentación', '+56 2 2345 6789', 'Camino Real 250', 'Maipú', 1, 0, 33, 0, 0, 0, 0, 0),
 (2, 1, 2, 1502, 1, '2025-11-10 00:00:00', 120000, 22800, 0, 0, 142800, 0, '2025-11-10 10:00:00', 96511222, '7', 'Casino Los Andes Ltda.',
  'Servicios de alimentación', '+56 2 2345 6789', 'Av. Aeropuerto 900', 'Pudahuel', 1, 0, 33, 0, 0, 0, 0, 0),
 (3, 2, 3, 1503, 1, '2025-11-12 00:00:00', 84000, 15960, 0, 0, 99960, 0, '2025-11-12 10:00:00', 77345678, 'K', 'Colegio San Martín S.A.',
  'Educación', '+56 2 2765 4321', 'Los Aromos 1020', 'Ñuñoa', 1, 0, 33, 0, 0, 0, 0, 0),
 (4, 2, 3, 870, 0, '2025-10-28 00:00:00', 40000, 7600, 0, 0, 47600, 0, '2025-10-28 10:00:00', 77345678, 'K', 'Colegio San Martín S.A.',
  'Educación', '+56 2 2765 4321', 'Los Aromos 1020', 'Ñuñoa', 1, 0, 30, 0, 0, 0, 0, 0);
INSERT INTO detalle_factura (cod_factura, descripcion, cantidad, precio_neto, exento, unidad_medida, indicador_agente_ret) VALUES
 (1, 'Lasaña de carne 5 kg', 20, 8500, 0, 'Unidades', 0), (1, 'Pastel de choclo 4 kg', 10, 8000, 0, 'Unidades', 0),
 (2, 'Cazuela de ave 10 L', 12, 10000, 0, 'Unidades', 0),
 (3, 'Arroz graneado', 60, 900, 0, 'Kilogramo', 0), (3, 'Puré de papas', 40, 750, 0, 'Kilogramo', 0),
 (4, 'Ensalada surtida', 50, 800, 0, 'Kilogramo', 0);
