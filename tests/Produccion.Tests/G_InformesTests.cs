/*
 * Drives the G_Informes reports form against the shared database fixture of the "BD" collection.
 * There is one test per job: preparation recipe, recipe scaled by kilos and saved as extra
 * production, compound-product recipe, packing, dispatch, weekly planning and the empty-data
 * messages. Each test opens the form with Abrir on a chosen day and tab, reaches private controls
 * by field name through C, clicks buttons or menu items, and asserts on the grids those clicks
 * fill. Dialogs and print previews raised by a click are wrapped in Ventanas.Cerrando, and the
 * strings it returns are what the tests match against.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace Produccion.Tests
{
    /// <summary>The reports screen's jobs over week 10 of 2019 of datos/informes.sql.</summary>
    [Collection("BD")]
    public class G_InformesTests
    {
        /// <summary>
        /// Taking the collection's BaseDatos fixture makes xUnit create it before these tests and
        /// share it with the other classes of the "BD" collection, which xUnit does not run in
        /// parallel; the body needs nothing from it.
        /// </summary>
        public G_InformesTests(BaseDatos bd) { }

        /// <summary>
        /// Monday 4 March 2019. The tests move from it with AddDays: +1 is Tuesday 5 March, the
        /// dispatch day; +3 is Thursday, where the extra production is saved; +5 is Saturday, which
        /// has no production.
        /// </summary>
        static readonly DateTime Lunes = new DateTime(2019, 3, 4);

        /// <summary>
        /// Reads a non-public instance field of the form by its Designer name and casts it to T. A
        /// misspelt name makes GetField return null and the call throw NullReferenceException, and
        /// a wrong T throws InvalidCastException.
        /// </summary>
        static T C<T>(G_Informes f, string nombre) => (T)typeof(G_Informes).GetField(nombre, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f);

        /// <summary>
        /// PerformClick raises the button's Click as a user's click would, so the form's own
        /// handler does the work.
        /// </summary>
        static void Clic(G_Informes f, string nombre) => C<Button>(f, nombre).PerformClick();

        static void Elegir(G_Informes f, string lista, params string[] items)
        {
            // Adds each item to the selection without clearing earlier ones, so several equipment
            // can be chosen. An item not in the list gives IndexOf -1, and SetSelected then throws
            // ArgumentOutOfRangeException.
            foreach (string item in items) C<ListBox>(f, lista).SetSelected(C<ListBox>(f, lista).Items.IndexOf(item), true);
        }

        /// <summary>
        /// Sets the production date before Show and picks the tabControl2 page by index after it.
        /// The tests use 0 for preparation, 1 for compound recipes, 2 for packing and 3 for
        /// dispatch, matching the controls each one then drives.
        /// </summary>
        static G_Informes Abrir(DateTime fecha, int pestana)
        {
            G_Informes f = new G_Informes();
            C<DateTimePicker>(f, "dateTimePicker_fechaProduccion").Value = fecha;
            f.Show();
            C<TabControl>(f, "tabControl2").SelectedIndex = pestana;
            return f;
        }

        [Fact]
        public void RecetaDelDiaEImprimirPreparacion()
        {
            using (G_Informes f = Abrir(Lunes, 0))
            {
                // Continuing loads Monday's preparation: the summary must hold exactly one product
                // and the recipe grid three rows.
                Clic(f, "button_continuarIP");
                DataGridView resumen = C<DataGridView>(f, "dataGridView_resumen");
                Assert.Equal("Guiso Informes", Assert.Single(resumen.Rows.Cast<DataGridViewRow>()).Cells["Producto"].Value);
                Assert.Equal(3, C<DataGridView>(f, "dataGridView_receta").Rows.Count);
                // Both print items must raise exactly one window whose text starts with "Print";
                // it is answered with Cancel, so nothing reaches a printer.
                foreach (string menu in new[] { "imprimirTodoPreparacionToolStripMenuItem", "imprimirSeleccionadoPreparacionToolStripMenuItem" })
                    Assert.StartsWith("Print", Assert.Single(Ventanas.Cerrando(() => C<ToolStripMenuItem>(f, menu).PerformClick(), DialogResult.Cancel)));
            }
        }

        [Fact]
        public void RecetaCalculadaParaKilosYAgregadaALaProduccion()
        {
            using (G_Informes f = Abrir(Lunes, 0))
            {
                Clic(f, "button_continuarIP");
                // Los kilos de la calculadora: 19 bolsas de 1 Kg con merma de 5% son 20 kilos a producir, y la receta suma esos 20
                Timer calculadora = new Timer { Interval = 50 };
                calculadora.Tick += (s, e) =>
                {
                    G_Calculadora c = Application.OpenForms.OfType<G_Calculadora>().FirstOrDefault();
                    // A tick before the calculator shows finds nothing and waits for the next one.
                    // Once the calculator is found, the timer stops first so the row is not filled
                    // and accepted twice.
                    if (c == null) return;
                    calculadora.Stop();
                    // Single requires the calculator to hold exactly one grid; its first row gets
                    // the 19 units.
                    c.Controls.OfType<DataGridView>().Single().Rows[0].Cells["DGVUnidades"].Value = "19";
                    // Accepting must close the calculator, or the Invoke never returns to the
                    // assertions.
                    c.AcceptButton.PerformClick();
                };
                calculadora.Start();
                // The click handler is private and a TextBox has no PerformClick, so the handler
                // is called by reflection with a null sender.
                typeof(G_Informes).GetMethod("textBox_kilosReceta_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(f, new object[] { null, EventArgs.Empty });
                calculadora.Dispose();
                Assert.Equal(20m, decimal.Parse(C<TextBox>(f, "textBox_kilosReceta").Text));
                DataGridView calculada = C<DataGridView>(f, "dataGridView_recetaCalculada");
                // The cells must hold boxed decimals for the cast. The scaled recipe's quantities
                // add up to the same 20 kilos the text box shows.
                Assert.Equal(20m, calculada.Rows.Cast<DataGridViewRow>().Sum(r => (decimal)r.Cells["DGVCPCantidad"].Value));
                C<ComboBox>(f, "comboBox_equipoAgregaPreparacion").Text = "Marmita Informes";
                // The date moves to Thursday before saving. The summary read afterwards then holds
                // a single row, the 20 kilos flagged Extra, not Monday's Guiso.
                C<DateTimePicker>(f, "dateTimePicker_fechaProduccion").Value = Lunes.AddDays(3);
                Assert.Contains("Producción guardada con éxito", Assert.Single(Ventanas.Cerrando(() => Clic(f, "button_imprimirRecetaCalculada"))));
                DataGridViewRow extra = Assert.Single(C<DataGridView>(f, "dataGridView_resumen").Rows.Cast<DataGridViewRow>());
                Assert.Equal(20m, extra.Cells["Kilos a producir"].Value);
                Assert.Equal(true, extra.Cells["Extra"].Value);
            }
        }

        [Fact]
        public void RecetaDeProductosCompuestos()
        {
            using (G_Informes f = Abrir(Lunes, 1))
            {
                // The compound recipe covers only the lines selected in this list.
                Elegir(f, "listBox_lineasProdPrepComp", "Línea Informes");
                Clic(f, "button_actualizarRecetaPC");
                DataGridViewRow fila = Assert.Single(C<DataGridView>(f, "dataGridView_recetaPC").Rows.Cast<DataGridViewRow>());
                Assert.Equal("Pollo Informes Bandeja", fila.Cells["SubProducto"].Value);
                // The cell is read through its text, so the check does not depend on the cell's
                // numeric type.
                Assert.Equal(50m, decimal.Parse(fila.Cells["Cantidad Producto"].Value.ToString()));
                Assert.StartsWith("Print", Assert.Single(Ventanas.Cerrando(() => Clic(f, "button_informeRecetaPC"), DialogResult.Cancel)));
            }
        }

        [Fact]
        public void EnvasadoPorLineaEInforme()
        {
            using (G_Informes f = Abrir(Lunes, 2))
            {
                // Setting the combo's Text chooses the production line; with no filter, the update
                // gives two packing rows.
                C<ComboBox>(f, "comboBox_lineaProduccionES").Text = "Línea Informes";
                Clic(f, "button_actualizarEnvasado");
                Assert.Equal(2, C<DataGridView>(f, "dataGridView_envasado2").Rows.Count);
                // The only-compounds filter is applied by updating again, leaving just Menú
                // Informes.
                C<CheckBox>(f, "checkBox_ESsoloCompuestos").Checked = true;
                Clic(f, "button_actualizarEnvasado");
                Assert.Equal("Menú Informes", Assert.Single(C<DataGridView>(f, "dataGridView_envasado2").Rows.Cast<DataGridViewRow>()).Cells["Producto"].Value);
                C<CheckBox>(f, "checkBox_totalizarEnvSem").Checked = true;
                // With weekly totals on, the packing report must raise exactly one window.
                Assert.Single(Ventanas.Cerrando(() => Clic(f, "button_informeEnvasado")));
            }
        }

        [Fact]
        public void DetalleDeDespachoYPrecarga()
        {
            using (G_Informes f = Abrir(Lunes, 3))
            {
                // The points-of-consumption list follows the dispatch date: Monday offers only
                // Punto Hoy Informes, and after the move to Tuesday only Punto Informes.
                Assert.Equal(new object[] { "Punto Hoy Informes" }, C<PresentationControls.CheckBoxComboBox>(f, "checkBoxComboBox_puntosConsumo").Items.Cast<object>());
                C<DateTimePicker>(f, "dateTimePicker_fechaDespacho").Value = Lunes.AddDays(1);
                Assert.Equal(new object[] { "Punto Informes" }, C<PresentationControls.CheckBoxComboBox>(f, "checkBoxComboBox_puntosConsumo").Items.Cast<object>());
                Clic(f, "button_continuarID");
                DataGridView despacho = C<DataGridView>(f, "dataGridView_detalleDespacho");
                // Guiso Informes is dispatched that day, while Menú Informes lands in the
                // not-dispatched grid.
                Assert.Equal("Guiso Informes", Assert.Single(despacho.Rows.Cast<DataGridViewRow>()).Cells["DGVDProducto"].Value);
                Assert.Equal("Menú Informes", Assert.Single(C<DataGridView>(f, "dataGridView_detalleNOdespacho").Rows.Cast<DataGridViewRow>()).Cells["DGVDNProducto"].Value);
                // Makes the first dispatch row current before the single-order print.
                despacho.CurrentCell = despacho.Rows[0].Cells[0];
                Assert.Single(Ventanas.Cerrando(() => C<ToolStripMenuItem>(f, "imprimirPedidoToolStripMenuItem").PerformClick()));

                C<CheckBox>(f, "checkBox_totalizarPor").Checked = true;
                C<PresentationControls.CheckBoxComboBox>(f, "checkBoxComboBox_puntosConsumo").Text = "Punto Informes";
                Clic(f, "button_continuarID");
                // Totalling by point with Punto Informes chosen refills the grid; the order code
                // ends with the Tuesday dispatch date written as yyyyMMdd.
                Assert.Equal("T81-20190305", despacho.Rows[0].Cells["DGVDCodPedido"].Value);
                Assert.Single(Ventanas.Cerrando(() => C<ToolStripMenuItem>(f, "imprimirTODOToolStripMenuItem").PerformClick()));
            }
        }

        [Fact]
        public void PlanificacionSemanalEnKilosYUnidades()
        {
            using (G_Informes f = Abrir(Lunes, 0))
            {
                TabControl tabs = C<TabControl>(f, "tabControl2");
                // The planning pages are chosen by TabPage rather than by index.
                tabs.SelectedTab = C<TabPage>(f, "tabPage_planificacionKG");
                Elegir(f, "listBox_equiposPlanKG", "Marmita Informes", "Horno Informes");
                Clic(f, "button_calcularPlanificacionKG");
                // With Marmita and Horno both selected, the first planning row has Guiso on Monday
                // and Pollo on Tuesday.
                DataGridViewRow fila = C<DataGridView>(f, "dataGridView_planificacionSemanal").Rows[0];
                Assert.Equal("Guiso Informes", fila.Cells["DGVPSProductoLunes"].Value);
                Assert.Equal("Pollo Informes", fila.Cells["DGVPSProductoMartes"].Value);
                Assert.StartsWith("Print", Assert.Single(Ventanas.Cerrando(() => Clic(f, "button_imprimirPlanificacionKG"), DialogResult.Cancel)));

                tabs.SelectedTab = C<TabPage>(f, "tabPage_planificacionUN");
                Elegir(f, "listBox_equiposPlanUN", "Marmita Informes");
                Clic(f, "button_calcularPlanificacionUN");
                // In units, with only Marmita chosen, a single Guiso row remains.
                Assert.Equal("Guiso Informes", Assert.Single(C<DataGridView>(f, "dataGridView_planificacionSemanalUN").Rows.Cast<DataGridViewRow>()).Cells["Producto"].Value);
                Assert.StartsWith("Print", Assert.Single(Ventanas.Cerrando(() => Clic(f, "button_imprimirPlanificacionUn"), DialogResult.Cancel)));
            }
        }

        [Fact]
        public void MensajesSinInformacion()
        {
            // Saturday 9 March has no production, so each job should meet its empty-data message.
            using (G_Informes f = Abrir(Lunes.AddDays(5), 0))
            {
                // With the equipment list as the form starts, continuing reports no production for
                // the day. After that, the print item finds nothing and the recipe calculation
                // asks for kilos.
                Assert.Contains("No hay producción para el día", Assert.Single(Ventanas.Cerrando(() => Clic(f, "button_continuarIP"))));
                Assert.Contains("No hay información para imprimir.", Assert.Single(Ventanas.Cerrando(() => C<ToolStripMenuItem>(f, "imprimirTodoPreparacionToolStripMenuItem").PerformClick())));
                Assert.Contains("Debe ingresar la cantidad de kilos para la receta.", Assert.Single(Ventanas.Cerrando(() => Clic(f, "button_calcularReceta"))));
                CheckedListBox equipos = C<CheckedListBox>(f, "checkedListBox_equipos");
                for (int i = 0; i < equipos.Items.Count; i++) equipos.SetItemChecked(i, false);
                // With every item unchecked, the same button answers with the equipment message
                // instead of the no-production one.
                Assert.Contains("Debe seleccionar al menos un equipo.", Assert.Single(Ventanas.Cerrando(() => Clic(f, "button_continuarIP"))));
                C<TabControl>(f, "tabControl2").SelectedIndex = 2;
                // On the packing tab, with nothing updated, the report has nothing to print.
                Assert.Contains("No hay información para imprimir.", Assert.Single(Ventanas.Cerrando(() => Clic(f, "button_informeEnvasado"))));
            }
        }
    }
}
