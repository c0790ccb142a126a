-- Crea (sin código) o modifica el encabezado de un pedido; el cliente y su punto de consumo por sus nombres. Devuelve el código.
INSERT INTO pedido (cod_cliente, cod_punto, semana, anio, vigente)
 SELECT (SELECT cod_cliente FROM cliente WHERE razon_social = @RAZON_SOCIAL_CLIENTE),
 (SELECT p.cod_punto FROM punto_consumo p JOIN cliente c ON c.cod_cliente = p.cod_cliente WHERE c.razon_social = @RAZON_SOCIAL_CLIENTE AND p.nombre = @NOMBRE_PUNTO),
 @SEMANA, @ANIO, coalesce(@VIGENTE, 1) WHERE @COD_PEDIDO IS NULL;
UPDATE pedido SET cod_cliente = (SELECT cod_cliente FROM cliente WHERE razon_social = @RAZON_SOCIAL_CLIENTE),
 cod_punto = (SELECT p.cod_punto FROM punto_consumo p JOIN cliente c ON c.cod_cliente = p.cod_cliente WHERE c.razon_social = @RAZON_SOCIAL_CLIENTE AND p.nombre = @NOMBRE_PUNTO),
 semana = @SEMANA, anio = @ANIO, vigente = coalesce(@VIGENTE, vigente) WHERE cod_pedido = @COD_PEDIDO;
SELECT coalesce(@COD_PEDIDO, last_insert_rowid());
