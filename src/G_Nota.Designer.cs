using System;
using System.Drawing;
using System.Windows.Forms;

namespace Produccion
{
    partial class G_Nota
    {
        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            SuspendLayout();
            Text = "Notas de crédito y débito";
            ClientSize = new Size(1000, 660);
            tabControl1 = new TabControl { Dock = DockStyle.Fill };
            TabPage d = new TabPage("Documentos referenciados"), t = new TabPage("Nota");
            tabControl1.TabPages.AddRange(new[] { d, t });
            tabControl1.SelectedIndexChanged += tabControl1_SelectedIndexChanged;
            Controls.Add(tabControl1);

            // Documentos que la nota referencia
            lbl(d, "Buscar:", 8, 11);
            textBox_filtroValorFactura = put(d, new TextBox(), 60, 8, 250);
            checkBox_top200 = put(d, new CheckBox { Text = "Sólo los 200 primeros", Checked = true, AutoSize = true }, 320, 10);
            button_filtrarFactura = btn(d, "Buscar", 500, 6, button_filtrarFactura_Click);
            button_detalleFactura = btn(d, "Ver detalle", 590, 6, button_detalleFactura_Click);
            dataGridView_documentosDisponibles = grilla(d, 8, 36, 975, 210);
            dataGridView_documentosDisponibles.ReadOnly = true;
            dataGridView_documentosDisponibles.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dataGridView_documentosDisponibles.MultiSelect = false;
            dataGridView_documentosDisponibles.DoubleClick += dataGridView_documentosDisponibles_DoubleClick;
            button_agregarFactura = btn(d, "Agregar", 8, 252, button_agregarFactura_Click);
            button_quitarFactura = btn(d, "Quitar", 98, 252, button_quitarFactura_Click);
            dataGridView_referencias = grilla(d, 8, 282, 975, 180);
            dataGridView_referencias.Columns.AddRange(
                DGVCodDocumento = col("DGVCodDocumento", "Código", false), DGVCodCliente = col("DGVCodCliente", "Código Cliente", false),
                DGVRutCliente = col("DGVRutCliente", "Rut Cliente"), DGVRazonSocial = col("DGVRazonSocial", "Razón Social"),
                DGVGiro = col("DGVGiro", "Giro", false), DGVTelefono = col("DGVTelefono", "Teléfono", false),
                DGVDireccion = col("DGVDireccion", "Dirección", false), DGVComuna = col("DGVComuna", "Comuna", false),
                DGVTipoDT = col("DGVTipoDT", "Tipo"), col("DGVDescTipoDocumento", "Documento"),
                DGVNumeroDocumento = col("DGVNumeroDocumento", "Número"), DGVFechaDocumento = col("DGVFechaDocumento", "Fecha"),
                col("DGVNeto", "Neto"), col("DGVIva", "Iva"), col("DGVTotal", "Total"),
                DGVCodReferencia = combo("DGVCodReferencia", "Código Referencia SII"), DGVRazonRef = col("DGVRazonRef", "Razón Referencia"),
                DGVNombreArchivo = col("DGVNombreArchivo", "Archivo"), DGVArchivoPDF = col("DGVArchivoPDF", "PDF", false));
            foreach (DataGridViewColumn c in dataGridView_referencias.Columns) c.ReadOnly = c != DGVCodReferencia && c != DGVRazonRef;
            DGVCodReferencia.Width = 200;
            dataGridView_referencias.CellValueChanged += dataGridView_referencias_CellValueChanged;

            GroupBox r = put(d, new GroupBox { Text = "Referencia adicional", Height = 118 }, 8, 470, 860);
            lbl(r, "Tipo:", 8, 22);
            comboBox_tipoDTREF = put(r, new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList }, 60, 19, 250);
            lbl(r, "Folio:", 320, 22);
            textBox_folioREF = put(r, new TextBox(), 370, 19, 120);
            lbl(r, "Fecha:", 500, 22);
            dateTimePicker_fechaREF = put(r, new DateTimePicker { Format = DateTimePickerFormat.Short }, 550, 19, 110);
            lbl(r, "Razón:", 8, 52);
            richTextBox_razonREF = put(r, new RichTextBox { Height = 56 }, 60, 50, 430);
            lbl(r, "Archivo:", 500, 52);
            textBox_nombreArchivo = put(r, new TextBox { ReadOnly = true }, 560, 49, 180);
            button_archivoREF = btn(r, "Archivo...", 750, 47, button_archivoREF_Click);
            button_archivoREFLimpiar = btn(r, "Sin archivo", 750, 77, button_archivoREFLimpiar_Click);
            button_agregarDocREF = btn(r, "Agregar referencia", 560, 77, button_agregarDocREF_Click, 180);
            button_siguiente = btn(d, "Siguiente >", 880, 600, button_siguiente_Click, 100);

