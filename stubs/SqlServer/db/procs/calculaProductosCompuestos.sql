-- Descompone los formatos de productos compuestos pedidos para la semana en sus subformatos (producto_compuesto)
DELETE FROM detalle_descompuesto WHERE semana_produccion = @SEMANA AND anio_produccion = @ANIO;
INSERT INTO detalle_descompuesto (cod_pedido, cod_formato, cod_subformato, cantidad, fecha_produccion, fecha_despacho, semana_produccion, anio_produccion)
 SELECT d.cod_pedido, d.cod_formato, c.cod_subformato, d.cantidad * c.cantidad, d.fecha_estimada_produccion, d.fecha_despacho, d.semana_produccion, d.anio_produccion
 FROM pedidoSemana d JOIN producto_compuesto c ON c.cod_formato = d.cod_formato
 WHERE d.vigente = 1 AND d.semana_produccion = @SEMANA AND d.anio_produccion = @ANIO;
