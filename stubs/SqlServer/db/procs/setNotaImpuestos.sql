-- BD_Nota.setNota: one additional tax or retention of the note.
INSERT INTO nota_impuesto VALUES (@COD_NOTA, @TIPO_IMPUESTO, @DESCRIPCION_IMPUESTO, @TASA_IMPUESTO, @MONTO_IMPUESTO);
