-- Stand-in for the SQL Server objects of the reports screen (G_Informes) and of BD_Producto, BD_Receta and BD_UnidadMedida:
-- units of measure, supplies (insumos) with their prices, recipes, the cooking sheet of each product, and the views over the
-- production, orders and products of produccion.sql that the reports read.

-- Unidades de medida: el tamaño a granel (Kg o Lt) es tamaño <operando> factor
CREATE TABLE unidad_medida (unidad_medida NVARCHAR(20) PRIMARY KEY, descripcion NVARCHAR(50), factor DECIMAL(17,5) NOT NULL, operando NVARCHAR(1) NOT NULL,
 estado NVARCHAR(10), vigente BIT NOT NULL DEFAULT 1);
INSERT INTO unidad_medida VALUES ('Gr', 'Gramos', 1000, '/', 'Sólido', 1), ('Kg', 'Kilogramos', 1, '*', 'Sólido', 1),
 ('Cc', 'Centímetros cúbicos', 1000, '/', 'Líquido', 1), ('Lt', 'Litros', 1, '*', 'Líquido', 1), ('Un', 'Unidades', 1, '*', 'Sólido', 1);
-- Ficha de cocción de un producto (lo que el informe de preparación imprime además de lo que guarda producto)
CREATE TABLE producto_coccion (cod_producto INT PRIMARY KEY, humedad_coccion SMALLINT, velocidad_agitacion SMALLINT, instrucciones_receta NVARCHAR(2000),
 temperatura_consistometro SMALLINT, tiempo_consistometro SMALLINT, distancia_consistometro DECIMAL(5,1), margen_consistometro DECIMAL(5,1));
-- Insumos: un material (cod_derivado nulo) o un derivado de él; cantidad de la receta en la unidad del insumo por kilo a producir
CREATE TABLE insumo (cod_insumo INT PRIMARY KEY, cod_material INT NOT NULL, cod_derivado INT, descripcion NVARCHAR(200) NOT NULL,
 unidad_medida NVARCHAR(20) NOT NULL, premix BIT NOT NULL DEFAULT 0, vigente BIT NOT NULL DEFAULT 1);
CREATE TABLE precio_insumo (cod_insumo INT NOT NULL, precio DECIMAL(12,2) NOT NULL, fecha_desde DATETIME NOT NULL, fecha_hasta DATETIME);
CREATE TABLE receta (cod_producto INT NOT NULL, cod_insumo INT NOT NULL, posicion SMALLINT, cantidad DECIMAL(10,3) NOT NULL, tiempo SMALLINT,
 observacion NVARCHAR(200), PRIMARY KEY (cod_producto, cod_insumo));

-- Tamaño de un formato en kilos (o litros)
CREATE VIEW formatoGranel AS SELECT f.*, CASE u.operando WHEN '/' THEN f.tamano * 1.0 / u.factor ELSE f.tamano * u.factor END AS granel
 FROM formato f LEFT JOIN unidad_medida u ON u.unidad_medida = f.unidad_medida;
-- Producción por kilos con la ficha de cocción del producto
CREATE VIEW produccionKilos AS SELECT d.cod_produccion, p.semana_produccion, p.anio_produccion, d.cod_producto, pr.descripcion AS producto, pr.merma,
 pr.batch_por_turno, pr.tiempo_coccion, pr.temperatura_coccion, c.humedad_coccion, c.velocidad_agitacion, c.instrucciones_receta,
 c.temperatura_consistometro, c.tiempo_consistometro, c.distancia_consistometro, c.margen_consistometro,
 d.cantidad_kilos, round(d.cantidad_kilos * (1 - pr.merma), 2) AS kilos_envasar, d.fecha_produccion, d.batch, d.calculo_manual, d.extra,
 d.cod_linea, l.linea, d.cod_equipo, e.descripcion AS equipo, e.tipo AS tipo_equipo
 FROM detalle_produccion d JOIN produccion p ON p.cod_produccion = d.cod_produccion JOIN producto pr ON pr.cod_producto = d.cod_producto
 LEFT JOIN producto_coccion c ON c.cod_producto = d.cod_producto LEFT JOIN linea_produccion l ON l.cod_linea = d.cod_linea
 LEFT JOIN equipo e ON e.cod_equipo = d.cod_equipo;
