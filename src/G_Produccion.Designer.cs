namespace Produccion
{
    partial class G_Produccion
    {
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            linkLabel_resumenPedidos = new System.Windows.Forms.LinkLabel();
            tabControl2 = new System.Windows.Forms.TabControl();
            tabPage_totalizadoProductos = new System.Windows.Forms.TabPage();
            dataGridView_totalProduccion = new System.Windows.Forms.DataGridView();
            DGVTPCodProducto = new System.Windows.Forms.DataGridViewTextBoxColumn();
            DGVTPProducto = new System.Windows.Forms.DataGridViewTextBoxColumn();
            DGVTPCantidadTotalizada = new System.Windows.Forms.DataGridViewTextBoxColumn();
            DGVTPCantidadActual = new System.Windows.Forms.DataGridViewTextBoxColumn();
            DGVTPDiferencia = new System.Windows.Forms.DataGridViewTextBoxColumn();
            tabPage_totalizadoEquipos = new System.Windows.Forms.TabPage();
            dataGridView_totalEquipos = new System.Windows.Forms.DataGridView();
            tabPage_totalizadoEquiposUnidades = new System.Windows.Forms.TabPage();
            dataGridView_totalizadoEquiposUnidades = new System.Windows.Forms.DataGridView();
            tabPage_planificacionSemanal = new System.Windows.Forms.TabPage();
            tableLayoutPanel7 = new System.Windows.Forms.TableLayoutPanel();
            label3 = new System.Windows.Forms.Label();
            dataGridView_planificacionSemanal = new System.Windows.Forms.DataGridView();
            DGVPSBatchLunes = new System.Windows.Forms.DataGridViewTextBoxColumn();
            DGVPSKilosLunes = new System.Windows.Forms.DataGridViewTextBoxColumn();
            DGVPSProductoLunes = new System.Windows.Forms.DataGridViewTextBoxColumn();
            DGVPSBatchMartes = new System.Windows.Forms.DataGridViewTextBoxColumn();
            DGVPSKilosMartes = new System.Windows.Forms.DataGridViewTextBoxColumn();
            DGVPSProductoMartes = new System.Windows.Forms.DataGridViewTextBoxColumn();
            DGVPSBatchMiercoles = new System.Windows.Forms.DataGridViewTextBoxColumn();
            DGVPSKilosMiercoles = new System.Windows.Forms.DataGridViewTextBoxColumn();
            DGVPSProductoMiercoles = new System.Windows.Forms.DataGridViewTextBoxColumn();
            DGVPSBatchJueves = new System.Windows.Forms.DataGridViewTextBoxColumn();
            DGVPSKilosJueves = new System.Windows.Forms.DataGridViewTextBoxColumn();
            DGVPSProductoJueves = new System.Windows.Forms.DataGridViewTextBoxColumn();
            DGVPSBatchViernes = new System.Windows.Forms.DataGridViewTextBoxColumn();
            DGVPSKilosViernes = new System.Windows.Forms.DataGridViewTextBoxColumn();
            DGVPSProductoViernes = new System.Windows.Forms.DataGridViewTextBoxColumn();
            DGVPSBatchSabado = new System.Windows.Forms.DataGridViewTextBoxColumn();
            DGVPSKilosSabado = new System.Windows.Forms.DataGridViewTextBoxColumn();
            DGVPSProductoSabado = new System.Windows.Forms.DataGridViewTextBoxColumn();
            DGVPSPrimerDia = new System.Windows.Forms.DataGridViewTextBoxColumn();
            DGVPSUltimoDia = new System.Windows.Forms.DataGridViewTextBoxColumn();
            tableLayoutPanel9 = new System.Windows.Forms.TableLayoutPanel();
            label_suma = new System.Windows.Forms.Label();
            comboBox_filtroColumna = new System.Windows.Forms.ComboBox();
            button_calcularPlanificacion = new System.Windows.Forms.Button();
            button_imprimirPlanificacion = new System.Windows.Forms.Button();
            listBox_equiposKg = new System.Windows.Forms.ListBox();
            tabPage_planificacionSemanalUN = new System.Windows.Forms.TabPage();
            tableLayoutPanel10 = new System.Windows.Forms.TableLayoutPanel();
            dataGridView_planificacionSemanalUN = new System.Windows.Forms.DataGridView();
            tableLayoutPanel11 = new System.Windows.Forms.TableLayoutPanel();
            tableLayoutPanel13 = new System.Windows.Forms.TableLayoutPanel();
            button_calcularPlanificacionUN = new System.Windows.Forms.Button();
            button_imprimirPlanificacionUn = new System.Windows.Forms.Button();
            tableLayoutPanel14 = new System.Windows.Forms.TableLayoutPanel();
            label_sumaPlanificacionUn = new System.Windows.Forms.Label();
            label4 = new System.Windows.Forms.Label();
            listBox_equiposUn = new System.Windows.Forms.ListBox();
            tabPage_detalleDescompuesto = new System.Windows.Forms.TabPage();
            tableLayoutPanel17 = new System.Windows.Forms.TableLayoutPanel();
            dataGridView_detalleDescompuesto = new System.Windows.Forms.DataGridView();
            tableLayoutPanel18 = new System.Windows.Forms.TableLayoutPanel();
            button_actualizarDetDescomp = new System.Windows.Forms.Button();
            checkBox_autoBuscarComuesto = new System.Windows.Forms.CheckBox();
            tabPage_pedidosCliente = new System.Windows.Forms.TabPage();
            tableLayoutPanel15 = new System.Windows.Forms.TableLayoutPanel();
            tableLayoutPanel16 = new System.Windows.Forms.TableLayoutPanel();
            button_corregirPedido = new System.Windows.Forms.Button();
            button_actualizarPedido = new System.Windows.Forms.Button();
            checkBox_autoBuscarPedido = new System.Windows.Forms.CheckBox();
            label_sumaPedido = new System.Windows.Forms.Label();
            dataGridView_pedidosClientes = new System.Windows.Forms.DataGridView();
            linkLabel_detallesProducto = new System.Windows.Forms.LinkLabel();
            linkLabel_calcularProduccion = new System.Windows.Forms.LinkLabel();
            tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            dataGridView_produccion = new System.Windows.Forms.DataGridView();
            DGVCodProduccion = new System.Windows.Forms.DataGridViewTextBoxColumn();
            DGVCodProductoProduccion = new System.Windows.Forms.DataGridViewTextBoxColumn();
            DGVProductoProduccion = new System.Windows.Forms.DataGridViewTextBoxColumn();
            DGVKilos = new System.Windows.Forms.DataGridViewTextBoxColumn();
            DGVFechaProduccion = new CalendarColumn();
            DGVEquipo = new System.Windows.Forms.DataGridViewComboBoxColumn();
            DGVKilosBatch = new System.Windows.Forms.DataGridViewTextBoxColumn();
            DGVBatchTurno = new System.Windows.Forms.DataGridViewTextBoxColumn();
            DGVTotalBatchs = new System.Windows.Forms.DataGridViewTextBoxColumn();
            DGVCalculoManual = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            DGVCodLinea = new System.Windows.Forms.DataGridViewTextBoxColumn();
            DGVLinea = new System.Windows.Forms.DataGridViewTextBoxColumn();
            tableLayoutPanel4 = new System.Windows.Forms.TableLayoutPanel();
            button_agregarProducto = new System.Windows.Forms.Button();
            button_quitarProducto = new System.Windows.Forms.Button();
            button_separar = new System.Windows.Forms.Button();
            button_combinar = new System.Windows.Forms.Button();
            button_validar = new System.Windows.Forms.Button();
            button_guardar = new System.Windows.Forms.Button();
            tableLayoutPanel5 = new System.Windows.Forms.TableLayoutPanel();
            label_diferenciaEquipos = new System.Windows.Forms.Label();
            label_diferencia = new System.Windows.Forms.Label();
            button_contramuestra = new System.Windows.Forms.Button();
            groupBox1 = new System.Windows.Forms.GroupBox();
            tableLayoutPanel6 = new System.Windows.Forms.TableLayoutPanel();
            label1 = new System.Windows.Forms.Label();
            button_continuar = new System.Windows.Forms.Button();
            dateTimePicker_numeroSemana = new System.Windows.Forms.DateTimePicker();
            label_semana = new System.Windows.Forms.Label();
            dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            dataGridViewTextBoxColumn3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            dataGridViewTextBoxColumn4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            dataGridViewTextBoxColumn5 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            calendarColumn1 = new CalendarColumn();
            calendarColumn2 = new CalendarColumn();
            calendarColumn3 = new CalendarColumn();
            dataGridViewTextBoxColumn6 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            dataGridViewTextBoxColumn7 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            dataGridViewTextBoxColumn8 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            dataGridViewTextBoxColumn9 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            dataGridViewTextBoxColumn10 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            dataGridViewTextBoxColumn11 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            dataGridViewTextBoxColumn12 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            dataGridViewTextBoxColumn13 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            dataGridViewTextBoxColumn14 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            calendarColumn4 = new CalendarColumn();
            dataGridViewTextBoxColumn15 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            dataGridViewTextBoxColumn16 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            dataGridViewTextBoxColumn17 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            dataGridViewTextBoxColumn18 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            linkLabel_calcularProductosCompuestos = new System.Windows.Forms.LinkLabel();
            label_sumaProduccion = new System.Windows.Forms.Label();
            splitContainer1 = new System.Windows.Forms.SplitContainer();
            tableLayoutPanel12 = new System.Windows.Forms.TableLayoutPanel();
            tabControl1 = new System.Windows.Forms.TabControl();
            tabPage_produccionKilos = new System.Windows.Forms.TabPage();
            tabPage_produccionUnidades = new System.Windows.Forms.TabPage();
            tableLayoutPanel8 = new System.Windows.Forms.TableLayoutPanel();
            dataGridView_produccionUnidades = new System.Windows.Forms.DataGridView();
            DGVUCodProduccion = new System.Windows.Forms.DataGridViewTextBoxColumn();
            DGVUCodPedido = new System.Windows.Forms.DataGridViewTextBoxColumn();
            DGVUCodProducto = new System.Windows.Forms.DataGridViewTextBoxColumn();
            DGVUCodFormato = new System.Windows.Forms.DataGridViewTextBoxColumn();
            DGVUProducto = new System.Windows.Forms.DataGridViewTextBoxColumn();
            DGVUTamano = new System.Windows.Forms.DataGridViewTextBoxColumn();
            DGVUMedida = new System.Windows.Forms.DataGridViewTextBoxColumn();
            DGVUCantidad = new System.Windows.Forms.DataGridViewTextBoxColumn();
            DGVUTemperatura = new System.Windows.Forms.DataGridViewTextBoxColumn();
            DGVUTiempo = new System.Windows.Forms.DataGridViewTextBoxColumn();
            DGVUFechaProduccion = new CalendarColumn();
            DGVUFechaDespacho = new CalendarColumn();
            DGVUEquipo = new System.Windows.Forms.DataGridViewComboBoxColumn();
            DGVUMaxBolsas = new System.Windows.Forms.DataGridViewTextBoxColumn();
            DGVUBatchNumero = new System.Windows.Forms.DataGridViewTextBoxColumn();
            DGVUCalculoManual = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            DGVUContramuestra = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            DGVUCodLinea = new System.Windows.Forms.DataGridViewTextBoxColumn();
            DGVULinea = new System.Windows.Forms.DataGridViewTextBoxColumn();
            DGVUMerma = new System.Windows.Forms.DataGridViewTextBoxColumn();
            contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(components);
            agregarProductoPedidoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            agregarProductoCompuestoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            agregarProductoDesdeMinutaToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            agregarCualquierProductoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            contextMenuStrip2 = new System.Windows.Forms.ContextMenuStrip(components);
            agregarCódigoDesdePedidosToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            agregarCódigoDesdeProductoCompuestosToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            tabControl2.SuspendLayout();
            tabPage_totalizadoProductos.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)dataGridView_totalProduccion).BeginInit();
            tabPage_totalizadoEquipos.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)dataGridView_totalEquipos).BeginInit();
            tabPage_totalizadoEquiposUnidades.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)dataGridView_totalizadoEquiposUnidades).BeginInit();
            tabPage_planificacionSemanal.SuspendLayout();
            tableLayoutPanel7.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)dataGridView_planificacionSemanal).BeginInit();
            tableLayoutPanel9.SuspendLayout();
            tabPage_planificacionSemanalUN.SuspendLayout();
            tableLayoutPanel10.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)dataGridView_planificacionSemanalUN).BeginInit();
            tableLayoutPanel11.SuspendLayout();
            tableLayoutPanel13.SuspendLayout();
            tableLayoutPanel14.SuspendLayout();
            tabPage_detalleDescompuesto.SuspendLayout();
            tableLayoutPanel17.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)dataGridView_detalleDescompuesto).BeginInit();
            tableLayoutPanel18.SuspendLayout();
            tabPage_pedidosCliente.SuspendLayout();
            tableLayoutPanel15.SuspendLayout();
            tableLayoutPanel16.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)dataGridView_pedidosClientes).BeginInit();
            tableLayoutPanel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)dataGridView_produccion).BeginInit();
            tableLayoutPanel4.SuspendLayout();
            tableLayoutPanel5.SuspendLayout();
            groupBox1.SuspendLayout();
            tableLayoutPanel6.SuspendLayout();
            tableLayoutPanel1.SuspendLayout();
            tableLayoutPanel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)splitContainer1).BeginInit();
            splitContainer1.Panel1.SuspendLayout();
            splitContainer1.Panel2.SuspendLayout();
            splitContainer1.SuspendLayout();
            tableLayoutPanel12.SuspendLayout();
            tabControl1.SuspendLayout();
            tabPage_produccionKilos.SuspendLayout();
            tabPage_produccionUnidades.SuspendLayout();
            tableLayoutPanel8.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)dataGridView_produccionUnidades).BeginInit();
            contextMenuStrip1.SuspendLayout();
            contextMenuStrip2.SuspendLayout();
            SuspendLayout();
            // 
            // linkLabel_resumenPedidos
            // 
            linkLabel_resumenPedidos.Anchor = System.Windows.Forms.AnchorStyles.Left;
            linkLabel_resumenPedidos.AutoSize = true;
            linkLabel_resumenPedidos.Location = new System.Drawing.Point(489, 3);
            linkLabel_resumenPedidos.Name = "linkLabel_resumenPedidos";
            linkLabel_resumenPedidos.Size = new System.Drawing.Size(93, 13);
            linkLabel_resumenPedidos.TabIndex = 3;
            linkLabel_resumenPedidos.TabStop = true;
            linkLabel_resumenPedidos.Text = "Resumen Pedidos";
            linkLabel_resumenPedidos.LinkClicked += linkLabel_resumenPedidos_LinkClicked;
            // 
            // tabControl2
            // 
            tabControl2.Controls.Add(tabPage_totalizadoProductos);
            tabControl2.Controls.Add(tabPage_totalizadoEquipos);
            tabControl2.Controls.Add(tabPage_totalizadoEquiposUnidades);
            tabControl2.Controls.Add(tabPage_planificacionSemanal);
            tabControl2.Controls.Add(tabPage_planificacionSemanalUN);
            tabControl2.Controls.Add(tabPage_detalleDescompuesto);
            tabControl2.Controls.Add(tabPage_pedidosCliente);
            tabControl2.Dock = System.Windows.Forms.DockStyle.Fill;
            tabControl2.Location = new System.Drawing.Point(0, 0);
            tabControl2.Name = "tabControl2";
            tabControl2.SelectedIndex = 0;
            tabControl2.Size = new System.Drawing.Size(978, 245);
            tabControl2.TabIndex = 9;
            // 
            // tabPage_totalizadoProductos
            // 
            tabPage_totalizadoProductos.Controls.Add(dataGridView_totalProduccion);
            tabPage_totalizadoProductos.Location = new System.Drawing.Point(4, 22);
            tabPage_totalizadoProductos.Name = "tabPage_totalizadoProductos";
            tabPage_totalizadoProductos.Padding = new System.Windows.Forms.Padding(3);
            tabPage_totalizadoProductos.Size = new System.Drawing.Size(970, 219);
            tabPage_totalizadoProductos.TabIndex = 0;
            tabPage_totalizadoProductos.Text = "Totalizado de productos";
            tabPage_totalizadoProductos.UseVisualStyleBackColor = true;
            // 
            // dataGridView_totalProduccion
            // 
            dataGridView_totalProduccion.AllowUserToAddRows = false;
            dataGridView_totalProduccion.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            dataGridView_totalProduccion.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.EnableAlwaysIncludeHeaderText;
            dataGridView_totalProduccion.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridView_totalProduccion.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { DGVTPCodProducto, DGVTPProducto, DGVTPCantidadTotalizada, DGVTPCantidadActual, DGVTPDiferencia });
            dataGridView_totalProduccion.Dock = System.Windows.Forms.DockStyle.Fill;
            dataGridView_totalProduccion.Location = new System.Drawing.Point(3, 3);
            dataGridView_totalProduccion.Name = "dataGridView_totalProduccion";
            dataGridView_totalProduccion.ReadOnly = true;
            dataGridView_totalProduccion.RowHeadersWidth = 15;
            dataGridView_totalProduccion.Size = new System.Drawing.Size(964, 213);
            dataGridView_totalProduccion.StandardTab = true;
            dataGridView_totalProduccion.TabIndex = 0;
            dataGridView_totalProduccion.SelectionChanged += dataGridView_totalProduccion_SelectionChanged;
            dataGridView_totalProduccion.MouseClick += dataGridView_totalProduccion_MouseClick;
            // 
            // DGVTPCodProducto
            // 
            DGVTPCodProducto.HeaderText = "Código Producto";
            DGVTPCodProducto.Name = "DGVTPCodProducto";
            DGVTPCodProducto.ReadOnly = true;
            // 
            // DGVTPProducto
            // 
            DGVTPProducto.HeaderText = "Producto";
            DGVTPProducto.Name = "DGVTPProducto";
            DGVTPProducto.ReadOnly = true;
            // 
            // DGVTPCantidadTotalizada
            // 
            DGVTPCantidadTotalizada.HeaderText = "Cantidad Pedida c/Merma";
            DGVTPCantidadTotalizada.Name = "DGVTPCantidadTotalizada";
            DGVTPCantidadTotalizada.ReadOnly = true;
            // 
            // DGVTPCantidadActual
            // 
            DGVTPCantidadActual.HeaderText = "Cantidad a Producir";
            DGVTPCantidadActual.Name = "DGVTPCantidadActual";
            DGVTPCantidadActual.ReadOnly = true;
            // 
            // DGVTPDiferencia
            // 
            DGVTPDiferencia.HeaderText = "Diferencia";
            DGVTPDiferencia.Name = "DGVTPDiferencia";
            DGVTPDiferencia.ReadOnly = true;
            // 
            // tabPage_totalizadoEquipos
            // 
            tabPage_totalizadoEquipos.Controls.Add(dataGridView_totalEquipos);
            tabPage_totalizadoEquipos.Location = new System.Drawing.Point(4, 22);
            tabPage_totalizadoEquipos.Name = "tabPage_totalizadoEquipos";
            tabPage_totalizadoEquipos.Padding = new System.Windows.Forms.Padding(3);
            tabPage_totalizadoEquipos.Size = new System.Drawing.Size(970, 219);
            tabPage_totalizadoEquipos.TabIndex = 1;
            tabPage_totalizadoEquipos.Text = "Totalizado de Equipos";
            tabPage_totalizadoEquipos.UseVisualStyleBackColor = true;
            // 
            // dataGridView_totalEquipos
            // 
            dataGridView_totalEquipos.AllowUserToAddRows = false;
            dataGridView_totalEquipos.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            dataGridView_totalEquipos.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridView_totalEquipos.Dock = System.Windows.Forms.DockStyle.Fill;
            dataGridView_totalEquipos.Location = new System.Drawing.Point(3, 3);
            dataGridView_totalEquipos.Name = "dataGridView_totalEquipos";
            dataGridView_totalEquipos.ReadOnly = true;
            dataGridView_totalEquipos.RowHeadersWidth = 15;
            dataGridView_totalEquipos.Size = new System.Drawing.Size(964, 213);
            dataGridView_totalEquipos.StandardTab = true;
            dataGridView_totalEquipos.TabIndex = 0;
            dataGridView_totalEquipos.SelectionChanged += dataGridView_totalEquipos_SelectionChanged;
            // 
            // tabPage_totalizadoEquiposUnidades
            // 
            tabPage_totalizadoEquiposUnidades.Controls.Add(dataGridView_totalizadoEquiposUnidades);
            tabPage_totalizadoEquiposUnidades.Location = new System.Drawing.Point(4, 22);
            tabPage_totalizadoEquiposUnidades.Name = "tabPage_totalizadoEquiposUnidades";
            tabPage_totalizadoEquiposUnidades.Padding = new System.Windows.Forms.Padding(3);
            tabPage_totalizadoEquiposUnidades.Size = new System.Drawing.Size(970, 219);
            tabPage_totalizadoEquiposUnidades.TabIndex = 3;
            tabPage_totalizadoEquiposUnidades.Text = "Totalizado equipos por unidades";
            tabPage_totalizadoEquiposUnidades.UseVisualStyleBackColor = true;
            // 
            // dataGridView_totalizadoEquiposUnidades
            // 
            dataGridView_totalizadoEquiposUnidades.AllowUserToAddRows = false;
            dataGridView_totalizadoEquiposUnidades.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            dataGridView_totalizadoEquiposUnidades.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridView_totalizadoEquiposUnidades.Dock = System.Windows.Forms.DockStyle.Fill;
            dataGridView_totalizadoEquiposUnidades.Location = new System.Drawing.Point(3, 3);
            dataGridView_totalizadoEquiposUnidades.Name = "dataGridView_totalizadoEquiposUnidades";
            dataGridView_totalizadoEquiposUnidades.ReadOnly = true;
            dataGridView_totalizadoEquiposUnidades.RowHeadersWidth = 15;
            dataGridView_totalizadoEquiposUnidades.Size = new System.Drawing.Size(964, 213);
            dataGridView_totalizadoEquiposUnidades.StandardTab = true;
            dataGridView_totalizadoEquiposUnidades.TabIndex = 0;
            dataGridView_totalizadoEquiposUnidades.SelectionChanged += dataGridView_totalizadoEquiposUnidades_SelectionChanged;
            // 
            // tabPage_planificacionSemanal
            // 
            tabPage_planificacionSemanal.Controls.Add(tableLayoutPanel7);
            tabPage_planificacionSemanal.Location = new System.Drawing.Point(4, 22);
            tabPage_planificacionSemanal.Name = "tabPage_planificacionSemanal";
            tabPage_planificacionSemanal.Padding = new System.Windows.Forms.Padding(3);
            tabPage_planificacionSemanal.Size = new System.Drawing.Size(970, 219);
            tabPage_planificacionSemanal.TabIndex = 2;
            tabPage_planificacionSemanal.Text = "Planificación semanal Kg";
            tabPage_planificacionSemanal.UseVisualStyleBackColor = true;
            // 
            // tableLayoutPanel7
            // 
            tableLayoutPanel7.ColumnCount = 2;
            tableLayoutPanel7.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 12F));
            tableLayoutPanel7.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 88F));
            tableLayoutPanel7.Controls.Add(label3, 0, 0);
            tableLayoutPanel7.Controls.Add(dataGridView_planificacionSemanal, 1, 1);
            tableLayoutPanel7.Controls.Add(tableLayoutPanel9, 1, 0);
            tableLayoutPanel7.Controls.Add(listBox_equiposKg, 0, 1);
            tableLayoutPanel7.Dock = System.Windows.Forms.DockStyle.Fill;
            tableLayoutPanel7.Location = new System.Drawing.Point(3, 3);
            tableLayoutPanel7.Name = "tableLayoutPanel7";
            tableLayoutPanel7.RowCount = 2;
            tableLayoutPanel7.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            tableLayoutPanel7.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tableLayoutPanel7.Size = new System.Drawing.Size(964, 213);
            tableLayoutPanel7.TabIndex = 0;
            // 
            // label3
            // 
            label3.Anchor = System.Windows.Forms.AnchorStyles.Left;
            label3.AutoSize = true;
            label3.Location = new System.Drawing.Point(3, 8);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(103, 13);
            label3.TabIndex = 0;
            label3.Text = "Seleccione equipos:";
            // 
            // dataGridView_planificacionSemanal
            // 
            dataGridView_planificacionSemanal.AllowUserToAddRows = false;
            dataGridView_planificacionSemanal.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            dataGridView_planificacionSemanal.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridView_planificacionSemanal.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { DGVPSBatchLunes, DGVPSKilosLunes, DGVPSProductoLunes, DGVPSBatchMartes, DGVPSKilosMartes, DGVPSProductoMartes, DGVPSBatchMiercoles, DGVPSKilosMiercoles, DGVPSProductoMiercoles, DGVPSBatchJueves, DGVPSKilosJueves, DGVPSProductoJueves, DGVPSBatchViernes, DGVPSKilosViernes, DGVPSProductoViernes, DGVPSBatchSabado, DGVPSKilosSabado, DGVPSProductoSabado, DGVPSPrimerDia, DGVPSUltimoDia });
            dataGridView_planificacionSemanal.Dock = System.Windows.Forms.DockStyle.Fill;
            dataGridView_planificacionSemanal.Location = new System.Drawing.Point(118, 33);
            dataGridView_planificacionSemanal.Name = "dataGridView_planificacionSemanal";
            dataGridView_planificacionSemanal.ReadOnly = true;
            dataGridView_planificacionSemanal.RowHeadersWidth = 15;
            dataGridView_planificacionSemanal.Size = new System.Drawing.Size(843, 177);
            dataGridView_planificacionSemanal.StandardTab = true;
            dataGridView_planificacionSemanal.TabIndex = 0;
            dataGridView_planificacionSemanal.SelectionChanged += dataGridView_planificacionSemanal_SelectionChanged;
            // 
            // DGVPSBatchLunes
            // 
            DGVPSBatchLunes.DataPropertyName = "Batchs Lunes";
            DGVPSBatchLunes.HeaderText = "Batchs Lunes";
            DGVPSBatchLunes.Name = "DGVPSBatchLunes";
            DGVPSBatchLunes.ReadOnly = true;
            // 
            // DGVPSKilosLunes
            // 
            DGVPSKilosLunes.DataPropertyName = "Kilos Lunes";
            DGVPSKilosLunes.HeaderText = "Kilos Lunes";
            DGVPSKilosLunes.Name = "DGVPSKilosLunes";
            DGVPSKilosLunes.ReadOnly = true;
            DGVPSKilosLunes.Visible = false;
            // 
            // DGVPSProductoLunes
            // 
            DGVPSProductoLunes.DataPropertyName = "Productos Lunes";
            DGVPSProductoLunes.HeaderText = "Productos Lunes";
            DGVPSProductoLunes.Name = "DGVPSProductoLunes";
            DGVPSProductoLunes.ReadOnly = true;
            // 
            // DGVPSBatchMartes
            // 
            DGVPSBatchMartes.DataPropertyName = "Batchs Martes";
            DGVPSBatchMartes.HeaderText = "Batchs Martes";
            DGVPSBatchMartes.Name = "DGVPSBatchMartes";
            DGVPSBatchMartes.ReadOnly = true;
            // 
            // DGVPSKilosMartes
            // 
            DGVPSKilosMartes.DataPropertyName = "Kilos Martes";
            DGVPSKilosMartes.HeaderText = "Kilos Martes";
            DGVPSKilosMartes.Name = "DGVPSKilosMartes";
            DGVPSKilosMartes.ReadOnly = true;
            DGVPSKilosMartes.Visible = false;
            // 
            // DGVPSProductoMartes
            // 
            DGVPSProductoMartes.DataPropertyName = "Productos Martes";
            DGVPSProductoMartes.HeaderText = "Productos Martes";
            DGVPSProductoMartes.Name = "DGVPSProductoMartes";
            DGVPSProductoMartes.ReadOnly = true;
            // 
            // DGVPSBatchMiercoles
            // 
            DGVPSBatchMiercoles.DataPropertyName = "Batchs Miercoles";
            DGVPSBatchMiercoles.HeaderText = "Batchs Miercoles";
            DGVPSBatchMiercoles.Name = "DGVPSBatchMiercoles";
            DGVPSBatchMiercoles.ReadOnly = true;
            // 
            // DGVPSKilosMiercoles
            // 
            DGVPSKilosMiercoles.DataPropertyName = "Kilos Miercoles";
            DGVPSKilosMiercoles.HeaderText = "Kilos Miercoles";
            DGVPSKilosMiercoles.Name = "DGVPSKilosMiercoles";
            DGVPSKilosMiercoles.ReadOnly = true;
            DGVPSKilosMiercoles.Visible = false;
            // 
            // DGVPSProductoMiercoles
            // 
            DGVPSProductoMiercoles.DataPropertyName = "Productos Miercoles";
            DGVPSProductoMiercoles.HeaderText = "Productos Miercoles";
            DGVPSProductoMiercoles.Name = "DGVPSProductoMiercoles";
            DGVPSProductoMiercoles.ReadOnly = true;
            // 
            // DGVPSBatchJueves
            // 
            DGVPSBatchJueves.DataPropertyName = "Batchs Jueves";
            DGVPSBatchJueves.HeaderText = "Batchs Jueves";
            DGVPSBatchJueves.Name = "DGVPSBatchJueves";
            DGVPSBatchJueves.ReadOnly = true;
            // 
            // DGVPSKilosJueves
            // 
            DGVPSKilosJueves.DataPropertyName = "Kilos Jueves";
            DGVPSKilosJueves.HeaderText = "Kilos Jueves";
            DGVPSKilosJueves.Name = "DGVPSKilosJueves";
            DGVPSKilosJueves.ReadOnly = true;
            DGVPSKilosJueves.Visible = false;
            // 
            // DGVPSProductoJueves
            // 
            DGVPSProductoJueves.DataPropertyName = "Productos Jueves";
            DGVPSProductoJueves.HeaderText = "Productos Jueves";
            DGVPSProductoJueves.Name = "DGVPSProductoJueves";
            DGVPSProductoJueves.ReadOnly = true;
            // 
            // DGVPSBatchViernes
            // 
            DGVPSBatchViernes.DataPropertyName = "Batchs Viernes";
            DGVPSBatchViernes.HeaderText = "Batchs Viernes";
            DGVPSBatchViernes.Name = "DGVPSBatchViernes";
            DGVPSBatchViernes.ReadOnly = true;
            // 
            // DGVPSKilosViernes
            // 
            DGVPSKilosViernes.DataPropertyName = "Kilos Viernes";
            DGVPSKilosViernes.HeaderText = "Kilos Viernes";
            DGVPSKilosViernes.Name = "DGVPSKilosViernes";
            DGVPSKilosViernes.ReadOnly = true;
            DGVPSKilosViernes.Visible = false;
            // 
            // DGVPSProductoViernes
            // 
            DGVPSProductoViernes.DataPropertyName = "Productos Viernes";
            DGVPSProductoViernes.HeaderText = "Productos Viernes";
            DGVPSProductoViernes.Name = "DGVPSProductoViernes";
            DGVPSProductoViernes.ReadOnly = true;
            // 
            // DGVPSBatchSabado
            // 
            DGVPSBatchSabado.DataPropertyName = "Batchs Sabado";
            DGVPSBatchSabado.HeaderText = "Batchs Sábado";
            DGVPSBatchSabado.Name = "DGVPSBatchSabado";
            DGVPSBatchSabado.ReadOnly = true;
            // 
            // DGVPSKilosSabado
            // 
            DGVPSKilosSabado.DataPropertyName = "Kilos Sabado";
            DGVPSKilosSabado.HeaderText = "Kilos Sábado";
            DGVPSKilosSabado.Name = "DGVPSKilosSabado";
            DGVPSKilosSabado.ReadOnly = true;
            // 
            // DGVPSProductoSabado
            // 
            DGVPSProductoSabado.DataPropertyName = "Productos Sabado";
            DGVPSProductoSabado.HeaderText = "Productos Sábado";
            DGVPSProductoSabado.Name = "DGVPSProductoSabado";
            DGVPSProductoSabado.ReadOnly = true;
            // 
            // DGVPSPrimerDia
            // 
            DGVPSPrimerDia.DataPropertyName = "Primer Dia de la semana";
            DGVPSPrimerDia.HeaderText = "Primer Dia de la semana";
            DGVPSPrimerDia.Name = "DGVPSPrimerDia";
            DGVPSPrimerDia.ReadOnly = true;
            DGVPSPrimerDia.Visible = false;
            // 
            // DGVPSUltimoDia
            // 
            DGVPSUltimoDia.DataPropertyName = "Ultimo dia de la semana";
            DGVPSUltimoDia.HeaderText = "Ultimo dia de la semana";
            DGVPSUltimoDia.Name = "DGVPSUltimoDia";
            DGVPSUltimoDia.ReadOnly = true;
            DGVPSUltimoDia.Visible = false;
            // 
            // tableLayoutPanel9
            // 
            tableLayoutPanel9.ColumnCount = 6;
            tableLayoutPanel9.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 150F));
            tableLayoutPanel9.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 93F));
            tableLayoutPanel9.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 282F));
            tableLayoutPanel9.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 85F));
            tableLayoutPanel9.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 85F));
            tableLayoutPanel9.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tableLayoutPanel9.Controls.Add(label_suma, 5, 0);
            tableLayoutPanel9.Controls.Add(comboBox_filtroColumna, 0, 0);
            tableLayoutPanel9.Controls.Add(button_calcularPlanificacion, 1, 0);
            tableLayoutPanel9.Controls.Add(button_imprimirPlanificacion, 2, 0);
            tableLayoutPanel9.Dock = System.Windows.Forms.DockStyle.Fill;
            tableLayoutPanel9.Location = new System.Drawing.Point(115, 0);
            tableLayoutPanel9.Margin = new System.Windows.Forms.Padding(0);
            tableLayoutPanel9.Name = "tableLayoutPanel9";
            tableLayoutPanel9.RowCount = 1;
            tableLayoutPanel9.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tableLayoutPanel9.Size = new System.Drawing.Size(849, 30);
            tableLayoutPanel9.TabIndex = 2;
            // 
            // label_suma
            // 
            label_suma.Anchor = System.Windows.Forms.AnchorStyles.Left;
            label_suma.AutoSize = true;
            label_suma.Location = new System.Drawing.Point(698, 8);
            label_suma.Name = "label_suma";
            label_suma.Size = new System.Drawing.Size(35, 13);
            label_suma.TabIndex = 8;
            label_suma.Text = "label2";
            // 
            // comboBox_filtroColumna
            // 
            comboBox_filtroColumna.Anchor = System.Windows.Forms.AnchorStyles.None;
            comboBox_filtroColumna.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            comboBox_filtroColumna.FormattingEnabled = true;
            comboBox_filtroColumna.Items.AddRange(new object[] { "Ver por batch", "Ver por kilos" });
            comboBox_filtroColumna.Location = new System.Drawing.Point(14, 4);
            comboBox_filtroColumna.Name = "comboBox_filtroColumna";
            comboBox_filtroColumna.Size = new System.Drawing.Size(121, 21);
            comboBox_filtroColumna.TabIndex = 7;
            // 
            // button_calcularPlanificacion
            // 
            button_calcularPlanificacion.Anchor = System.Windows.Forms.AnchorStyles.Left;
            button_calcularPlanificacion.Image = Properties.Resources.gear;
            button_calcularPlanificacion.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            button_calcularPlanificacion.Location = new System.Drawing.Point(153, 3);
            button_calcularPlanificacion.Name = "button_calcularPlanificacion";
            button_calcularPlanificacion.Size = new System.Drawing.Size(75, 23);
            button_calcularPlanificacion.TabIndex = 0;
            button_calcularPlanificacion.Text = "Calcular ";
            button_calcularPlanificacion.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            button_calcularPlanificacion.UseVisualStyleBackColor = true;
            button_calcularPlanificacion.Click += button_calcularPlanificacion_Click;
            // 
            // button_imprimirPlanificacion
            // 
            button_imprimirPlanificacion.Anchor = System.Windows.Forms.AnchorStyles.Left;
            button_imprimirPlanificacion.Image = Properties.Resources.printer;
            button_imprimirPlanificacion.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            button_imprimirPlanificacion.Location = new System.Drawing.Point(246, 3);
            button_imprimirPlanificacion.Name = "button_imprimirPlanificacion";
            button_imprimirPlanificacion.Size = new System.Drawing.Size(75, 23);
            button_imprimirPlanificacion.TabIndex = 9;
            button_imprimirPlanificacion.Text = "Imprimir  ";
            button_imprimirPlanificacion.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            button_imprimirPlanificacion.UseVisualStyleBackColor = true;
            button_imprimirPlanificacion.Click += button_imprimirPlanificacion_Click;
            // 
            // listBox_equiposKg
            // 
            listBox_equiposKg.Dock = System.Windows.Forms.DockStyle.Fill;
            listBox_equiposKg.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)0);
            listBox_equiposKg.FormattingEnabled = true;
            listBox_equiposKg.ItemHeight = 15;
            listBox_equiposKg.Location = new System.Drawing.Point(3, 33);
            listBox_equiposKg.Name = "listBox_equiposKg";
            listBox_equiposKg.SelectionMode = System.Windows.Forms.SelectionMode.MultiSimple;
            listBox_equiposKg.Size = new System.Drawing.Size(109, 177);
            listBox_equiposKg.TabIndex = 3;
            // 
            // tabPage_planificacionSemanalUN
            // 
            tabPage_planificacionSemanalUN.Controls.Add(tableLayoutPanel10);
            tabPage_planificacionSemanalUN.Location = new System.Drawing.Point(4, 22);
            tabPage_planificacionSemanalUN.Name = "tabPage_planificacionSemanalUN";
            tabPage_planificacionSemanalUN.Padding = new System.Windows.Forms.Padding(3);
            tabPage_planificacionSemanalUN.Size = new System.Drawing.Size(970, 219);
            tabPage_planificacionSemanalUN.TabIndex = 5;
            tabPage_planificacionSemanalUN.Text = "Planificación semanal Un";
            tabPage_planificacionSemanalUN.UseVisualStyleBackColor = true;
            // 
            // tableLayoutPanel10
            // 
            tableLayoutPanel10.ColumnCount = 2;
            tableLayoutPanel10.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 200F));
            tableLayoutPanel10.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tableLayoutPanel10.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            tableLayoutPanel10.Controls.Add(dataGridView_planificacionSemanalUN, 1, 0);
            tableLayoutPanel10.Controls.Add(tableLayoutPanel11, 0, 0);
            tableLayoutPanel10.Dock = System.Windows.Forms.DockStyle.Fill;
            tableLayoutPanel10.Location = new System.Drawing.Point(3, 3);
            tableLayoutPanel10.Name = "tableLayoutPanel10";
            tableLayoutPanel10.RowCount = 1;
            tableLayoutPanel10.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tableLayoutPanel10.Size = new System.Drawing.Size(964, 213);
            tableLayoutPanel10.TabIndex = 0;
            // 
            // dataGridView_planificacionSemanalUN
            // 
            dataGridView_planificacionSemanalUN.AllowUserToAddRows = false;
            dataGridView_planificacionSemanalUN.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.EnableAlwaysIncludeHeaderText;
            dataGridView_planificacionSemanalUN.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridView_planificacionSemanalUN.Dock = System.Windows.Forms.DockStyle.Fill;
            dataGridView_planificacionSemanalUN.Location = new System.Drawing.Point(203, 3);
            dataGridView_planificacionSemanalUN.Name = "dataGridView_planificacionSemanalUN";
            dataGridView_planificacionSemanalUN.ReadOnly = true;
            dataGridView_planificacionSemanalUN.RowHeadersWidth = 15;
            dataGridView_planificacionSemanalUN.Size = new System.Drawing.Size(758, 207);
            dataGridView_planificacionSemanalUN.StandardTab = true;
            dataGridView_planificacionSemanalUN.TabIndex = 1;
            dataGridView_planificacionSemanalUN.SelectionChanged += dataGridView_planificacionSemanalUN_SelectionChanged;
            // 
            // tableLayoutPanel11
            // 
            tableLayoutPanel11.ColumnCount = 1;
            tableLayoutPanel11.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tableLayoutPanel11.Controls.Add(tableLayoutPanel13, 0, 2);
            tableLayoutPanel11.Controls.Add(tableLayoutPanel14, 0, 0);
            tableLayoutPanel11.Controls.Add(listBox_equiposUn, 0, 1);
            tableLayoutPanel11.Dock = System.Windows.Forms.DockStyle.Fill;
            tableLayoutPanel11.Location = new System.Drawing.Point(0, 0);
            tableLayoutPanel11.Margin = new System.Windows.Forms.Padding(0);
            tableLayoutPanel11.Name = "tableLayoutPanel11";
            tableLayoutPanel11.RowCount = 3;
            tableLayoutPanel11.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            tableLayoutPanel11.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tableLayoutPanel11.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            tableLayoutPanel11.Size = new System.Drawing.Size(200, 213);
            tableLayoutPanel11.TabIndex = 2;
            // 
            // tableLayoutPanel13
            // 
            tableLayoutPanel13.ColumnCount = 2;
            tableLayoutPanel13.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            tableLayoutPanel13.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            tableLayoutPanel13.Controls.Add(button_calcularPlanificacionUN, 0, 0);
            tableLayoutPanel13.Controls.Add(button_imprimirPlanificacionUn, 1, 0);
            tableLayoutPanel13.Dock = System.Windows.Forms.DockStyle.Fill;
            tableLayoutPanel13.Location = new System.Drawing.Point(0, 183);
            tableLayoutPanel13.Margin = new System.Windows.Forms.Padding(0);
            tableLayoutPanel13.Name = "tableLayoutPanel13";
            tableLayoutPanel13.RowCount = 1;
            tableLayoutPanel13.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            tableLayoutPanel13.Size = new System.Drawing.Size(200, 30);
            tableLayoutPanel13.TabIndex = 3;
            // 
            // button_calcularPlanificacionUN
            // 
            button_calcularPlanificacionUN.Anchor = System.Windows.Forms.AnchorStyles.None;
            button_calcularPlanificacionUN.Image = Properties.Resources.gear;
            button_calcularPlanificacionUN.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            button_calcularPlanificacionUN.Location = new System.Drawing.Point(12, 3);
            button_calcularPlanificacionUN.Name = "button_calcularPlanificacionUN";
            button_calcularPlanificacionUN.Size = new System.Drawing.Size(75, 23);
            button_calcularPlanificacionUN.TabIndex = 0;
            button_calcularPlanificacionUN.Text = "Calcular  ";
            button_calcularPlanificacionUN.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            button_calcularPlanificacionUN.UseVisualStyleBackColor = true;
            button_calcularPlanificacionUN.Click += button_calcularPlanificacionUN_Click;
            // 
            // button_imprimirPlanificacionUn
            // 
            button_imprimirPlanificacionUn.Anchor = System.Windows.Forms.AnchorStyles.None;
            button_imprimirPlanificacionUn.Image = Properties.Resources.printer;
            button_imprimirPlanificacionUn.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            button_imprimirPlanificacionUn.Location = new System.Drawing.Point(112, 3);
            button_imprimirPlanificacionUn.Name = "button_imprimirPlanificacionUn";
            button_imprimirPlanificacionUn.Size = new System.Drawing.Size(75, 23);
            button_imprimirPlanificacionUn.TabIndex = 2;
            button_imprimirPlanificacionUn.Text = "Imprimir  ";
            button_imprimirPlanificacionUn.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            button_imprimirPlanificacionUn.UseVisualStyleBackColor = true;
            button_imprimirPlanificacionUn.Click += button_imprimirPlanificacionUn_Click;
            // 
            // tableLayoutPanel14
            // 
            tableLayoutPanel14.ColumnCount = 1;
            tableLayoutPanel14.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            tableLayoutPanel14.Controls.Add(label_sumaPlanificacionUn, 0, 0);
            tableLayoutPanel14.Controls.Add(label4, 0, 1);
            tableLayoutPanel14.Dock = System.Windows.Forms.DockStyle.Fill;
            tableLayoutPanel14.Location = new System.Drawing.Point(0, 0);
            tableLayoutPanel14.Margin = new System.Windows.Forms.Padding(0);
            tableLayoutPanel14.Name = "tableLayoutPanel14";
            tableLayoutPanel14.RowCount = 2;
            tableLayoutPanel14.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            tableLayoutPanel14.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            tableLayoutPanel14.Size = new System.Drawing.Size(200, 40);
            tableLayoutPanel14.TabIndex = 4;
            // 
            // label_sumaPlanificacionUn
            // 
            label_sumaPlanificacionUn.Anchor = System.Windows.Forms.AnchorStyles.Left;
            label_sumaPlanificacionUn.AutoSize = true;
            label_sumaPlanificacionUn.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, (byte)0);
            label_sumaPlanificacionUn.Location = new System.Drawing.Point(3, 3);
            label_sumaPlanificacionUn.Name = "label_sumaPlanificacionUn";
            label_sumaPlanificacionUn.Size = new System.Drawing.Size(41, 13);
            label_sumaPlanificacionUn.TabIndex = 1;
            label_sumaPlanificacionUn.Text = "label4";
            // 
            // label4
            // 
            label4.Anchor = System.Windows.Forms.AnchorStyles.Left;
            label4.AutoSize = true;
            label4.Location = new System.Drawing.Point(3, 23);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(104, 13);
            label4.TabIndex = 2;
            label4.Text = "Seleccione Equipos:";
            // 
            // listBox_equiposUn
            // 
            listBox_equiposUn.Dock = System.Windows.Forms.DockStyle.Fill;
            listBox_equiposUn.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)0);
            listBox_equiposUn.FormattingEnabled = true;
            listBox_equiposUn.ItemHeight = 15;
            listBox_equiposUn.Location = new System.Drawing.Point(3, 43);
            listBox_equiposUn.Name = "listBox_equiposUn";
            listBox_equiposUn.SelectionMode = System.Windows.Forms.SelectionMode.MultiSimple;
            listBox_equiposUn.Size = new System.Drawing.Size(194, 137);
            listBox_equiposUn.TabIndex = 5;
            // 
            // tabPage_detalleDescompuesto
            // 
            tabPage_detalleDescompuesto.Controls.Add(tableLayoutPanel17);
            tabPage_detalleDescompuesto.Location = new System.Drawing.Point(4, 22);
            tabPage_detalleDescompuesto.Name = "tabPage_detalleDescompuesto";
            tabPage_detalleDescompuesto.Padding = new System.Windows.Forms.Padding(3);
            tabPage_detalleDescompuesto.Size = new System.Drawing.Size(970, 219);
            tabPage_detalleDescompuesto.TabIndex = 4;
            tabPage_detalleDescompuesto.Text = "Cálculo Prod. Compuestos";
            tabPage_detalleDescompuesto.UseVisualStyleBackColor = true;
            // 
            // tableLayoutPanel17
            // 
            tableLayoutPanel17.ColumnCount = 2;
            tableLayoutPanel17.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tableLayoutPanel17.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 90F));
            tableLayoutPanel17.Controls.Add(dataGridView_detalleDescompuesto, 0, 0);
            tableLayoutPanel17.Controls.Add(tableLayoutPanel18, 1, 0);
            tableLayoutPanel17.Dock = System.Windows.Forms.DockStyle.Fill;
            tableLayoutPanel17.Location = new System.Drawing.Point(3, 3);
            tableLayoutPanel17.Margin = new System.Windows.Forms.Padding(0);
            tableLayoutPanel17.Name = "tableLayoutPanel17";
            tableLayoutPanel17.RowCount = 1;
            tableLayoutPanel17.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tableLayoutPanel17.Size = new System.Drawing.Size(964, 213);
            tableLayoutPanel17.TabIndex = 1;
            // 
            // dataGridView_detalleDescompuesto
            // 
            dataGridView_detalleDescompuesto.AllowUserToAddRows = false;
            dataGridView_detalleDescompuesto.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridView_detalleDescompuesto.Dock = System.Windows.Forms.DockStyle.Fill;
            dataGridView_detalleDescompuesto.Location = new System.Drawing.Point(3, 3);
            dataGridView_detalleDescompuesto.Name = "dataGridView_detalleDescompuesto";
            dataGridView_detalleDescompuesto.ReadOnly = true;
            dataGridView_detalleDescompuesto.RowHeadersWidth = 15;
            dataGridView_detalleDescompuesto.Size = new System.Drawing.Size(868, 207);
            dataGridView_detalleDescompuesto.StandardTab = true;
            dataGridView_detalleDescompuesto.TabIndex = 0;
            dataGridView_detalleDescompuesto.SelectionChanged += dataGridView_detalleDescompuesto_SelectionChanged;
            // 
            // tableLayoutPanel18
            // 
            tableLayoutPanel18.ColumnCount = 1;
            tableLayoutPanel18.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tableLayoutPanel18.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            tableLayoutPanel18.Controls.Add(button_actualizarDetDescomp, 0, 0);
            tableLayoutPanel18.Controls.Add(checkBox_autoBuscarComuesto, 0, 1);
            tableLayoutPanel18.Dock = System.Windows.Forms.DockStyle.Fill;
            tableLayoutPanel18.Location = new System.Drawing.Point(874, 0);
            tableLayoutPanel18.Margin = new System.Windows.Forms.Padding(0);
            tableLayoutPanel18.Name = "tableLayoutPanel18";
            tableLayoutPanel18.RowCount = 2;
            tableLayoutPanel18.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            tableLayoutPanel18.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            tableLayoutPanel18.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            tableLayoutPanel18.Size = new System.Drawing.Size(90, 213);
            tableLayoutPanel18.TabIndex = 1;
            // 
            // button_actualizarDetDescomp
            // 
            button_actualizarDetDescomp.Anchor = System.Windows.Forms.AnchorStyles.Top;
            button_actualizarDetDescomp.Image = Properties.Resources.arrow_circle_double;
            button_actualizarDetDescomp.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            button_actualizarDetDescomp.Location = new System.Drawing.Point(8, 3);
            button_actualizarDetDescomp.Name = "button_actualizarDetDescomp";
            button_actualizarDetDescomp.Size = new System.Drawing.Size(74, 23);
            button_actualizarDetDescomp.TabIndex = 0;
            button_actualizarDetDescomp.Text = "Actualizar";
            button_actualizarDetDescomp.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            button_actualizarDetDescomp.UseVisualStyleBackColor = true;
            button_actualizarDetDescomp.Click += button_actualizarDetDescomp_Click;
            // 
            // checkBox_autoBuscarComuesto
            // 
            checkBox_autoBuscarComuesto.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            checkBox_autoBuscarComuesto.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)0);
            checkBox_autoBuscarComuesto.Location = new System.Drawing.Point(3, 109);
            checkBox_autoBuscarComuesto.Name = "checkBox_autoBuscarComuesto";
            checkBox_autoBuscarComuesto.Size = new System.Drawing.Size(84, 48);
            checkBox_autoBuscarComuesto.TabIndex = 1;
            checkBox_autoBuscarComuesto.Text = "Auto buscar en producción";
            checkBox_autoBuscarComuesto.UseVisualStyleBackColor = true;
            // 
            // tabPage_pedidosCliente
            // 
            tabPage_pedidosCliente.Controls.Add(tableLayoutPanel15);
            tabPage_pedidosCliente.Location = new System.Drawing.Point(4, 22);
            tabPage_pedidosCliente.Name = "tabPage_pedidosCliente";
            tabPage_pedidosCliente.Padding = new System.Windows.Forms.Padding(3);
            tabPage_pedidosCliente.Size = new System.Drawing.Size(970, 219);
            tabPage_pedidosCliente.TabIndex = 6;
            tabPage_pedidosCliente.Text = "Pedidos";
            tabPage_pedidosCliente.UseVisualStyleBackColor = true;
            // 
            // tableLayoutPanel15
            // 
            tableLayoutPanel15.ColumnCount = 2;
            tableLayoutPanel15.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tableLayoutPanel15.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 90F));
            tableLayoutPanel15.Controls.Add(tableLayoutPanel16, 1, 0);
            tableLayoutPanel15.Controls.Add(dataGridView_pedidosClientes, 0, 0);
            tableLayoutPanel15.Dock = System.Windows.Forms.DockStyle.Fill;
            tableLayoutPanel15.Location = new System.Drawing.Point(3, 3);
            tableLayoutPanel15.Margin = new System.Windows.Forms.Padding(0);
            tableLayoutPanel15.Name = "tableLayoutPanel15";
            tableLayoutPanel15.RowCount = 1;
            tableLayoutPanel15.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tableLayoutPanel15.Size = new System.Drawing.Size(964, 213);
            tableLayoutPanel15.TabIndex = 0;
            // 
            // tableLayoutPanel16
            // 
            tableLayoutPanel16.ColumnCount = 1;
            tableLayoutPanel16.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tableLayoutPanel16.Controls.Add(button_corregirPedido, 0, 0);
            tableLayoutPanel16.Controls.Add(button_actualizarPedido, 0, 1);
            tableLayoutPanel16.Controls.Add(checkBox_autoBuscarPedido, 0, 2);
            tableLayoutPanel16.Controls.Add(label_sumaPedido, 0, 3);
            tableLayoutPanel16.Dock = System.Windows.Forms.DockStyle.Fill;
            tableLayoutPanel16.Location = new System.Drawing.Point(874, 0);
            tableLayoutPanel16.Margin = new System.Windows.Forms.Padding(0);
            tableLayoutPanel16.Name = "tableLayoutPanel16";
            tableLayoutPanel16.RowCount = 4;
            tableLayoutPanel16.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            tableLayoutPanel16.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            tableLayoutPanel16.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            tableLayoutPanel16.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            tableLayoutPanel16.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            tableLayoutPanel16.Size = new System.Drawing.Size(90, 213);
            tableLayoutPanel16.TabIndex = 0;
            // 
            // button_corregirPedido
            // 
            button_corregirPedido.Anchor = System.Windows.Forms.AnchorStyles.None;
            button_corregirPedido.Image = Properties.Resources.pencil;
            button_corregirPedido.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            button_corregirPedido.Location = new System.Drawing.Point(7, 15);
            button_corregirPedido.Name = "button_corregirPedido";
            button_corregirPedido.Size = new System.Drawing.Size(75, 23);
            button_corregirPedido.TabIndex = 0;
            button_corregirPedido.Text = "Corregir  ";
            button_corregirPedido.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            button_corregirPedido.UseVisualStyleBackColor = true;
            button_corregirPedido.Click += button_corregirPedido_Click;
            // 
            // button_actualizarPedido
            // 
            button_actualizarPedido.Anchor = System.Windows.Forms.AnchorStyles.None;
            button_actualizarPedido.Image = Properties.Resources.arrow_circle_double;
            button_actualizarPedido.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            button_actualizarPedido.Location = new System.Drawing.Point(7, 68);
            button_actualizarPedido.Name = "button_actualizarPedido";
            button_actualizarPedido.Size = new System.Drawing.Size(75, 23);
            button_actualizarPedido.TabIndex = 1;
            button_actualizarPedido.Text = "Actualizar";
            button_actualizarPedido.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            button_actualizarPedido.UseVisualStyleBackColor = true;
            button_actualizarPedido.Click += button_actualizarPedido_Click;
            // 
            // checkBox_autoBuscarPedido
            // 
            checkBox_autoBuscarPedido.Anchor = System.Windows.Forms.AnchorStyles.Top;
            checkBox_autoBuscarPedido.Location = new System.Drawing.Point(3, 109);
            checkBox_autoBuscarPedido.Name = "checkBox_autoBuscarPedido";
            checkBox_autoBuscarPedido.Size = new System.Drawing.Size(84, 47);
            checkBox_autoBuscarPedido.TabIndex = 3;
            checkBox_autoBuscarPedido.Text = "Auto buscar en producción";
            checkBox_autoBuscarPedido.UseVisualStyleBackColor = true;
            // 
            // label_sumaPedido
            // 
            label_sumaPedido.Anchor = System.Windows.Forms.AnchorStyles.Left;
            label_sumaPedido.AutoSize = true;
            label_sumaPedido.Location = new System.Drawing.Point(3, 179);
            label_sumaPedido.Name = "label_sumaPedido";
            label_sumaPedido.Size = new System.Drawing.Size(35, 13);
            label_sumaPedido.TabIndex = 4;
            label_sumaPedido.Text = "label5";
            // 
            // dataGridView_pedidosClientes
            // 
            dataGridView_pedidosClientes.AllowUserToAddRows = false;
            dataGridView_pedidosClientes.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            dataGridView_pedidosClientes.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.EnableAlwaysIncludeHeaderText;
            dataGridView_pedidosClientes.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridView_pedidosClientes.Dock = System.Windows.Forms.DockStyle.Fill;
            dataGridView_pedidosClientes.Location = new System.Drawing.Point(3, 3);
            dataGridView_pedidosClientes.Name = "dataGridView_pedidosClientes";
            dataGridView_pedidosClientes.ReadOnly = true;
            dataGridView_pedidosClientes.RowHeadersWidth = 15;
            dataGridView_pedidosClientes.Size = new System.Drawing.Size(868, 207);
            dataGridView_pedidosClientes.StandardTab = true;
            dataGridView_pedidosClientes.TabIndex = 1;
            dataGridView_pedidosClientes.SelectionChanged += dataGridView_pedidosClientes_SelectionChanged;
            // 
            // linkLabel_detallesProducto
            // 
            linkLabel_detallesProducto.Anchor = System.Windows.Forms.AnchorStyles.Left;
            linkLabel_detallesProducto.AutoSize = true;
            linkLabel_detallesProducto.Location = new System.Drawing.Point(165, 3);
            linkLabel_detallesProducto.Name = "linkLabel_detallesProducto";
            linkLabel_detallesProducto.Size = new System.Drawing.Size(108, 13);
            linkLabel_detallesProducto.TabIndex = 1;
            linkLabel_detallesProducto.TabStop = true;
            linkLabel_detallesProducto.Text = "Detalles del Producto";
            linkLabel_detallesProducto.LinkClicked += linkLabel_detallesProducto_LinkClicked;
            // 
            // linkLabel_calcularProduccion
            // 
            linkLabel_calcularProduccion.Anchor = System.Windows.Forms.AnchorStyles.Left;
            linkLabel_calcularProduccion.AutoSize = true;
            linkLabel_calcularProduccion.Location = new System.Drawing.Point(3, 3);
            linkLabel_calcularProduccion.Name = "linkLabel_calcularProduccion";
            linkLabel_calcularProduccion.Size = new System.Drawing.Size(102, 13);
            linkLabel_calcularProduccion.TabIndex = 0;
            linkLabel_calcularProduccion.TabStop = true;
            linkLabel_calcularProduccion.Text = "Cálcular Producción";
            linkLabel_calcularProduccion.LinkClicked += linkLabel_calcularProduccion_LinkClicked;
            // 
            // tableLayoutPanel3
            // 
            tableLayoutPanel3.ColumnCount = 1;
            tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tableLayoutPanel3.Controls.Add(dataGridView_produccion, 0, 0);
            tableLayoutPanel3.Dock = System.Windows.Forms.DockStyle.Fill;
            tableLayoutPanel3.Location = new System.Drawing.Point(3, 3);
            tableLayoutPanel3.Name = "tableLayoutPanel3";
            tableLayoutPanel3.RowCount = 1;
            tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tableLayoutPanel3.Size = new System.Drawing.Size(958, 230);
            tableLayoutPanel3.TabIndex = 7;
            // 
            // dataGridView_produccion
            // 
            dataGridView_produccion.AllowUserToAddRows = false;
            dataGridView_produccion.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            dataGridView_produccion.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            dataGridView_produccion.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.EnableAlwaysIncludeHeaderText;
            dataGridView_produccion.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridView_produccion.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { DGVCodProduccion, DGVCodProductoProduccion, DGVProductoProduccion, DGVKilos, DGVFechaProduccion, DGVEquipo, DGVKilosBatch, DGVBatchTurno, DGVTotalBatchs, DGVCalculoManual, DGVCodLinea, DGVLinea });
            dataGridView_produccion.Location = new System.Drawing.Point(3, 3);
            dataGridView_produccion.Name = "dataGridView_produccion";
            dataGridView_produccion.RowHeadersWidth = 15;
            dataGridView_produccion.Size = new System.Drawing.Size(952, 224);
            dataGridView_produccion.StandardTab = true;
            dataGridView_produccion.TabIndex = 0;
            dataGridView_produccion.CellBeginEdit += dataGridView_produccion_CellBeginEdit;
            dataGridView_produccion.CellEndEdit += dataGridView_produccion_CellEndEdit;
            dataGridView_produccion.SelectionChanged += dataGridView_produccion_SelectionChanged;
            // 
            // DGVCodProduccion
            // 
            DGVCodProduccion.HeaderText = "Código Producción";
            DGVCodProduccion.Name = "DGVCodProduccion";
            DGVCodProduccion.ReadOnly = true;
            DGVCodProduccion.Visible = false;
            // 
            // DGVCodProductoProduccion
            // 
            DGVCodProductoProduccion.HeaderText = "Código Producto";
            DGVCodProductoProduccion.Name = "DGVCodProductoProduccion";
            DGVCodProductoProduccion.ReadOnly = true;
            // 
            // DGVProductoProduccion
            // 
            DGVProductoProduccion.HeaderText = "Producto";
            DGVProductoProduccion.Name = "DGVProductoProduccion";
            DGVProductoProduccion.ReadOnly = true;
            // 
            // DGVKilos
            // 
            DGVKilos.HeaderText = "Kilos a producir";
            DGVKilos.Name = "DGVKilos";
            // 
            // DGVFechaProduccion
            // 
            DGVFechaProduccion.HeaderText = "Fecha Producción";
            DGVFechaProduccion.Name = "DGVFechaProduccion";
            // 
            // DGVEquipo
            // 
            DGVEquipo.HeaderText = "Equipo";
            DGVEquipo.Name = "DGVEquipo";
            // 
            // DGVKilosBatch
            // 
            DGVKilosBatch.HeaderText = "Kilos x Batch";
            DGVKilosBatch.Name = "DGVKilosBatch";
            DGVKilosBatch.ReadOnly = true;
            // 
            // DGVBatchTurno
            // 
            DGVBatchTurno.HeaderText = "Batchs x Turno";
            DGVBatchTurno.Name = "DGVBatchTurno";
            DGVBatchTurno.ReadOnly = true;
            DGVBatchTurno.Visible = false;
            // 
            // DGVTotalBatchs
            // 
            DGVTotalBatchs.HeaderText = "Total Batchs";
            DGVTotalBatchs.Name = "DGVTotalBatchs";
            // 
            // DGVCalculoManual
            // 
            DGVCalculoManual.HeaderText = "Cálculo Manual";
            DGVCalculoManual.Name = "DGVCalculoManual";
            // 
            // DGVCodLinea
            // 
            DGVCodLinea.HeaderText = "Código Linea";
            DGVCodLinea.Name = "DGVCodLinea";
            DGVCodLinea.ReadOnly = true;
            DGVCodLinea.Visible = false;
            // 
            // DGVLinea
            // 
            DGVLinea.HeaderText = "Linea Producción";
            DGVLinea.Name = "DGVLinea";
            DGVLinea.ReadOnly = true;
            // 
            // tableLayoutPanel4
            // 
            tableLayoutPanel4.ColumnCount = 9;
            tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 120F));
            tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 120F));
            tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 110F));
            tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            tableLayoutPanel4.Controls.Add(button_agregarProducto, 0, 0);
            tableLayoutPanel4.Controls.Add(button_quitarProducto, 1, 0);
            tableLayoutPanel4.Controls.Add(button_separar, 3, 0);
            tableLayoutPanel4.Controls.Add(button_combinar, 2, 0);
            tableLayoutPanel4.Controls.Add(button_validar, 7, 0);
            tableLayoutPanel4.Controls.Add(button_guardar, 8, 0);
            tableLayoutPanel4.Controls.Add(tableLayoutPanel5, 6, 0);
            tableLayoutPanel4.Controls.Add(button_contramuestra, 4, 0);
            tableLayoutPanel4.Dock = System.Windows.Forms.DockStyle.Fill;
            tableLayoutPanel4.Location = new System.Drawing.Point(0, 268);
            tableLayoutPanel4.Margin = new System.Windows.Forms.Padding(0);
            tableLayoutPanel4.Name = "tableLayoutPanel4";
            tableLayoutPanel4.RowCount = 1;
            tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tableLayoutPanel4.Size = new System.Drawing.Size(978, 30);
            tableLayoutPanel4.TabIndex = 8;
            // 
            // button_agregarProducto
            // 
            button_agregarProducto.Anchor = System.Windows.Forms.AnchorStyles.Left;
            button_agregarProducto.Image = Properties.Resources.plus;
            button_agregarProducto.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            button_agregarProducto.Location = new System.Drawing.Point(3, 3);
            button_agregarProducto.Name = "button_agregarProducto";
            button_agregarProducto.Size = new System.Drawing.Size(114, 23);
            button_agregarProducto.TabIndex = 1;
            button_agregarProducto.Text = "Agregar Producto";
            button_agregarProducto.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            button_agregarProducto.UseVisualStyleBackColor = true;
            button_agregarProducto.Click += button_agregarProducto_Click;
            // 
            // button_quitarProducto
            // 
            button_quitarProducto.Anchor = System.Windows.Forms.AnchorStyles.Left;
            button_quitarProducto.Image = Properties.Resources.minus;
            button_quitarProducto.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            button_quitarProducto.Location = new System.Drawing.Point(123, 3);
            button_quitarProducto.Name = "button_quitarProducto";
            button_quitarProducto.Size = new System.Drawing.Size(114, 23);
            button_quitarProducto.TabIndex = 2;
            button_quitarProducto.Text = "Quitar Producto   ";
            button_quitarProducto.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            button_quitarProducto.UseVisualStyleBackColor = true;
            button_quitarProducto.Click += button_quitarProducto_Click;
            // 
            // button_separar
            // 
            button_separar.Anchor = System.Windows.Forms.AnchorStyles.Left;
            button_separar.Image = Properties.Resources.arrow_split;
            button_separar.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            button_separar.Location = new System.Drawing.Point(323, 3);
            button_separar.Name = "button_separar";
            button_separar.Size = new System.Drawing.Size(74, 23);
            button_separar.TabIndex = 4;
            button_separar.Text = "Separar ";
            button_separar.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            button_separar.UseVisualStyleBackColor = true;
            button_separar.Click += button_separar_Click;
            // 
            // button_combinar
            // 
            button_combinar.Anchor = System.Windows.Forms.AnchorStyles.Left;
            button_combinar.Image = Properties.Resources.arrow_merge2;
            button_combinar.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            button_combinar.Location = new System.Drawing.Point(243, 3);
            button_combinar.Name = "button_combinar";
            button_combinar.Size = new System.Drawing.Size(74, 23);
            button_combinar.TabIndex = 3;
            button_combinar.Text = "Combinar";
            button_combinar.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            button_combinar.UseVisualStyleBackColor = true;
            button_combinar.Click += button_combinar_Click;
            // 
            // button_validar
            // 
            button_validar.Anchor = System.Windows.Forms.AnchorStyles.Left;
            button_validar.Image = Properties.Resources.tick;
            button_validar.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            button_validar.Location = new System.Drawing.Point(821, 3);
            button_validar.Name = "button_validar";
            button_validar.Size = new System.Drawing.Size(74, 23);
            button_validar.TabIndex = 6;
            button_validar.Text = "Validar   ";
            button_validar.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            button_validar.UseVisualStyleBackColor = true;
            button_validar.Click += button_validar_Click;
            // 
            // button_guardar
            // 
            button_guardar.Anchor = System.Windows.Forms.AnchorStyles.Left;
            button_guardar.Image = Properties.Resources.disk_black;
            button_guardar.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            button_guardar.Location = new System.Drawing.Point(901, 3);
            button_guardar.Name = "button_guardar";
            button_guardar.Size = new System.Drawing.Size(74, 23);
            button_guardar.TabIndex = 7;
            button_guardar.Text = "Guardar ";
            button_guardar.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            button_guardar.UseVisualStyleBackColor = true;
            button_guardar.Click += button_guardar_Click;
            // 
            // tableLayoutPanel5
            // 
            tableLayoutPanel5.ColumnCount = 1;
            tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            tableLayoutPanel5.Controls.Add(label_diferenciaEquipos, 0, 0);
            tableLayoutPanel5.Controls.Add(label_diferencia, 0, 1);
            tableLayoutPanel5.Dock = System.Windows.Forms.DockStyle.Fill;
            tableLayoutPanel5.Location = new System.Drawing.Point(590, 0);
            tableLayoutPanel5.Margin = new System.Windows.Forms.Padding(0);
            tableLayoutPanel5.Name = "tableLayoutPanel5";
            tableLayoutPanel5.RowCount = 2;
            tableLayoutPanel5.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            tableLayoutPanel5.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            tableLayoutPanel5.Size = new System.Drawing.Size(228, 30);
            tableLayoutPanel5.TabIndex = 7;
            // 
            // label_diferenciaEquipos
            // 
            label_diferenciaEquipos.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            label_diferenciaEquipos.AutoSize = true;
            label_diferenciaEquipos.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, (byte)0);
            label_diferenciaEquipos.ForeColor = System.Drawing.Color.Red;
            label_diferenciaEquipos.Location = new System.Drawing.Point(25, 2);
            label_diferenciaEquipos.Name = "label_diferenciaEquipos";
            label_diferenciaEquipos.Size = new System.Drawing.Size(200, 13);
            label_diferenciaEquipos.TabIndex = 4;
            label_diferenciaEquipos.Text = "Hay equipos con sobreproducción";
            label_diferenciaEquipos.Visible = false;
            // 
            // label_diferencia
            // 
            label_diferencia.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            label_diferencia.AutoSize = true;
            label_diferencia.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, (byte)0);
            label_diferencia.ForeColor = System.Drawing.Color.Red;
            label_diferencia.Location = new System.Drawing.Point(45, 17);
            label_diferencia.Name = "label_diferencia";
            label_diferencia.Size = new System.Drawing.Size(180, 13);
            label_diferencia.TabIndex = 1;
            label_diferencia.Text = "Existe producto con diferencia";
            label_diferencia.Visible = false;
            // 
            // button_contramuestra
            // 
            button_contramuestra.Anchor = System.Windows.Forms.AnchorStyles.None;
            button_contramuestra.Image = Properties.Resources.gear;
            button_contramuestra.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            button_contramuestra.Location = new System.Drawing.Point(405, 3);
            button_contramuestra.Name = "button_contramuestra";
            button_contramuestra.Size = new System.Drawing.Size(100, 23);
            button_contramuestra.TabIndex = 5;
            button_contramuestra.Text = "Contramuestra";
            button_contramuestra.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            button_contramuestra.UseVisualStyleBackColor = true;
            button_contramuestra.Click += button_contramuestra_Click;
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(tableLayoutPanel6);
            groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            groupBox1.Location = new System.Drawing.Point(3, 3);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new System.Drawing.Size(982, 54);
            groupBox1.TabIndex = 3;
            groupBox1.TabStop = false;
            groupBox1.Text = "Periodo de producción y linea de producción";
            // 
            // tableLayoutPanel6
            // 
            tableLayoutPanel6.ColumnCount = 5;
            tableLayoutPanel6.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 170F));
            tableLayoutPanel6.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            tableLayoutPanel6.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 200F));
            tableLayoutPanel6.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            tableLayoutPanel6.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 82F));
            tableLayoutPanel6.Controls.Add(label1, 0, 0);
            tableLayoutPanel6.Controls.Add(button_continuar, 4, 0);
            tableLayoutPanel6.Controls.Add(dateTimePicker_numeroSemana, 1, 0);
            tableLayoutPanel6.Dock = System.Windows.Forms.DockStyle.Fill;
            tableLayoutPanel6.Location = new System.Drawing.Point(3, 16);
            tableLayoutPanel6.Margin = new System.Windows.Forms.Padding(0);
            tableLayoutPanel6.Name = "tableLayoutPanel6";
            tableLayoutPanel6.RowCount = 1;
            tableLayoutPanel6.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tableLayoutPanel6.Size = new System.Drawing.Size(976, 35);
            tableLayoutPanel6.TabIndex = 7;
            // 
            // label1
            // 
            label1.Anchor = System.Windows.Forms.AnchorStyles.Left;
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(3, 11);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(161, 13);
            label1.TabIndex = 2;
            label1.Text = "Seleccione un dia de la semana:";
            // 
            // button_continuar
            // 
            button_continuar.Anchor = System.Windows.Forms.AnchorStyles.Left;
            button_continuar.Image = Properties.Resources.tick;
            button_continuar.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            button_continuar.Location = new System.Drawing.Point(897, 6);
            button_continuar.Name = "button_continuar";
            button_continuar.Size = new System.Drawing.Size(75, 23);
            button_continuar.TabIndex = 4;
            button_continuar.Text = "Continuar";
            button_continuar.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            button_continuar.UseVisualStyleBackColor = true;
            button_continuar.Click += button_continuar_Click;
            // 
            // dateTimePicker_numeroSemana
            // 
            dateTimePicker_numeroSemana.Anchor = System.Windows.Forms.AnchorStyles.Left;
            dateTimePicker_numeroSemana.Location = new System.Drawing.Point(173, 7);
            dateTimePicker_numeroSemana.Name = "dateTimePicker_numeroSemana";
            dateTimePicker_numeroSemana.Size = new System.Drawing.Size(199, 20);
            dateTimePicker_numeroSemana.TabIndex = 6;
            dateTimePicker_numeroSemana.ValueChanged += dateTimePicker_numeroSemana_ValueChanged;
            // 
            // label_semana
            // 
            label_semana.Anchor = System.Windows.Forms.AnchorStyles.Top;
            label_semana.AutoSize = true;
            label_semana.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, (byte)0);
            label_semana.Location = new System.Drawing.Point(469, 60);
            label_semana.Name = "label_semana";
            label_semana.Size = new System.Drawing.Size(50, 13);
            label_semana.TabIndex = 7;
            label_semana.Text = "semana";
            // 
            // dataGridViewTextBoxColumn1
            // 
            dataGridViewTextBoxColumn1.HeaderText = "Código Producto";
            dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            dataGridViewTextBoxColumn1.ReadOnly = true;
            dataGridViewTextBoxColumn1.Visible = false;
            dataGridViewTextBoxColumn1.Width = 111;
            // 
            // dataGridViewTextBoxColumn2
            // 
            dataGridViewTextBoxColumn2.HeaderText = "Producto";
            dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            dataGridViewTextBoxColumn2.ReadOnly = true;
            dataGridViewTextBoxColumn2.Visible = false;
            dataGridViewTextBoxColumn2.Width = 206;
            // 
            // dataGridViewTextBoxColumn3
            // 
            dataGridViewTextBoxColumn3.HeaderText = "Cantidad Calculada";
            dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
            dataGridViewTextBoxColumn3.ReadOnly = true;
            dataGridViewTextBoxColumn3.Width = 206;
            // 
            // dataGridViewTextBoxColumn4
            // 
            dataGridViewTextBoxColumn4.HeaderText = "Cantidad Actual";
            dataGridViewTextBoxColumn4.Name = "dataGridViewTextBoxColumn4";
            dataGridViewTextBoxColumn4.ReadOnly = true;
            dataGridViewTextBoxColumn4.Width = 205;
            // 
            // dataGridViewTextBoxColumn5
            // 
            dataGridViewTextBoxColumn5.HeaderText = "Diferencia";
            dataGridViewTextBoxColumn5.Name = "dataGridViewTextBoxColumn5";
            dataGridViewTextBoxColumn5.ReadOnly = true;
            dataGridViewTextBoxColumn5.Width = 206;
            // 
            // calendarColumn1
            // 
            calendarColumn1.HeaderText = "Fecha Consumo";
            calendarColumn1.Name = "calendarColumn1";
            calendarColumn1.ReadOnly = true;
            calendarColumn1.Width = 111;
            // 
            // calendarColumn2
            // 
            calendarColumn2.HeaderText = "Fecha Despacho";
            calendarColumn2.Name = "calendarColumn2";
            calendarColumn2.Width = 112;
            // 
            // calendarColumn3
            // 
            calendarColumn3.HeaderText = "Fecha Est. Producción";
            calendarColumn3.Name = "calendarColumn3";
            calendarColumn3.Width = 111;
            // 
            // dataGridViewTextBoxColumn6
            // 
            dataGridViewTextBoxColumn6.HeaderText = "codigo producto";
            dataGridViewTextBoxColumn6.Name = "dataGridViewTextBoxColumn6";
            dataGridViewTextBoxColumn6.Visible = false;
            // 
            // dataGridViewTextBoxColumn7
            // 
            dataGridViewTextBoxColumn7.HeaderText = "producto";
            dataGridViewTextBoxColumn7.Name = "dataGridViewTextBoxColumn7";
            dataGridViewTextBoxColumn7.Width = 206;
            // 
            // dataGridViewTextBoxColumn8
            // 
            dataGridViewTextBoxColumn8.HeaderText = "cantidad";
            dataGridViewTextBoxColumn8.Name = "dataGridViewTextBoxColumn8";
            dataGridViewTextBoxColumn8.Width = 206;
            // 
            // dataGridViewTextBoxColumn9
            // 
            dataGridViewTextBoxColumn9.HeaderText = "fecha produccion";
            dataGridViewTextBoxColumn9.Name = "dataGridViewTextBoxColumn9";
            dataGridViewTextBoxColumn9.Width = 205;
            // 
            // dataGridViewTextBoxColumn10
            // 
            dataGridViewTextBoxColumn10.HeaderText = "equipo";
            dataGridViewTextBoxColumn10.Name = "dataGridViewTextBoxColumn10";
            dataGridViewTextBoxColumn10.Width = 206;
            // 
            // dataGridViewTextBoxColumn11
            // 
            dataGridViewTextBoxColumn11.HeaderText = "cant. de batch";
            dataGridViewTextBoxColumn11.Name = "dataGridViewTextBoxColumn11";
            dataGridViewTextBoxColumn11.ReadOnly = true;
            dataGridViewTextBoxColumn11.Visible = false;
            // 
            // dataGridViewTextBoxColumn12
            // 
            dataGridViewTextBoxColumn12.HeaderText = "Código Producto";
            dataGridViewTextBoxColumn12.Name = "dataGridViewTextBoxColumn12";
            dataGridViewTextBoxColumn12.ReadOnly = true;
            dataGridViewTextBoxColumn12.Width = 141;
            // 
            // dataGridViewTextBoxColumn13
            // 
            dataGridViewTextBoxColumn13.HeaderText = "Producto";
            dataGridViewTextBoxColumn13.Name = "dataGridViewTextBoxColumn13";
            dataGridViewTextBoxColumn13.ReadOnly = true;
            dataGridViewTextBoxColumn13.Width = 142;
            // 
            // dataGridViewTextBoxColumn14
            // 
            dataGridViewTextBoxColumn14.HeaderText = "Kilos a producir";
            dataGridViewTextBoxColumn14.Name = "dataGridViewTextBoxColumn14";
            dataGridViewTextBoxColumn14.Width = 141;
            // 
            // calendarColumn4
            // 
            calendarColumn4.HeaderText = "Fecha Producción";
            calendarColumn4.Name = "calendarColumn4";
            calendarColumn4.Width = 142;
            // 
            // dataGridViewTextBoxColumn15
            // 
            dataGridViewTextBoxColumn15.HeaderText = "Código Equipo";
            dataGridViewTextBoxColumn15.Name = "dataGridViewTextBoxColumn15";
            dataGridViewTextBoxColumn15.ReadOnly = true;
            dataGridViewTextBoxColumn15.Visible = false;
            // 
            // dataGridViewTextBoxColumn16
            // 
            dataGridViewTextBoxColumn16.HeaderText = "Equipo";
            dataGridViewTextBoxColumn16.Name = "dataGridViewTextBoxColumn16";
            dataGridViewTextBoxColumn16.Width = 141;
            // 
            // dataGridViewTextBoxColumn17
            // 
            dataGridViewTextBoxColumn17.HeaderText = "Batch x Turno";
            dataGridViewTextBoxColumn17.Name = "dataGridViewTextBoxColumn17";
            dataGridViewTextBoxColumn17.ReadOnly = true;
            dataGridViewTextBoxColumn17.Visible = false;
            // 
            // dataGridViewTextBoxColumn18
            // 
            dataGridViewTextBoxColumn18.HeaderText = "Total Batchs";
            dataGridViewTextBoxColumn18.Name = "dataGridViewTextBoxColumn18";
            dataGridViewTextBoxColumn18.ReadOnly = true;
            dataGridViewTextBoxColumn18.Width = 142;
            // 
            // tableLayoutPanel1
            // 
            tableLayoutPanel1.ColumnCount = 1;
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tableLayoutPanel1.Controls.Add(label_semana, 0, 1);
            tableLayoutPanel1.Controls.Add(tableLayoutPanel2, 0, 2);
            tableLayoutPanel1.Controls.Add(groupBox1, 0, 0);
            tableLayoutPanel1.Controls.Add(splitContainer1, 0, 3);
            tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            tableLayoutPanel1.Location = new System.Drawing.Point(10, 10);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 4;
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 60F));
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tableLayoutPanel1.Size = new System.Drawing.Size(988, 661);
            tableLayoutPanel1.TabIndex = 4;
            // 
            // tableLayoutPanel2
            // 
            tableLayoutPanel2.ColumnCount = 6;
            tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 16.44737F));
            tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 16.44737F));
            tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 16.44737F));
            tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 16.44737F));
            tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 17.76315F));
            tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 16.44737F));
            tableLayoutPanel2.Controls.Add(linkLabel_resumenPedidos, 3, 0);
            tableLayoutPanel2.Controls.Add(linkLabel_calcularProduccion, 0, 0);
            tableLayoutPanel2.Controls.Add(linkLabel_detallesProducto, 1, 0);
            tableLayoutPanel2.Controls.Add(linkLabel_calcularProductosCompuestos, 4, 0);
            tableLayoutPanel2.Controls.Add(label_sumaProduccion, 5, 0);
            tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            tableLayoutPanel2.Location = new System.Drawing.Point(0, 80);
            tableLayoutPanel2.Margin = new System.Windows.Forms.Padding(0);
            tableLayoutPanel2.Name = "tableLayoutPanel2";
            tableLayoutPanel2.RowCount = 1;
            tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tableLayoutPanel2.Size = new System.Drawing.Size(988, 20);
            tableLayoutPanel2.TabIndex = 5;
            // 
            // linkLabel_calcularProductosCompuestos
            // 
            linkLabel_calcularProductosCompuestos.Anchor = System.Windows.Forms.AnchorStyles.Left;
            linkLabel_calcularProductosCompuestos.AutoSize = true;
            linkLabel_calcularProductosCompuestos.Location = new System.Drawing.Point(651, 3);
            linkLabel_calcularProductosCompuestos.Name = "linkLabel_calcularProductosCompuestos";
            linkLabel_calcularProductosCompuestos.Size = new System.Drawing.Size(168, 13);
            linkLabel_calcularProductosCompuestos.TabIndex = 4;
            linkLabel_calcularProductosCompuestos.TabStop = true;
            linkLabel_calcularProductosCompuestos.Text = "Recalcular productos compuestos";
            linkLabel_calcularProductosCompuestos.LinkClicked += linkLabel_calcularProductosCompuestos_LinkClicked;
            // 
            // label_sumaProduccion
            // 
            label_sumaProduccion.Anchor = System.Windows.Forms.AnchorStyles.Left;
            label_sumaProduccion.AutoSize = true;
            label_sumaProduccion.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, (byte)0);
            label_sumaProduccion.Location = new System.Drawing.Point(826, 3);
            label_sumaProduccion.Name = "label_sumaProduccion";
            label_sumaProduccion.Size = new System.Drawing.Size(41, 13);
            label_sumaProduccion.TabIndex = 5;
            label_sumaProduccion.Text = "label4";
            // 
            // splitContainer1
            // 
            splitContainer1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            splitContainer1.Location = new System.Drawing.Point(3, 103);
            splitContainer1.Name = "splitContainer1";
            splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            splitContainer1.Panel1.Controls.Add(tableLayoutPanel12);
            // 
            // splitContainer1.Panel2
            // 
            splitContainer1.Panel2.Controls.Add(tabControl2);
            splitContainer1.Size = new System.Drawing.Size(982, 555);
            splitContainer1.SplitterDistance = 302;
            splitContainer1.TabIndex = 6;
            // 
            // tableLayoutPanel12
            // 
            tableLayoutPanel12.ColumnCount = 1;
            tableLayoutPanel12.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tableLayoutPanel12.Controls.Add(tableLayoutPanel4, 0, 1);
            tableLayoutPanel12.Controls.Add(tabControl1, 0, 0);
            tableLayoutPanel12.Dock = System.Windows.Forms.DockStyle.Fill;
            tableLayoutPanel12.Location = new System.Drawing.Point(0, 0);
            tableLayoutPanel12.Name = "tableLayoutPanel12";
            tableLayoutPanel12.RowCount = 2;
            tableLayoutPanel12.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tableLayoutPanel12.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            tableLayoutPanel12.Size = new System.Drawing.Size(978, 298);
            tableLayoutPanel12.TabIndex = 1;
            // 
            // tabControl1
            // 
            tabControl1.Controls.Add(tabPage_produccionKilos);
            tabControl1.Controls.Add(tabPage_produccionUnidades);
            tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            tabControl1.Location = new System.Drawing.Point(3, 3);
            tabControl1.Name = "tabControl1";
            tabControl1.SelectedIndex = 0;
            tabControl1.Size = new System.Drawing.Size(972, 262);
            tabControl1.TabIndex = 0;
            tabControl1.Selected += tabControl1_Selected;
            // 
            // tabPage_produccionKilos
            // 
            tabPage_produccionKilos.Controls.Add(tableLayoutPanel3);
            tabPage_produccionKilos.Location = new System.Drawing.Point(4, 22);
            tabPage_produccionKilos.Name = "tabPage_produccionKilos";
            tabPage_produccionKilos.Padding = new System.Windows.Forms.Padding(3);
            tabPage_produccionKilos.Size = new System.Drawing.Size(964, 236);
            tabPage_produccionKilos.TabIndex = 0;
            tabPage_produccionKilos.Text = "Producción por kilos";
            tabPage_produccionKilos.UseVisualStyleBackColor = true;
            // 
            // tabPage_produccionUnidades
            // 
            tabPage_produccionUnidades.Controls.Add(tableLayoutPanel8);
            tabPage_produccionUnidades.Location = new System.Drawing.Point(4, 22);
            tabPage_produccionUnidades.Name = "tabPage_produccionUnidades";
            tabPage_produccionUnidades.Padding = new System.Windows.Forms.Padding(3);
            tabPage_produccionUnidades.Size = new System.Drawing.Size(964, 236);
            tabPage_produccionUnidades.TabIndex = 1;
            tabPage_produccionUnidades.Text = "Producción por unidades";
            tabPage_produccionUnidades.UseVisualStyleBackColor = true;
            // 
            // tableLayoutPanel8
            // 
            tableLayoutPanel8.ColumnCount = 1;
            tableLayoutPanel8.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tableLayoutPanel8.Controls.Add(dataGridView_produccionUnidades, 0, 0);
            tableLayoutPanel8.Dock = System.Windows.Forms.DockStyle.Fill;
            tableLayoutPanel8.Location = new System.Drawing.Point(3, 3);
            tableLayoutPanel8.Name = "tableLayoutPanel8";
            tableLayoutPanel8.RowCount = 1;
            tableLayoutPanel8.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tableLayoutPanel8.Size = new System.Drawing.Size(958, 230);
            tableLayoutPanel8.TabIndex = 0;
            // 
            // dataGridView_produccionUnidades
            // 
            dataGridView_produccionUnidades.AllowUserToAddRows = false;
            dataGridView_produccionUnidades.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.EnableAlwaysIncludeHeaderText;
            dataGridView_produccionUnidades.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridView_produccionUnidades.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { DGVUCodProduccion, DGVUCodPedido, DGVUCodProducto, DGVUCodFormato, DGVUProducto, DGVUTamano, DGVUMedida, DGVUCantidad, DGVUTemperatura, DGVUTiempo, DGVUFechaProduccion, DGVUFechaDespacho, DGVUEquipo, DGVUMaxBolsas, DGVUBatchNumero, DGVUCalculoManual, DGVUContramuestra, DGVUCodLinea, DGVULinea, DGVUMerma });
            dataGridView_produccionUnidades.Dock = System.Windows.Forms.DockStyle.Fill;
            dataGridView_produccionUnidades.Location = new System.Drawing.Point(3, 3);
            dataGridView_produccionUnidades.Name = "dataGridView_produccionUnidades";
            dataGridView_produccionUnidades.RowHeadersWidth = 15;
            dataGridView_produccionUnidades.Size = new System.Drawing.Size(952, 224);
            dataGridView_produccionUnidades.StandardTab = true;
            dataGridView_produccionUnidades.TabIndex = 1;
            dataGridView_produccionUnidades.CellEndEdit += dataGridView_produccionUnidades_CellEndEdit;
            dataGridView_produccionUnidades.SelectionChanged += dataGridView_produccionUnidades_SelectionChanged;
            // 
            // DGVUCodProduccion
            // 
            DGVUCodProduccion.HeaderText = "Código Producción";
            DGVUCodProduccion.Name = "DGVUCodProduccion";
            DGVUCodProduccion.ReadOnly = true;
            DGVUCodProduccion.Visible = false;
            // 
            // DGVUCodPedido
            // 
            DGVUCodPedido.HeaderText = "Código Pedido";
            DGVUCodPedido.Name = "DGVUCodPedido";
            DGVUCodPedido.ReadOnly = true;
            DGVUCodPedido.Visible = false;
            // 
            // DGVUCodProducto
            // 
            DGVUCodProducto.HeaderText = "Código Producto";
            DGVUCodProducto.Name = "DGVUCodProducto";
            DGVUCodProducto.ReadOnly = true;
            DGVUCodProducto.Visible = false;
            // 
            // DGVUCodFormato
            // 
            DGVUCodFormato.HeaderText = "Código Formato";
            DGVUCodFormato.Name = "DGVUCodFormato";
            DGVUCodFormato.ReadOnly = true;
            DGVUCodFormato.Width = 81;
            // 
            // DGVUProducto
            // 
            DGVUProducto.HeaderText = "Producto";
            DGVUProducto.Name = "DGVUProducto";
            DGVUProducto.ReadOnly = true;
            DGVUProducto.Width = 80;
            // 
            // DGVUTamano
            // 
            DGVUTamano.HeaderText = "Tamaño";
            DGVUTamano.Name = "DGVUTamano";
            DGVUTamano.ReadOnly = true;
            DGVUTamano.Visible = false;
            // 
            // DGVUMedida
            // 
            DGVUMedida.HeaderText = "Medida";
            DGVUMedida.Name = "DGVUMedida";
            DGVUMedida.ReadOnly = true;
            DGVUMedida.Width = 81;
            // 
            // DGVUCantidad
            // 
            DGVUCantidad.HeaderText = "Unidades a producir";
            DGVUCantidad.Name = "DGVUCantidad";
            DGVUCantidad.Width = 80;
            // 
            // DGVUTemperatura
            // 
            DGVUTemperatura.HeaderText = "Temperatura Cocción";
            DGVUTemperatura.Name = "DGVUTemperatura";
            DGVUTemperatura.ReadOnly = true;
            DGVUTemperatura.Width = 81;
            // 
            // DGVUTiempo
            // 
            DGVUTiempo.HeaderText = "Tiempo Cocción";
            DGVUTiempo.Name = "DGVUTiempo";
            DGVUTiempo.ReadOnly = true;
            // 
            // DGVUFechaProduccion
            // 
            DGVUFechaProduccion.HeaderText = "Fecha Producción";
            DGVUFechaProduccion.Name = "DGVUFechaProduccion";
            DGVUFechaProduccion.Width = 80;
            // 
            // DGVUFechaDespacho
            // 
            DGVUFechaDespacho.HeaderText = "Fecha Despacho";
            DGVUFechaDespacho.Name = "DGVUFechaDespacho";
            DGVUFechaDespacho.Width = 81;
            // 
            // DGVUEquipo
            // 
            DGVUEquipo.HeaderText = "Equipo";
            DGVUEquipo.Name = "DGVUEquipo";
            DGVUEquipo.Width = 80;
            // 
            // DGVUMaxBolsas
            // 
            DGVUMaxBolsas.HeaderText = "Máximo de Bolsas";
            DGVUMaxBolsas.Name = "DGVUMaxBolsas";
            DGVUMaxBolsas.ReadOnly = true;
            DGVUMaxBolsas.Visible = false;
            // 
            // DGVUBatchNumero
            // 
            DGVUBatchNumero.HeaderText = "Batch Número";
            DGVUBatchNumero.Name = "DGVUBatchNumero";
            DGVUBatchNumero.Width = 81;
            // 
            // DGVUCalculoManual
            // 
            DGVUCalculoManual.HeaderText = "Cálculo Manual";
            DGVUCalculoManual.Name = "DGVUCalculoManual";
            DGVUCalculoManual.Width = 80;
            // 
            // DGVUContramuestra
            // 
            DGVUContramuestra.HeaderText = "Contramuestra";
            DGVUContramuestra.Name = "DGVUContramuestra";
            DGVUContramuestra.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            DGVUContramuestra.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // 
            // DGVUCodLinea
            // 
            DGVUCodLinea.HeaderText = "Código Linea";
            DGVUCodLinea.Name = "DGVUCodLinea";
            DGVUCodLinea.ReadOnly = true;
            DGVUCodLinea.Visible = false;
            // 
            // DGVULinea
            // 
            DGVULinea.HeaderText = "Linea Producción";
            DGVULinea.Name = "DGVULinea";
            DGVULinea.ReadOnly = true;
            DGVULinea.Width = 81;
            // 
            // DGVUMerma
            // 
            DGVUMerma.DataPropertyName = "Merma";
            DGVUMerma.HeaderText = "Merma";
            DGVUMerma.Name = "DGVUMerma";
            DGVUMerma.ReadOnly = true;
            DGVUMerma.Visible = false;
            // 
            // contextMenuStrip1
            // 
            contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { agregarProductoPedidoToolStripMenuItem, agregarProductoCompuestoToolStripMenuItem, agregarProductoDesdeMinutaToolStripMenuItem, agregarCualquierProductoToolStripMenuItem });
            contextMenuStrip1.Name = "contextMenuStrip1";
            contextMenuStrip1.Size = new System.Drawing.Size(253, 92);
            // 
            // agregarProductoPedidoToolStripMenuItem
            // 
            agregarProductoPedidoToolStripMenuItem.Name = "agregarProductoPedidoToolStripMenuItem";
            agregarProductoPedidoToolStripMenuItem.Size = new System.Drawing.Size(252, 22);
            agregarProductoPedidoToolStripMenuItem.Text = "Agregar producto pedido...";
            agregarProductoPedidoToolStripMenuItem.Click += agregarProductoPedidoToolStripMenuItem_Click;
            // 
            // agregarProductoCompuestoToolStripMenuItem
            // 
            agregarProductoCompuestoToolStripMenuItem.Name = "agregarProductoCompuestoToolStripMenuItem";
            agregarProductoCompuestoToolStripMenuItem.Size = new System.Drawing.Size(252, 22);
            agregarProductoCompuestoToolStripMenuItem.Text = "Agregar producto compuesto...";
            agregarProductoCompuestoToolStripMenuItem.Click += agregarProductoCompuestoToolStripMenuItem_Click;
            // 
            // agregarProductoDesdeMinutaToolStripMenuItem
            // 
            agregarProductoDesdeMinutaToolStripMenuItem.Name = "agregarProductoDesdeMinutaToolStripMenuItem";
            agregarProductoDesdeMinutaToolStripMenuItem.Size = new System.Drawing.Size(252, 22);
            agregarProductoDesdeMinutaToolStripMenuItem.Text = "Agregar producto desde minuta...";
            agregarProductoDesdeMinutaToolStripMenuItem.Click += agregarProductoDesdeMinutaToolStripMenuItem_Click;
            // 
            // agregarCualquierProductoToolStripMenuItem
            // 
            agregarCualquierProductoToolStripMenuItem.Name = "agregarCualquierProductoToolStripMenuItem";
            agregarCualquierProductoToolStripMenuItem.Size = new System.Drawing.Size(252, 22);
            agregarCualquierProductoToolStripMenuItem.Text = "Agregar cualquier producto...";
            agregarCualquierProductoToolStripMenuItem.Click += agregarCualquierProductoToolStripMenuItem_Click;
            // 
            // contextMenuStrip2
            // 
            contextMenuStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { agregarCódigoDesdePedidosToolStripMenuItem, agregarCódigoDesdeProductoCompuestosToolStripMenuItem });
            contextMenuStrip2.Name = "contextMenuStrip2";
            contextMenuStrip2.Size = new System.Drawing.Size(325, 48);
            // 
            // agregarCódigoDesdePedidosToolStripMenuItem
            // 
            agregarCódigoDesdePedidosToolStripMenuItem.Name = "agregarCódigoDesdePedidosToolStripMenuItem";
            agregarCódigoDesdePedidosToolStripMenuItem.Size = new System.Drawing.Size(324, 22);
            agregarCódigoDesdePedidosToolStripMenuItem.Text = "Agregar código desde pedidos...";
            agregarCódigoDesdePedidosToolStripMenuItem.Click += agregarCódigoDesdePedidosToolStripMenuItem_Click;
            // 
            // agregarCódigoDesdeProductoCompuestosToolStripMenuItem
            // 
            agregarCódigoDesdeProductoCompuestosToolStripMenuItem.Name = "agregarCódigoDesdeProductoCompuestosToolStripMenuItem";
            agregarCódigoDesdeProductoCompuestosToolStripMenuItem.Size = new System.Drawing.Size(324, 22);
            agregarCódigoDesdeProductoCompuestosToolStripMenuItem.Text = "Agregar código desde productos compuestos...";
            agregarCódigoDesdeProductoCompuestosToolStripMenuItem.Click += agregarCódigoDesdeProductoCompuestosToolStripMenuItem_Click;
            // 
            // G_Produccion
            // 
            AcceptButton = button_continuar;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(1008, 681);
            Controls.Add(tableLayoutPanel1);
            Name = "G_Produccion";
            Padding = new System.Windows.Forms.Padding(10);
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            Text = "Administrar Producción";
            ResizeEnd += G_Produccion_ResizeEnd;
            Resize += G_Produccion_Resize;
            tabControl2.ResumeLayout(false);
            tabPage_totalizadoProductos.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)dataGridView_totalProduccion).EndInit();
            tabPage_totalizadoEquipos.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)dataGridView_totalEquipos).EndInit();
            tabPage_totalizadoEquiposUnidades.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)dataGridView_totalizadoEquiposUnidades).EndInit();
            tabPage_planificacionSemanal.ResumeLayout(false);
            tableLayoutPanel7.ResumeLayout(false);
            tableLayoutPanel7.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)dataGridView_planificacionSemanal).EndInit();
            tableLayoutPanel9.ResumeLayout(false);
            tableLayoutPanel9.PerformLayout();
            tabPage_planificacionSemanalUN.ResumeLayout(false);
            tableLayoutPanel10.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)dataGridView_planificacionSemanalUN).EndInit();
            tableLayoutPanel11.ResumeLayout(false);
            tableLayoutPanel13.ResumeLayout(false);
            tableLayoutPanel14.ResumeLayout(false);
            tableLayoutPanel14.PerformLayout();
            tabPage_detalleDescompuesto.ResumeLayout(false);
            tableLayoutPanel17.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)dataGridView_detalleDescompuesto).EndInit();
            tableLayoutPanel18.ResumeLayout(false);
            tabPage_pedidosCliente.ResumeLayout(false);
            tableLayoutPanel15.ResumeLayout(false);
            tableLayoutPanel16.ResumeLayout(false);
            tableLayoutPanel16.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)dataGridView_pedidosClientes).EndInit();
            tableLayoutPanel3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)dataGridView_produccion).EndInit();
            tableLayoutPanel4.ResumeLayout(false);
            tableLayoutPanel5.ResumeLayout(false);
            tableLayoutPanel5.PerformLayout();
            groupBox1.ResumeLayout(false);
            tableLayoutPanel6.ResumeLayout(false);
            tableLayoutPanel6.PerformLayout();
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            tableLayoutPanel2.ResumeLayout(false);
            tableLayoutPanel2.PerformLayout();
            splitContainer1.Panel1.ResumeLayout(false);
            splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)splitContainer1).EndInit();
            splitContainer1.ResumeLayout(false);
            tableLayoutPanel12.ResumeLayout(false);
            tabControl1.ResumeLayout(false);
            tabPage_produccionKilos.ResumeLayout(false);
            tabPage_produccionUnidades.ResumeLayout(false);
            tableLayoutPanel8.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)dataGridView_produccionUnidades).EndInit();
            contextMenuStrip1.ResumeLayout(false);
            contextMenuStrip2.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
