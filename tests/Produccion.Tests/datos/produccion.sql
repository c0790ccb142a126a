-- Production planning (G_ProduccionTests): weeks 20 to 23 of 2021 (Mondays 17-05, 24-05, 31-05 and 07-06-2021) each with order 7ww of
-- client 71: 150 bags of 1 Kg of a kettle product (line 71, by kilos) on Monday, 30 vacuum bags of 500 Gr (line 72, by units) on
-- Tuesday and 20 compound menus (one 1 Kg bag of the kettle product each) on Wednesday. Week 20 has its production saved and a menu;
-- week 30 has no orders.
INSERT INTO linea_produccion VALUES (71, 'Cocina Pruebas', 'Kilos', 1), (72, 'Vacío Pruebas', 'Unidades', 1);
INSERT INTO equipo VALUES (71, 'Marmita Pruebas', 100, 10, NULL, 'Marmita Pruebas', 1), (72, 'Cámara Pruebas', 50, 5, 40, 'Cámara Pruebas', 1);
INSERT INTO cliente (cod_cliente, razon_social, nombre_fantasia, rut, dv, vigente) VALUES (71, 'Pruebas Producción Ltda.', 'Cliente Producción', 12121212, '2', 1);
INSERT INTO punto_consumo (cod_punto, cod_cliente, nombre, direccion, comuna, retiro, vigente) VALUES (71, 71, 'Casino Pruebas', 'Calle 7', 'Santiago', 0, 1);
INSERT INTO producto VALUES (71, 'Guiso Pruebas', 71, 'Marmita Pruebas', 3, 0, NULL, NULL, 0, 1), (72, 'Lomo Pruebas', 72, 'Cámara Pruebas', NULL, 0, 120, 60, 0, 1),
 (73, 'Menú Pruebas', 71, NULL, NULL, 0, NULL, NULL, 1, 1);
INSERT INTO formato VALUES (711, 71, 'Bolsa', 1, 'Kg', 1, 5000, 5, 'Refrigerado', 1), (721, 72, 'Bolsa vacío', 500, 'Gr', 0.5, 6000, 21, 'Refrigerado', 1),
 (731, 73, 'Menú', 1, 'Kg', 1, 4000, 4, 'Refrigerado', 1);
INSERT INTO producto_compuesto VALUES (731, 711, 1);
INSERT INTO pedido (cod_pedido, cod_cliente, cod_punto, semana, anio, vigente) VALUES (720, 71, 71, 20, 2021, 1), (721, 71, 71, 21, 2021, 1),
 (722, 71, 71, 22, 2021, 1), (723, 71, 71, 23, 2021, 1);
INSERT INTO detalle_pedido (cod_pedido, cod_formato, cantidad, fecha_estimada_produccion, fecha_despacho, fecha_consumo, precio_lista, adicional_numero, orden_compra)
 SELECT p.cod_pedido, l.f, l.c, date('2021-05-17', '+' || (7 * (p.semana - 20) + l.d) || ' days') || ' 00:00:00',
 date('2021-05-17', '+' || (7 * (p.semana - 20) + l.d + 1) || ' days') || ' 00:00:00', date('2021-05-17', '+' || (7 * (p.semana - 20) + l.d + 2) || ' days') || ' 00:00:00',
 1000, '', '' FROM pedido p, (SELECT 711 f, 150 c, 0 d UNION ALL SELECT 721, 30, 1 UNION ALL SELECT 731, 20, 2) l WHERE p.cod_cliente = 71;
INSERT INTO produccion (semana_produccion, anio_produccion) VALUES (20, 2021);
INSERT INTO detalle_produccion (cod_produccion, cod_producto, cod_equipo, cantidad_kilos, fecha_produccion, batch, calculo_manual, cod_linea, extra)
 SELECT cod_produccion, 71, 71, 150, '2021-05-17 00:00:00', 2, 0, 71, 0 FROM produccion WHERE semana_produccion = 20 AND anio_produccion = 2021;
INSERT INTO detalle_produccion_formato (cod_produccion, cod_linea, cod_formato, cod_equipo, cod_pedido, cantidad, temperatura_coccion, tiempo_coccion,
 calculo_manual, contramuestra, fecha_produccion, fecha_despacho, batch)
 SELECT cod_produccion, 72, 721, 72, 720, 30, 60, 120, 0, 0, '2021-05-18 00:00:00', '2021-05-19 00:00:00', 1 FROM produccion WHERE semana_produccion = 20 AND anio_produccion = 2021;
INSERT INTO minuta VALUES (71, 5, 2021, 1);
INSERT INTO detalle_minuta VALUES (71, 71, '2021-05-19 00:00:00', 'Fondo', 1, 'Normal');
