-- Reports (G_Informes): week 10 of 2019 (Monday 04-03-2019): one product in a kettle, one in an oven, a compound menu made of
-- the oven product, one order of client 81 with lines dispatched on 05-03 and 06-03, and that week's production; and one
-- order of another consumption point dispatched today (the dispatch date shown when the screen opens).
INSERT INTO linea_produccion VALUES (81, 'Línea Informes', 'Kilos', 1);
INSERT INTO equipo VALUES (81, 'Marmita Informes', 150, 20, NULL, 'Marmita', 1), (82, 'Horno Informes', 80, 10, NULL, 'Horno', 1);
INSERT INTO cliente (cod_cliente, razon_social, nombre_fantasia, rut, dv, vigente) VALUES (81, 'Informes Ltda.', 'Cliente Informes', 11111111, '1', 1);
INSERT INTO punto_consumo (cod_punto, cod_cliente, nombre, direccion, comuna, retiro, vigente) VALUES (81, 81, 'Punto Informes', 'Calle 1', 'Maipú', 0, 1),
 (82, 81, 'Punto Hoy Informes', 'Calle 2', 'Maipú', 0, 1);
INSERT INTO producto VALUES (81, 'Guiso Informes', 81, 'Marmita', 3, 0.05, NULL, NULL, 0, 1), (82, 'Pollo Informes', 81, 'Horno', 2, 0.10, 45, 180, 0, 1),
 (83, 'Menú Informes', 81, NULL, NULL, 0, NULL, NULL, 1, 1);
INSERT INTO formato VALUES (811, 81, 'Bolsa', 1, 'Kg', 1.02, 5000, 5, 'Refrigerado', 1), (812, 81, 'Bandeja', 500, 'Gr', 0.52, 2600, 5, 'Refrigerado', 1),
 (821, 82, 'Bandeja', 250, 'Gr', 0.27, 2600, 4, 'Refrigerado', 1), (831, 83, 'Menú', 450, 'Gr', 0.48, 3900, 4, 'Refrigerado', 1);
INSERT INTO producto_compuesto VALUES (831, 821, 1);
INSERT INTO pedido (cod_pedido, cod_cliente, cod_punto, semana, anio, vigente) VALUES (81, 81, 81, 10, 2019, 1), (82, 81, 82, 0, 0, 1);
INSERT INTO detalle_pedido (cod_pedido, cod_formato, cantidad, fecha_estimada_produccion, fecha_despacho, fecha_consumo) VALUES
 (81, 811, 100, '2019-03-04 00:00:00', '2019-03-05 00:00:00', '2019-03-06 00:00:00'),
 (81, 831, 50, '2019-03-05 00:00:00', '2019-03-06 00:00:00', '2019-03-07 00:00:00'),
 (82, 811, 10, date('now', 'localtime') || ' 00:00:00', date('now', 'localtime') || ' 00:00:00', date('now', 'localtime') || ' 00:00:00');
INSERT INTO insumo VALUES (81, 81, NULL, 'Carne Informes', 'Gr', 0, 1), (82, 82, NULL, 'Caldo Informes', 'Cc', 0, 1), (83, 83, NULL, 'Sal Informes', 'Gr', 1, 1);
INSERT INTO receta VALUES (81, 81, 1, 600, 0, NULL), (81, 82, 2, 390, 5, NULL), (81, 83, 3, 10, 10, NULL), (82, 81, 1, 990, 0, NULL), (82, 83, 2, 10, 0, NULL);
INSERT INTO produccion (semana_produccion, anio_produccion) VALUES (10, 2019);
INSERT INTO detalle_produccion (cod_produccion, cod_producto, cod_equipo, cantidad_kilos, fecha_produccion, batch, calculo_manual, cod_linea, extra)
 SELECT cod_produccion, 81, 81, 105.26, '2019-03-04 00:00:00', 1, 0, 81, 0 FROM produccion WHERE semana_produccion = 10 AND anio_produccion = 2019
 UNION ALL SELECT cod_produccion, 82, 82, 13.89, '2019-03-05 00:00:00', 0.17, 0, 81, 0 FROM produccion WHERE semana_produccion = 10 AND anio_produccion = 2019;
INSERT INTO detalle_produccion_formato (cod_produccion, cod_linea, cod_formato, cod_equipo, cod_pedido, cantidad, calculo_manual, contramuestra, fecha_produccion, batch)
 SELECT cod_produccion, 81, 811, 81, 81, 100, 0, 0, '2019-03-04 00:00:00', 1 FROM produccion WHERE semana_produccion = 10 AND anio_produccion = 2019;
INSERT INTO detalle_descompuesto VALUES (81, 831, 821, 50, '2019-03-05 00:00:00', '2019-03-06 00:00:00', 10, 2019);
