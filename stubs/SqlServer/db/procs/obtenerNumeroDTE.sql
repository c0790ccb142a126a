-- BD_Nota.getNumeroNotaElectronica / BD_Factura.getNumeroFacturaElectronica: the folio of an electronic document of type @TIPO_DT.
-- A document (@CODIGO) that already has one keeps it; else the one after the last used, starting at the first authorised folio (CAF);
-- 0 when that folio is not inside a valid authorisation.
WITH usados AS (SELECT cod_nota AS c, numero_nota AS f FROM nota WHERE tipo_dt = @TIPO_DT
  UNION ALL SELECT cod_factura, numero_factura FROM factura WHERE tipo_dt = @TIPO_DT),
 sig AS (SELECT max(coalesce((SELECT max(f) FROM usados) + 1, 0),
  coalesce((SELECT min(folio_desde) FROM autorizacion WHERE tipo_dt = @TIPO_DT AND vigente = 1), 0)) AS n)
SELECT CAST(coalesce((SELECT f FROM usados WHERE c = @CODIGO AND f IS NOT NULL),
 (SELECT n FROM sig WHERE EXISTS (SELECT 1 FROM autorizacion a WHERE a.tipo_dt = @TIPO_DT AND a.vigente = 1 AND sig.n BETWEEN a.folio_desde AND a.folio_hasta)),
 0) AS INT);
