namespace Produccion
{
    partial class G_Informes
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.Windows.Forms.FlowLayoutPanel flowLayoutPanel_fecha = new System.Windows.Forms.FlowLayoutPanel();
            System.Windows.Forms.FlowLayoutPanel flowLayoutPanel_IP = new System.Windows.Forms.FlowLayoutPanel();
            System.Windows.Forms.FlowLayoutPanel flowLayoutPanel_RC = new System.Windows.Forms.FlowLayoutPanel();
            System.Windows.Forms.FlowLayoutPanel flowLayoutPanel_PC = new System.Windows.Forms.FlowLayoutPanel();
            System.Windows.Forms.FlowLayoutPanel flowLayoutPanel_ES = new System.Windows.Forms.FlowLayoutPanel();
            System.Windows.Forms.FlowLayoutPanel flowLayoutPanel_ID = new System.Windows.Forms.FlowLayoutPanel();
            System.Windows.Forms.FlowLayoutPanel flowLayoutPanel_KG = new System.Windows.Forms.FlowLayoutPanel();
            System.Windows.Forms.FlowLayoutPanel flowLayoutPanel_UN = new System.Windows.Forms.FlowLayoutPanel();
            System.Windows.Forms.Panel panel_recetaCalculada = new System.Windows.Forms.Panel();
            System.Windows.Forms.SplitContainer splitContainer_IP = new System.Windows.Forms.SplitContainer();
            System.Windows.Forms.SplitContainer splitContainer_ID = new System.Windows.Forms.SplitContainer();
            System.Windows.Forms.TabPage tabPage_preparacion = new System.Windows.Forms.TabPage("Preparación");
            System.Windows.Forms.TabPage tabPage_recetaPC = new System.Windows.Forms.TabPage("Prep. Productos Compuestos");
            System.Windows.Forms.TabPage tabPage_envasado = new System.Windows.Forms.TabPage("Envasado");
            System.Windows.Forms.TabPage tabPage_detalleDespacho = new System.Windows.Forms.TabPage("Detalle Despacho");
            tabPage_planificacionKG = new System.Windows.Forms.TabPage("Planificación KG");
            tabPage_planificacionUN = new System.Windows.Forms.TabPage("Planificación UN");
            tabControl2 = new System.Windows.Forms.TabControl();
            dateTimePicker_fechaProduccion = new System.Windows.Forms.DateTimePicker();
            checkedListBox_equipos = new System.Windows.Forms.CheckedListBox();
            button_continuarIP = new System.Windows.Forms.Button();
            button_imprimirReceta = new System.Windows.Forms.Button();
            dataGridView_resumen = new System.Windows.Forms.DataGridView();
            dataGridView_receta = new System.Windows.Forms.DataGridView();
            textBox_kilosReceta = new System.Windows.Forms.TextBox();
            comboBox_selMedida = new System.Windows.Forms.ComboBox();
            button_calcularReceta = new System.Windows.Forms.Button();
            comboBox_equipoAgregaPreparacion = new System.Windows.Forms.ComboBox();
            button_imprimirRecetaCalculada = new System.Windows.Forms.Button();
            dataGridView_recetaCalculada = new System.Windows.Forms.DataGridView();
            contextMenuStrip_imprimir = new System.Windows.Forms.ContextMenuStrip(components);
            imprimirTodoPreparacionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem("Imprimir todo (preparación)");
            imprimirSeleccionadoPreparacionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem("Imprimir seleccionado (preparación)");
            imprimirTodoProduccionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem("Imprimir todo (producción)");
            imprimirSeleccionadoProduccionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem("Imprimir seleccionado (producción)");
            listBox_lineasProdPrepComp = new System.Windows.Forms.ListBox();
            comboBox_lineaProduccion = new System.Windows.Forms.ComboBox();
            button_actualizarRecetaPC = new System.Windows.Forms.Button();
            button_informeRecetaPC = new System.Windows.Forms.Button();
            dataGridView_recetaPC = new System.Windows.Forms.DataGridView();
            comboBox_lineaProduccionES = new System.Windows.Forms.ComboBox();
            checkBox_ESsoloCompuestos = new System.Windows.Forms.CheckBox();
            checkBox_totalizarEnvSem = new System.Windows.Forms.CheckBox();
            button_actualizarEnvasado = new System.Windows.Forms.Button();
            button_informeEnvasado = new System.Windows.Forms.Button();
            dataGridView_envasado2 = new System.Windows.Forms.DataGridView();
            dateTimePicker_fechaDespacho = new System.Windows.Forms.DateTimePicker();
            checkBox_totalizarPor = new System.Windows.Forms.CheckBox();
            checkBoxComboBox_puntosConsumo = new PresentationControls.CheckBoxComboBox();
            button_continuarID = new System.Windows.Forms.Button();
            button_imprimirID = new System.Windows.Forms.Button();
            label_sumaPrecarga = new System.Windows.Forms.Label();
            dataGridView_detalleDespacho = new System.Windows.Forms.DataGridView();
            dataGridView_detalleNOdespacho = new System.Windows.Forms.DataGridView();
            DGVDCodPedido = new System.Windows.Forms.DataGridViewTextBoxColumn();
            contextMenuStrip_infoPrecarga = new System.Windows.Forms.ContextMenuStrip(components);
            imprimirTODOToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem("Imprimir todo");
            imprimirPedidoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem("Imprimir pedido seleccionado");
            listBox_equiposPlanKG = new System.Windows.Forms.ListBox();
            comboBox_filtroColumnaKG = new System.Windows.Forms.ComboBox();
            button_calcularPlanificacionKG = new System.Windows.Forms.Button();
            button_imprimirPlanificacionKG = new System.Windows.Forms.Button();
            dataGridView_planificacionSemanal = new System.Windows.Forms.DataGridView();
            DGVPSBatchLunes = new System.Windows.Forms.DataGridViewTextBoxColumn();
            DGVPSKilosLunes = new System.Windows.Forms.DataGridViewTextBoxColumn();
            DGVPSBatchMartes = new System.Windows.Forms.DataGridViewTextBoxColumn();
            DGVPSKilosMartes = new System.Windows.Forms.DataGridViewTextBoxColumn();
            DGVPSBatchMiercoles = new System.Windows.Forms.DataGridViewTextBoxColumn();
            DGVPSKilosMiercoles = new System.Windows.Forms.DataGridViewTextBoxColumn();
            DGVPSBatchJueves = new System.Windows.Forms.DataGridViewTextBoxColumn();
            DGVPSKilosJueves = new System.Windows.Forms.DataGridViewTextBoxColumn();
            DGVPSBatchViernes = new System.Windows.Forms.DataGridViewTextBoxColumn();
            DGVPSKilosViernes = new System.Windows.Forms.DataGridViewTextBoxColumn();
            DGVPSBatchSabado = new System.Windows.Forms.DataGridViewTextBoxColumn();
            DGVPSKilosSabado = new System.Windows.Forms.DataGridViewTextBoxColumn();
            listBox_equiposPlanUN = new System.Windows.Forms.ListBox();
            button_calcularPlanificacionUN = new System.Windows.Forms.Button();
            button_imprimirPlanificacionUn = new System.Windows.Forms.Button();
            dataGridView_planificacionSemanalUN = new System.Windows.Forms.DataGridView();
            SuspendLayout();
            // 
            // fecha de producción (común a preparación, envasado y productos compuestos)
            // 
            flowLayoutPanel_fecha.Dock = System.Windows.Forms.DockStyle.Top;
            flowLayoutPanel_fecha.AutoSize = true;
            dateTimePicker_fechaProduccion.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            dateTimePicker_fechaProduccion.Width = 110;
            flowLayoutPanel_fecha.Controls.AddRange(new System.Windows.Forms.Control[] { Etiqueta("Fecha producción:"), dateTimePicker_fechaProduccion });
            // 
            // tabControl2
            // 
            tabControl2.Dock = System.Windows.Forms.DockStyle.Fill;
            tabControl2.TabPages.AddRange(new System.Windows.Forms.TabPage[] { tabPage_preparacion, tabPage_recetaPC, tabPage_envasado, tabPage_detalleDespacho, tabPage_planificacionKG, tabPage_planificacionUN });
            tabControl2.Selected += tabControl2_Selected;
            // 
            // tabPage_preparacion
            // 
            flowLayoutPanel_IP.Dock = System.Windows.Forms.DockStyle.Top;
            flowLayoutPanel_IP.AutoSize = true;
            checkedListBox_equipos.CheckOnClick = true;
            checkedListBox_equipos.Size = new System.Drawing.Size(220, 64);
            button_continuarIP.Text = "Continuar";
            button_continuarIP.Click += button_continuarIP_Click;
            button_imprimirReceta.Text = "Imprimir";
            button_imprimirReceta.Click += button_imprimirReceta_Click;
            flowLayoutPanel_IP.Controls.AddRange(new System.Windows.Forms.Control[] { Etiqueta("Equipos:"), checkedListBox_equipos, button_continuarIP, button_imprimirReceta });
            Grilla(dataGridView_resumen, "dataGridView_resumen");
            dataGridView_resumen.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            dataGridView_resumen.MultiSelect = false;
            Grilla(dataGridView_receta, "dataGridView_receta");
            splitContainer_IP.Dock = System.Windows.Forms.DockStyle.Fill;
            splitContainer_IP.Panel1.Controls.Add(dataGridView_resumen);
            splitContainer_IP.Panel2.Controls.Add(dataGridView_receta);
            // receta calculada para una cantidad de kilos
            panel_recetaCalculada.Dock = System.Windows.Forms.DockStyle.Bottom;
            panel_recetaCalculada.Height = 210;
            flowLayoutPanel_RC.Dock = System.Windows.Forms.DockStyle.Top;
            flowLayoutPanel_RC.AutoSize = true;
            textBox_kilosReceta.Name = "textBox_kilosReceta";
            textBox_kilosReceta.Click += textBox_kilosReceta_Click;
            textBox_kilosReceta.Enter += textBox_kilosReceta_Enter;
            textBox_kilosReceta.Leave += textBox_kilosReceta_Leave;
            textBox_kilosReceta.TextChanged += textBox_kilosReceta_TextChanged;
            comboBox_selMedida.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            comboBox_selMedida.Items.AddRange(new object[] { "Kg y Lt", "Gr y Cc" });
            comboBox_selMedida.SelectedIndex = 0;
            button_calcularReceta.Text = "Calcular";
            button_calcularReceta.Click += button_calcularReceta_Click;
            comboBox_equipoAgregaPreparacion.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            comboBox_equipoAgregaPreparacion.Width = 160;
            button_imprimirRecetaCalculada.Text = "Agregar a producción";
            button_imprimirRecetaCalculada.AutoSize = true;
            button_imprimirRecetaCalculada.Click += button_imprimirRecetaCalculada_Click;
            flowLayoutPanel_RC.Controls.AddRange(new System.Windows.Forms.Control[] { Etiqueta("Kilos receta:"), textBox_kilosReceta, comboBox_selMedida, button_calcularReceta, Etiqueta("Equipo:"), comboBox_equipoAgregaPreparacion, button_imprimirRecetaCalculada });
            Grilla(dataGridView_recetaCalculada, "dataGridView_recetaCalculada");
            foreach (string[] c in new[] { new[] { "DGVCPCodMaterial", "Código Material" }, new[] { "DGVCPCodDerivado", "Código Derivado" }, new[] { "DGVCPCodInsumo", "Código Insumo" },
                new[] { "DGVCPPosicion", "Posición" }, new[] { "DGVCPInsumo", "Insumo" }, new[] { "DGVCPCantidadBase", "Cantidad Base" }, new[] { "DGVCPCantidad", "Cantidad" },
                new[] { "DGVCPMedida", "Medida" }, new[] { "DGVCPTiempo", "Tiempo" }, new[] { "DGVCPObservacion", "Observación" } })
                dataGridView_recetaCalculada.Columns.Add(c[0], c[1]);
            dataGridView_recetaCalculada.Columns["DGVCPCodMaterial"].Visible = false;
            dataGridView_recetaCalculada.Columns["DGVCPCodDerivado"].Visible = false;
            panel_recetaCalculada.Controls.Add(dataGridView_recetaCalculada);
            panel_recetaCalculada.Controls.Add(flowLayoutPanel_RC);
            tabPage_preparacion.Controls.Add(splitContainer_IP);
            tabPage_preparacion.Controls.Add(panel_recetaCalculada);
            tabPage_preparacion.Controls.Add(flowLayoutPanel_IP);
            // 
            // contextMenuStrip_imprimir
            // 
            contextMenuStrip_imprimir.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { imprimirTodoPreparacionToolStripMenuItem, imprimirSeleccionadoPreparacionToolStripMenuItem, imprimirTodoProduccionToolStripMenuItem, imprimirSeleccionadoProduccionToolStripMenuItem });
            imprimirTodoPreparacionToolStripMenuItem.Click += imprimirTodoPreparacionToolStripMenuItem_Click;
            imprimirSeleccionadoPreparacionToolStripMenuItem.Click += imprimirSeleccionadoPreparacionToolStripMenuItem_Click;
            // 
            // tabPage_recetaPC
            // 
            flowLayoutPanel_PC.Dock = System.Windows.Forms.DockStyle.Top;
            flowLayoutPanel_PC.AutoSize = true;
            listBox_lineasProdPrepComp.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            listBox_lineasProdPrepComp.Size = new System.Drawing.Size(200, 64);
            comboBox_lineaProduccion.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            comboBox_lineaProduccion.Width = 160;
            button_actualizarRecetaPC.Text = "Actualizar";
            button_actualizarRecetaPC.Click += button_actualizarRecetaPC_Click;
            button_informeRecetaPC.Text = "Imprimir";
            button_informeRecetaPC.Click += button_informeRecetaPC_Click;
            flowLayoutPanel_PC.Controls.AddRange(new System.Windows.Forms.Control[] { Etiqueta("Lineas:"), listBox_lineasProdPrepComp, Etiqueta("Linea del informe:"), comboBox_lineaProduccion, button_actualizarRecetaPC, button_informeRecetaPC });
            Grilla(dataGridView_recetaPC, "dataGridView_recetaPC");
            tabPage_recetaPC.Controls.Add(dataGridView_recetaPC);
            tabPage_recetaPC.Controls.Add(flowLayoutPanel_PC);
            // 
            // tabPage_envasado
            // 
            flowLayoutPanel_ES.Dock = System.Windows.Forms.DockStyle.Top;
            flowLayoutPanel_ES.AutoSize = true;
            comboBox_lineaProduccionES.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            comboBox_lineaProduccionES.Width = 160;
            checkBox_ESsoloCompuestos.Text = "Solo productos compuestos";
            checkBox_ESsoloCompuestos.AutoSize = true;
            checkBox_totalizarEnvSem.Text = "Totalizar por formato";
            checkBox_totalizarEnvSem.AutoSize = true;
            button_actualizarEnvasado.Text = "Actualizar";
            button_actualizarEnvasado.Click += button_actualizarEnvasado_Click;
            button_informeEnvasado.Text = "Imprimir";
            button_informeEnvasado.Click += button_informeEnvasado_Click;
            flowLayoutPanel_ES.Controls.AddRange(new System.Windows.Forms.Control[] { Etiqueta("Linea:"), comboBox_lineaProduccionES, checkBox_ESsoloCompuestos, checkBox_totalizarEnvSem, button_actualizarEnvasado, button_informeEnvasado });
            Grilla(dataGridView_envasado2, "dataGridView_envasado2");
            tabPage_envasado.Controls.Add(dataGridView_envasado2);
            tabPage_envasado.Controls.Add(flowLayoutPanel_ES);
            // 
            // tabPage_detalleDespacho
            // 
            flowLayoutPanel_ID.Dock = System.Windows.Forms.DockStyle.Top;
            flowLayoutPanel_ID.AutoSize = true;
            dateTimePicker_fechaDespacho.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            dateTimePicker_fechaDespacho.Width = 110;
            dateTimePicker_fechaDespacho.ValueChanged += dateTimePicker_fechaDespacho_ValueChanged;
            checkBox_totalizarPor.Text = "Totalizar por punto de consumo:";
            checkBox_totalizarPor.AutoSize = true;
            checkBox_totalizarPor.CheckedChanged += checkBox_totalizarPor_CheckedChanged;
            checkBoxComboBox_puntosConsumo.Width = 250;
            checkBoxComboBox_puntosConsumo.Enabled = false;
            button_continuarID.Text = "Continuar";
            button_continuarID.Click += button_continuarID_Click;
            button_imprimirID.Text = "Imprimir";
            button_imprimirID.Enabled = false;
            button_imprimirID.Click += button_imprimirID_Click;
            label_sumaPrecarga.AutoSize = true;
            label_sumaPrecarga.Margin = new System.Windows.Forms.Padding(3, 8, 3, 0);
            label_sumaPrecarga.Text = "Suma: 0";
            flowLayoutPanel_ID.Controls.AddRange(new System.Windows.Forms.Control[] { Etiqueta("Fecha despacho:"), dateTimePicker_fechaDespacho, checkBox_totalizarPor, checkBoxComboBox_puntosConsumo, button_continuarID, button_imprimirID, label_sumaPrecarga });
            Grilla(dataGridView_detalleDespacho, "dataGridView_detalleDespacho");
            Grilla(dataGridView_detalleNOdespacho, "dataGridView_detalleNOdespacho");
            DGVDCodPedido.Name = "DGVDCodPedido";
            DGVDCodPedido.HeaderText = "Código Pedido";
            dataGridView_detalleDespacho.Columns.Add(DGVDCodPedido);
            dataGridView_detalleNOdespacho.Columns.Add("DGVDNCodPedido", "Código Pedido");
            foreach (string[] c in new[] { new[] { "Cliente", "Cliente" }, new[] { "PuntoConsumo", "Punto Consumo" }, new[] { "Direccion", "Dirección" }, new[] { "FechaDespacho", "Fecha Despacho" },
                new[] { "CodFormato", "Código Formato" }, new[] { "CodSKU", "Código SKU Cliente" }, new[] { "Producto", "Producto" }, new[] { "Tamano", "Tamaño" }, new[] { "UnidadMedida", "Unidad Medida" },
                new[] { "FechaProduccion", "Fecha Est. Producción" }, new[] { "Cantidad", "Cantidad" }, new[] { "Total", "Total" }, new[] { "NumeroProducto", "Número Producto" }, new[] { "OrdenCompra", "Orden Compra" } })
            {
                dataGridView_detalleDespacho.Columns.Add("DGVD" + c[0], c[1]);
                dataGridView_detalleNOdespacho.Columns.Add("DGVDN" + c[0], c[1]);
            }
            dataGridView_detalleDespacho.Columns.Add(new System.Windows.Forms.DataGridViewCheckBoxColumn() { Name = "DGVDRetiro", HeaderText = "Retiro" });
            dataGridView_detalleNOdespacho.Columns.Add(new System.Windows.Forms.DataGridViewCheckBoxColumn() { Name = "DGVDNRetiro", HeaderText = "Retiro" });
            dataGridView_detalleDespacho.Columns["DGVDFechaDespacho"].DefaultCellStyle.Format = "dd-MM-yyyy";
            dataGridView_detalleNOdespacho.Columns["DGVDNFechaDespacho"].DefaultCellStyle.Format = "dd-MM-yyyy";
            dataGridView_detalleDespacho.Sorted += dataGridView_detalleDespacho_Sorted;
            dataGridView_detalleDespacho.SelectionChanged += dataGridView_detalleDespacho_SelectionChanged;
            splitContainer_ID.Dock = System.Windows.Forms.DockStyle.Fill;
            splitContainer_ID.Orientation = System.Windows.Forms.Orientation.Horizontal;
            splitContainer_ID.Panel1.Controls.Add(dataGridView_detalleDespacho);
            splitContainer_ID.Panel2.Controls.Add(dataGridView_detalleNOdespacho);
            System.Windows.Forms.Label label_diferido = Etiqueta("Despacho diferido (los mismos pedidos con otra fecha de despacho):");
            label_diferido.Dock = System.Windows.Forms.DockStyle.Top;
            splitContainer_ID.Panel2.Controls.Add(label_diferido);
            tabPage_detalleDespacho.Controls.Add(splitContainer_ID);
            tabPage_detalleDespacho.Controls.Add(flowLayoutPanel_ID);
            contextMenuStrip_infoPrecarga.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { imprimirTODOToolStripMenuItem, imprimirPedidoToolStripMenuItem });
            imprimirTODOToolStripMenuItem.Click += imprimirTODOToolStripMenuItem_Click;
            imprimirPedidoToolStripMenuItem.Click += imprimirPedidoToolStripMenuItem_Click;
            // 
            // tabPage_planificacionKG
            // 
            flowLayoutPanel_KG.Dock = System.Windows.Forms.DockStyle.Top;
            flowLayoutPanel_KG.AutoSize = true;
            listBox_equiposPlanKG.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            listBox_equiposPlanKG.Size = new System.Drawing.Size(200, 64);
            comboBox_filtroColumnaKG.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            comboBox_filtroColumnaKG.Items.AddRange(new object[] { "Ver por batch", "Ver por kilos" });
            comboBox_filtroColumnaKG.Width = 120;
            button_calcularPlanificacionKG.Text = "Calcular";
            button_calcularPlanificacionKG.Click += button_calcularPlanificacionKG_Click;
            button_imprimirPlanificacionKG.Text = "Imprimir";
            button_imprimirPlanificacionKG.Click += button_imprimirPlanificacionKG_Click;
            flowLayoutPanel_KG.Controls.AddRange(new System.Windows.Forms.Control[] { Etiqueta("Equipos:"), listBox_equiposPlanKG, comboBox_filtroColumnaKG, button_calcularPlanificacionKG, button_imprimirPlanificacionKG });
            Grilla(dataGridView_planificacionSemanal, "dataGridView_planificacionSemanal");
            dataGridView_planificacionSemanal.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            System.Windows.Forms.DataGridViewTextBoxColumn[] batchs = { DGVPSBatchLunes, DGVPSBatchMartes, DGVPSBatchMiercoles, DGVPSBatchJueves, DGVPSBatchViernes, DGVPSBatchSabado };
            System.Windows.Forms.DataGridViewTextBoxColumn[] kilos = { DGVPSKilosLunes, DGVPSKilosMartes, DGVPSKilosMiercoles, DGVPSKilosJueves, DGVPSKilosViernes, DGVPSKilosSabado };
            string[] dias = { "Lunes", "Martes", "Miercoles", "Jueves", "Viernes", "Sabado" };
            for (int i = 0; i < dias.Length; i++)
            {
                batchs[i].Name = "DGVPSBatch" + dias[i];
                batchs[i].DataPropertyName = batchs[i].HeaderText = "Batchs " + dias[i];
                kilos[i].Name = "DGVPSKilos" + dias[i];
                kilos[i].DataPropertyName = kilos[i].HeaderText = "Kilos " + dias[i];
                kilos[i].Visible = false;
                System.Windows.Forms.DataGridViewTextBoxColumn productos = new System.Windows.Forms.DataGridViewTextBoxColumn() { Name = "DGVPSProducto" + dias[i] };
                productos.DataPropertyName = productos.HeaderText = "Productos " + dias[i];
                dataGridView_planificacionSemanal.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { batchs[i], kilos[i], productos });
            }
            foreach (string c in new[] { "Fecha Desde", "Fecha Hasta" })
                dataGridView_planificacionSemanal.Columns.Add(new System.Windows.Forms.DataGridViewTextBoxColumn() { Name = "DGVPS" + c.Replace(" ", ""), DataPropertyName = c, HeaderText = c, Visible = false });
            tabPage_planificacionKG.Controls.Add(dataGridView_planificacionSemanal);
            tabPage_planificacionKG.Controls.Add(flowLayoutPanel_KG);
            // 
            // tabPage_planificacionUN
            // 
            flowLayoutPanel_UN.Dock = System.Windows.Forms.DockStyle.Top;
            flowLayoutPanel_UN.AutoSize = true;
            listBox_equiposPlanUN.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            listBox_equiposPlanUN.Size = new System.Drawing.Size(200, 64);
            button_calcularPlanificacionUN.Text = "Calcular";
            button_calcularPlanificacionUN.Click += button_calcularPlanificacionUN_Click;
            button_imprimirPlanificacionUn.Text = "Imprimir";
            button_imprimirPlanificacionUn.Click += button_imprimirPlanificacionUn_Click;
            flowLayoutPanel_UN.Controls.AddRange(new System.Windows.Forms.Control[] { Etiqueta("Equipos:"), listBox_equiposPlanUN, button_calcularPlanificacionUN, button_imprimirPlanificacionUn });
            Grilla(dataGridView_planificacionSemanalUN, "dataGridView_planificacionSemanalUN");
            tabPage_planificacionUN.Controls.Add(dataGridView_planificacionSemanalUN);
            tabPage_planificacionUN.Controls.Add(flowLayoutPanel_UN);
            // 
            // G_Informes
            // 
            ClientSize = new System.Drawing.Size(1100, 700);
            Controls.Add(tabControl2);
            Controls.Add(flowLayoutPanel_fecha);
            Name = "G_Informes";
            ShowIcon = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            Text = "Informes";
            Load += G_Informes_Load;
            ResumeLayout(false);
            PerformLayout();
        }

        private static System.Windows.Forms.Label Etiqueta(string texto)
        {
            return new System.Windows.Forms.Label() { Text = texto, AutoSize = true, Margin = new System.Windows.Forms.Padding(3, 8, 3, 0) };
        }

        private static void Grilla(System.Windows.Forms.DataGridView dgv, string nombre)
        {
            dgv.Name = nombre;
            dgv.Dock = System.Windows.Forms.DockStyle.Fill;
            dgv.AllowUserToAddRows = false;
            dgv.ReadOnly = true;
            dgv.RowHeadersWidth = 15;
            dgv.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
        }

        private System.Windows.Forms.TabControl tabControl2;
        private System.Windows.Forms.TabPage tabPage_planificacionKG;
        private System.Windows.Forms.TabPage tabPage_planificacionUN;
        private System.Windows.Forms.DateTimePicker dateTimePicker_fechaProduccion;
        private System.Windows.Forms.CheckedListBox checkedListBox_equipos;
        private System.Windows.Forms.Button button_continuarIP;
        private System.Windows.Forms.Button button_imprimirReceta;
        private System.Windows.Forms.DataGridView dataGridView_resumen;
        private System.Windows.Forms.DataGridView dataGridView_receta;
        private System.Windows.Forms.TextBox textBox_kilosReceta;
        private System.Windows.Forms.ComboBox comboBox_selMedida;
        private System.Windows.Forms.Button button_calcularReceta;
        private System.Windows.Forms.ComboBox comboBox_equipoAgregaPreparacion;
        private System.Windows.Forms.Button button_imprimirRecetaCalculada;
        private System.Windows.Forms.DataGridView dataGridView_recetaCalculada;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip_imprimir;
        private System.Windows.Forms.ToolStripMenuItem imprimirTodoPreparacionToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem imprimirSeleccionadoPreparacionToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem imprimirTodoProduccionToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem imprimirSeleccionadoProduccionToolStripMenuItem;
        private System.Windows.Forms.ListBox listBox_lineasProdPrepComp;
        private System.Windows.Forms.ComboBox comboBox_lineaProduccion;
        private System.Windows.Forms.Button button_actualizarRecetaPC;
        private System.Windows.Forms.Button button_informeRecetaPC;
        private System.Windows.Forms.DataGridView dataGridView_recetaPC;
        private System.Windows.Forms.ComboBox comboBox_lineaProduccionES;
        private System.Windows.Forms.CheckBox checkBox_ESsoloCompuestos;
        private System.Windows.Forms.CheckBox checkBox_totalizarEnvSem;
        private System.Windows.Forms.Button button_actualizarEnvasado;
        private System.Windows.Forms.Button button_informeEnvasado;
        private System.Windows.Forms.DataGridView dataGridView_envasado2;
        private System.Windows.Forms.DateTimePicker dateTimePicker_fechaDespacho;
        private System.Windows.Forms.CheckBox checkBox_totalizarPor;
        private PresentationControls.CheckBoxComboBox checkBoxComboBox_puntosConsumo;
        private System.Windows.Forms.Button button_continuarID;
        private System.Windows.Forms.Button button_imprimirID;
        private System.Windows.Forms.Label label_sumaPrecarga;
        private System.Windows.Forms.DataGridView dataGridView_detalleDespacho;
        private System.Windows.Forms.DataGridView dataGridView_detalleNOdespacho;
        private System.Windows.Forms.DataGridViewTextBoxColumn DGVDCodPedido;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip_infoPrecarga;
        private System.Windows.Forms.ToolStripMenuItem imprimirTODOToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem imprimirPedidoToolStripMenuItem;
        private System.Windows.Forms.ListBox listBox_equiposPlanKG;
        private System.Windows.Forms.ComboBox comboBox_filtroColumnaKG;
        private System.Windows.Forms.Button button_calcularPlanificacionKG;
        private System.Windows.Forms.Button button_imprimirPlanificacionKG;
        private System.Windows.Forms.DataGridView dataGridView_planificacionSemanal;
        private System.Windows.Forms.DataGridViewTextBoxColumn DGVPSBatchLunes, DGVPSKilosLunes, DGVPSBatchMartes, DGVPSKilosMartes, DGVPSBatchMiercoles, DGVPSKilosMiercoles,
            DGVPSBatchJueves, DGVPSKilosJueves, DGVPSBatchViernes, DGVPSKilosViernes, DGVPSBatchSabado, DGVPSKilosSabado;
        private System.Windows.Forms.ListBox listBox_equiposPlanUN;
        private System.Windows.Forms.Button button_calcularPlanificacionUN;
        private System.Windows.Forms.Button button_imprimirPlanificacionUn;
        private System.Windows.Forms.DataGridView dataGridView_planificacionSemanalUN;
    }
}
