-- Stand-in for the SQL Server objects of the production planning screen (G_Produccion): production lines, equipment,
-- products and their sale formats, orders (pedidos) and their details, the week's production by kilos and by units,
-- compound products, menus (minutas), as BD_Producccion, BD_Pedido, BD_Equipo and BD_Minuta read them.
-- Clients and consumption points (cliente, punto_consumo) are in nota.sql.

CREATE TABLE linea_produccion (cod_linea INT PRIMARY KEY, linea NVARCHAR(100) NOT NULL, tipo NVARCHAR(20) NOT NULL, vigente BIT NOT NULL DEFAULT 1);
CREATE TABLE equipo (cod_equipo INT PRIMARY KEY, descripcion NVARCHAR(100) NOT NULL, capacidad_maxima DECIMAL(10,2), capacidad_minima DECIMAL(10,2),
 cantidad_bolsas SMALLINT, tipo NVARCHAR(50), vigente BIT NOT NULL DEFAULT 1);
CREATE TABLE producto (cod_producto INT PRIMARY KEY, descripcion NVARCHAR(200) NOT NULL, cod_linea INT, tipo_equipo NVARCHAR(50),
 batch_por_turno DECIMAL(6,2), merma DECIMAL(5,4) NOT NULL DEFAULT 0, tiempo_coccion SMALLINT, temperatura_coccion SMALLINT,
 producto_compuesto BIT NOT NULL DEFAULT 0, vigente BIT NOT NULL DEFAULT 1);
-- Formatos de venta: tamaño en su unidad de medida (Gr, Cc, Kg, Lt); duración = vida útil en días
CREATE TABLE formato (cod_formato INT PRIMARY KEY, cod_producto INT NOT NULL, formato NVARCHAR(100), tamano DECIMAL(10,3), unidad_medida NVARCHAR(10),
 peso_bruto DECIMAL(10,3), precio_lista DECIMAL(12,2), duracion SMALLINT, conservacion NVARCHAR(30), vigente BIT NOT NULL DEFAULT 1);
-- Receta de un formato de producto compuesto: unidades de cada subformato por unidad del compuesto
CREATE TABLE producto_compuesto (cod_formato INT NOT NULL, cod_subformato INT NOT NULL, cantidad DECIMAL(10,3) NOT NULL, PRIMARY KEY (cod_formato, cod_subformato));

CREATE TABLE pedido (cod_pedido INTEGER PRIMARY KEY, cod_cliente INT NOT NULL, cod_punto INT, semana SMALLINT, anio SMALLINT, vigente BIT NOT NULL DEFAULT 1);
CREATE TABLE detalle_pedido (cod_pedido INT NOT NULL, cod_formato INT NOT NULL, equipo NVARCHAR(100), cantidad DECIMAL(10,2) NOT NULL,
 fecha_consumo DATETIME, fecha_despacho DATETIME, fecha_estimada_produccion DATETIME, precio_lista DECIMAL(12,2),
 adicional_numero NVARCHAR(50), orden_compra NVARCHAR(50));

CREATE TABLE produccion (cod_produccion INTEGER PRIMARY KEY, semana_produccion SMALLINT NOT NULL, anio_produccion SMALLINT NOT NULL,
 UNIQUE (semana_produccion, anio_produccion));
CREATE TABLE detalle_produccion (cod_produccion INT NOT NULL, cod_producto INT NOT NULL, cod_equipo INT, cantidad_kilos DECIMAL(10,2),
 fecha_produccion DATETIME, batch DECIMAL(6,2), calculo_manual BIT NOT NULL DEFAULT 0, cod_linea INT, extra BIT NOT NULL DEFAULT 0);
