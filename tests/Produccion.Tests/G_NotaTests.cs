/*
 * Tests the G_Nota credit-note screen on the shared BaseDatos server by setting its private
 * controls through reflection. Nota builds the common start: it searches the client's invoices,
 * adds invoice 90001 as a reference, and moves to the note tab with a type and number. Linea types
 * detail lines into the grid. The tests then valorize, save or print through buttons or
 * context-menu entries, and read the results back from the form, from the messages
 * Ventanas.Cerrando returns, or from BD_Nota queries.
 */
using System;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace Produccion.Tests
{
    /// <summary>The note screen's jobs over the client and invoices of datos/nota.sql.</summary>
    [Collection("BD")]
    public class G_NotaTests
    {
        /// <summary>
        /// The BaseDatos parameter only makes xUnit start the shared server first.
        /// </summary>
        public G_NotaTests(BaseDatos bd) { }

        static T C<T>(G_Nota f, string nombre) => (T)typeof(G_Nota).GetField(nombre, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f);

        static DataGridView Buscar(G_Nota f, string filtro)
        {
            C<TextBox>(f, "textBox_filtroValorFactura").Text = filtro;
            C<Button>(f, "button_filtrarFactura").PerformClick();
            return C<DataGridView>(f, "dataGridView_documentosDisponibles");
        }

        static void Agregar(G_Nota f, string numero)
        {
            // Searches by the client filter and marks the row with the given number; First throws
            // when that number is not listed.
            Buscar(f, "Prueba Nota").Rows.Cast<DataGridViewRow>().First(r => r.Cells["Número Documento"].Value.ToString() == numero).Selected = true;
            C<Button>(f, "button_agregarFactura").PerformClick();
        }

        /// <summary>The screen with invoice 90001 referred to, on the note's tab, of the given type and number.</summary>
        static G_Nota Nota(string tipo = "Nota De Crédito", string numero = "")
        {
            G_Nota f = new G_Nota();
            f.Show();
            Agregar(f, "90001");
            C<Button>(f, "button_siguiente").PerformClick();
            // A null tipo leaves no document type selected, and an empty numero leaves the note
            // without a number.
            C<ComboBox>(f, "comboBox_tipoDocumento").SelectedItem = tipo;
            C<TextBox>(f, "textBox_numeroNota").Text = numero;
            return f;
        }

        /// <summary>A new detail line typed cell by cell (quantity, detail, price), as a user does.</summary>
        static void Linea(G_Nota f, bool exento, params string[] valores)
        {
            DataGridView g = C<DataGridView>(f, "dataGridView_detalleNota");
            int i = g.Rows.Add();
            // The exempt flag is set directly, before any cell is typed.
            g.Rows[i].Cells["DGVExento"].Value = exento;
            string[] columnas = { "DGVCantidad", "DGVDetalle", "DGVPrecioUnitario" };
            // Only as many cells as values are typed, so two values leave the unit price empty.
            for (int c = 0; c < valores.Length; c++)
            {
                g.CurrentCell = g.Rows[i].Cells[columnas[c]];
                g.BeginEdit(true);
                // Typing through the editing control and EndEdit runs the grid's edit handling,
                // which fills DGVValorTotal.
                g.EditingControl.Text = valores[c];
                g.EndEdit();
            }
        }

        static G_Nota NotaConDosLineas(string tipo = "Nota De Crédito", string numero = "")
        {
            G_Nota f = Nota(tipo, numero);
            // The exempt line is 3 × 500 = 1500 and the taxed line is 2 × 1000 = 2000.
            Linea(f, true, "3", "Flete", "500");
            Linea(f, false, "2", "Producto A devuelto", "1000");
            return f;
        }

        static string Texto(G_Nota f, string nombre) => C<TextBox>(f, nombre).Text;

        [Fact]
        public void BuscaDocumentosYMuestraSuDetalle()
        {
            G_Nota f = new G_Nota();
            f.Show();
            DataGridView g = Buscar(f, "9000");
            // The filter "9000" matches both invoices, listed 90002 first.
            Assert.Equal(new[] { "90002", "90001" }, g.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["Número Documento"].Value.ToString()));
            g.Rows[1].Selected = true;
            Assert.Contains(Ventanas.Cerrando(() => C<Button>(f, "button_detalleFactura").PerformClick()), t => t.StartsWith("Detalle de la factura"));
            // With the top-200 limit off, a filter that matches nothing must give an empty grid.
            C<CheckBox>(f, "checkBox_top200").Checked = false;
            Assert.Empty(Buscar(f, "no existe").Rows);
            f.Dispose();
        }

        [Fact]
        public void AgregaYQuitaReferenciasYVaYVuelveDeLaNota()
        {
            G_Nota f = Nota();
            Assert.Equal("Cliente Prueba Nota S.A.", C<TextBox>(f, "textBox_cliente").Text);
            Assert.Equal("Calle Uno 1", C<ComboBox>(f, "comboBox_direccion").Text);
            C<Button>(f, "button_atras").PerformClick();
            Assert.Equal(0, C<TabControl>(f, "tabControl1").SelectedIndex);
            // A reference can be added by type and folio without picking it from the invoice list.
            C<ComboBox>(f, "comboBox_tipoDTREF").SelectedValue = (int)dte.Tipos.TipoDT.GuíaDeDespachoElectrónica;
            C<TextBox>(f, "textBox_folioREF").Text = "777";
            C<Button>(f, "button_agregarDocREF").PerformClick();
            DataGridView refs = C<DataGridView>(f, "dataGridView_referencias");
            Assert.Equal(new[] { "90001", "777" }, refs.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["DGVNumeroDocumento"].Value.ToString()));
            // Removal acts on the grid's current row, so the current cell is put on the 777
            // reference first.
            refs.CurrentCell = refs.Rows[1].Cells["DGVNumeroDocumento"];
            C<Button>(f, "button_quitarFactura").PerformClick();
            Assert.Single(refs.Rows);
            f.Dispose();
        }

        [Fact]
        public void ValorizaNetoExentoIvaYTotal()
        {
            G_Nota f = NotaConDosLineas();
            Assert.Equal("2000", C<DataGridView>(f, "dataGridView_detalleNota").Rows[1].Cells["DGVValorTotal"].Value.ToString());
            C<NumericUpDown>(f, "numericUpDown_ajusteIVA").Value = 1;
            C<Button>(f, "button_valorizar").PerformClick();
            // Net 2000 and exempt 1500; tax on 2000 is 380, and the adjustment of 1 makes it 381,
            // so the total is 2000 + 1500 + 381 = 3881. The extra exempt line of 100 raises exempt
            // to 1600 and total to 3981.
            Assert.Equal(new[] { "2000", "1500", "381", "3881" }, new[] { "textBox_neto", "textBox_totalExento", "textBox_iva", "textBox_total" }.Select(t => Texto(f, t)));
            Linea(f, true, "1", "Embalaje", "100");
            C<Button>(f, "button_valorizar").PerformClick();
            Assert.Equal(new[] { "2000", "1600", "381", "3981" }, new[] { "textBox_neto", "textBox_totalExento", "textBox_iva", "textBox_total" }.Select(t => Texto(f, t)));
            f.Dispose();
        }

        [Fact]
        public void ProformaGuardaLaNotaSinNumeroEImprime()
        {
            G_Nota f = NotaConDosLineas();
            var vistos = Ventanas.Cerrando(() => C<Button>(f, "button_proforma").PerformClick(), DialogResult.Cancel);
            // The note's code is taken from the first message that matches "Nota código N
            // guardada".
            string cod = vistos.Select(t => System.Text.RegularExpressions.Regex.Match(t, @"Nota código (\d+) guardada").Groups[1].Value).First(c => c != "");
            DataRow nota = new BD_Nota().getNota(cod, "Código Nota", false, "", "", false).Rows[0];
            // With no adjustment, the total is 2000 + 1500 + 380 = 3880, and the saved note has no
            // number.
            Assert.Equal(new object[] { DBNull.Value, "3880" }, new[] { nota["Número Nota"], nota["Total"].ToString() });
            Assert.True(f.IsDisposed);
        }

        [Fact]
        public void GuardaNotaEnPapelYApareceEnElListado()
        {
            G_Nota f = NotaConDosLineas(numero: "90501");
            // The context-menu entry is picked by position, so reordering the menu changes which
            // save runs.
            var vistos = Ventanas.Cerrando(() => C<ContextMenuStrip>(f, "contextMenuStrip1").Items[3].PerformClick());
            Assert.Contains(vistos, t => t.Contains("guardada con éxito"));
            Assert.Contains(vistos, t => t.StartsWith("Imprimir nota"));
            G_Nota lista = new G_Nota();
            lista.Show();
            // The saved note must show up once when the screen's search uses its number.
            DataGridViewRow r = Buscar(lista, "90501").Rows.Cast<DataGridViewRow>().Single();
            Assert.Equal(new[] { "Nota De Crédito", "3880", "Calle Uno 1" }, new[] { "Desc. Tipo Documento", "Total", "Dirección" }.Select(c => r.Cells[c].Value.ToString()));
            lista.Dispose();
        }

        [Fact]
        public void SinTipoDeDocumentoNoGuarda()
        {
            G_Nota f = NotaConDosLineas(tipo: null);
            Assert.Contains(Ventanas.Cerrando(() => C<Button>(f, "button_proforma").PerformClick()), t => t.Contains("Debe seleccionar el tipo de documento"));
            f.Dispose();
        }

        [Fact]
        public void NoAceptaMasLineasNiReferenciasQueElMaximo()
        {
            G_Nota f = Nota();
            // Sixty empty rows on top of the new-row line push the grid over the 60-item limit.
            C<DataGridView>(f, "dataGridView_detalleNota").Rows.Add(60);
            Assert.Contains(Ventanas.Cerrando(() => C<Button>(f, "button_valorizar").PerformClick()), t => t.Contains("no debe tener más de 60 ítems"));
            C<Button>(f, "button_atras").PerformClick();
            C<ComboBox>(f, "comboBox_tipoDTREF").SelectedValue = (int)dte.Tipos.TipoDT.FacturaElectrónica;
            // Each click adds a reference with the same type, for 40 in all beside invoice 90001.
            for (int i = 0; i < 40; i++) C<Button>(f, "button_agregarDocREF").PerformClick();
            Assert.Contains(Ventanas.Cerrando(() => Agregar(f, "90002")), t => t.Contains("más de 40 documentos"));
            // The refused invoice must not have been added despite the message.
            Assert.DoesNotContain(C<DataGridView>(f, "dataGridView_referencias").Rows.Cast<DataGridViewRow>(), r => r.Cells["DGVNumeroDocumento"].Value.ToString() == "90002");
            f.Dispose();
        }

        [Fact]
        public void LineaSinPrecioNoSeGuarda()
        {
            G_Nota f = Nota(numero: "90502");
            // Only quantity and detail are typed, so the line has no price.
            Linea(f, false, "1", "Sin precio");
            Assert.Contains(Ventanas.Cerrando(() => C<ContextMenuStrip>(f, "contextMenuStrip1").Items[3].PerformClick()), t => t.Contains("Error al guardar la nota"));
            // The failed save must leave nothing under number 90502.
            Assert.Empty(new BD_Nota().getNotasFacturas("90502", "Número Documento", false, false, "", "").Rows);
            f.Dispose();
        }
    }
}