-- En equipos de bolsas (TurboJet, Horno) una fila por formato vigente del producto con las bolsas que salen
CREATE VIEW produccionInforme AS SELECT k.*, f.cod_formato, f.tamano, f.unidad_medida, f.granel, round(k.kilos_envasar / f.granel, 0) AS bolsas
 FROM produccionKilos k LEFT JOIN formatoGranel f ON f.cod_producto = k.cod_producto AND f.vigente = 1 AND k.tipo_equipo IN ('TurboJet', 'Horno');

CREATE VIEW getProduccionResumen AS SELECT cod_produccion AS [Código Producción], semana_produccion AS [Semana], anio_produccion AS [Año],
 fecha_produccion AS [Fecha Producción], cod_linea AS [Código Linea], linea AS [Linea Producción], cod_producto AS [Código Producto], producto AS [Producto],
 merma AS [Merma], cod_equipo AS [Código Equipo], equipo AS [Equipo], cantidad_kilos AS [Kilos a producir],
 CAST(kilos_envasar AS DECIMAL(10,2)) AS [Kilos a envasar], batch AS [Total Batchs], extra AS [Extra]
 FROM produccionKilos;

CREATE VIEW getProduccionConFormato AS SELECT cod_produccion AS [Código Producción], cod_producto AS [Código Producto], producto AS [Producto],
 cod_formato AS [Código Formato], tamano AS [Tamaño], unidad_medida AS [Medida], merma AS [Merma], tiempo_coccion AS [Tiempo Cocción],
 temperatura_coccion AS [Temperatura Cocción], humedad_coccion AS [Humedad Cocción], velocidad_agitacion AS [Velocidad Agitación],
 instrucciones_receta AS [Instrucciones Receta], cantidad_kilos AS [Kilos a producir], fecha_produccion AS [Fecha Producción], linea AS [Linea Producción],
 cod_equipo AS [Código Equipo], equipo AS [Equipo], tipo_equipo AS [Tipo Equipo], batch_por_turno AS [Batch x Turno], batch AS [Total Batchs],
 calculo_manual AS [Cálculo Manual], CAST(kilos_envasar AS DECIMAL(10,2)) AS [Kilos a envasar], extra AS [Extra],
 temperatura_consistometro AS [Temperatura Consistómetro], tiempo_consistometro AS [Tiempo Consistómetro],
 distancia_consistometro AS [Distancia Consistómetro], margen_consistometro AS [Margen Consistómetro]
 FROM produccionInforme;

-- Insumos de la producción: por batch y total del equipo en la unidad del insumo; en equipos de bolsas, por bolsa y el total de bolsas
CREATE VIEW getProduccionReceta AS SELECT x.cod_produccion AS [Código Producción], x.fecha_produccion AS [Fecha Producción], x.cod_linea AS [Código Linea],
 x.cod_equipo AS [Código Equipo], x.equipo AS [Equipo], x.cod_producto AS [Código Producto], x.producto AS [Producto], x.cod_formato AS [Código Formato],
 x.tamano AS [Tamaño Formato], x.cantidad_kilos AS [Kilos a producir], x.batch AS [Total Batchs], i.cod_insumo AS [Código Insumo],
 i.cod_material AS [Código Material], i.cod_derivado AS [Código Derivado], r.posicion AS [Posición Insumo], i.descripcion AS [Insumo],
 CAST(round(CASE WHEN x.cod_formato IS NULL THEN r.cantidad * x.cantidad_kilos / x.batch ELSE r.cantidad * x.granel / (1 - x.merma) END, 2) AS DECIMAL(12,2)) AS [Cantidad Insumo],
 i.unidad_medida AS [Medida],
 CAST(round(CASE WHEN x.cod_formato IS NULL THEN r.cantidad * x.cantidad_kilos ELSE x.bolsas END, 2) AS DECIMAL(12,2)) AS [Total Equipo],
 CAST(CASE WHEN x.cod_formato IS NULL THEN i.unidad_medida ELSE 'Bolsas' END AS NVARCHAR(20)) AS [Medida TE],
 CAST(round(r.cantidad * 100.0 / (SELECT sum(cantidad) FROM receta s WHERE s.cod_producto = r.cod_producto), 2) AS DECIMAL(6,2)) AS [Participación],
 r.tiempo AS [Tiempo Incorporación], r.observacion AS [Observación], i.premix AS [Premix], x.extra AS [Extra]
 FROM produccionInforme x JOIN receta r ON r.cod_producto = x.cod_producto JOIN insumo i ON i.cod_insumo = r.cod_insumo;

