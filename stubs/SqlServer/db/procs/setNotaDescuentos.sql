-- BD_Nota.setNota: one global discount or surcharge of the note.
INSERT INTO nota_descuento VALUES (@COD_NOTA, @NUMERO_LINEA, @TIPO_MOVIMIENTO, @GLOSA, @TIPO_VALOR, @VALOR, @VALOR_OTRA_MONEDA, @INDICADOR_EXENCION);
