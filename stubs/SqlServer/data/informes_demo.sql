-- Demo data for the reports screen (G_Informes), loaded after produccion_demo.sql (its lines, equipment, products, orders):
-- supplies, recipes, cooking sheets, and the production of the current week (dates counted from today's Monday) that
-- calcula_produccion and calculaProductosCompuestos would give for those orders.
INSERT INTO insumo VALUES (1, 100, NULL, 'Carne de vacuno', 'Gr', 0, 1), (2, 101, 1, 'Papa pelada en cubos', 'Gr', 0, 1),
 (3, 102, NULL, 'Zapallo camote', 'Gr', 0, 1), (4, 103, NULL, 'Choclo desgranado', 'Gr', 0, 1), (5, 104, NULL, 'Arroz grado 2', 'Gr', 0, 1),
 (6, 105, NULL, 'Caldo de vacuno', 'Cc', 0, 1), (7, 106, NULL, 'Sal', 'Gr', 0, 1), (8, 107, NULL, 'Comino molido', 'Gr', 1, 1),
 (9, 108, NULL, 'Orégano', 'Gr', 1, 1), (10, 109, NULL, 'Agua', 'Cc', 0, 1), (11, 110, NULL, 'Aceite vegetal', 'Cc', 0, 1),
 (12, 111, 2, 'Trutro de pollo deshuesado', 'Gr', 0, 1), (13, 112, NULL, 'Pimentón', 'Gr', 1, 1), (14, 113, 3, 'Lomo vetado porcionado', 'Gr', 0, 1),
 (15, 114, NULL, 'Pimienta negra', 'Gr', 1, 1);
INSERT INTO precio_insumo VALUES (1, 8900, '2025-01-01 00:00:00', NULL), (5, 1350, '2025-01-01 00:00:00', NULL), (12, 3900, '2025-01-01 00:00:00', NULL),
 (14, 12500, '2025-01-01 00:00:00', NULL), (7, 450, '2024-06-01 00:00:00', '2024-12-31 00:00:00'), (7, 520, '2025-01-01 00:00:00', NULL);
-- (producto, insumo, posición, cantidad por kilo a producir en la unidad del insumo, minuto de incorporación, observación)
INSERT INTO receta VALUES (1, 1, 1, 350, 0, 'Sellar antes de agregar el caldo'), (1, 6, 2, 250, 5, NULL), (1, 2, 3, 200, 25, NULL),
 (1, 3, 4, 100, 25, NULL), (1, 4, 5, 80, 35, NULL), (1, 5, 6, 30, 35, 'Lavado'), (1, 7, 7, 8, 40, NULL), (1, 8, 8, 2, 40, NULL), (1, 9, 9, 3, 40, NULL),
 (2, 5, 1, 420, 0, 'Lavado'), (2, 10, 2, 560, 0, NULL), (2, 11, 3, 15, 0, NULL), (2, 7, 4, 5, 0, NULL),
 (3, 12, 1, 950, 0, NULL), (3, 13, 2, 15, 0, 'Pintar las piezas'), (3, 9, 3, 5, 0, NULL), (3, 11, 4, 20, 0, NULL), (3, 7, 5, 10, 0, NULL),
 (4, 14, 1, 980, 0, NULL), (4, 7, 2, 10, 0, NULL), (4, 15, 3, 2, 0, NULL);
INSERT INTO producto_coccion VALUES (1, 80, 12, 'Cocinar a fuego medio hasta que la papa esté blanda. Rectificar sal al final.', 85, 30, 12.5, 1.5),
 (2, 60, 8, 'Tapar y bajar el fuego al hervir. Soltar el grano al terminar.', 80, 30, 10.0, 1.0),
 (3, 50, NULL, 'Hornear con la piel hacia arriba. Temperatura interna mínima 74°C.', NULL, NULL, NULL, NULL),
 (4, 100, NULL, 'Envasar al vacío y cocer en baño de agua. Enfriar en hielo 30 min.', NULL, NULL, NULL, NULL);

INSERT INTO produccion (semana_produccion, anio_produccion)
 SELECT CAST((strftime('%j', date('now', 'weekday 0', '-3 days')) - 1) / 7 + 1 AS INT), CAST(strftime('%Y', date('now', 'weekday 0', '-3 days')) AS INT)
 WHERE NOT EXISTS (SELECT 1 FROM produccion WHERE semana_produccion = CAST((strftime('%j', date('now', 'weekday 0', '-3 days')) - 1) / 7 + 1 AS INT)
 AND anio_produccion = CAST(strftime('%Y', date('now', 'weekday 0', '-3 days')) AS INT));
-- Los subformatos del menú compuesto (formato 51) del pedido 2
INSERT INTO detalle_descompuesto SELECT 2, 51, s.f, 120, date(l.lunes, '+1 days') || ' 00:00:00', date(l.lunes, '+2 days') || ' 00:00:00',
 p.semana_produccion, p.anio_produccion
 FROM (SELECT date('now', 'weekday 0', '-6 days') AS lunes) l, (SELECT 22 f UNION ALL SELECT 31) s,
 (SELECT * FROM produccion ORDER BY cod_produccion DESC LIMIT 1) p;
-- (producto, equipo, kilos a producir, día desde el lunes, batchs, línea)
INSERT INTO detalle_produccion (cod_produccion, cod_producto, cod_equipo, cantidad_kilos, fecha_produccion, batch, calculo_manual, cod_linea, extra)
 SELECT p.cod_produccion, d.pr, d.eq, d.kg, date(l.lunes, '+' || d.dia || ' days') || ' 00:00:00', d.b, 0, 1, 0
 FROM (SELECT date('now', 'weekday 0', '-6 days') AS lunes) l, (SELECT * FROM produccion ORDER BY cod_produccion DESC LIMIT 1) p,
 (SELECT 1 pr, 1 eq, 189.47 kg, 0 dia, 2 b UNION ALL SELECT 2, 2, 122.45, 0, 1 UNION ALL SELECT 2, 2, 24.49, 1, 1
 UNION ALL SELECT 3, 3, 33.33, 1, 0.42 UNION ALL SELECT 1, 1, 73.68, 2, 1 UNION ALL SELECT 3, 3, 27.78, 3, 0.35) d;
-- Producción por unidades (línea 2): el lomo al vacío de los pedidos 1 y 2
INSERT INTO detalle_produccion_formato (cod_produccion, cod_linea, cod_formato, cod_equipo, cod_pedido, cantidad, temperatura_coccion, tiempo_coccion,
 calculo_manual, contramuestra, fecha_produccion, fecha_despacho, batch)
 SELECT p.cod_produccion, 2, 41, 4, d.pe, d.c, 62, 180, 0, 0, date(l.lunes, '+' || d.dp || ' days') || ' 00:00:00', date(l.lunes, '+' || d.dd || ' days') || ' 00:00:00', 1
 FROM (SELECT date('now', 'weekday 0', '-6 days') AS lunes) l, (SELECT * FROM produccion ORDER BY cod_produccion DESC LIMIT 1) p,
 (SELECT 1 pe, 90 c, 1 dp, 2 dd UNION ALL SELECT 2, 40, 3, 4) d;