CREATE TABLE detalle_produccion_formato (cod_produccion INT NOT NULL, cod_linea INT, cod_formato INT NOT NULL, cod_equipo INT, cod_pedido INT,
 cantidad INT, temperatura_coccion SMALLINT, tiempo_coccion SMALLINT, calculo_manual BIT NOT NULL DEFAULT 0, contramuestra BIT NOT NULL DEFAULT 0,
 fecha_produccion DATETIME, fecha_despacho DATETIME, batch SMALLINT);
-- Subformatos que piden los productos compuestos de la semana (calculaProductosCompuestos)
CREATE TABLE detalle_descompuesto (cod_pedido INT NOT NULL, cod_formato INT NOT NULL, cod_subformato INT NOT NULL, cantidad DECIMAL(10,2),
 fecha_produccion DATETIME, fecha_despacho DATETIME, semana_produccion SMALLINT, anio_produccion SMALLINT);

CREATE TABLE minuta (cod_minuta INTEGER PRIMARY KEY, mes SMALLINT, anio SMALLINT, vigente BIT NOT NULL DEFAULT 1);
CREATE TABLE detalle_minuta (cod_minuta INT NOT NULL, cod_producto INT NOT NULL, fecha_consumo DATETIME, tipo_plato NVARCHAR(50),
 alternativa SMALLINT, tipo_alternativa NVARCHAR(50));

-- Líneas de pedido con la semana ISO (y su año) de la fecha estimada de producción: la del jueves de esa semana
CREATE VIEW pedidoSemana AS SELECT d.*, p.cod_cliente, p.cod_punto, p.semana, p.anio, p.vigente, f.cod_producto,
 CAST((strftime('%j', d.jueves) - 1) / 7 + 1 AS SMALLINT) AS semana_produccion, CAST(strftime('%Y', d.jueves) AS SMALLINT) AS anio_produccion
 FROM (SELECT *, date(fecha_estimada_produccion, '-' || ((strftime('%w', fecha_estimada_produccion) + 6) % 7) || ' days', '+3 days') AS jueves
 FROM detalle_pedido) d JOIN pedido p ON p.cod_pedido = d.cod_pedido JOIN formato f ON f.cod_formato = d.cod_formato;
-- Lo que la semana necesita producir: las líneas de pedido vigentes y los subformatos de los productos compuestos, en kilos con merma
CREATE VIEW necesidadSemana AS SELECT n.*, pr.descripcion AS producto, pr.cod_linea, pr.producto_compuesto, f.tamano, f.unidad_medida, pr.merma,
 n.cantidad * CASE WHEN lower(f.unidad_medida) IN ('g', 'gr', 'gramo', 'gramos', 'cc') THEN f.tamano / 1000.0 ELSE f.tamano END / (1 - pr.merma) AS kilos
 FROM (SELECT cod_pedido, cod_formato, cod_producto, cantidad, fecha_estimada_produccion AS fecha_produccion, fecha_despacho, semana_produccion, anio_produccion
 FROM pedidoSemana WHERE vigente = 1
 UNION ALL SELECT d.cod_pedido, d.cod_subformato, f.cod_producto, d.cantidad, d.fecha_produccion, d.fecha_despacho, d.semana_produccion, d.anio_produccion
 FROM detalle_descompuesto d JOIN formato f ON f.cod_formato = d.cod_subformato) n
 JOIN formato f ON f.cod_formato = n.cod_formato JOIN producto pr ON pr.cod_producto = n.cod_producto;

CREATE VIEW getEquipos AS SELECT cod_equipo AS [Código Equipo], descripcion AS [Descripción], capacidad_maxima AS [Capacidad Máxima],
 capacidad_minima AS [Capacidad Mínima], cantidad_bolsas AS [Cantidad Bolsas], tipo AS [Tipo Equipo], vigente AS [Vigente] FROM equipo;

