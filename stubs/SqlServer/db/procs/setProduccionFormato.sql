-- Guarda una fila de la producción por unidades de la semana
INSERT INTO produccion (semana_produccion, anio_produccion) SELECT @SEMANA, @ANIO
 WHERE NOT EXISTS (SELECT 1 FROM produccion WHERE semana_produccion = @SEMANA AND anio_produccion = @ANIO);
INSERT INTO detalle_produccion_formato (cod_produccion, cod_linea, cod_formato, cod_equipo, cod_pedido, cantidad, temperatura_coccion, tiempo_coccion,
 calculo_manual, contramuestra, fecha_produccion, fecha_despacho, batch)
 SELECT coalesce(@COD_PRODUCCION, (SELECT cod_produccion FROM produccion WHERE semana_produccion = @SEMANA AND anio_produccion = @ANIO)),
 coalesce(@COD_LINEA, (SELECT p.cod_linea FROM formato f JOIN producto p ON p.cod_producto = f.cod_producto WHERE f.cod_formato = @COD_FORMATO)),
 @COD_FORMATO, @COD_EQUIPO, @COD_PEDIDO, @CANTIDAD, @TEMPERATURA_COCCION, @TIEMPO_COCCION, coalesce(@CALCULO_MANUAL, 0), coalesce(@CONTRAMUESTRA, 0),
 @FECHA_PRODUCCION, @FECHA_DESPACHO, @BATCH;
