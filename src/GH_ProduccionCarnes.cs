/*
 * Builds the table that carries meat production planning rows, then copies each of its rows into a
 * DataGridView as typed cells. GetDTPlanificacionCarnes defines 21 columns. Their names are the
 * keys SetDTPlanificacionCarnes reads back, so both methods must change together.
 * SetDTPlanificacionCarnes creates one cell per column in that same order. It parses dates and
 * decimals from their text and clones combo-box cells from the column templates the caller passes
 * in.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using Util;


namespace Produccion
{
    /// <summary>
    /// Classe que se dedica a configurar los datagrid de carnes y a guardar su datos
    /// </summary>
    public class GH_ProduccionCarnes
    {
        internal DataTable GetDTPlanificacionCarnes()
        {
            // Every column is added by name only, so its DataType is string.
            // SetDTPlanificacionCarnes therefore reads each value through ToString and parses
            // numbers and dates itself.
            DataTable dt = new DataTable();
            dt.Columns.Add("Número Operación");
            dt.Columns.Add("Código Producto");
            dt.Columns.Add("Producto");
            dt.Columns.Add("Semana");
            dt.Columns.Add("Año");
            dt.Columns.Add("Fecha Producción");
            dt.Columns.Add("Fecha Entrega");
            dt.Columns.Add("Destino Entrega");
            dt.Columns.Add("Fecha Limite");
            dt.Columns.Add("Cantidad de Batch");
            dt.Columns.Add("Peso Batch");
            dt.Columns.Add("Peso Total");
            dt.Columns.Add("Unidad Medida");
            dt.Columns.Add("Área Destino");
            dt.Columns.Add("Peso Formato");
            dt.Columns.Add("Cantidad Formatos");
            dt.Columns.Add("Post Proceso");
            dt.Columns.Add("Tipo Etiquetado");
            dt.Columns.Add("Origen Necesidad");
            dt.Columns.Add("Referencia Origen");
            // SetDTPlanificacionCarnes ignores the value in this column and always starts the
            // matching cell unchecked.
            dt.Columns.Add("Eliminar");

            return dt;
        }

        /// <summary>
        /// Cells are positional, so the destino grid's columns must follow the same order as the
        /// table built by GetDTPlanificacionCarnes. The five column arguments are used only for
        /// their CellTemplate, whose clone gives each combo-box cell its item list. Nothing in
        /// destino is cleared first, so repeated calls append rows after the existing ones.
        /// </summary>
        internal void SetDTPlanificacionCarnes(DataTable origen, DataGridView destino, DataGridViewColumn destinoEntrega, 
            DataGridViewColumn unidadMedida, DataGridViewColumn tipoFormato, DataGridViewColumn postProceso, DataGridViewColumn origenNecesidad)
        {
            // Recorrido de cada una de las filas del DataTable
            foreach (DataRow dr in origen.Rows)
            {
                // Se cream las filas para añadirlas al datagridview igual que los items
                DataGridViewRow dgvr = new DataGridViewRow();
                DataGridViewCell dgvtc;

                //Número Operación
                dgvtc = new DataGridViewTextBoxCell();
                dgvtc.ValueType = typeof(long?);                
                // An empty operation number becomes DBNull, so the nullable long cell shows blank
                // instead of holding an empty string.
                if (dr["Número Operación"].ToString() == String.Empty)                    
                    dgvtc.Value = DBNull.Value;                    
                else                
                    dgvtc.Value = dr["Número Operación"].ToString();
                dgvr.Cells.Add(dgvtc);

                //Código Producto
                dgvtc = new DataGridViewTextBoxCell();
                dgvtc.Value = dr["Código Producto"].ToString();
                dgvtc.ValueType = typeof(int);
                dgvr.Cells.Add(dgvtc);

                //Producto
                dgvtc = new DataGridViewTextBoxCell();
                dgvtc.Value = dr["Producto"].ToString();
                dgvtc.ValueType = typeof(string);
                dgvr.Cells.Add(dgvtc);

                //Semana
                dgvtc = new DataGridViewTextBoxCell();
                dgvtc.Value = dr["Semana"].ToString();
                dgvtc.ValueType = typeof(int);
                dgvr.Cells.Add(dgvtc);

                //Año Semana   
                dgvtc = new DataGridViewTextBoxCell();
                dgvtc.Value = dr["Año"].ToString();
                dgvtc.ValueType = typeof(int);
                dgvr.Cells.Add(dgvtc);

                //Fecha Producción
                dgvtc = new CalendarCell();
                // DateTime.Parse follows the current culture and throws FormatException on an
                // empty or unreadable value, so every source row must carry all three dates. The
                // display format shows day, month and four-digit year separated by hyphens.
                dgvtc.Value = DateTime.Parse(dr["Fecha Producción"].ToString());
                dgvtc.ValueType = typeof(DateTime);
                dgvtc.Style.Format = "dd-MM-yyyy";
                dgvr.Cells.Add(dgvtc);

                //Fecha Entrega
                dgvtc = new CalendarCell();
                dgvtc.Value = DateTime.Parse(dr["Fecha Entrega"].ToString());
                dgvtc.ValueType = typeof(DateTime);
                dgvtc.Style.Format = "dd-MM-yyyy";
                dgvr.Cells.Add(dgvtc);

                // Destino Entrega
                dgvtc = (DataGridViewComboBoxCell)destinoEntrega.CellTemplate.Clone();
                dgvtc.Value = dr["Destino Entrega"].ToString();
                dgvtc.ValueType = typeof(string);
                dgvr.Cells.Add(dgvtc);

                //Fecha Limite
                dgvtc = new CalendarCell();
                dgvtc.Value = DateTime.Parse(dr["Fecha Limite"].ToString());
                dgvtc.ValueType = typeof(DateTime);
                dgvtc.Style.Format = "dd-MM-yyyy";
                dgvr.Cells.Add(dgvtc);

                //Cantidad Batch
                dgvtc = new DataGridViewTextBoxCell();
                dgvtc.Value = dr["Cantidad de Batch"].ToString();
                dgvtc.ValueType = typeof(int);
                dgvr.Cells.Add(dgvtc);

                //Peso por Batch
                dgvtc = new DataGridViewTextBoxCell();
                dgvtc.Value = dr["Peso Batch"].ToString();
                dgvtc.ValueType = typeof(decimal);
                dgvr.Cells.Add(dgvtc);

                //Peso Total
                dgvtc = new DataGridViewTextBoxCell();
                // decimal.Parse follows the current culture's decimal separator, and decimal.Round
                // defaults to banker's rounding. So 12.345 becomes 12.34 and 12.355 becomes 12.36.
                dgvtc.Value = decimal.Round(decimal.Parse(dr["Peso Total"].ToString()), 2);
                dgvtc.ValueType = typeof(decimal);
                dgvr.Cells.Add(dgvtc);

                // Unidad de Medida
                dgvtc = (DataGridViewComboBoxCell)unidadMedida.CellTemplate.Clone();
                dgvtc.Value = dr["Unidad Medida"].ToString();
                dgvtc.ValueType = typeof(string);
                dgvr.Cells.Add(dgvtc);

                // Destino (tipo transformación, pueden ser otros como Saborizados)
                dgvtc = (DataGridViewComboBoxCell)tipoFormato.CellTemplate.Clone();
                // Área Destino is filled from the tipoFormato template, so that column's list must
                // contain the area names stored in this field.
                dgvtc.Value = dr["Área Destino"].ToString();
                dgvtc.ValueType = typeof(string);
                dgvr.Cells.Add(dgvtc);

                //Peso por Formato
                dgvtc = new DataGridViewTextBoxCell();
                // Same two-decimal rounding to even as Peso Total: 0.125 becomes 0.12.
                dgvtc.Value = decimal.Round(decimal.Parse(dr["Peso Formato"].ToString()), 2);
                dgvtc.ValueType = typeof(decimal);
                dgvr.Cells.Add(dgvtc);

                //Cantidad Formatos
                dgvtc = new DataGridViewTextBoxCell();
                dgvtc.ValueType = typeof(int);
                // Rounding to zero decimals also goes to even, so a parsed 7.5 becomes 8 and 6.5
                // becomes 6.
                dgvtc.Value = decimal.Round(decimal.Parse(dr["Cantidad Formatos"].ToString()), 0);
                dgvr.Cells.Add(dgvtc);

                // Post Proceso
                dgvtc = (DataGridViewComboBoxCell)postProceso.CellTemplate.Clone();
                dgvtc.Value = dr["Post Proceso"].ToString();
                dgvtc.ValueType = typeof(string);
                dgvr.Cells.Add(dgvtc);

                //Tipo Etiquetado                
                dgvtc = new DataGridViewCheckBoxCell();
                dgvtc.Value = dr["Tipo Etiquetado"].ToString();                
                dgvtc.ValueType = typeof(bool);
                dgvr.Cells.Add(dgvtc);

                // Origen (tipo transformación, CI, o Ventas)
                dgvtc = (DataGridViewComboBoxCell)origenNecesidad.CellTemplate.Clone();
                dgvtc.Value = dr["Origen Necesidad"].ToString();
                dgvtc.ValueType = typeof(string);
                dgvr.Cells.Add(dgvtc);

                //Referencia de Origen
                dgvtc = new DataGridViewTextBoxCell();
                dgvtc.Value = dr["Referencia Origen"].ToString();
                dgvtc.ValueType = typeof(string);
                dgvr.Cells.Add(dgvtc);

                //Eliminar                
                dgvtc = new DataGridViewCheckBoxCell();
                // The delete flag always starts unchecked, whatever the source row holds.
                dgvtc.Value = false;
                dgvtc.ValueType = typeof(bool);
                dgvr.Cells.Add(dgvtc);
                

                // agregar items al datagridview
                destino.Rows.Add(dgvr);

            }
        }

        internal void GuardarPlanificacion(DataGridView dataGridView_planificacion, DataGridViewColumnCollection cols)
        {
            List<Obj_Produccion.Obj_ProduccionCarnes> rows = new List<Obj_Produccion.Obj_ProduccionCarnes>();

            Obj_Produccion.Obj_ProduccionCarnes registro;
            // DataGridView.Rows also includes the new-row placeholder when AllowUserToAddRows is
            // true, so this loop visits one more row than the user filled in.
            foreach (DataGridViewRow dgvr in dataGridView_planificacion.Rows)
            {
                registro = new Obj_Produccion.Obj_ProduccionCarnes();
            }
        }
    }
}
