-- Calcula la producción de una línea para la semana desde sus pedidos (y los subformatos de los compuestos, necesidadSemana):
-- líneas por kilos, una fila por producto y fecha en el primer equipo vigente de su tipo, con los batchs que caben en él;
-- líneas por unidades, una fila por formato de cada pedido, numerando los batchs por equipo y día.
-- Lo ajustado a mano (cálculo manual) se conserva.
INSERT INTO produccion (semana_produccion, anio_produccion) SELECT @SEMANA, @ANIO
 WHERE NOT EXISTS (SELECT 1 FROM produccion WHERE semana_produccion = @SEMANA AND anio_produccion = @ANIO);
DELETE FROM detalle_produccion WHERE calculo_manual = 0 AND cod_linea = @COD_LINEA
 AND cod_produccion = (SELECT cod_produccion FROM produccion WHERE semana_produccion = @SEMANA AND anio_produccion = @ANIO)
 AND NOT EXISTS (SELECT 1 FROM detalle_produccion m WHERE m.cod_produccion = detalle_produccion.cod_produccion
 AND m.cod_producto = detalle_produccion.cod_producto AND m.calculo_manual = 1);
INSERT INTO detalle_produccion (cod_produccion, cod_producto, cod_equipo, cantidad_kilos, fecha_produccion, batch, calculo_manual, cod_linea, extra)
 SELECT k.cod_produccion, k.cod_producto, k.cod_equipo, k.kilos, k.fecha_produccion,
 coalesce(max(0.01, round(CASE WHEN k.tipo IN ('TurboJet', 'Horno') THEN k.b ELSE CAST(k.b AS INT) + (k.b - CAST(k.b AS INT) >= 0.01) END, 2)), 0),
 0, @COD_LINEA, 0
 FROM (SELECT x.cod_produccion, n.cod_producto, e.cod_equipo, e.tipo, round(sum(n.kilos), 2) AS kilos, n.fecha_produccion,
 round(sum(n.kilos), 2) / e.capacidad_maxima AS b
 FROM necesidadSemana n JOIN producto pr ON pr.cod_producto = n.cod_producto
 JOIN produccion x ON x.semana_produccion = @SEMANA AND x.anio_produccion = @ANIO
 LEFT JOIN equipo e ON e.cod_equipo = (SELECT min(cod_equipo) FROM equipo WHERE tipo = pr.tipo_equipo AND vigente = 1)
 WHERE n.semana_produccion = @SEMANA AND n.anio_produccion = @ANIO AND n.cod_linea = @COD_LINEA AND n.producto_compuesto = 0
 AND (SELECT tipo FROM linea_produccion WHERE cod_linea = @COD_LINEA) = 'Kilos'
 AND NOT EXISTS (SELECT 1 FROM detalle_produccion m WHERE m.cod_produccion = x.cod_produccion AND m.cod_producto = n.cod_producto AND m.calculo_manual = 1)
 GROUP BY x.cod_produccion, n.cod_producto, n.fecha_produccion, e.cod_equipo, e.tipo, e.capacidad_maxima) k;
DELETE FROM detalle_produccion_formato WHERE calculo_manual = 0 AND cod_linea = @COD_LINEA
 AND cod_produccion = (SELECT cod_produccion FROM produccion WHERE semana_produccion = @SEMANA AND anio_produccion = @ANIO)
 AND NOT EXISTS (SELECT 1 FROM detalle_produccion_formato m WHERE m.cod_produccion = detalle_produccion_formato.cod_produccion
 AND m.cod_pedido = detalle_produccion_formato.cod_pedido AND m.cod_formato = detalle_produccion_formato.cod_formato AND m.calculo_manual = 1);
INSERT INTO detalle_produccion_formato (cod_produccion, cod_linea, cod_formato, cod_equipo, cod_pedido, cantidad, temperatura_coccion, tiempo_coccion,
 calculo_manual, contramuestra, fecha_produccion, fecha_despacho, batch)
 SELECT x.cod_produccion, @COD_LINEA, n.cod_formato, e.cod_equipo, n.cod_pedido, CAST(round(n.cantidad) AS INT), pr.temperatura_coccion, pr.tiempo_coccion,
 0, 0, n.fecha_produccion, n.fecha_despacho,
 row_number() OVER (PARTITION BY e.cod_equipo, n.fecha_produccion ORDER BY pr.descripcion, n.cod_formato, n.cod_pedido)
 FROM necesidadSemana n JOIN producto pr ON pr.cod_producto = n.cod_producto
 JOIN produccion x ON x.semana_produccion = @SEMANA AND x.anio_produccion = @ANIO
 LEFT JOIN equipo e ON e.cod_equipo = (SELECT min(cod_equipo) FROM equipo WHERE tipo = pr.tipo_equipo AND vigente = 1)
 WHERE n.semana_produccion = @SEMANA AND n.anio_produccion = @ANIO AND n.cod_linea = @COD_LINEA AND n.producto_compuesto = 0
 AND (SELECT tipo FROM linea_produccion WHERE cod_linea = @COD_LINEA) = 'Unidades'
 AND NOT EXISTS (SELECT 1 FROM detalle_produccion_formato m WHERE m.cod_produccion = x.cod_produccion AND m.cod_pedido = n.cod_pedido
 AND m.cod_formato = n.cod_formato AND m.calculo_manual = 1);