CREATE VIEW getPedidos AS SELECT d.cod_pedido AS [Código Pedido], d.semana AS [Semana], d.anio AS [Año], d.cod_cliente AS [Código Cliente],
 c.razon_social AS [Razón Social Cliente], c.nombre_fantasia AS [Nombre Fantasía Cliente], CAST(c.rut || '-' || c.dv AS NVARCHAR(12)) AS [Rut],
 d.cod_punto AS [Código Punto], pc.nombre AS [Punto Consumo], pc.direccion AS [Dirección Punto], CAST(coalesce(pc.retiro, 0) AS BIT) AS [Retiro],
 CAST(NULL AS NVARCHAR(30)) AS [Código SKU Cliente], d.cod_producto AS [Código Producto], pr.descripcion AS [Producto], d.cod_formato AS [Código Formato],
 f.formato AS [Formato], f.tamano AS [Tamaño], f.unidad_medida AS [Unidad Medida], f.peso_bruto AS [Peso Bruto], d.cantidad AS [Cantidad],
 d.fecha_consumo AS [Fecha Consumo], d.fecha_despacho AS [Fecha Despacho], d.fecha_estimada_produccion AS [Fecha Est. Producción],
 d.semana_produccion AS [Semana Producción], d.anio_produccion AS [Año Producción], d.precio_lista AS [Precio Cotizado], f.precio_lista AS [Precio Lista],
 CAST(NULL AS NVARCHAR(20)) AS [Impuesto], pr.batch_por_turno AS [Batch x Turno], pr.cod_linea AS [Código Linea], l.linea AS [Linea Producción],
 l.tipo AS [Tipo Linea], d.adicional_numero AS [Adicional Número], d.orden_compra AS [Orden Compra], f.duracion AS [Vida Útil],
 f.conservacion AS [Conservación], d.vigente AS [Vigente]
 FROM pedidoSemana d JOIN formato f ON f.cod_formato = d.cod_formato JOIN producto pr ON pr.cod_producto = d.cod_producto
 LEFT JOIN cliente c ON c.cod_cliente = d.cod_cliente LEFT JOIN punto_consumo pc ON pc.cod_punto = d.cod_punto
 LEFT JOIN linea_produccion l ON l.cod_linea = pr.cod_linea;

CREATE VIEW getPedidosResumen AS SELECT cod_producto AS [Código Producto], producto AS [Producto], CAST(round(sum(kilos), 2) AS DECIMAL(12,2)) AS [Cantidad],
 semana_produccion AS [Semana], anio_produccion AS [Año], cod_linea AS [Código Linea], producto_compuesto AS [Producto Compuesto]
 FROM necesidadSemana GROUP BY cod_producto, producto, semana_produccion, anio_produccion, cod_linea, producto_compuesto;

CREATE VIEW getProduccion AS SELECT d.cod_produccion AS [Código Producción], p.semana_produccion AS [Semana], p.anio_produccion AS [Año],
 d.cod_producto AS [Código Producto], pr.descripcion AS [Producto], d.cantidad_kilos AS [Kilos a producir], d.fecha_produccion AS [Fecha Producción],
 d.cod_equipo AS [Código Equipo], e.descripcion AS [Equipo], e.capacidad_maxima AS [Kilos x Batch], pr.batch_por_turno AS [Batch x Turno],
 d.batch AS [Total Batchs], d.calculo_manual AS [Cálculo Manual], d.cod_linea AS [Código Linea], l.linea AS [Linea Producción], d.extra AS [Extra]
 FROM detalle_produccion d JOIN produccion p ON p.cod_produccion = d.cod_produccion JOIN producto pr ON pr.cod_producto = d.cod_producto
 LEFT JOIN equipo e ON e.cod_equipo = d.cod_equipo LEFT JOIN linea_produccion l ON l.cod_linea = d.cod_linea;

