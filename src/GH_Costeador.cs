/*
 * Builds the cost breakdown, cost summary and format price grids of a product costing screen.
 * getDTCostoProducto creates the eight-column table; agregaOtraInfo writes rows into it using
 * those column names, and agregaCosto reads them to copy every row into the detail grid.
 * resumenCostoTotal sums either that detail grid or a history grid by cost type and adds a
 * shrinkage surcharge. It writes four summary rows through agregaResumenCosto and returns the
 * shrinkage figures in the order agregaOtraInfo reads them. agregaFormatoPrecio and
 * calculaPrecioFormato fill a price grid and price a format from a bulk price; the class keeps no
 * state, working only on what is passed in.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;
using Util;

namespace Produccion
{
    public class GH_Costeador
    {
        public GH_Costeador()
        {

        }
        /// <summary>
        /// Columns added by name alone are string columns, so costs are held as text and parsed
        /// back by agregaCosto; an empty string marks a value as absent.
        /// </summary>
        internal DataTable getDTCostoProducto() {
            DataTable costos = new DataTable();
            costos.Columns.Add("Descripción");
            costos.Columns.Add("Tipo Costo");
            costos.Columns.Add("Info");
            costos.Columns.Add("Mas Info");
            costos.Columns.Add("Costo x Receta");
            costos.Columns.Add("Costo x Kilo");
            costos.Columns.Add("Costo x Kilo Usuario");
            costos.Columns.Add("Otros Valores");
            return costos;
        }
        /// <summary>
        /// Appends three informational rows after any cost rows already in the table. merma must
        /// hold at least three values (fraction, per-recipe amount, per-kilo amount), or indexing
        /// throws ArgumentOutOfRangeException.
        /// </summary>
        internal void agregaOtraInfo(DataTable costos, Obj_Produccion.Obj_Costo co, List<decimal> merma, ComboBox comboBox_divisorCG, ComboBox comboBox_rangoCosteo ) {

            DataRow dr = costos.NewRow();
            dr = costos.NewRow();
            dr["Descripción"] = "Rango Fechas Costos Generales";
            dr["Tipo Costo"] = "Costos Generales";
            // Both dates pass through ToString and DateTime.Parse, so they must round-trip in the
            // current culture, which also sets the short date format shown.
            dr["Info"] = "Fecha desde: "+ DateTime.Parse(co.FechaDesde.ToString()).ToShortDateString() + " hasta: " + DateTime.Parse(co.FechaHasta.ToString()).ToShortDateString() + ", los costos se dividen por: "+ comboBox_divisorCG.Text;
            dr["Mas Info"] = "";
            dr["Costo x Receta"] = "";
            dr["Costo x Kilo"]="";
            dr["Costo x Kilo Usuario"] = "";
            dr["Otros Valores"] = "";
            costos.Rows.Add(dr);
            dr = costos.NewRow();
            dr["Descripción"] = "Rango Costeo para insumos";
            dr["Tipo Costo"] = "Costo Insumos";
            dr["Info"] = "Rango de costeo de insumos: " + comboBox_rangoCosteo.Text;
            dr["Mas Info"] = "";
            dr["Costo x Receta"] = "";
            dr["Costo x Kilo"] = "";
            dr["Costo x Kilo Usuario"] = "";
            dr["Otros Valores"] = "";
            costos.Rows.Add(dr);
            dr = costos.NewRow();
            dr["Descripción"] = "Merma produccion";
            dr["Tipo Costo"] = "Costo Insumos Merma";
            // merma[0] is a fraction: 0.05 times 100 is 5.00 after rounding to two places, shown
            // as "Merma 5.00%".
            dr["Info"] = "Merma "+ Decimal.Round( merma[0]*100 ,2).ToString() + "%";
            dr["Mas Info"] = merma.ToString();
            dr["Costo x Receta"] = merma[1].ToString();
            dr["Costo x Kilo"] = merma[2].ToString();
            dr["Costo x Kilo Usuario"] = "";
            // The raw fraction goes into Otros Valores; resumenCostoTotal reads the fraction from
            // this column of a "Costo Insumos Merma" row in the history grid.
            dr["Otros Valores"] = merma[0];
            costos.Rows.Add(dr);
        }
        /// <summary>
        /// Cells are added by position in the table's column order, so the grid's eight columns
        /// must be defined in that order; nothing is cleared first, so repeated calls append rows.
        /// </summary>
        internal void agregaCosto(DataTable costos, DataGridView dataGridView_detalleCostoProducto)
        {


            foreach (DataRow dr1 in costos.Rows)
            {

                DataGridViewRow dgv = new DataGridViewRow();
                DataGridViewCell dgvc = new DataGridViewTextBoxCell();
                dgvc.Value = dr1["Descripción"].ToString();
                dgvc.ValueType = typeof(String);
                dgv.Cells.Add(dgvc);

                dgvc = new DataGridViewTextBoxCell();
                dgvc.Value = dr1["Tipo Costo"].ToString();
                dgvc.ValueType = typeof(String);
                dgv.Cells.Add(dgvc);

                dgvc = new DataGridViewTextBoxCell();
                dgvc.Value = dr1["Info"].ToString();
                dgvc.ValueType = typeof(String);
                dgv.Cells.Add(dgvc);

                dgvc = new DataGridViewTextBoxCell();
                dgvc.Value = dr1["Mas Info"].ToString();
                dgvc.ValueType = typeof(String);
                dgv.Cells.Add(dgvc);

                dgvc = new DataGridViewTextBoxCell();
                // TryParse leaves tmp at 0 for empty or non-numeric text, so the info rows holding
                // "" show 0 here instead of throwing.
                decimal tmp = 0;
                Decimal.TryParse(dr1["Costo x Receta"].ToString(), out tmp);
                dgvc.Value = tmp;
                dgvc.ValueType = typeof(decimal);
                dgv.Cells.Add(dgvc);

                dgvc = new DataGridViewTextBoxCell();
                tmp = 0;
                Decimal.TryParse(dr1["Costo x Kilo"].ToString(), out tmp);
                dgvc.Value = tmp;
                dgvc.ValueType = typeof(decimal);
                dgv.Cells.Add(dgvc);

                // The user per-kilo value stays as text; resumenCostoTotal treats empty text as no
                // override and falls back to the computed per-kilo cost.
                dgvc = new DataGridViewTextBoxCell();
                dgvc.Value = dr1["Costo x Kilo Usuario"].ToString();
                dgvc.ValueType = typeof(decimal);
                dgv.Cells.Add(dgvc);

                dgvc = new DataGridViewTextBoxCell();
                // Empty text becomes DBNull so the decimal-typed cell shows blank; any other text
                // is stored as given.
                if (dr1["Otros Valores"].ToString().Equals(""))
                    dgvc.Value = System.DBNull.Value;
                else
                    dgvc.Value = dr1["Otros Valores"].ToString();
                dgvc.ValueType = typeof(decimal);
                dgv.Cells.Add(dgvc);

                dataGridView_detalleCostoProducto.Rows.Add(dgv);
            }
        }

        /// <summary>
        /// With detalleActual true it sums the detail grid by its DGVDCP column names and takes the
        /// shrinkage fraction from prodSeleccionado.Merma. With false it sums
        /// dataGridView_detalleHistorial by columns such as Tipo Costo and Costo Receta, and takes
        /// the fraction from its merma row. It returns fraction, per-recipe surcharge and per-kilo
        /// surcharge. A cell that fails to parse propagates after the summary grid was already
        /// cleared.
        /// </summary>
        internal List<decimal> resumenCostoTotal( Boolean detalleActual, Obj_Produccion.Obj_Producto prodSeleccionado, DataGridView dataGridView_resumenCostoProducto, DataGridView dataGridView_detalleCostoProducto, DataGridView dataGridView_detalleHistorial)
        {
            List<decimal> resumenResult = new List<decimal>();
            try
            {
                // Clearing first lets a recalculation replace the summary instead of stacking
                // another four rows.
                dataGridView_resumenCostoProducto.Rows.Clear();

                Decimal costGn = 0, costoGnK = 0, costoGnKUs = 0, costInsum = 0, costoInKg = 0, costoInKgUs = 0, mermaPorcentaje = 0;
                Decimal mermaPorc = 0, mermaPorcKg = 0, mermaPorcKgUs = 0;

                List<Object> lcr;
                if (detalleActual)
                {
                    foreach (DataGridViewRow dgvr in dataGridView_detalleCostoProducto.Rows)
                    {
                        // Rows whose type matches no case, such as informational rows, add
                        // nothing.
                        if (dgvr.Cells["DGVDCPTipoCosto"].Value.ToString().Equals("Costo General"))
                        {
                            costGn += Decimal.Parse(dgvr.Cells["DGVDCPCostoReceta"].Value.ToString());
                            costoGnK += Decimal.Parse(dgvr.Cells["DGVDCPCostoKilo"].Value.ToString());
                            // A user value replaces the computed one only in the user total;
                            // costoGnK always sums the computed per-kilo cost.
                            if (dgvr.Cells["DGVDCPCostoKiloUsuario"].Value.ToString().Equals(""))
                                costoGnKUs += Decimal.Parse(dgvr.Cells["DGVDCPCostoKilo"].Value.ToString());
                            else
                                costoGnKUs += Decimal.Parse(dgvr.Cells["DGVDCPCostoKiloUsuario"].Value.ToString());
                        }
                        else if (dgvr.Cells["DGVDCPTipoCosto"].Value.ToString().Equals("Costo Insumo"))
                        {
                            costInsum += Decimal.Parse(dgvr.Cells["DGVDCPCostoReceta"].Value.ToString());
                            costoInKg += Decimal.Parse(dgvr.Cells["DGVDCPCostoKilo"].Value.ToString());
                            if (dgvr.Cells["DGVDCPCostoKiloUsuario"].Value.ToString().Equals(""))
                                costoInKgUs += Decimal.Parse(dgvr.Cells["DGVDCPCostoKilo"].Value.ToString());
                            else
                                costoInKgUs += Decimal.Parse(dgvr.Cells["DGVDCPCostoKiloUsuario"].Value.ToString());
                        }
                    }
                }
                else {
                    foreach (DataGridViewRow dgvr in dataGridView_detalleHistorial.Rows)
                    {
                        if (dgvr.Cells["Tipo Costo"].Value.ToString().Equals("Costo General"))
                        {
                            costGn += Decimal.Parse(dgvr.Cells["Costo Receta"].Value.ToString());
                            costoGnK += Decimal.Parse(dgvr.Cells["Costo Kilo"].Value.ToString());
                            if (dgvr.Cells["Costo Kilo Usuario"].Value.ToString().Equals(""))
                                costoGnKUs += Decimal.Parse(dgvr.Cells["Costo Kilo"].Value.ToString());
                            else
                                costoGnKUs += Decimal.Parse(dgvr.Cells["Costo Kilo Usuario"].Value.ToString());
                        }
                        else if (dgvr.Cells["Tipo Costo"].Value.ToString().Equals("Costo Insumo"))
                        {
                            costInsum += Decimal.Parse(dgvr.Cells["Costo Receta"].Value.ToString());
                            costoInKg += Decimal.Parse(dgvr.Cells["Costo Kilo"].Value.ToString());
                            if (dgvr.Cells["Costo Kilo Usuario"].Value.ToString().Equals(""))
                                costoInKgUs += Decimal.Parse(dgvr.Cells["Costo Kilo"].Value.ToString());
                            else
                                costoInKgUs += Decimal.Parse(dgvr.Cells["Costo Kilo Usuario"].Value.ToString());
                        }
                        else if (dgvr.Cells["Tipo Costo"].Value.ToString().Equals("Costo Insumos Merma"))
                            mermaPorcentaje = Decimal.Parse(dgvr.Cells["Otros Valores"].Value.ToString());
                    }
                }

                // A fraction of 1 divides by zero and an unparsable Merma throws; both are
                // swallowed here, leaving the surcharges at 0 while the summary is still built.
                try
                {
                    //si solo se calcula el costeo, toma el valor actual
                    if (detalleActual)
                        mermaPorcentaje = Decimal.Parse(prodSeleccionado.Merma.ToString());
                    // Grosses input cost up so that, after losing the fraction, the remainder
                    // still covers it: fraction 0.05 and cost 100 give 100 / 0.95 − 100 = 5.2632
                    // at four places. General costs are not grossed up.
                    mermaPorc = Decimal.Round((costInsum / (1 - mermaPorcentaje)) - costInsum, 4);
                    mermaPorcKg = Decimal.Round((costoInKg / (1 - mermaPorcentaje)) - costoInKg, 4);
                    mermaPorcKgUs = Decimal.Round((costoInKgUs / (1 - mermaPorcentaje)) - costoInKgUs, 4);

                }
                catch
                {
                }

                // Each summary row is five items: label, a second text column, then three boxed
                // decimals per recipe, per kilo and per kilo with user values; lcr is cleared
                // after each call so indexes restart at 0.
                lcr = new List<Object>();
                lcr.Add("Costos Generales"); lcr.Add(""); lcr.Add(costGn); lcr.Add(costoGnK); lcr.Add(costoGnKUs);
                agregaResumenCosto(lcr, dataGridView_resumenCostoProducto); lcr.Clear();
                lcr.Add("Costos de Insumos"); lcr.Add(""); lcr.Add(costInsum); lcr.Add(costoInKg); lcr.Add(costoInKgUs);
                agregaResumenCosto(lcr, dataGridView_resumenCostoProducto); lcr.Clear();
                lcr.Add("Merma Producción"); lcr.Add(mermaPorcentaje * 100); lcr.Add((mermaPorc)); lcr.Add((mermaPorcKg)); lcr.Add((mermaPorcKgUs));
                agregaResumenCosto(lcr, dataGridView_resumenCostoProducto); lcr.Clear();
                // Each total adds general cost, input cost and surcharge of the same column: with
                // general cost 20 the example gives 20 + 100 + 5.2632 = 125.2632 per recipe.
                lcr.Add("Total"); lcr.Add("");
                lcr.Add((costInsum + costGn + (mermaPorc)));
                lcr.Add((costoInKg + costoGnK + (mermaPorcKg)));
                lcr.Add((costoInKgUs + costoGnKUs + (mermaPorcKgUs)));
                agregaResumenCosto(lcr, dataGridView_resumenCostoProducto); 

                resumenResult.Add(mermaPorcentaje);
                resumenResult.Add(mermaPorc);
                resumenResult.Add(mermaPorcKg);

            }
            catch {
                throw;
            }
            return resumenResult;

        }

        /// <summary>
        /// listado needs at least five items, and items 2 to 4 must be boxed decimals; a boxed int
        /// or double fails the unboxing cast with InvalidCastException. Cells are positional, so
        /// the grid needs five columns in this order.
        /// </summary>
        internal void agregaResumenCosto(List<Object> listado, DataGridView dataGridView_resumenCostoProducto) {
            DataGridViewRow dgv = new DataGridViewRow();
            DataGridViewCell dgvc = new DataGridViewTextBoxCell();
            dgvc.Value = listado[0].ToString();
            dgvc.ValueType = typeof(String);
            dgv.Cells.Add(dgvc);

            dgvc = new DataGridViewTextBoxCell();
            dgvc.Value = listado[1].ToString();
            dgvc.ValueType = typeof(String);
            dgv.Cells.Add(dgvc);

            dgvc = new DataGridViewTextBoxCell();
            dgvc.Value = (decimal)listado[2];
            dgvc.ValueType = typeof(decimal);
            dgv.Cells.Add(dgvc);

            dgvc = new DataGridViewTextBoxCell();
            dgvc.Value = (decimal)listado[3];
            dgvc.ValueType = typeof(decimal);
            dgv.Cells.Add(dgvc);

            dgvc = new DataGridViewTextBoxCell();
            dgvc.Value = (decimal)listado[4];
            dgvc.ValueType = typeof(decimal);
            dgv.Cells.Add(dgvc);
            
            dataGridView_resumenCostoProducto.Rows.Add(dgv);

        }

        /// <summary>
        /// Adds one row per format, its leading check box set to true and its ninth cell left as
        /// DBNull. Vigente must read "True" or "False" in any case, otherwise bool.Parse throws and
        /// rows added before it remain.
        /// </summary>
        internal void agregaFormatoPrecio(DataTable formatos, DataGridView dataGridView_fijarPrecios ) {

            
            foreach (DataRow dr1 in formatos.Rows)
            {
                DataGridViewRow dgv = new DataGridViewRow();
                DataGridViewCell dgvc = new DataGridViewCheckBoxCell();
                dgvc.Value = true;
                dgv.Cells.Add(dgvc);

                dgvc = new DataGridViewTextBoxCell();
                dgvc.Value = dr1["Código Formato"].ToString();
                dgvc.ValueType = typeof(decimal);
                dgv.Cells.Add(dgvc);

                dgvc = new DataGridViewTextBoxCell();
                dgvc.Value = dr1["Formato"].ToString();
                dgvc.ValueType = typeof(String);
                dgv.Cells.Add(dgvc);

                dgvc = new DataGridViewTextBoxCell();
                dgvc.Value = dr1["Tamaño"].ToString();
                dgvc.ValueType = typeof(decimal);
                dgv.Cells.Add(dgvc);

                dgvc = new DataGridViewTextBoxCell();
                dgvc.Value = dr1["Unidad Medida"].ToString();
                dgvc.ValueType = typeof(String);
                dgv.Cells.Add(dgvc);

                dgvc = new DataGridViewTextBoxCell();
                dgvc.Value = dr1["Precio Lista Granel"].ToString();
                dgvc.ValueType = typeof(decimal);
                dgv.Cells.Add(dgvc);

                dgvc = new DataGridViewTextBoxCell();
                dgvc.Value = dr1["Precio Lista"].ToString();
                dgvc.ValueType = typeof(decimal);
                dgv.Cells.Add(dgvc);

                dgvc = new DataGridViewTextBoxCell();
                dgvc.Value = dr1["Fecha Precio Lista"].ToString();
                dgvc.ValueType = typeof(DateTime);
                dgvc.Style.Format = "dd-MM-yyyy";
                dgv.Cells.Add(dgvc);

                dgvc = new DataGridViewTextBoxCell();
                dgvc.Value = DBNull.Value;
                dgvc.ValueType = typeof(decimal);
                dgv.Cells.Add(dgvc);

                dgvc = new DataGridViewCheckBoxCell();
                dgvc.Value = bool.Parse(dr1["Vigente"].ToString());
                dgvc.ValueType = typeof(bool);
                dgv.Cells.Add(dgvc);

                dataGridView_fijarPrecios.Rows.Add(dgv);
            }
        }
        /// <summary>
        /// Multiplies the bulk price by what BD_UnidadMedida.convertirUnidadMedida returns for the
        /// size, its unit and "Kg", rounding to two places with halves away from zero: 1000 × 0.5
        /// gives 500.00, a product of 2.345 gives 2.35. Any parse or conversion exception returns 0
        /// instead of throwing.
        /// </summary>
        internal decimal calculaPrecioFormato(string precioGranel, string tamaño, string unidadMedida) {

            decimal precioCalc = 0;
            try
            {
                decimal granel = Decimal.Parse(precioGranel);
                decimal conv = BD_UnidadMedida.convertirUnidadMedida(tamaño, unidadMedida, "Kg");
                precioCalc = Decimal.Round((granel * conv), 2, MidpointRounding.AwayFromZero);
            }
            catch
            {
            }

            return precioCalc;
        }
    }
}
