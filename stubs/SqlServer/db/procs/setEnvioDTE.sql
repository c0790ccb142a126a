-- BD_EnvioDTE.setEnvioDTE: "Guardar" creates (no @COD_ENVIODTE) or updates the send with its XML and parties; "Recepcion" keeps the
-- SII's answer to the upload (status, track id, date, errors); "Resultado" keeps the answer to the status query, with its ESTADO and GLOSA.
-- Returns the send's code.
INSERT INTO envio_dte (enviodte, rut_emisor, razon_social_emisor, rut_envia, rut_receptor, rut_cliente, razon_social_cliente, email_cliente, vigente)
 SELECT @ENVIODTE, @RUT_EMISOR, @RAZON_SOCIAL_EMISOR, @RUT_ENVIA, @RUT_RECEPTOR, @RUT_CLIENTE, @RAZON_SOCIAL_CLIENTE, @EMAIL_CLIENTE, @VIGENTE
 WHERE @opcion = 'Guardar' AND @COD_ENVIODTE IS NULL;
UPDATE envio_dte SET enviodte = @ENVIODTE, rut_emisor = @RUT_EMISOR, razon_social_emisor = @RAZON_SOCIAL_EMISOR, rut_envia = @RUT_ENVIA,
 rut_receptor = @RUT_RECEPTOR, rut_cliente = @RUT_CLIENTE, razon_social_cliente = @RAZON_SOCIAL_CLIENTE, email_cliente = @EMAIL_CLIENTE, vigente = @VIGENTE
 WHERE @opcion = 'Guardar' AND cod_enviodte = @COD_ENVIODTE;
UPDATE envio_dte SET respuesta_xml = @RESPUESTA_XML, status = @STATUS, trackid = @TRACKID, fecha_envio = @FECHA_ENVIO, errores = @ERRORES
 WHERE @opcion = 'Recepcion' AND cod_enviodte = @COD_ENVIODTE;
UPDATE envio_dte SET resultado_xml = @RESPUESTA_XML,
 estado_sii = substr(@RESPUESTA_XML, instr(@RESPUESTA_XML, '<ESTADO>') + 8, instr(@RESPUESTA_XML, '</ESTADO>') - instr(@RESPUESTA_XML, '<ESTADO>') - 8),
 glosa_sii = CASE WHEN instr(@RESPUESTA_XML, '<GLOSA>') > 0
  THEN substr(@RESPUESTA_XML, instr(@RESPUESTA_XML, '<GLOSA>') + 7, instr(@RESPUESTA_XML, '</GLOSA>') - instr(@RESPUESTA_XML, '<GLOSA>') - 7) END
 WHERE @opcion = 'Resultado' AND cod_enviodte = @COD_ENVIODTE;
SELECT CAST(coalesce(@COD_ENVIODTE, last_insert_rowid()) AS INT);
