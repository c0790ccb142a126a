/*
 * Drives the recipe and packaging side of this reporting form: printing preparation sheets,
 * totalling ingredients per material, scaling a recipe to a chosen weight and saving that weight
 * as an extra production. The weekly packaging grid filled by button_actualizarEnvasado_Click, or
 * the same weekly query run again, supplies the format and product codes that the print and
 * totalling methods join with the productosDescompuestos table. Those methods turn the codes into
 * SQL filter fragments, query production and recipe tables, and drop production rows whose product
 * has no recipe row. The kilos textbox opens a calculator, adjusts the weight for the product's
 * merma and fills the calculated recipe grid. The date picker, the summary grid's selected row,
 * the checked equipment list and the cached conv table are shared across these handlers.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using Util;
using Obj_Produccion;
using System.Drawing.Printing;

namespace Produccion
{
    public partial class G_Informes : Form
    {
        /// <summary>
        /// Before opening the print menu, shows only the two preparation entries and hides the
        /// production ones, so this menu offers only the preparation reports. The menu is placed at
        /// half the button's width.
        /// </summary>
        private void button_imprimirReceta_Click(object sender, EventArgs e) {
            imprimirTodoPreparacionToolStripMenuItem.Visible = true;
            imprimirSeleccionadoPreparacionToolStripMenuItem.Visible = true;
            imprimirTodoProduccionToolStripMenuItem.Visible = false;
            imprimirSeleccionadoProduccionToolStripMenuItem.Visible = false;
            contextMenuStrip_imprimir.Show(button_imprimirReceta, (int)(button_imprimirReceta.Width * 0.5), button_imprimirReceta.Location.Y);            
        }
        /// <summary>
        /// Returns a DataSet whose table 0 holds the production rows and whose table 1 holds one
        /// recipe row per material and derived-code pair, sorted by Insumo. diario selects the
        /// exact date rather than the date's ISO week, and equiposTodos skips the equipment filter.
        /// </summary>
        private DataSet totalizadoInsumos(bool diario,bool equiposTodos) {
            // An S_Excepcion here means there is nothing to report; the handlers in this form
            // catch this type without showing a message.
            if (dataGridView_receta.Rows.Count < 1 || dataGridView_resumen.Rows.Count < 1) throw new S_Excepcion("E", "No hay información para imprimir.");
            String codForm = String.Empty, codProd = String.Empty,filtroEquipo=String.Empty;
            // Collects format codes from every packaging row, but product codes only from rows
            // with a positive ordered quantity. Each code is followed by a comma, so the lists can
            // go straight into SQL "in (...)" clauses.
            foreach (DataGridViewRow dgr in dataGridView_envasado2.Rows) {
                codForm += dgr.Cells["Código Formato"].Value.ToString() + ",";
                if (decimal.Parse(dgr.Cells["Cantidad Pedida"].Value.ToString()) > 0) codProd += dgr.Cells["Código Producto"].Value.ToString() + ",";
            }
            foreach (DataRow dr in productosDescompuestos.Rows) {
                codForm += dr["Código Formato"].ToString() + ",";
                if (decimal.Parse(dr["Cantidad Pedida"].ToString()) > 0) codProd += dr["Código Producto"].ToString() + ",";
            }
            // Drops the trailing comma. This needs at least one collected code, because Remove on
            // an empty string throws.
            codForm = codForm.Remove(codForm.Length - 1, 1);
            codProd = codProd.Remove(codProd.Length - 1, 1);
            // Maps each checked description to its equipment code through equiposDisponibles. For
            // example, checked items that match codes 3 and 7 give " and [Código Equipo] in
            // (3,7)". When equiposTodos is true the fragment stays empty and adds no condition.
            if (!equiposTodos) {
                foreach (Object equipo in checkedListBox_equipos.CheckedItems) {
                    foreach (Obj_Equipo item in equiposDisponibles)
                        if (equipo.ToString() == item.Descripcion.ToString()) {
                            filtroEquipo += item.CodEquipo.ToString() + ",";
                            break;
                        }                
                }
                if(filtroEquipo!=String.Empty)
                    filtroEquipo = filtroEquipo.Remove(filtroEquipo.Length - 1, 1);
                filtroEquipo = " and [Código Equipo] in ("+filtroEquipo+")";
            }
            DataTable produccion = null, receta = null;
            // The daily mode takes the recipe already shown in dataGridView_receta. The weekly
            // mode queries the recipe for the same ISO week and year, formats, products and
            // equipment as the production query.
            if (diario) {
                produccion = new BD_Producccion().getProducccionConFormato("", "Cualquiera", " and [Fecha Producción]='" + dateTimePicker_fechaProduccion.Value.ToShortDateString() + "' " + filtroEquipo + " and ([Código Formato] is null or [Código Formato] in (" + codForm + ")) and [Código Producto] in (" + codProd + ") ", " order by [Linea Producción], Producto, Tamaño");
                receta = new S_Convertir().DataGridView_a_DataTable(dataGridView_receta);
            }else {
                Obj_Tiempo tiempo = new Obj_Tiempo();
                tiempo.NumeroSemana = Utilidades.getNumeroSemanaIso8601(dateTimePicker_fechaProduccion.Value);
                tiempo.Anio=Utilidades.getAnioIso8601(dateTimePicker_fechaProduccion.Value).ToString();
                produccion = new BD_Producccion().getProducccionConFormato("", "Cualquiera", " and datepart(ISOWK, [Fecha Producción])=" + tiempo.NumeroSemana + " and dbo.getISOwkYear([Fecha Producción])=" + tiempo.Anio + " " + filtroEquipo + " and ([Código Formato] is null or [Código Formato] in (" + codForm + ")) and [Código Producto] in (" + codProd + ") ", " order by [Linea Producción], Producto, Tamaño");
                receta = new BD_Producccion().getProducccionReceta(String.Empty,"Cualquiera", " and ([Código Formato] is null or [Código Formato] in (" + codForm + ")) and datepart(ISOWK, [Fecha Producción])=" + tiempo.NumeroSemana + " and dbo.getISOwkYear([Fecha Producción])=" + tiempo.Anio + " and [Código Producto] in (" + codProd + ") " + filtroEquipo, "order by Producto, Equipo,[Kilos a producir], [Tamaño Formato], [Posición Insumo], Insumo",false);
            }
            // Removes Participación so the returned recipe table does not carry that column.
            receta.Columns.Remove(receta.Columns["Participación"]);
            bool cont = true;
            bool existe = false;
            // Removes production rows whose product code appears in no recipe row. The foreach
            // restarts after each removal because removing a row while enumerating the collection
            // would make the enumerator throw.
            while (cont) {
                cont = false;
                foreach (DataRow dr in produccion.Rows) {
                    existe = false;
                    foreach (DataRow ins in receta.Rows)
                        if (dr["Código Producto"].ToString() == ins["Código Producto"].ToString()) existe=true;
                    if (!existe) {
                        produccion.Rows.Remove(dr);
                        cont = true;
                        break;
                    }
                }
            }
            // Added without a type, so it is a string column; that is why its value is later read
            // back with TryParse.
            receta.Columns.Add("Cantidad");
            // conv is loaded from the database only on first use and then reused on later calls.
            if (conv == null) conv = new BD_UnidadMedida().getConversiones();            
            List<DataRow> convertidos = new List<DataRow>();
            cont = true;
            // Merges recipe rows that share Código Material and Código Derivado. Each pass merges
            // at most one duplicate and then restarts, because Rows.Remove would invalidate the
            // foreach. The convertidos list makes sure each row's own quantities go through
            // GetTamanoGranel only once across these restarts.
            while (cont) {
                cont = false;
                foreach (DataRow dr in receta.Rows) {
                    if (!convertidos.Contains(dr)) {
                    convertidos.Add(dr);
                    // For "Bolsas" the converted Cantidad Insumo is multiplied by the Total Equipo
                    // count, and the product becomes the row's total. Other units convert Cantidad
                    // Insumo and Total Equipo separately. Both results are rounded to 2 decimals.
                    if (dr["Medida TE"].ToString() == "Bolsas") {
                        receta.Rows[receta.Rows.IndexOf(dr)]["Cantidad Insumo"] = decimal.Round(Utilidades.GetTamanoGranel(conv, dr["Cantidad Insumo"].ToString(), dr["Medida"].ToString()) * decimal.Parse(dr["Total Equipo"].ToString()), 2);
                        receta.Rows[receta.Rows.IndexOf(dr)]["Total Equipo"] = receta.Rows[receta.Rows.IndexOf(dr)]["Cantidad Insumo"].ToString();
                    } else {
                        receta.Rows[receta.Rows.IndexOf(dr)]["Cantidad Insumo"] = decimal.Round(Utilidades.GetTamanoGranel(conv, dr["Cantidad Insumo"].ToString(), dr["Medida"].ToString()), 2);
                        receta.Rows[receta.Rows.IndexOf(dr)]["Total Equipo"] = decimal.Round(Utilidades.GetTamanoGranel(conv, receta.Rows[receta.Rows.IndexOf(dr)]["Total Equipo"].ToString(), receta.Rows[receta.Rows.IndexOf(dr)]["Medida TE"].ToString()), 2);
                    }
                    }
                    // Relabels gram and cc rows as Kg and Lt after conversion. On later passes the
                    // label is already Kg or Lt, so this branch does nothing.
                    if (dr["Medida"].ToString() == "Gr") {
                        receta.Rows[receta.Rows.IndexOf(dr)]["Medida"] = "Kg";
                        receta.Rows[receta.Rows.IndexOf(dr)]["Medida TE"] = "Kg";
                    } else if (dr["Medida"].ToString() == "Cc") {
                        receta.Rows[receta.Rows.IndexOf(dr)]["Medida"] = "Lt";
                        receta.Rows[receta.Rows.IndexOf(dr)]["Medida TE"] = "Lt";
                    }
                    receta.Rows[receta.Rows.IndexOf(dr)]["Cantidad"] = receta.Rows[receta.Rows.IndexOf(dr)]["Total Equipo"];
                    // Looks for a second row of the same material and derived code. The index
                    // check stops a row from matching itself.
                    foreach (DataRow ins in receta.Rows)
                        if (dr["Código Material"].ToString() == ins["Código Material"].ToString() && dr["Código Derivado"].ToString() == ins["Código Derivado"].ToString() && receta.Rows.IndexOf(dr) != receta.Rows.IndexOf(ins)) {
                            // Converts the duplicate's total the same way the first row was
                            // converted, so both amounts are in the same unit before they are
                            // added.
                            if (ins["Medida TE"].ToString() == "Bolsas") ins["Total Equipo"] = decimal.Round(Utilidades.GetTamanoGranel(conv, ins["Cantidad Insumo"].ToString(), ins["Medida"].ToString()) * decimal.Parse(ins["Total Equipo"].ToString()), 2);
                            else ins["Total Equipo"] = decimal.Round(Utilidades.GetTamanoGranel(conv, ins["Total Equipo"].ToString(), ins["Medida TE"].ToString()), 2);
                            if (dr["Medida"].ToString() == "Gr") {
                                receta.Rows[receta.Rows.IndexOf(dr)]["Medida"] = "Kg";
                                receta.Rows[receta.Rows.IndexOf(dr)]["Medida TE"] = "Kg";
                            } else if (dr["Medida"].ToString() == "Cc") {
                                receta.Rows[receta.Rows.IndexOf(dr)]["Medida"] = "Lt";
                                receta.Rows[receta.Rows.IndexOf(dr)]["Medida TE"] = "Lt";
                            }
                            // Adds the duplicate's total to the kept row and removes the
                            // duplicate. For example, converted totals of 1.5 and 2.25 leave one
                            // row with Cantidad 3.75.
                            decimal valorInicial = 0;
                            decimal.TryParse(dr["Cantidad"].ToString(), out valorInicial);
                            receta.Rows[receta.Rows.IndexOf(dr)]["Cantidad"] = valorInicial + decimal.Parse(ins["Total Equipo"].ToString());
                            receta.Rows.Remove(ins);
                            cont = true;
                            break;
                        }
                    // Writes the sum into Total Equipo as well, so both columns match and the next
                    // pass can restore Cantidad from it.
                    receta.Rows[receta.Rows.IndexOf(dr)]["Total Equipo"] = receta.Rows[receta.Rows.IndexOf(dr)]["Cantidad"];
                    // After a merge, leaves the foreach and starts a new pass over the changed
                    // collection.
                    if (cont) break;
                }
            }
            // Sorting the DefaultView does not reorder the table itself, so ToTable builds a new
            // table in Insumo order.
            DataView view = receta.DefaultView;
            view.Sort = "Insumo asc";
            DataTable resumenOrdenado = view.ToTable();
            // The order in which the tables are added sets their indexes: production is table 0
            // and the sorted recipe is table 1.
            DataSet ds = new DataSet();
            ds.Tables.Add(produccion.Copy());
            ds.Tables.Add(resumenOrdenado.Copy());
            return ds;
        }
        /// <summary>
        /// Prints preparation sheets for every product made on the picked day. The format and
        /// product lists come from the weekly packaging query for that date's ISO week plus
        /// productosDescompuestos, not from the grid on screen.
        /// </summary>
        private void imprimirTodoPreparacionToolStripMenuItem_Click(object sender, EventArgs e) {
            try {
                if (dataGridView_receta.Rows.Count < 1 || dataGridView_resumen.Rows.Count < 1) throw new S_Excepcion("E", "No hay información para imprimir.");
                String codForm = String.Empty, codProd = String.Empty, filtroEquipo = String.Empty;
                Obj_Produccion.Obj_Produccion obj = new Obj_Produccion.Obj_Produccion();
                obj.FechaProduccion = dateTimePicker_fechaProduccion.Value.ToShortDateString();
                // Compares both the ISO week and the ISO year, so that week 1 of different years
                // is not mixed.
                string where = " and (DATEPART(ISOWK, [Fecha Est Produccion]) = DATEPART(ISOWK, '" + obj.FechaProduccion + "')) AND (dbo.getISOwkYear([Fecha Est Produccion]) = dbo.getISOwkYear('" + obj.FechaProduccion + "')) ";
                string linea = String.Empty;
                string tipoLinea = "Cualquiera";
                DataTable envasado = new BD_Producccion().getEnvasadoSemanal(linea, tipoLinea, where,false);
                foreach (DataRow dgr in envasado.Rows) {
                    codForm += dgr["Código Formato"].ToString() + ",";
                    if (decimal.Parse(dgr["Cantidad Pedida"].ToString()) > 0) codProd += dgr["Código Producto"].ToString() + ",";
                }
                foreach (DataRow dr in productosDescompuestos.Rows) {
                    codForm += dr["Código Formato"].ToString() + ",";
                    if (decimal.Parse(dr["Cantidad Pedida"].ToString()) > 0) codProd += dr["Código Producto"].ToString() + ",";
                }
                codForm = codForm.Remove(codForm.Length - 1, 1);
                codProd = codProd.Remove(codProd.Length - 1, 1);
                foreach (Object equipo in checkedListBox_equipos.CheckedItems) {
                    foreach (Obj_Equipo item in equiposDisponibles)
                        if (equipo.ToString() == item.Descripcion.ToString()) {
                            filtroEquipo += item.CodEquipo.ToString() + ",";
                            break;
                        }                
                }                
                // This step needs at least one checked item that matches equiposDisponibles.
                // Otherwise the empty string makes Remove throw, and the general catch below shows
                // the print error.
                filtroEquipo = filtroEquipo.Remove(filtroEquipo.Length - 1, 1);
                // Unlike totalizadoInsumos, this always filters by equipment and by the exact
                // production date.
                DataTable prodDia = new BD_Producccion().getProducccionConFormato("", "Cualquiera", " and [Fecha Producción]='" + dateTimePicker_fechaProduccion.Value.ToShortDateString() + "' and [Código Equipo] in (" + filtroEquipo + ") and ([Código Formato] is null or [Código Formato] in (" + codForm + ")) and [Código Producto] in (" + codProd + ") ", " order by [Linea Producción], Producto, Tamaño");
                DataTable receta = new S_Convertir().DataGridView_a_DataTable(dataGridView_receta);
                bool cont = true;
                bool existe = false;
                // Applies the same restart-after-remove pruning as in totalizadoInsumos, keeping
                // only products that have recipe rows in the grid.
                while (cont) {
                    cont = false;
                    foreach (DataRow dr in prodDia.Rows) {
                        existe = false;
                        foreach (DataRow ins in receta.Rows) {
                            if (dr["Código Producto"].ToString() == ins["Código Producto"].ToString()) existe=true;
                        }
                        if (!existe) {
                            prodDia.Rows.Remove(dr);
                            cont = true;
                            break;
                        }
                    }
                }
                // The inner exception carries the longer explanation, and Mensaje receives it
                // together with the outer one.
                if (prodDia.Rows.Count == 0) throw new Exception("No hay productos para imprimir", new Exception("No hay productos para imprimir, revise que existe el producto, el formato y que existe un pedido de cliente cargado en el sistema."));
                new P_InfoPreparacion().Imprimir(prodDia, receta);
            }
            catch (S_Excepcion) { }
            catch (Exception exp) { new Mensaje(TipoMensaje.ERROR, "Error al intentar imprimir", exp,this); }
        }
        /// <summary>
        /// Prints the preparation sheet only for the product on the summary grid's selected row,
        /// limited to its formats and to that row's kilo amount.
        /// </summary>
        private void imprimirSeleccionadoPreparacionToolStripMenuItem_Click(object sender, EventArgs e) {
            try {
                if (dataGridView_receta.Rows.Count < 1 || dataGridView_resumen.Rows.Count < 1) throw new S_Excepcion("E", "No hay información para imprimir.");
                String codProd = dataGridView_resumen.SelectedCells[0].OwningRow.Cells["Código Producto"].Value.ToString();
                String codForm = String.Empty;
                Obj_Produccion.Obj_Produccion obj = new Obj_Produccion.Obj_Produccion();
                obj.FechaProduccion = dateTimePicker_fechaProduccion.Value.ToShortDateString();
                string where = " and (DATEPART(ISOWK, [Fecha Est Produccion]) = DATEPART(ISOWK, '" + obj.FechaProduccion + "')) AND (dbo.getISOwkYear([Fecha Est Produccion]) = dbo.getISOwkYear('" + obj.FechaProduccion + "')) ";
                string linea = String.Empty;
                string tipoLinea = "Cualquiera";
                DataTable envasado = new BD_Producccion().getEnvasadoSemanal(linea, tipoLinea, where,false);
                foreach (DataRow dgr in envasado.Rows) {
                    // Keeps only the formats of the selected product, from both the weekly
                    // packaging rows and the decomposed products.
                    if (dgr["Código Producto"].ToString() == codProd) codForm += dgr["Código Formato"].ToString() + ",";
                }                
                foreach (DataRow dr in productosDescompuestos.Rows) {
                    if (dr["Código Producto"].ToString() == codProd) codForm += dr["Código Formato"].ToString() + ",";
                }

                // Returns early when the product has no formats. This happens before the comma is
                // trimmed, so Remove is never called on an empty string.
                if (codForm.Length == 0) {
                    new Mensaje(TipoMensaje.ERROR, "No se encuentra el producto para envasar, revise que el producto este en Pedidos",this);
                    return;
                }
                codForm = codForm.Remove(codForm.Length - 1, 1);
                string codKilos = dataGridView_resumen.SelectedCells[0].OwningRow.Cells["Kilos a envasar"].Value.ToString();
                // Replaces every non-digit with a dot so the amount fits as a SQL number. For
                // example, "12,5" becomes "12.5".
                codKilos = (System.Text.RegularExpressions.Regex.Replace(codKilos.ToString(), @"\D", "."));
                DataTable prodDia = new BD_Producccion().getProducccionConFormato("", "Cualquiera", " and [Fecha Producción]='" + dateTimePicker_fechaProduccion.Value.ToShortDateString() + "'  and [Código Producto] = " + codProd + " and ([Código Formato] is null or [Código Formato] in (" + codForm + ")) and [Kilos a envasar]=" + codKilos, " order by [Linea Producción], Producto, Tamaño");
                DataTable receta = new S_Convertir().DataGridView_a_DataTable(dataGridView_receta);
                bool cont = true;
                bool existe = false;
                while (cont) {
                    cont = false;
                    foreach (DataRow dr in prodDia.Rows) {
                        existe = false;
                        foreach (DataRow ins in receta.Rows) {
                            if (dr["Código Producto"].ToString() == ins["Código Producto"].ToString()) existe=true;
                        }
                        if (!existe) {
                            prodDia.Rows.Remove(dr);
                            cont = true;
                            break;
                        }
                    }
                }
                new P_InfoPreparacion().Imprimir(prodDia, receta);
            }
            catch (S_Excepcion) { }
            catch (Exception exp) { new Mensaje(TipoMensaje.ERROR,exp.Message, exp,this); }
        }

        /// <summary>
        /// Lets the user choose a recipe weight through G_Calculadora, using the selected product's
        /// format sizes. On OK it adjusts the result for merma and recalculates the recipe. The
        /// textbox is made read-only so its value comes only from the calculator, and the Leave
        /// handler makes it editable again.
        /// </summary>
        private void textBox_kilosReceta_Click(object sender, EventArgs e) {
            try {
                this.Cursor = Cursors.WaitCursor;
                // Sets the calculate button as the AcceptButton, so pressing Enter on the form
                // triggers it.
                AcceptButton=button_calcularReceta;
                textBox_kilosReceta.ReadOnly = true;
                Obj_Producto obj_prod = new Obj_Producto();
                obj_prod.CodProducto = dataGridView_resumen.SelectedCells[0].OwningRow.Cells["Código Producto"].Value.ToString();
                obj_prod.Descripcion = dataGridView_resumen.SelectedCells[0].OwningRow.Cells["Producto"].Value.ToString();
                obj_prod.Merma = dataGridView_resumen.SelectedCells[0].OwningRow.Cells["Merma"].Value.ToString();
                DataTable tamanos = new BD_Producto().getProductoFormato(obj_prod,true);
                List<Obj_Producto> tamanoKilos=new List<Obj_Producto>();
                foreach (DataRow dr in tamanos.Rows) {
                    tamanoKilos.Add(new Obj_Producto() { CodProducto=obj_prod.CodProducto, Descripcion=obj_prod.Descripcion, Formato = dr["Formato"].ToString(), Tamano = dr["Tamaño"].ToString(), UnidadMedida = dr["Unidad Medida"].ToString() });
                }
                G_Calculadora f= new G_Calculadora(tamanoKilos,"G_InformesKilos");
                if (DialogResult.OK == f.ShowDialog()) {
                    textBox_kilosReceta.Text =f.Resultado;
                    decimal merma = 0;
                    decimal.TryParse(obj_prod.Merma.ToString(), out merma);
                    decimal valor = 0;
                    decimal.TryParse(textBox_kilosReceta.Text, out valor);
                    // Raises the weight to cover merma, which is used as a fraction. For example,
                    // a result of 95 with merma 0.05 gives 95 / 0.95 = 100.00. If merma does not
                    // parse, it stays 0 and the value is unchanged.
                    valor = decimal.Round((valor / (1m - merma)), 2, MidpointRounding.AwayFromZero);
                    textBox_kilosReceta.Text = valor.ToString();
                    button_calcularReceta_Click(sender, e);
                }
            }
            catch (S_Excepcion) { }
            catch (Exception exp) { new Mensaje(TipoMensaje.ERROR, exp.Message, exp, this); }
            finally { this.Cursor = Cursors.Default; }
        }
        /// <summary>
        /// Focusing the textbox opens the calculator, just as a click does.
        /// </summary>
        private void textBox_kilosReceta_Enter(object sender, EventArgs e) {
            textBox_kilosReceta_Click(sender, e);            
        }
        private void textBox_kilosReceta_Leave(object sender, EventArgs e) {
            textBox_kilosReceta.ReadOnly = false;
        }
        /// <summary>
        /// Empties the calculated grid, so figures from an earlier weight are not left beside the
        /// new text.
        /// </summary>
        private void textBox_kilosReceta_TextChanged(object sender, EventArgs e) {
            try {
                dataGridView_recetaCalculada.Rows.Clear();
            }
            catch { }
        }
        /// <summary>
        /// Builds the calculated recipe grid for the selected product. Each ingredient gets a share
        /// of the typed weight in proportion to its base quantity. Any exception, including text
        /// that is not a number, is swallowed, which can leave the grid empty or half filled.
        /// </summary>
        private void button_calcularReceta_Click(object sender, EventArgs e) {
            try {
                if (textBox_kilosReceta.Text.Equals("")) throw new S_Excepcion("E", "Debe ingresar la cantidad de kilos para la receta.");
                // Rewrites the text in decimal form. This runs before any query, so text that is
                // not a number stops the calculation here.
                textBox_kilosReceta.Text = decimal.Parse(textBox_kilosReceta.Text).ToString();
                DataTable productoTerminado = new BD_Producto().getProductoTerminado(dataGridView_resumen.SelectedCells[0].OwningRow.Cells["Código Producto"].Value.ToString(), "Código Producto", false,"", "Descripción", true, false);
                DataTable receta = new BD_Receta().getReceta(productoTerminado.Rows[0]["Código Producto"].ToString(), "Código Producto", String.Empty, "[Posición Insumo]",true);
                decimal kilosTotal = 0;
                dataGridView_recetaCalculada.Rows.Clear();
                foreach (DataRow dr in receta.Rows) {
                    // Cells are added by position, so their order must match the grid's column
                    // order. The later lookups of DGVCPCantidadBase and DGVCPCantidad by name
                    // depend on that order.
                    DataGridViewRow dgvr = new DataGridViewRow();
                    DataGridViewCell dgvc;
                    dgvr.Cells.Add(dgvc = new DataGridViewTextBoxCell());
                    dgvc.Value = dr["Código Material"].ToString();
                    dgvr.Cells.Add(dgvc = new DataGridViewTextBoxCell());
                    dgvc.Value = dr["Código Derivado"].ToString();
                    dgvr.Cells.Add(dgvc = new DataGridViewTextBoxCell());
                    dgvc.Value = dr["Código Insumo"].ToString();
                    int posicion=0;
                    dgvr.Cells.Add(dgvc = new DataGridViewTextBoxCell());
                    // An unparsable position is stored as DBNull, and the cell is typed int.
                    if(int.TryParse(dr["Posición Insumo"].ToString(),out posicion)) dgvc.Value = posicion;
                    else dgvc.Value = (object)System.DBNull.Value;
                    dgvc.ValueType = typeof(int);
                    dgvr.Cells.Add(dgvc = new DataGridViewTextBoxCell());
                    dgvc.Value = dr["Insumo"].ToString();
                    dgvr.Cells.Add(dgvc = new DataGridViewTextBoxCell());
                    dgvc.ValueType = typeof(decimal);
                    dgvc.Value = decimal.Parse(dr["Cantidad"].ToString());
                    dgvr.Cells.Add(dgvc = new DataGridViewTextBoxCell());
                    dgvc.ValueType = typeof(decimal);
                    // The scaled amount is set to 0 for now. It is filled in a second loop once
                    // kilosTotal is known, since each share needs the total of all rows.
                    dgvc.Value = decimal.Zero;
                    string medida = dr["Unidad Medida"].ToString();
                    // In "Kg y Lt" mode, Gr becomes Kg and every other unit becomes Lt.
                    if (comboBox_selMedida.Text.Equals("Kg y Lt")) if (medida.Equals("Gr")) medida = "Kg"; else medida = "Lt";
                    dgvr.Cells.Add(dgvc = new DataGridViewTextBoxCell());
                    dgvc.Value = medida;
                    dgvr.Cells.Add(dgvc = new DataGridViewTextBoxCell());
                    dgvc.Value = dr["Tiempo"].ToString();
                    dgvr.Cells.Add(dgvc = new DataGridViewTextBoxCell());
                    dgvc.Value = dr["Observación"].ToString();
                    dataGridView_recetaCalculada.Rows.Add(dgvr);
                    kilosTotal += decimal.Parse(dr["Cantidad"].ToString());
                }
                // Turning off column sorting keeps the rows in the [Posición Insumo] order the
                // recipe query returned.
                foreach (DataGridViewColumn item in dataGridView_recetaCalculada.Columns) item.SortMode = DataGridViewColumnSortMode.NotSortable;
                foreach (DataGridViewRow dgvr in dataGridView_recetaCalculada.Rows) {
                    // Scales each base quantity by its share of the total. For example, a base of
                    // 20 out of a total of 200, with a target of 500, gives 50. Outside "Kg y Lt"
                    // mode the value is shown multiplied by 1000 and rounded to whole units, so 50
                    // becomes 50000.
                    decimal cantidadCalculada = (decimal.Parse(dgvr.Cells["DGVCPCantidadBase"].Value.ToString()) / kilosTotal) * decimal.Parse(textBox_kilosReceta.Text);
                    if (comboBox_selMedida.Text.Equals("Kg y Lt")) dgvr.Cells["DGVCPCantidad"].Value = decimal.Round(cantidadCalculada,2);
                    else dgvr.Cells["DGVCPCantidad"].Value = decimal.Round(cantidadCalculada * 1000,0);
                }
            }
            catch { }
        }
        /// <summary>
        /// Saves the typed weight as an extra, manually calculated production for the selected
        /// product, line and chosen equipment in the picked date's ISO week. It then clears the
        /// weight and calls button_continuarIP_Click.
        /// </summary>
        private void button_imprimirRecetaCalculada_Click(object sender, EventArgs e) {
            try {                
                Obj_Equipo equi = new Obj_Equipo();
                equi.Descripcion = comboBox_equipoAgregaPreparacion.Text;
                // Copies capacity and type from the equipos row whose description matches the
                // combo text. If several rows match, the last one is used.
                foreach (DataRow dr in equipos.Rows)
                    if (dr["Descripción"].ToString() == comboBox_equipoAgregaPreparacion.Text) {
                        equi.CodEquipo = dr["Código Equipo"].ToString();
                        equi.CapacidadMaxima = dr["Capacidad Máxima"].ToString();
                        equi.CapacidadMinima = dr["Capacidad Mínima"].ToString();
                        equi.Tipo = dr["Tipo Equipo"].ToString();
                    }                
                Obj_Producto prod = new Obj_Producto();
                prod.CodProducto = dataGridView_resumen.SelectedCells[0].OwningRow.Cells["Código Producto"].Value.ToString();                                
                prod.Descripcion = dataGridView_resumen.SelectedCells[0].OwningRow.Cells["Producto"].Value.ToString();
                Obj_Produccion.Obj_Produccion produccion = new Obj_Produccion.Obj_Produccion();
                produccion.CantidadKilos = textBox_kilosReceta.Text;
                produccion.FechaProduccion = dateTimePicker_fechaProduccion.Value.Date.ToShortDateString();
                produccion.CalculoManual = true;
                produccion.Extra = true;
                // Works out the batch count from the weight and the maximum capacity. Except for
                // "TurboJet" and "Horno", any fraction of at least 0.01 is rounded up: 250 kg at a
                // capacity of 100 gives 2.5, which becomes 3. Those two types keep 2.5.
                decimal batch = (decimal)produccion.CantidadKilos / (decimal)equi.CapacidadMaxima;                
                if(equi.Tipo.ToString() != "TurboJet" & equi.Tipo.ToString() != "Horno") if (batch % 1 >= 0.01m) batch = (int)batch + 1;
                batch = decimal.Round(batch, 2,MidpointRounding.AwayFromZero);
                // Very small ratios, such as 0.5 kg at a capacity of 1000, round to 0.00 and are
                // raised to the minimum of 0.01.
                if (batch < 0.01m) batch = 0.01m;
                produccion.Batch = batch;
                Obj_Produccion.Obj_Produccion linea = new Obj_Produccion.Obj_Produccion();
                linea.CodLinea = dataGridView_resumen.SelectedCells[0].OwningRow.Cells["Código Linea"].Value.ToString();   
                Obj_Tiempo tiempo = new Obj_Tiempo();
                tiempo.NumeroSemana = Utilidades.getNumeroSemanaIso8601(dateTimePicker_fechaProduccion.Value).ToString();
                tiempo.Anio = Utilidades.getAnioIso8601(dateTimePicker_fechaProduccion.Value).ToString();
                new BD_Producccion().setProduccion(tiempo, linea, produccion, prod, equi);
                new Mensaje("Producción guardada con éxito, puede imprimir desde el listado general.", this);
                textBox_kilosReceta.Clear();
                button_continuarIP_Click(new Object(), new EventArgs());
            }
            catch (Exception exp) {
                new Mensaje(TipoMensaje.ERROR, exp.Message, exp, this);
            }
        }
        /// <summary>
        /// Reloads dataGridView_envasado2 with the packaging planned for the picked date's ISO week
        /// and year. That grid is the packaging source for totalizadoInsumos. The line filter
        /// applies only when a line other than "Todas" is chosen.
        /// </summary>
        private void button_actualizarEnvasado_Click(object sender, EventArgs e) {
            try {
                this.Cursor = Cursors.WaitCursor;
                Obj_Produccion.Obj_Produccion obj = new Obj_Produccion.Obj_Produccion();
                obj.FechaProduccion = dateTimePicker_fechaProduccion.Value.ToShortDateString();
                string where = " and (DATEPART(ISOWK, [Fecha Est Produccion]) = DATEPART(ISOWK, '" + obj.FechaProduccion + "')) AND (dbo.getISOwkYear([Fecha Est Produccion]) = dbo.getISOwkYear('" + obj.FechaProduccion + "')) ";
                string linea = String.Empty;
                string tipoLinea = "Cualquiera";
                if (comboBox_lineaProduccionES.Text != "Todas") {
                    linea = comboBox_lineaProduccionES.Text;
                    tipoLinea = "Linea Producción";
                }
                if (checkBox_ESsoloCompuestos.Checked) where += " and [Producto Compuesto]=1 ";
                dataGridView_envasado2.DataSource = new BD_Producccion().getEnvasadoSemanal(linea, tipoLinea, where,false);
                // The code columns stay in the bound table, where totalizadoInsumos reads "Código
                // Formato" and "Código Producto" by name; they are only hidden from view.
                dataGridView_envasado2.Columns["Código Producto"].Visible = false;
                dataGridView_envasado2.Columns["Código Formato"].Visible = false;
                dataGridView_envasado2.Columns["Tamaño"].Visible = false;
                dataGridView_envasado2.Columns["Unidad Medida"].Visible = false;
                dataGridView_envasado2.Columns["Producto Compuesto"].Visible = false;
                Utilidades.FillAllCells(dataGridView_envasado2, false);
            } catch (S_Excepcion) { } catch (Exception exp) {
                new Mensaje(TipoMensaje.ERROR, "Error al actualizar la información del envasado", exp,this);
            }
            finally { this.Cursor = Cursors.Default; }
        }
    }
}
