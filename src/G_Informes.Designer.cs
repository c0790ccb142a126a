using System.Drawing;
using System.Windows.Forms;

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
            FlowLayoutPanel flowLayoutPanel_fecha = new FlowLayoutPanel();
            FlowLayoutPanel flowLayoutPanel_IP = new FlowLayoutPanel();
            FlowLayoutPanel flowLayoutPanel_RC = new FlowLayoutPanel();
            FlowLayoutPanel flowLayoutPanel_PC = new FlowLayoutPanel();
            FlowLayoutPanel flowLayoutPanel_ES = new FlowLayoutPanel();
            FlowLayoutPanel flowLayoutPanel_ID = new FlowLayoutPanel();
            FlowLayoutPanel flowLayoutPanel_KG = new FlowLayoutPanel();
            FlowLayoutPanel flowLayoutPanel_UN = new FlowLayoutPanel();
            Panel panel_recetaCalculada = new Panel();
            SplitContainer splitContainer_IP = new SplitContainer();
            SplitContainer splitContainer_ID = new SplitContainer();
            TabPage tabPage_preparacion = new TabPage("Preparación");
            TabPage tabPage_recetaPC = new TabPage("Prep. Productos Compuestos");
            TabPage tabPage_envasado = new TabPage("Envasado");
            TabPage tabPage_detalleDespacho = new TabPage("Detalle Despacho");
            tabPage_planificacionKG = new TabPage("Planificación KG");
            tabPage_planificacionUN = new TabPage("Planificación UN");
            tabControl2 = new TabControl();
            dateTimePicker_fechaProduccion = new DateTimePicker();
            checkedListBox_equipos = new CheckedListBox();
            button_continuarIP = new Button();
            button_imprimirReceta = new Button();
            dataGridView_resumen = new DataGridView();
            dataGridView_receta = new DataGridView();
            textBox_kilosReceta = new TextBox();
            comboBox_selMedida = new ComboBox();
            button_calcularReceta = new Button();
            comboBox_equipoAgregaPreparacion = new ComboBox();
            button_imprimirRecetaCalculada = new Button();
            dataGridView_recetaCalculada = new DataGridView();
            contextMenuStrip_imprimir = new ContextMenuStrip(components);
            imprimirTodoPreparacionToolStripMenuItem = new ToolStripMenuItem("Imprimir todo (preparación)");
            imprimirSeleccionadoPreparacionToolStripMenuItem = new ToolStripMenuItem("Imprimir seleccionado (preparación)");
            imprimirTodoProduccionToolStripMenuItem = new ToolStripMenuItem("Imprimir todo (producción)");
            imprimirSeleccionadoProduccionToolStripMenuItem = new ToolStripMenuItem("Imprimir seleccionado (producción)");
            listBox_lineasProdPrepComp = new ListBox();
            comboBox_lineaProduccion = new ComboBox();
            button_actualizarRecetaPC = new Button();
            button_informeRecetaPC = new Button();
            dataGridView_recetaPC = new DataGridView();
            comboBox_lineaProduccionES = new ComboBox();
            checkBox_ESsoloCompuestos = new CheckBox();
            checkBox_totalizarEnvSem = new CheckBox();
            button_actualizarEnvasado = new Button();
            button_informeEnvasado = new Button();
            dataGridView_envasado2 = new DataGridView();
            dateTimePicker_fechaDespacho = new DateTimePicker();
            checkBox_totalizarPor = new CheckBox();
            checkBoxComboBox_puntosConsumo = new PresentationControls.CheckBoxComboBox();
            button_continuarID = new Button();
            button_imprimirID = new Button();
            label_sumaPrecarga = new Label();
            dataGridView_detalleDespacho = new DataGridView();
            dataGridView_detalleNOdespacho = new DataGridView();
            DGVDCodPedido = new DataGridViewTextBoxColumn();
            contextMenuStrip_infoPrecarga = new ContextMenuStrip(components);
            imprimirTODOToolStripMenuItem = new ToolStripMenuItem("Imprimir todo");
            imprimirPedidoToolStripMenuItem = new ToolStripMenuItem("Imprimir pedido seleccionado");
            listBox_equiposPlanKG = new ListBox();
            comboBox_filtroColumnaKG = new ComboBox();
            button_calcularPlanificacionKG = new Button();
            button_imprimirPlanificacionKG = new Button();
            dataGridView_planificacionSemanal = new DataGridView();
            DGVPSBatchLunes = new DataGridViewTextBoxColumn();
            DGVPSKilosLunes = new DataGridViewTextBoxColumn();
            DGVPSBatchMartes = new DataGridViewTextBoxColumn();
            DGVPSKilosMartes = new DataGridViewTextBoxColumn();
            DGVPSBatchMiercoles = new DataGridViewTextBoxColumn();
            DGVPSKilosMiercoles = new DataGridViewTextBoxColumn();
            DGVPSBatchJueves = new DataGridViewTextBoxColumn();
            DGVPSKilosJueves = new DataGridViewTextBoxColumn();
            DGVPSBatchViernes = new DataGridViewTextBoxColumn();
            DGVPSKilosViernes = new DataGridViewTextBoxColumn();
            DGVPSBatchSabado = new DataGridViewTextBoxColumn();
            DGVPSKilosSabado = new DataGridViewTextBoxColumn();
            listBox_equiposPlanUN = new ListBox();
            button_calcularPlanificacionUN = new Button();
            button_imprimirPlanificacionUn = new Button();
            dataGridView_planificacionSemanalUN = new DataGridView();
            SuspendLayout();
            // 
            // fecha de producción (común a preparación, envasado y productos compuestos)
            // 
            flowLayoutPanel_fecha.Dock = DockStyle.Top;
            flowLayoutPanel_fecha.AutoSize = true;
            dateTimePicker_fechaProduccion.Format = DateTimePickerFormat.Short;
            dateTimePicker_fechaProduccion.Width = 110;
            flowLayoutPanel_fecha.Controls.AddRange(new Control[] { Etiqueta("Fecha producción:"), dateTimePicker_fechaProduccion });
            // 
            // tabControl2
            // 
            tabControl2.Dock = DockStyle.Fill;
            tabControl2.TabPages.AddRange(new TabPage[] { tabPage_preparacion, tabPage_recetaPC, tabPage_envasado, tabPage_detalleDespacho, tabPage_planificacionKG, tabPage_planificacionUN });
            tabControl2.Selected += tabControl2_Selected;
            // 
            // tabPage_preparacion
            // 
            flowLayoutPanel_IP.Dock = DockStyle.Top;
            flowLayoutPanel_IP.AutoSize = true;
            checkedListBox_equipos.CheckOnClick = true;
            checkedListBox_equipos.Size = new Size(220, 64);
            button_continuarIP.Text = "Continuar";
            button_continuarIP.Click += button_continuarIP_Click;
            button_imprimirReceta.Text = "Imprimir";
            button_imprimirReceta.Click += button_imprimirReceta_Click;
            flowLayoutPanel_IP.Controls.AddRange(new Control[] { Etiqueta("Equipos:"), checkedListBox_equipos, button_continuarIP, button_imprimirReceta });
            Grilla(dataGridView_resumen, "dataGridView_resumen");
            dataGridView_resumen.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dataGridView_resumen.MultiSelect = false;
            Grilla(dataGridView_receta, "dataGridView_receta");
            splitContainer_IP.Dock = DockStyle.Fill;
            splitContainer_IP.Panel1.Controls.Add(dataGridView_resumen);
            splitContainer_IP.Panel2.Controls.Add(dataGridView_receta);
            // receta calculada para una cantidad de kilos
            panel_recetaCalculada.Dock = DockStyle.Bottom;
            panel_recetaCalculada.Height = 210;
            flowLayoutPanel_RC.Dock = DockStyle.Top;
            flowLayoutPanel_RC.AutoSize = true;
            textBox_kilosReceta.Name = "textBox_kilosReceta";
            textBox_kilosReceta.Click += textBox_kilosReceta_Click;
            textBox_kilosReceta.Enter += textBox_kilosReceta_Enter;
            textBox_kilosReceta.Leave += textBox_kilosReceta_Leave;
            textBox_kilosReceta.TextChanged += textBox_kilosReceta_TextChanged;
            comboBox_selMedida.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBox_selMedida.Items.AddRange(new object[] { "Kg y Lt", "Gr y Cc" });
            comboBox_selMedida.SelectedIndex = 0;
            button_calcularReceta.Text = "Calcular";
            button_calcularReceta.Click += button_calcularReceta_Click;
            comboBox_equipoAgregaPreparacion.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBox_equipoAgregaPreparacion.Width = 160;
            button_imprimirRecetaCalculada.Text = "Agregar a producción";
            button_imprimirRecetaCalculada.AutoSize = true;
            button_imprimirRecetaCalculada.Click += button_imprimirRecetaCalculada_Click;
            flowLayoutPanel_RC.Controls.AddRange(new Control[] { Etiqueta("Kilos receta:"), textBox_kilosReceta, comboBox_selMedida, button_calcularReceta, Etiqueta("Equipo:"), comboBox_equipoAgregaPreparacion, button_imprimirRecetaCalculada });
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
            contextMenuStrip_imprimir.Items.AddRange(new ToolStripItem[] { imprimirTodoPreparacionToolStripMenuItem, imprimirSeleccionadoPreparacionToolStripMenuItem, imprimirTodoProduccionToolStripMenuItem, imprimirSeleccionadoProduccionToolStripMenuItem });
            imprimirTodoPreparacionToolStripMenuItem.Click += imprimirTodoPreparacionToolStripMenuItem_Click;
            imprimirSeleccionadoPreparacionToolStripMenuItem.Click += imprimirSeleccionadoPreparacionToolStripMenuItem_Click;
            // 
            // tabPage_recetaPC
            // 
            flowLayoutPanel_PC.Dock = DockStyle.Top;
            flowLayoutPanel_PC.AutoSize = true;
            listBox_lineasProdPrepComp.SelectionMode = SelectionMode.MultiExtended;
            listBox_lineasProdPrepComp.Size = new Size(200, 64);
            comboBox_lineaProduccion.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBox_lineaProduccion.Width = 160;
            button_actualizarRecetaPC.Text = "Actualizar";
            button_actualizarRecetaPC.Click += button_actualizarRecetaPC_Click;
            button_informeRecetaPC.Text = "Imprimir";
            button_informeRecetaPC.Click += button_informeRecetaPC_Click;
            flowLayoutPanel_PC.Controls.AddRange(new Control[] { Etiqueta("Lineas:"), listBox_lineasProdPrepComp, Etiqueta("Linea del informe:"), comboBox_lineaProduccion, button_actualizarRecetaPC, button_informeRecetaPC });
            Grilla(dataGridView_recetaPC, "dataGridView_recetaPC");
            tabPage_recetaPC.Controls.Add(dataGridView_recetaPC);
            tabPage_recetaPC.Controls.Add(flowLayoutPanel_PC);
            // 
            // tabPage_envasado
            // 
            flowLayoutPanel_ES.Dock = DockStyle.Top;
            flowLayoutPanel_ES.AutoSize = true;
            comboBox_lineaProduccionES.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBox_lineaProduccionES.Width = 160;
            checkBox_ESsoloCompuestos.Text = "Solo productos compuestos";
            checkBox_ESsoloCompuestos.AutoSize = true;
            checkBox_totalizarEnvSem.Text = "Totalizar por formato";
            checkBox_totalizarEnvSem.AutoSize = true;
            button_actualizarEnvasado.Text = "Actualizar";
            button_actualizarEnvasado.Click += button_actualizarEnvasado_Click;
            button_informeEnvasado.Text = "Imprimir";
            button_informeEnvasado.Click += button_informeEnvasado_Click;
            flowLayoutPanel_ES.Controls.AddRange(new Control[] { Etiqueta("Linea:"), comboBox_lineaProduccionES, checkBox_ESsoloCompuestos, checkBox_totalizarEnvSem, button_actualizarEnvasado, button_informeEnvasado });
            Grilla(dataGridView_envasado2, "dataGridView_envasado2");
            tabPage_envasado.Controls.Add(dataGridView_envasado2);
            tabPage_envasado.Controls.Add(flowLayoutPanel_ES);
            // 
            // tabPage_detalleDespacho
            // 
            flowLayoutPanel_ID.Dock = DockStyle.Top;
            flowLayoutPanel_ID.AutoSize = true;
            dateTimePicker_fechaDespacho.Format = DateTimePickerFormat.Short;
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
            label_sumaPrecarga.Margin = new Padding(3, 8, 3, 0);
            label_sumaPrecarga.Text = "Suma: 0";
            flowLayoutPanel_ID.Controls.AddRange(new Control[] { Etiqueta("Fecha despacho:"), dateTimePicker_fechaDespacho, checkBox_totalizarPor, checkBoxComboBox_puntosConsumo, button_continuarID, button_imprimirID, label_sumaPrecarga });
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
            dataGridView_detalleDespacho.Columns.Add(new DataGridViewCheckBoxColumn() { Name = "DGVDRetiro", HeaderText = "Retiro" });
            dataGridView_detalleNOdespacho.Columns.Add(new DataGridViewCheckBoxColumn() { Name = "DGVDNRetiro", HeaderText = "Retiro" });
            dataGridView_detalleDespacho.Columns["DGVDFechaDespacho"].DefaultCellStyle.Format = "dd-MM-yyyy";
            dataGridView_detalleNOdespacho.Columns["DGVDNFechaDespacho"].DefaultCellStyle.Format = "dd-MM-yyyy";
            dataGridView_detalleDespacho.Sorted += dataGridView_detalleDespacho_Sorted;
            dataGridView_detalleDespacho.SelectionChanged += dataGridView_detalleDespacho_SelectionChanged;
            splitContainer_ID.Dock = DockStyle.Fill;
            splitContainer_ID.Orientation = Orientation.Horizontal;
            splitContainer_ID.Panel1.Controls.Add(dataGridView_detalleDespacho);
            splitContainer_ID.Panel2.Controls.Add(dataGridView_detalleNOdespacho);
            Label label_diferido = Etiqueta("Despacho diferido (los mismos pedidos con otra fecha de despacho):");
            label_diferido.Dock = DockStyle.Top;
            splitContainer_ID.Panel2.Controls.Add(label_diferido);
            tabPage_detalleDespacho.Controls.Add(splitContainer_ID);
            tabPage_detalleDespacho.Controls.Add(flowLayoutPanel_ID);
            contextMenuStrip_infoPrecarga.Items.AddRange(new ToolStripItem[] { imprimirTODOToolStripMenuItem, imprimirPedidoToolStripMenuItem });
            imprimirTODOToolStripMenuItem.Click += imprimirTODOToolStripMenuItem_Click;
            imprimirPedidoToolStripMenuItem.Click += imprimirPedidoToolStripMenuItem_Click;
            // 
            // tabPage_planificacionKG
            // 
            flowLayoutPanel_KG.Dock = DockStyle.Top;
            flowLayoutPanel_KG.AutoSize = true;
            listBox_equiposPlanKG.SelectionMode = SelectionMode.MultiExtended;
            listBox_equiposPlanKG.Size = new Size(200, 64);
            comboBox_filtroColumnaKG.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBox_filtroColumnaKG.Items.AddRange(new object[] { "Ver por batch", "Ver por kilos" });
            comboBox_filtroColumnaKG.Width = 120;
            button_calcularPlanificacionKG.Text = "Calcular";
            button_calcularPlanificacionKG.Click += button_calcularPlanificacionKG_Click;
            button_imprimirPlanificacionKG.Text = "Imprimir";
            button_imprimirPlanificacionKG.Click += button_imprimirPlanificacionKG_Click;
            flowLayoutPanel_KG.Controls.AddRange(new Control[] { Etiqueta("Equipos:"), listBox_equiposPlanKG, comboBox_filtroColumnaKG, button_calcularPlanificacionKG, button_imprimirPlanificacionKG });
            Grilla(dataGridView_planificacionSemanal, "dataGridView_planificacionSemanal");
            dataGridView_planificacionSemanal.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            DataGridViewTextBoxColumn[] batchs = { DGVPSBatchLunes, DGVPSBatchMartes, DGVPSBatchMiercoles, DGVPSBatchJueves, DGVPSBatchViernes, DGVPSBatchSabado };
            DataGridViewTextBoxColumn[] kilos = { DGVPSKilosLunes, DGVPSKilosMartes, DGVPSKilosMiercoles, DGVPSKilosJueves, DGVPSKilosViernes, DGVPSKilosSabado };
            string[] dias = { "Lunes", "Martes", "Miercoles", "Jueves", "Viernes", "Sabado" };
            for (int i = 0; i < dias.Length; i++)
            {
                batchs[i].Name = "DGVPSBatch" + dias[i];
                batchs[i].DataPropertyName = batchs[i].HeaderText = "Batchs " + dias[i];
                kilos[i].Name = "DGVPSKilos" + dias[i];
                kilos[i].DataPropertyName = kilos[i].HeaderText = "Kilos " + dias[i];
                kilos[i].Visible = false;
                DataGridViewTextBoxColumn productos = new DataGridViewTextBoxColumn() { Name = "DGVPSProducto" + dias[i] };
                productos.DataPropertyName = productos.HeaderText = "Productos " + dias[i];
                dataGridView_planificacionSemanal.Columns.AddRange(new DataGridViewColumn[] { batchs[i], kilos[i], productos });
            }
            foreach (string c in new[] { "Fecha Desde", "Fecha Hasta" })
                dataGridView_planificacionSemanal.Columns.Add(new DataGridViewTextBoxColumn() { Name = "DGVPS" + c.Replace(" ", ""), DataPropertyName = c, HeaderText = c, Visible = false });
            tabPage_planificacionKG.Controls.Add(dataGridView_planificacionSemanal);
            tabPage_planificacionKG.Controls.Add(flowLayoutPanel_KG);
            // 
            // tabPage_planificacionUN
            // 
            flowLayoutPanel_UN.Dock = DockStyle.Top;
            flowLayoutPanel_UN.AutoSize = true;
            listBox_equiposPlanUN.SelectionMode = SelectionMode.MultiExtended;
            listBox_equiposPlanUN.Size = new Size(200, 64);
            button_calcularPlanificacionUN.Text = "Calcular";
            button_calcularPlanificacionUN.Click += button_calcularPlanificacionUN_Click;
            button_imprimirPlanificacionUn.Text = "Imprimir";
            button_imprimirPlanificacionUn.Click += button_imprimirPlanificacionUn_Click;
            flowLayoutPanel_UN.Controls.AddRange(new Control[] { Etiqueta("Equipos:"), listBox_equiposPlanUN, button_calcularPlanificacionUN, button_imprimirPlanificacionUn });
            Grilla(dataGridView_planificacionSemanalUN, "dataGridView_planificacionSemanalUN");
            tabPage_planificacionUN.Controls.Add(dataGridView_planificacionSemanalUN);
            tabPage_planificacionUN.Controls.Add(flowLayoutPanel_UN);
            // 
            // G_Informes
            // 
            ClientSize = new Size(1100, 700);
            Controls.Add(tabControl2);
            Controls.Add(flowLayoutPanel_fecha);
            Name = "G_Informes";
            ShowIcon = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Informes";
            Load += G_Informes_Load;
            ResumeLayout(false);
            PerformLayout();
        }

        private static Label Etiqueta(string texto)
        {
            return new Label() { Text = texto, AutoSize = true, Margin = new Padding(3, 8, 3, 0) };
        }

        private static void Grilla(DataGridView dgv, string nombre)
        {
            dgv.Name = nombre;
            dgv.Dock = DockStyle.Fill;
            dgv.AllowUserToAddRows = false;
            dgv.ReadOnly = true;
            dgv.RowHeadersWidth = 15;
            dgv.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
        }

        private TabControl tabControl2;
        private TabPage tabPage_planificacionKG;
        private TabPage tabPage_planificacionUN;
        private DateTimePicker dateTimePicker_fechaProduccion;
        private CheckedListBox checkedListBox_equipos;
        private Button button_continuarIP;
        private Button button_imprimirReceta;
        private DataGridView dataGridView_resumen;
        private DataGridView dataGridView_receta;
        private TextBox textBox_kilosReceta;
        private ComboBox comboBox_selMedida;
        private Button button_calcularReceta;
        private ComboBox comboBox_equipoAgregaPreparacion;
        private Button button_imprimirRecetaCalculada;
        private DataGridView dataGridView_recetaCalculada;
        private ContextMenuStrip contextMenuStrip_imprimir;
        private ToolStripMenuItem imprimirTodoPreparacionToolStripMenuItem;
        private ToolStripMenuItem imprimirSeleccionadoPreparacionToolStripMenuItem;
        private ToolStripMenuItem imprimirTodoProduccionToolStripMenuItem;
        private ToolStripMenuItem imprimirSeleccionadoProduccionToolStripMenuItem;
        private ListBox listBox_lineasProdPrepComp;
        private ComboBox comboBox_lineaProduccion;
        private Button button_actualizarRecetaPC;
        private Button button_informeRecetaPC;
        private DataGridView dataGridView_recetaPC;
        private ComboBox comboBox_lineaProduccionES;
        private CheckBox checkBox_ESsoloCompuestos;
        private CheckBox checkBox_totalizarEnvSem;
        private Button button_actualizarEnvasado;
        private Button button_informeEnvasado;
        private DataGridView dataGridView_envasado2;
        private DateTimePicker dateTimePicker_fechaDespacho;
        private CheckBox checkBox_totalizarPor;
        private PresentationControls.CheckBoxComboBox checkBoxComboBox_puntosConsumo;
        private Button button_continuarID;
        private Button button_imprimirID;
        private Label label_sumaPrecarga;
        private DataGridView dataGridView_detalleDespacho;
        private DataGridView dataGridView_detalleNOdespacho;
        private DataGridViewTextBoxColumn DGVDCodPedido;
        private ContextMenuStrip contextMenuStrip_infoPrecarga;
        private ToolStripMenuItem imprimirTODOToolStripMenuItem;
        private ToolStripMenuItem imprimirPedidoToolStripMenuItem;
        private ListBox listBox_equiposPlanKG;
        private ComboBox comboBox_filtroColumnaKG;
        private Button button_calcularPlanificacionKG;
        private Button button_imprimirPlanificacionKG;
        private DataGridView dataGridView_planificacionSemanal;
        private DataGridViewTextBoxColumn DGVPSBatchLunes, DGVPSKilosLunes, DGVPSBatchMartes, DGVPSKilosMartes, DGVPSBatchMiercoles, DGVPSKilosMiercoles,
            DGVPSBatchJueves, DGVPSKilosJueves, DGVPSBatchViernes, DGVPSKilosViernes, DGVPSBatchSabado, DGVPSKilosSabado;
        private ListBox listBox_equiposPlanUN;
        private Button button_calcularPlanificacionUN;
        private Button button_imprimirPlanificacionUn;
        private DataGridView dataGridView_planificacionSemanalUN;
    }
}