CREATE VIEW getProduccionFormato AS SELECT d.cod_produccion AS [Código Producción], p.semana_produccion AS [Semana], p.anio_produccion AS [Año],
 d.cod_pedido AS [Código Pedido], f.cod_producto AS [Código Producto], d.cod_formato AS [Código Formato], pr.descripcion AS [Producto],
 f.tamano AS [Tamaño], CAST(f.tamano || ' ' || f.unidad_medida AS NVARCHAR(30)) AS [Medida], f.unidad_medida AS [Unidad Medida], pr.merma AS [Merma],
 d.cantidad AS [Cantidad], d.temperatura_coccion AS [Temperatura Cocción], d.tiempo_coccion AS [Tiempo Cocción], d.fecha_produccion AS [Fecha Producción],
 d.fecha_despacho AS [Fecha Despacho], x.fecha_consumo AS [Fecha Consumo], d.cod_equipo AS [Código Equipo], e.descripcion AS [Equipo],
 e.cantidad_bolsas AS [Máximo Bolsas], d.batch AS [Batch Número], d.calculo_manual AS [Cálculo Manual], d.contramuestra AS [Contramuestra],
 CAST(0 AS BIT) AS [Extra], d.cod_linea AS [Código Linea], l.linea AS [Linea]
 FROM detalle_produccion_formato d JOIN produccion p ON p.cod_produccion = d.cod_produccion JOIN formato f ON f.cod_formato = d.cod_formato
 JOIN producto pr ON pr.cod_producto = f.cod_producto LEFT JOIN equipo e ON e.cod_equipo = d.cod_equipo
 LEFT JOIN linea_produccion l ON l.cod_linea = d.cod_linea
 LEFT JOIN detalle_pedido x ON x.rowid = (SELECT min(y.rowid) FROM detalle_pedido y WHERE y.cod_pedido = d.cod_pedido AND y.cod_formato = d.cod_formato);

CREATE VIEW getDetalleDescompuesto AS SELECT d.cod_pedido AS [Código Pedido], d.cod_formato AS [Código Formato],
 CAST(pc.descripcion || ' ' || fc.formato AS NVARCHAR(300)) AS [Producto Compuesto], d.cod_subformato AS [Código SubFormato],
 f.cod_producto AS [Código Producto], pr.descripcion AS [Producto], f.formato AS [SubFormato], f.tamano AS [SubTamaño], f.unidad_medida AS [SubMedida],
 d.cantidad AS [Cantidad Pedida],
 CAST(round(d.cantidad * CASE WHEN lower(f.unidad_medida) IN ('g', 'gr', 'gramo', 'gramos', 'cc') THEN f.tamano / 1000.0 ELSE f.tamano END / (1 - pr.merma), 2) AS DECIMAL(12,2)) AS [Kilos],
 d.fecha_produccion AS [Fecha Producción], d.fecha_despacho AS [Fecha Despacho], pr.cod_linea AS [Código Linea],
 d.semana_produccion AS [Semana Producción], d.anio_produccion AS [Año Producción]
 FROM detalle_descompuesto d JOIN formato f ON f.cod_formato = d.cod_subformato JOIN producto pr ON pr.cod_producto = f.cod_producto
 JOIN formato fc ON fc.cod_formato = d.cod_formato JOIN producto pc ON pc.cod_producto = fc.cod_producto;

CREATE VIEW getDetalleMinuta AS SELECT d.cod_minuta AS [Código Minuta], m.mes AS [Mes], m.anio AS [Año], d.cod_producto AS [Código Producto],
 pr.descripcion AS [Producto], d.fecha_consumo AS [Fecha Consumo], d.tipo_plato AS [Tipo Plato], d.alternativa AS [Alternativa],
 d.tipo_alternativa AS [Tipo Alternativa], pr.cod_linea AS [Código Linea], m.vigente AS [Vigente],
 CAST((strftime('%j', date(d.fecha_consumo, '-' || ((strftime('%w', d.fecha_consumo) + 6) % 7) || ' days', '+3 days')) - 1) / 7 + 1 AS SMALLINT) AS [Semana]
 FROM detalle_minuta d JOIN minuta m ON m.cod_minuta = d.cod_minuta JOIN producto pr ON pr.cod_producto = d.cod_producto;
