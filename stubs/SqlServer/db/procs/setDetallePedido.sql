-- Agrega una línea (formato) a un pedido
INSERT INTO detalle_pedido (cod_pedido, cod_formato, equipo, cantidad, fecha_consumo, fecha_despacho, fecha_estimada_produccion, precio_lista,
 adicional_numero, orden_compra)
 VALUES (@COD_PEDIDO, @COD_FORMATO, @EQUIPO, @CANTIDAD, @FECHA_CONSUMO, @FECHA_DESPACHO, @FECHA_ESTIMADA_PRODUCCION, @PRECIO_LISTA, @ADICIONAL_NUMERO,
 @ORDEN_COMPRA);