            // La nota
            lbl(t, "Tipo documento:", 8, 11);
            comboBox_tipoDocumento = put(t, new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList }, 110, 8, 260);
            comboBox_tipoDocumento.SelectionChangeCommitted += comboBox_tipoDocumento_SelectionChangeCommitted;
            lbl(t, "Número:", 385, 11);
            textBox_numeroNota = put(t, new TextBox(), 440, 8, 100);
            lbl(t, "Fecha:", 555, 11);
            dateTimePicker_fecha = put(t, new DateTimePicker { Format = DateTimePickerFormat.Short }, 600, 8, 110);
            lbl(t, "Cliente:", 8, 39);
            textBox_cliente = put(t, new TextBox { ReadOnly = true }, 110, 36, 260);
            lbl(t, "Dirección:", 385, 39);
            comboBox_direccion = put(t, new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList }, 440, 36, 300);
            comboBox_direccion.SelectedIndexChanged += comboBox_direccion_SelectedIndexChanged;
            label_comuna = put(t, new Label { AutoSize = true }, 750, 39);

            dataGridView_detalleNota = grilla(t, 8, 64, 975, 200);
            dataGridView_detalleNota.AllowUserToAddRows = dataGridView_detalleNota.AllowUserToDeleteRows = true;
            dataGridView_detalleNota.Columns.AddRange(
                DGVCantidad = col("DGVCantidad", "Cantidad", true, typeof(decimal)), DGVUnidadMedida = combo("DGVUnidadMedida", "Unidad"),
                DGVDetalle = col("DGVDetalle", "Detalle"), DGVPrecioUnitario = col("DGVPrecioUnitario", "Precio Unitario", true, typeof(decimal)),
                DGVValorTotal = col("DGVValorTotal", "Total"), DGVExento = new DataGridViewCheckBoxColumn { Name = "DGVExento", HeaderText = "Exento" },
                DGVCodRetencionItem = col("DGVCodRetencionItem", "Cód. Retención"), DGVDescripcionRetItem = combo("DGVDescripcionRetItem", "Retención"),
                DGVIndicadorAgenteRet = new DataGridViewCheckBoxColumn { Name = "DGVIndicadorAgenteRet", HeaderText = "Agente Retenedor" },
                DGVTipoCodigo = col("DGVTipoCodigo", "Tipo Código"), DGVValorCodigo = combo("DGVValorCodigo", "Código"),
                DGVCodOtraMoneda = combo("DGVCodOtraMoneda", "Moneda"), DGVPrecioOtraMoneda = col("DGVPrecioOtraMoneda", "Precio Otra Moneda", true, typeof(decimal)),
                DGVFactorConversion = col("DGVFactorConversion", "Factor Conversión", true, typeof(decimal)), DGVMontoItemOtraMoneda = col("DGVMontoItemOtraMoneda", "Monto Otra Moneda"));
            DGVDetalle.Width = 250;
            DGVValorTotal.ReadOnly = DGVDescripcionRetItem.ReadOnly = DGVTipoCodigo.ReadOnly = DGVMontoItemOtraMoneda.ReadOnly = true;
            dataGridView_detalleNota.CellEndEdit += dataGridView_detalleNota_CellEndEdit;
            dataGridView_detalleNota.CellValidating += dataGridView_detalleNota_CellValidating;
            button_quitar = btn(t, "Quitar línea", 8, 268, button_quitar_Click);
            button_calculadora = btn(t, "Calculadora", 98, 268, button_calculadora_Click);

            lbl(t, "Impuestos y retenciones", 8, 298);
            dataGridView_impuestosRetenciones = grilla(t, 8, 314, 480, 100);
            dataGridView_impuestosRetenciones.AllowUserToAddRows = dataGridView_impuestosRetenciones.AllowUserToDeleteRows = true;
            dataGridView_impuestosRetenciones.Columns.AddRange(DGVIRTipoImpuesto = col("DGVIRTipoImpuesto", "Código"), DGVIRDescripcionIR = col("DGVIRDescripcionIR", "Descripción"),
                DGVIRTasaImpuesto = col("DGVIRTasaImpuesto", "Tasa %"), DGVIRMontoImpuesto = col("DGVIRMontoImpuesto", "Monto"));
            lbl(t, "Descuentos y recargos globales", 8, 420);
            dataGridView_descuentosRecargos = grilla(t, 8, 436, 480, 100);
            dataGridView_descuentosRecargos.AllowUserToAddRows = dataGridView_descuentosRecargos.AllowUserToDeleteRows = true;
            dataGridView_descuentosRecargos.Columns.AddRange(DGVDRNumeroLinea = col("DGVDRNumeroLinea", "N°"), DGVDRTipoMovimiento = combo("DGVDRTipoMovimiento", "Movimiento", "D", "R"),
                DGVDRGlosa = col("DGVDRGlosa", "Glosa"), DGVDRTipoValor = combo("DGVDRTipoValor", "Tipo Valor", "%", "$"), DGVDRValor = col("DGVDRValor", "Valor", true, typeof(decimal)),
                DGVDRValorOtraMoneda = col("DGVDRValorOtraMoneda", "Valor Otra Moneda", true, typeof(decimal)), DGVDRIndicadorExencion = col("DGVDRIndicadorExencion", "Exención (0, 1, 2)"));
            DGVDRNumeroLinea.ReadOnly = true;
            lbl(t, "Observación", 8, 542);
            richTextBox_observacion = put(t, new RichTextBox { Height = 60 }, 8, 558, 480);

            textBox_netoComision = total(t, "Neto comisión:", 0, false);
            textBox_exentoComision = total(t, "Exento comisión:", 1, false);
            textBox_ivaComision = total(t, "IVA comisión:", 2);
            textBox_valorDescuentosRecargos = total(t, "Descuentos/Recargos:", 3);
            textBox_neto = total(t, "Neto:", 4);
            textBox_totalExento = total(t, "Exento:", 5);
            lbl(t, "Ajuste IVA:", 520, 460);
            numericUpDown_ajusteIVA = put(t, new NumericUpDown { Minimum = -1000, Maximum = 1000 }, 650, 457, 120);
            textBox_iva = total(t, "IVA:", 7);
            textBox_ivaRetenido = total(t, "IVA retenido:", 8);
            textBox_ivaNoRetenido = total(t, "IVA no retenido:", 9);
            textBox_total = total(t, "Total:", 10);

            button_valorizar = btn(t, "Valorizar", 820, 300, button_valorizar_Click, 150);
            button_proforma = btn(t, "Proforma", 820, 330, button_proforma_Click, 150);
            button_imprimir = btn(t, "Guardar e Imprimir", 820, 360, null, 150);
            button_imprimir.MouseDown += button_imprimir_MouseDown;
            button_atras = btn(t, "< Atrás", 820, 600, button_atras_Click, 150);
            contextMenuStrip1 = new ContextMenuStrip(components);
            contextMenuStrip1.Items.AddRange(new ToolStripItem[] {
                new ToolStripMenuItem("Guardar, Enviar e Imprimir", null, toolStripMenuItem_guardaEnviaImprime_Click),
                new ToolStripMenuItem("Guardar y Enviar", null, toolStripMenuItem_guardaEnvia_Click),
                new ToolStripMenuItem("Guardar, NO Enviar e Imprimir", null, toolStripMenuItem_guardaImprime_Click),
                new ToolStripMenuItem("Guardar", null, toolStripMenuItem_guarda_Click) });
            ResumeLayout(false);
        }

        private static T put<T>(Control p, T c, int x, int y, int w = 0) where T : Control
        {
            c.Location = new Point(x, y);
            if (w > 0) c.Width = w;
            p.Controls.Add(c);
            return c;
        }

        private static void lbl(Control p, string texto, int x, int y) => put(p, new Label { Text = texto, AutoSize = true }, x, y);

        private static Button btn(Control p, string texto, int x, int y, EventHandler click, int w = 85)
        {
            Button b = put(p, new Button { Text = texto }, x, y, w);
            if (click != null) b.Click += click;
            return b;
        }

        private static TextBox total(Control p, string texto, int fila, bool soloLectura = true)
        {
            lbl(p, texto, 520, 304 + 26 * fila);
            return put(p, new TextBox { ReadOnly = soloLectura, TextAlign = HorizontalAlignment.Right }, 650, 301 + 26 * fila, 120);
        }

        private static DataGridView grilla(Control p, int x, int y, int w, int h) =>
            put(p, new DataGridView { Height = h, AllowUserToAddRows = false, AllowUserToDeleteRows = false, RowHeadersWidth = 25 }, x, y, w);

        private static DataGridViewTextBoxColumn col(string nombre, string titulo, bool visible = true, Type tipo = null) =>
            new DataGridViewTextBoxColumn { Name = nombre, HeaderText = titulo, Visible = visible, ValueType = tipo };

        private static DataGridViewComboBoxColumn combo(string nombre, string titulo, params object[] items)
        {
            DataGridViewComboBoxColumn c = new DataGridViewComboBoxColumn { Name = nombre, HeaderText = titulo };
            c.Items.AddRange(items);
            return c;
        }

        private TabControl tabControl1;
        private TextBox textBox_filtroValorFactura, textBox_folioREF, textBox_nombreArchivo, textBox_numeroNota, textBox_cliente,
            textBox_netoComision, textBox_exentoComision, textBox_ivaComision, textBox_valorDescuentosRecargos, textBox_neto,
            textBox_totalExento, textBox_iva, textBox_ivaRetenido, textBox_ivaNoRetenido, textBox_total;
        private CheckBox checkBox_top200;
        private Button button_filtrarFactura, button_detalleFactura, button_agregarFactura, button_quitarFactura,
            button_archivoREF, button_archivoREFLimpiar, button_agregarDocREF, button_siguiente, button_quitar, button_calculadora,
            button_valorizar, button_proforma, button_imprimir, button_atras;
        private DataGridView dataGridView_documentosDisponibles, dataGridView_referencias, dataGridView_detalleNota,
            dataGridView_impuestosRetenciones, dataGridView_descuentosRecargos;
        private ComboBox comboBox_tipoDTREF, comboBox_tipoDocumento, comboBox_direccion;
        private DateTimePicker dateTimePicker_fechaREF, dateTimePicker_fecha;
        private RichTextBox richTextBox_razonREF, richTextBox_observacion;
        private Label label_comuna;
        private NumericUpDown numericUpDown_ajusteIVA;
        private ContextMenuStrip contextMenuStrip1;
        private DataGridViewTextBoxColumn DGVCodDocumento, DGVCodCliente, DGVRutCliente, DGVRazonSocial, DGVGiro, DGVTelefono,
            DGVDireccion, DGVComuna, DGVTipoDT, DGVNumeroDocumento, DGVFechaDocumento, DGVRazonRef, DGVNombreArchivo, DGVArchivoPDF,
            DGVCantidad, DGVDetalle, DGVPrecioUnitario, DGVValorTotal, DGVCodRetencionItem, DGVTipoCodigo, DGVPrecioOtraMoneda,
            DGVFactorConversion, DGVMontoItemOtraMoneda, DGVIRTipoImpuesto, DGVIRDescripcionIR, DGVIRTasaImpuesto, DGVIRMontoImpuesto,
            DGVDRNumeroLinea, DGVDRGlosa, DGVDRValor, DGVDRValorOtraMoneda, DGVDRIndicadorExencion;
        private DataGridViewComboBoxColumn DGVCodReferencia, DGVUnidadMedida, DGVDescripcionRetItem, DGVValorCodigo, DGVCodOtraMoneda,
            DGVDRTipoMovimiento, DGVDRTipoValor;
        private DataGridViewCheckBoxColumn DGVExento, DGVIndicadorAgenteRet;
    }
}