-- Envasado: cada línea de pedido vigente con su fecha estimada de producción
CREATE VIEW getEnvasadoSemanal AS SELECT d.fecha_estimada_produccion AS [Fecha Est Produccion], d.cod_producto AS [Código Producto],
 pr.descripcion AS [Producto], d.cod_formato AS [Código Formato], f.formato AS [Formato], f.tamano AS [Tamaño], f.unidad_medida AS [Unidad Medida],
 l.linea AS [Linea Producción], pr.producto_compuesto AS [Producto Compuesto], d.cantidad AS [Cantidad Pedida], pc.nombre AS [Punto Consumo],
 d.fecha_despacho AS [Fecha Despacho], c.nombre_fantasia AS [Cliente], d.cod_pedido AS [Código Pedido]
 FROM pedidoSemana d JOIN formato f ON f.cod_formato = d.cod_formato JOIN producto pr ON pr.cod_producto = d.cod_producto
 LEFT JOIN linea_produccion l ON l.cod_linea = pr.cod_linea LEFT JOIN cliente c ON c.cod_cliente = d.cod_cliente
 LEFT JOIN punto_consumo pc ON pc.cod_punto = d.cod_punto
 WHERE d.vigente = 1;

-- Pedidos de un día de despacho totalizados por cliente, punto de consumo y formato; Código Totalizado (T...) agrupa los de un cliente
CREATE VIEW getPedidosTotalizado AS SELECT CAST('T' || [Código Cliente] || '-' || strftime('%Y%m%d', [Fecha Despacho]) AS NVARCHAR(30)) AS [Código Totalizado],
 CAST(NULL AS NVARCHAR(30)) AS [Código Pedido], [Código Cliente], [Nombre Fantasía Cliente], [Punto Consumo], [Fecha Despacho], [Código Formato],
 [Código SKU Cliente], [Producto], [Tamaño], [Unidad Medida], min([Fecha Est. Producción]) AS [Fecha Est. Producción],
 CAST(sum([Cantidad]) AS DECIMAL(12,2)) AS [Cantidad], CAST(group_concat(DISTINCT nullif([Orden Compra], '')) AS NVARCHAR(200)) AS [Orden Compra],
 CAST(coalesce(max([Retiro]), 0) AS BIT) AS [Retiro],
 CAST(row_number() OVER (PARTITION BY [Código Cliente], [Fecha Despacho] ORDER BY [Producto], [Código Formato], [Punto Consumo]) AS INT) AS [Número Producto],
 CAST(1 AS BIT) AS [Vigente]
 FROM getPedidos WHERE [Vigente] = 1
 GROUP BY [Código Cliente], [Nombre Fantasía Cliente], [Punto Consumo], [Fecha Despacho], [Código Formato], [Código SKU Cliente], [Producto], [Tamaño], [Unidad Medida];

CREATE VIEW getProductoTerminado AS SELECT p.cod_producto AS [Código Producto], p.descripcion AS [Descripción], p.cod_linea AS [Código Linea],
 l.linea AS [Linea Producción], p.tipo_equipo AS [Tipo Equipo], p.batch_por_turno AS [Batch x Turno], p.merma AS [Merma],
 p.tiempo_coccion AS [Tiempo Cocción], p.temperatura_coccion AS [Temperatura Cocción], c.humedad_coccion AS [Humedad Cocción],
 c.velocidad_agitacion AS [Velocidad Agitación], c.instrucciones_receta AS [Instrucciones Receta], p.producto_compuesto AS [Producto Compuesto],
 p.vigente AS [Vigente]
 FROM producto p LEFT JOIN producto_coccion c ON c.cod_producto = p.cod_producto LEFT JOIN linea_produccion l ON l.cod_linea = p.cod_linea;

