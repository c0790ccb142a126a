/*
 * Exercises the G_Produccion weekly production planner against the "BD" fixture's data for weeks
 * 20 to 23 and week 30 of 2021. Each test opens the form on a day with Semana, which picks the
 * week through the date picker. It then drives the form the way a user would: link handlers
 * through Enlace, buttons through Boton and cell edits through the grid's editing control with
 * Editar. Results are read back from the DataTables bound to the grids, using Filas and Kilos.
 * Dialogs pass through Ventanas.Cerrando, answered with Yes where a save asks. Saved changes are
 * checked by recalculating the week or reopening it.
 */
using System;
using System.Data;
using System.Drawing.Printing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace Produccion.Tests
{
    /// <summary>The production planning screen's jobs over the orders of weeks 20 to 23 of 2021 (datos/produccion.sql).</summary>
    [Collection("BD")]
    public class G_ProduccionTests
    {
        /// <summary>
        /// The fixture is taken only so that xUnit sets up the shared database before these tests.
        /// </summary>
        public G_ProduccionTests(BaseDatos bd) { }

        /// <summary>
        /// Reads a private instance field by name and casts it to T; a wrong name leaves GetField
        /// null and the call throws.
        /// </summary>
        static T C<T>(G_Produccion f, string nombre) => (T)typeof(G_Produccion).GetField(nombre, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f);

        /// <summary>Link labels have no public click: their handler, as the Designer wires it.</summary>
        static void Enlace(G_Produccion f, string nombre) =>
            typeof(G_Produccion).GetMethod("linkLabel_" + nombre + "_LinkClicked", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(f, new object[] { null, null });

        /// <summary>
        /// Buttons and grids follow the button_ and dataGridView_ prefixes, so callers pass only
        /// the rest of the name.
        /// </summary>
        static void Boton(G_Produccion f, string nombre) => C<Button>(f, "button_" + nombre).PerformClick();
        static DataGridView G(G_Produccion f, string nombre) => C<DataGridView>(f, "dataGridView_" + nombre);
        /// <summary>
        /// The grid's DataSource must be a DataTable, or the cast throws. Select() with no filter
        /// returns the current rows in table order, leaving out deleted ones.
        /// </summary>
        static DataRow[] Filas(G_Produccion f, string nombre) => ((DataTable)G(f, nombre).DataSource).Select();
        /// <summary>
        /// Gives the week's total of kilos to produce; a DBNull in the column makes
        /// Convert.ToDecimal throw InvalidCastException.
        /// </summary>
        static decimal Kilos(G_Produccion f) => Filas(f, "produccion").Sum(r => Convert.ToDecimal(r["Kilos a producir"]));

        /// <summary>The screen on the week of the given day of 2021, chosen as a user does.</summary>
        static G_Produccion Semana(int mes, int dia)
        {
            G_Produccion f = new G_Produccion();
            f.Show();
            // The date is set after Show, the way a user picks it. The tests read the week's label
            // and grids straight after this, so this change is what brings in the chosen week.
            C<DateTimePicker>(f, "dateTimePicker_numeroSemana").Value = new DateTime(2021, mes, dia);
            return f;
        }

        static void Editar(DataGridView g, int fila, string columna, string valor)
        {
            // Making the cell current and typing into its editing control runs the grid's edit
            // events as real typing would, and EndEdit commits the value to the bound row. A
            // read-only cell gets no editing control, leaving EditingControl null.
            g.CurrentCell = g.Rows[fila].Cells[columna];
            g.BeginEdit(true);
            g.EditingControl.Text = valor;
            g.EndEdit();
        }

        [Fact]
        public void AlElegirUnDiaMuestraLaSemanaYSuProduccion()
        {
            // Wednesday 19 May 2021 falls in week 20, whose saved production totals 150 kilos with
            // one product in units.
            G_Produccion f = Semana(5, 19);
            Assert.StartsWith("Semana 20 del 2021", C<Label>(f, "label_semana").Text);
            Assert.Equal(150m, Kilos(f));
            Assert.Equal("Lomo Pruebas", Filas(f, "produccionUnidades").Single()["Producto"]);
            f.Dispose();
        }

        [Fact]
        public void CalculaLaProduccionDesdeLosPedidosYLosCompuestos()
        {
            // Week 21 (Monday 24 May) starts empty. Calculating from orders gives one Guiso row of
            // 150 kg on that Monday in 2 batchs, plus 30 units.
            G_Produccion f = Semana(5, 26);
            Assert.Empty(Filas(f, "produccion"));
            Enlace(f, "calcularProduccion");
            DataRow guiso = Filas(f, "produccion").Single();
            Assert.Equal(new object[] { 150m, new DateTime(2021, 5, 24), 2m }, new[] { "Kilos a producir", "Fecha Producción", "Total Batchs" }.Select(c => guiso[c] is decimal ? (object)Convert.ToDecimal(guiso[c]) : guiso[c]));
            Assert.Equal(30, Convert.ToInt32(Filas(f, "produccionUnidades").Single()["Cantidad"]));
            // Adding compound products brings 20 more kilos (150 + 20 = 170) and one decomposition
            // row with sub-format 711.
            Enlace(f, "calcularProductosCompuestos");
            Assert.Equal(170m, Kilos(f));
            Assert.Equal(711, Convert.ToInt32(Filas(f, "detalleDescompuesto").Single()["Código SubFormato"]));
            // The index found in the table is used as the grid row index, which holds only while
            // the grid is unsorted; the 20 kg row becomes 25.
            Editar(G(f, "produccion"), Array.FindIndex(Filas(f, "produccion"), r => Convert.ToDecimal(r["Kilos a producir"]) == 20m), "DGVKilos", "25");
            // After saving with Yes, recalculating keeps the edited row: 150 + 25 = 175.
            Ventanas.Cerrando(() => Boton(f, "guardar"), DialogResult.Yes);
            Enlace(f, "calcularProduccion");
            Assert.Equal(175m, Kilos(f));
            f.Dispose();
        }

        [Fact]
        public void EditaAgregaQuitaSeparaCombinaYMarcaContramuestra()
        {
            G_Produccion f = Semana(5, 19);
            DataGridView kg = G(f, "produccion"), un = G(f, "produccionUnidades");
            // Raising the first row from 150 to 250 kilos recomputes its batchs to 3 and shows
            // label_diferencia.
            Editar(kg, 0, "DGVKilos", "250");
            Assert.Equal(3m, Convert.ToDecimal(Filas(f, "produccion")[0]["Total Batchs"]));
            Assert.True(C<Label>(f, "label_diferencia").Visible);
            // Clicks every item of both context menus in turn, collecting the texts of the windows
            // they raise. Two items refuse because no compound products are calculated. The
            // add-ordered-product prompt offers Guiso Pruebas but not Lomo Pruebas.
            var mensajes = C<ContextMenuStrip>(f, "contextMenuStrip1").Items.Cast<ToolStripItem>().Concat(C<ContextMenuStrip>(f, "contextMenuStrip2").Items.Cast<ToolStripItem>())
                .SelectMany(i => Ventanas.Cerrando(() => i.PerformClick())).ToList();
            Assert.Equal(2, mensajes.Count(m => m.Contains("No hay productos compuestos calculados")));
            Assert.Contains(mensajes, m => m.StartsWith("Agregar producto pedido:") && m.Contains("Guiso Pruebas") && !m.Contains("Lomo Pruebas"));
            // After the menu actions, the kilos grid has 4 rows and the units grid 2.
            Assert.Equal(new[] { 4, 2 }, new[] { kg.Rows.Count, un.Rows.Count });
            // On the kilos tab, removing the selected fourth row leaves 3 rows. Splitting the 250
            // kg row gives two rows of 125. Combining those two puts 125 + 125 = 250 back in one,
            // and the rows read are 250, 0 and 0.
            C<TabControl>(f, "tabControl1").SelectedIndex = 0;
            kg.ClearSelection();
            kg.Rows[3].Selected = true;
            Boton(f, "quitarProducto");
            kg.CurrentCell = kg.Rows[0].Cells["DGVKilos"];
            Boton(f, "separar");
            Assert.Equal(new[] { 125m, 125m }, Filas(f, "produccion").Take(2).Select(r => Convert.ToDecimal(r["Kilos a producir"])));
            kg.ClearSelection();
            kg.Rows[0].Selected = kg.Rows[1].Selected = true;
            Boton(f, "combinar");
            Assert.Equal(new[] { 250m, 0m, 0m }, Filas(f, "produccion").Select(r => Convert.ToDecimal(r["Kilos a producir"])));
            C<TabControl>(f, "tabControl1").SelectedIndex = 1;
            un.ClearSelection();
            un.Rows[0].Selected = true;
            // On the units tab, Contramuestra marks the selected row.
            Boton(f, "contramuestra");
            Assert.Equal(true, Filas(f, "produccionUnidades")[0]["Contramuestra"]);
            f.Dispose();
        }

        [Fact]
        public void ValidaMuestraLoQueFaltaYGuardaLaSemana()
        {
            // Week 22 (Monday 31 May). After calculating, the first row is forced to 1000 kg.
            // Validation reports the overproduction: 10 batchs on Marmita Pruebas for Monday, and
            // a difference of 850 for Guiso Pruebas, so 1000 − 850 = 150 were ordered.
            G_Produccion f = Semana(6, 2);
            Enlace(f, "calcularProduccion");
            Editar(G(f, "produccion"), 0, "DGVKilos", "1000");
            Assert.Contains(Ventanas.Cerrando(() => Boton(f, "validar")), t => t.Contains("sobreproducción") && t.Contains("Marmita Pruebas, Lunes: 10 batchs")
                && t.Contains("Guiso Pruebas: diferencia de 850"));
            Assert.Contains(Ventanas.Cerrando(() => Boton(f, "guardar"), DialogResult.Yes), t => t.Contains("guardada con éxito"));
            f.Dispose();
            // Reopening the same week from Thursday 3 June brings back the saved 1000 kg with
            // Cálculo Manual set.
            f = Semana(6, 3);
            Assert.Equal(1000m, Kilos(f));
            Assert.True(Convert.ToBoolean(Filas(f, "produccion")[0]["Cálculo Manual"]));
            f.Dispose();
        }

        [Fact]
        public void TotalizaSigueLaSeleccionYCorrigeElPedido()
        {
            G_Produccion f = Semana(5, 19);
            // The expected texts use a comma as decimal separator, so this check depends on a
            // culture that formats zero as 0,00; both totals match their orders.
            Assert.Equal(new[] { "0,00", "0,00" }, G(f, "totalProduccion").Rows.Cast<DataGridViewRow>().Select(r => r.Cells["DGVTPDiferencia"].Value.ToString()));
            C<TabControl>(f, "tabControl2").SelectedIndex = 1;
            DataGridView equipos = G(f, "totalEquipos");
            // On the equipment totals tab, making Marmita Pruebas' Monday cell current selects its
            // production row and narrows the customer orders to 3.
            equipos.CurrentCell = equipos.Rows.Cast<DataGridViewRow>().Single(r => r.Cells["Equipo"].Value.ToString() == "Marmita Pruebas").Cells["Lunes"];
            Assert.True(G(f, "produccion").Rows[0].Selected);
            Assert.Equal(3, Filas(f, "pedidosClientes").Length);
            f.Dispose();
            // Week 23 (Monday 7 June), orders tab: changing Guiso Pruebas' order to 200 and
            // correcting it reports order 723 and carries 200,00 into the production total.
            f = Semana(6, 9);
            C<TabControl>(f, "tabControl2").SelectedIndex = 6;
            DataGridView pedidos = G(f, "pedidosClientes");
            Editar(pedidos, pedidos.Rows.Cast<DataGridViewRow>().First(r => r.Cells["Producto"].Value.ToString() == "Guiso Pruebas").Index, "Cantidad", "200");
            Assert.Contains(Ventanas.Cerrando(() => Boton(f, "corregirPedido")), t => t.Contains("Pedido 723 corregido"));
            Assert.Equal("200,00", G(f, "totalProduccion").Rows.Cast<DataGridViewRow>().Single(r => r.Cells["DGVTPProducto"].Value.ToString() == "Guiso Pruebas")
                .Cells["DGVTPCantidadTotalizada"].Value.ToString());
            f.Dispose();
        }

        [Fact]
        public void PlanificaLaSemanaEnKilosYUnidadesEImprime()
        {
            G_Produccion f = Semana(5, 19);
            // Tab 3 holds the planning in kilos, with 2 batchs of Guiso on Monday; tab 4 holds it
            // in units, with 1 on Tuesday.
            C<TabControl>(f, "tabControl2").SelectedIndex = 3;
            Boton(f, "calcularPlanificacion");
            DataRow kg = Filas(f, "planificacionSemanal").Single();
            Assert.Equal(new object[] { 2m, "Guiso Pruebas" }, new[] { kg["Batchs Lunes"], kg["Productos Lunes"] });
            C<TabControl>(f, "tabControl2").SelectedIndex = 4;
            Boton(f, "calcularPlanificacionUN");
            Assert.Equal(1m, Convert.ToDecimal(Filas(f, "planificacionSemanalUN").Single()["Martes"]));
            foreach (int i in new[] { 3, 4 })
            {
                C<TabControl>(f, "tabControl2").SelectedIndex = i;
                // Each print is accepted when one of the windows it raises mentions Page.
                Assert.Contains(Ventanas.Cerrando(() => Boton(f, i == 3 ? "imprimirPlanificacion" : "imprimirPlanificacionUn")), t => t.Contains("Page"));
            }
            // Una hoja carta horizontal lleva las filas que caben en ella: 18 filas van en dos hojas
            DataTable plan = ((DataTable)G(f, "planificacionSemanal").DataSource).Copy();
            for (int i = 1; i < 18; i++) plan.ImportRow(plan.Rows[0]);
            P_InfoPlanificacion informe = new P_InfoPlanificacion();
            Ventanas.Cerrando(() => informe.Preliminar(plan, "Marmita", "Ver por batch", f));
            // printDoc is read by reflection and printed through a PreviewPrintController, which
            // renders the pages to memory instead of a printer, so they can be counted.
            PrintDocument hojas = (PrintDocument)typeof(P_InfoPlanificacion).GetField("printDoc", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(informe);
            PreviewPrintController vista = new PreviewPrintController();
            hojas.PrintController = vista;
            hojas.Print();
            Assert.Equal(2, vista.GetPreviewPageInfo().Length);
            f.Dispose();
        }

        [Fact]
        public void MuestraElDetalleDelProductoYElResumenDePedidos()
        {
            G_Produccion f = Semana(5, 19);
            // The detail link reads the current production row, Monday's first product here.
            G(f, "produccion").CurrentCell = G(f, "produccion").Rows[0].Cells["DGVProductoProduccion"];
            Enlace(f, "detallesProducto");
            Enlace(f, "resumenPedidos");
            // Both links open G_Detalle windows, checked by title in the order they opened.
            Assert.Equal(new[] { "Detalles del producto terminado", "Resumen de pedidos" }, Application.OpenForms.OfType<G_Detalle>().Select(d => d.Text));
            // ToList copies the forms first, because closing them changes OpenForms while it is
            // being enumerated.
            foreach (G_Detalle d in Application.OpenForms.OfType<G_Detalle>().ToList()) d.Close();
            f.Dispose();
        }

        [Fact]
        public void UnaSemanaSinPedidosNoSeCalculaNiSeGuarda()
        {
            // Wednesday 28 July 2021 is in week 30, which has no orders, so calculating and saving
            // each answer with a message naming that week.
            G_Produccion f = Semana(7, 28);
            Assert.Contains(Ventanas.Cerrando(() => Enlace(f, "calcularProduccion")), t => t.Contains("No hay pedidos para la semana 30 del 2021."));
            Assert.Contains(Ventanas.Cerrando(() => Boton(f, "guardar")), t => t.Contains("No hay producción para guardar en la semana 30 del 2021."));
            f.Dispose();
        }
    }
}
