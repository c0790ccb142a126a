-- Guarda una fila de la producción por kilos de la semana (sin línea: la del producto)
INSERT INTO produccion (semana_produccion, anio_produccion) SELECT @SEMANA, @ANIO
 WHERE NOT EXISTS (SELECT 1 FROM produccion WHERE semana_produccion = @SEMANA AND anio_produccion = @ANIO);
INSERT INTO detalle_produccion (cod_produccion, cod_producto, cod_equipo, cantidad_kilos, fecha_produccion, batch, calculo_manual, cod_linea, extra)
 SELECT coalesce(@COD_PRODUCCION, (SELECT cod_produccion FROM produccion WHERE semana_produccion = @SEMANA AND anio_produccion = @ANIO)),
 @COD_PRODUCTO, @COD_EQUIPO, @CANTIDAD_KILOS, @FECHA_PRODUCCION, @BATCH, coalesce(@CALCULO_MANUAL, 0),
 coalesce(@COD_LINEA, (SELECT cod_linea FROM producto WHERE cod_producto = @COD_PRODUCTO)), coalesce(@EXTRA, 0);
