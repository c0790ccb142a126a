-- Demo data for the production planning screen: lines, equipment, products, and the orders of the current week
-- (dates counted from today's Monday). Clients 1 and 2 and their consumption points are those of nota_demo.sql.
INSERT OR IGNORE INTO cliente (cod_cliente, razon_social, nombre_fantasia, rut, dv, vigente) VALUES
 (1, 'Casino Los Andes Ltda.', 'Casino Los Andes', 96511222, '7', 1), (2, 'Colegio San Martín S.A.', 'Colegio San Martín', 77345678, 'K', 1);
INSERT OR IGNORE INTO punto_consumo (cod_punto, cod_cliente, nombre, direccion, comuna, retiro, vigente) VALUES
 (1, 1, 'Planta Maipú', 'Camino Real 250', 'Maipú', 0, 1), (3, 2, 'Casino Colegio', 'Los Aromos 1020', 'Ñuñoa', 0, 1);

INSERT INTO linea_produccion VALUES (1, 'Cocina', 'Kilos', 1), (2, 'Cocción al vacío', 'Unidades', 1);
INSERT INTO equipo VALUES (1, 'Marmita 1', 150, 20, NULL, 'Marmita', 1), (2, 'Marmita 2', 150, 20, NULL, 'Marmita', 1),
 (3, 'Horno 1', 80, 10, NULL, 'Horno', 1), (4, 'Cámara vacío 1', 60, 5, 40, 'Cámara Vacío', 1);
INSERT INTO producto VALUES (1, 'Cazuela de vacuno', 1, 'Marmita', 3, 0.05, NULL, NULL, 0, 1),
 (2, 'Arroz graneado', 1, 'Marmita', 4, 0.02, NULL, NULL, 0, 1), (3, 'Pollo asado', 1, 'Horno', 2, 0.10, 45, 180, 0, 1),
 (4, 'Lomo al vacío', 2, 'Cámara Vacío', NULL, 0.08, 180, 62, 0, 1), (5, 'Menú arroz con pollo', 1, NULL, NULL, 0, NULL, NULL, 1, 1);
INSERT INTO formato VALUES (11, 1, 'Bolsa', 1, 'Kg', 1.02, 5200, 5, 'Refrigerado', 1), (12, 1, 'Bandeja', 350, 'Gr', 0.37, 2100, 5, 'Refrigerado', 1),
 (21, 2, 'Bolsa', 2, 'Kg', 2.02, 4300, 4, 'Refrigerado', 1), (22, 2, 'Porción', 200, 'Gr', 0.21, 900, 4, 'Refrigerado', 1),
 (31, 3, 'Bandeja', 250, 'Gr', 0.27, 2600, 4, 'Refrigerado', 1), (41, 4, 'Bolsa vacío', 500, 'Gr', 0.52, 6900, 21, 'Refrigerado', 1),
 (51, 5, 'Bandeja menú', 450, 'Gr', 0.48, 3900, 4, 'Refrigerado', 1);
INSERT INTO producto_compuesto VALUES (51, 22, 1), (51, 31, 1);

INSERT INTO pedido (cod_pedido, cod_cliente, cod_punto, semana, anio, vigente)
 SELECT 1, 1, 1, CAST((strftime('%j', date('now', 'weekday 0', '-3 days')) - 1) / 7 + 1 AS INT), CAST(strftime('%Y', date('now', 'weekday 0', '-3 days')) AS INT), 1
 UNION ALL SELECT 2, 2, 3, CAST((strftime('%j', date('now', 'weekday 0', '-3 days')) - 1) / 7 + 1 AS INT), CAST(strftime('%Y', date('now', 'weekday 0', '-3 days')) AS INT), 1;
-- (pedido, formato, cantidad, día de producción, de despacho y de consumo, contados desde el lunes)
INSERT INTO detalle_pedido (cod_pedido, cod_formato, cantidad, fecha_estimada_produccion, fecha_despacho, fecha_consumo, precio_lista, adicional_numero, orden_compra)
 SELECT d.p, d.f, d.c, date(l.lunes, '+' || d.dp || ' days') || ' 00:00:00', date(l.lunes, '+' || d.dd || ' days') || ' 00:00:00',
 date(l.lunes, '+' || d.dc || ' days') || ' 00:00:00', d.precio, '', ''
 FROM (SELECT date('now', 'weekday 0', '-6 days') AS lunes) l,
 (SELECT 1 p, 11 f, 180 c, 0 dp, 1 dd, 2 dc, 5200 precio UNION ALL SELECT 1, 21, 60, 0, 1, 2, 4300 UNION ALL SELECT 1, 41, 90, 1, 2, 3, 6900
 UNION ALL SELECT 1, 12, 200, 2, 3, 4, 2100 UNION ALL SELECT 2, 51, 120, 1, 2, 3, 3900 UNION ALL SELECT 2, 31, 100, 3, 4, 4, 2600
 UNION ALL SELECT 2, 41, 40, 3, 4, 5, 6900) d;

INSERT INTO minuta VALUES (1, CAST(strftime('%m', 'now') AS INT), CAST(strftime('%Y', 'now') AS INT), 1);
INSERT INTO detalle_minuta SELECT 1, d.pr, date(l.lunes, '+' || d.dc || ' days') || ' 00:00:00', d.tp, 1, 'Normal'
 FROM (SELECT date('now', 'weekday 0', '-6 days') AS lunes) l,
 (SELECT 1 pr, 2 dc, 'Fondo' tp UNION ALL SELECT 2, 2, 'Acompañamiento' UNION ALL SELECT 3, 4, 'Fondo') d;
