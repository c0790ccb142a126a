-- BD_Nota.setNota: a new note (@COD_NOTA null) gets the next code; an existing one is updated and its lines are written again.
INSERT INTO nota (cod_nota, cod_cliente, cod_enviodte, numero_nota, nota_electronica, neto, iva, exenta, otros_impuestos, otros_impuestos_recuperables,
 total, fecha_nota, observacion, debito_credito, vigente, tipo_dt, dte, ted, total_exento, ajuste_iva, direccion, comuna, fecha_impresion,
 numero_designado, iva_no_retenido, valor_neto_comision, valor_exento_comision, iva_comision)
SELECT (SELECT coalesce(max(cod_nota), 0) + 1 FROM nota), @COD_CLIENTE, @COD_ENVIODTE, @NUMERO_NOTA, @NOTA_ELECTRONICA, @NETO, @IVA, @EXENTA,
 @OTROS_IMPUESTOS, @OTROS_IMPUESTOS_RECUPERABLES, @TOTAL, @FECHA_NOTA, @OBSERVACION, @DEBITO_CREDITO, @VIGENTE, @TIPO_DT, @DTE, @TED,
 @TOTAL_EXENTO, @AJUSTE_IVA, @DIRECCION, @COMUNA, @FECHA_IMPRESION, @NUMERO_DESIGNADO, @IVA_NO_RETENIDO, @VALOR_NETO_COMISION,
 @VALOR_EXENTO_COMISION, @IVA_COMISION
WHERE @COD_NOTA IS NULL;
UPDATE nota SET cod_cliente = @COD_CLIENTE, cod_enviodte = @COD_ENVIODTE, numero_nota = @NUMERO_NOTA, nota_electronica = @NOTA_ELECTRONICA,
 neto = @NETO, iva = @IVA, exenta = @EXENTA, otros_impuestos = @OTROS_IMPUESTOS, otros_impuestos_recuperables = @OTROS_IMPUESTOS_RECUPERABLES,
 total = @TOTAL, fecha_nota = @FECHA_NOTA, observacion = @OBSERVACION, debito_credito = @DEBITO_CREDITO, vigente = @VIGENTE, tipo_dt = @TIPO_DT,
 dte = @DTE, ted = @TED, total_exento = @TOTAL_EXENTO, ajuste_iva = @AJUSTE_IVA, direccion = @DIRECCION, comuna = @COMUNA,
 fecha_impresion = @FECHA_IMPRESION, numero_designado = @NUMERO_DESIGNADO, iva_no_retenido = @IVA_NO_RETENIDO,
 valor_neto_comision = @VALOR_NETO_COMISION, valor_exento_comision = @VALOR_EXENTO_COMISION, iva_comision = @IVA_COMISION
WHERE cod_nota = @COD_NOTA;
DELETE FROM detalle_nota WHERE cod_nota = @COD_NOTA;
DELETE FROM nota_referencia WHERE cod_nota = @COD_NOTA;
DELETE FROM nota_impuesto WHERE cod_nota = @COD_NOTA;
DELETE FROM nota_descuento WHERE cod_nota = @COD_NOTA;
SELECT CAST(coalesce(@COD_NOTA, (SELECT cod_nota FROM nota WHERE rowid = last_insert_rowid())) AS INT) AS [Código Nota];
