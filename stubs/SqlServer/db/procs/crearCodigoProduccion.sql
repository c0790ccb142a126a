-- Código de la producción de la semana (la crea si aún no existe)
INSERT INTO produccion (semana_produccion, anio_produccion) SELECT @SEMANA, @ANIO
 WHERE NOT EXISTS (SELECT 1 FROM produccion WHERE semana_produccion = @SEMANA AND anio_produccion = @ANIO);
SELECT cod_produccion FROM produccion WHERE semana_produccion = @SEMANA AND anio_produccion = @ANIO;