CREATE VIEW getProductoFormato AS SELECT cod_producto AS [Código Producto], cod_formato AS [Código Formato], formato AS [Formato], tamano AS [Tamaño],
 unidad_medida AS [Unidad Medida], peso_bruto AS [Peso Bruto], precio_lista AS [Precio Lista], duracion AS [Duración], conservacion AS [Conservación],
 vigente AS [Vigente]
 FROM formato;

CREATE VIEW getReceta AS SELECT r.cod_producto AS [Código Producto], p.descripcion AS [Producto], i.cod_insumo AS [Código Insumo],
 i.cod_material AS [Código Material], i.cod_derivado AS [Código Derivado], r.posicion AS [Posición Insumo], i.descripcion AS [Insumo],
 r.cantidad AS [Cantidad], i.unidad_medida AS [Unidad Medida],
 CAST(round(r.cantidad * 100.0 / (SELECT sum(cantidad) FROM receta s WHERE s.cod_producto = r.cod_producto), 2) AS DECIMAL(6,2)) AS [Participación],
 r.tiempo AS [Tiempo], r.observacion AS [Observación], i.premix AS [Premix]
 FROM receta r JOIN producto p ON p.cod_producto = r.cod_producto JOIN insumo i ON i.cod_insumo = r.cod_insumo;

-- Receta de un formato compuesto: gramos de cada subproducto por unidad del compuesto
CREATE VIEW getRecetaProductoCompuesto AS SELECT fc.cod_producto AS [Código Producto], pc.descripcion AS [Producto], c.cod_formato AS [Código Formato],
 fc.formato AS [Formato], fc.tamano AS [Tamaño Formato], fc.unidad_medida AS [Unidad Medida Formato], f.cod_producto AS [Código SubProducto],
 CAST(p.descripcion || ' ' || f.formato AS NVARCHAR(300)) AS [SubProducto], CAST(round(c.cantidad * f.granel * 1000, 1) AS DECIMAL(12,1)) AS [Cantidad SubProducto],
 CAST('Gr' AS NVARCHAR(20)) AS [Unidad Medida], p.tiempo_coccion AS [Tiempo], CAST(NULL AS NVARCHAR(200)) AS [Observación]
 FROM producto_compuesto c JOIN formato fc ON fc.cod_formato = c.cod_formato JOIN producto pc ON pc.cod_producto = fc.cod_producto
 JOIN formatoGranel f ON f.cod_formato = c.cod_subformato JOIN producto p ON p.cod_producto = f.cod_producto;

CREATE VIEW getProductoMaterialDerivadoUnificado AS SELECT cod_material AS [Código Material], cod_derivado AS [Código Derivado], cod_insumo AS [Código Insumo],
 descripcion AS [Producto], unidad_medida AS [Unidad Medida], premix AS [Premix], vigente AS [Vigente]
 FROM insumo;

CREATE VIEW getPrecioInsumo AS SELECT p.cod_insumo AS [Código Insumo], i.cod_material AS [Código Material], i.cod_derivado AS [Código Derivado],
 i.descripcion AS [Insumo], p.precio AS [Precio], i.unidad_medida AS [Unidad Medida], p.fecha_desde AS [Fecha Desde], p.fecha_hasta AS [Fecha Hasta]
 FROM precio_insumo p JOIN insumo i ON i.cod_insumo = p.cod_insumo;

CREATE VIEW getConversiones AS SELECT unidad_medida AS [Unidad Medida], descripcion AS [Descripción], factor AS [Factor], operando AS [Operando],
 estado AS [Estado], vigente AS [Vigente]
 FROM unidad_medida;
