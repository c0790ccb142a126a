/*
 * Opens read-only detail windows for inputs, finished products, equipment, dispatch guides,
 * customers, orders and labelling rows. Most detalle methods query a header table through a BD_
 * class, prepare up to two grids with setDataGridOptions, and show a G_Detalle owned by the form
 * passed in, titled from the first header row. This Form instance serves only as host for those
 * grids. Errors are handled per method: detalleInsumo rethrows S_Excepcion, detalleProducto and
 * detalleRotulacion show a Mensaje, and the others ignore the error so no window opens.
 */
using System;
using Obj_Produccion;
using System.Windows.Forms;
using System.Data;
using Util;

namespace Produccion
{
    public class GH_Detalle:Form
    {
        public GH_Detalle()
        {

        }

        private void setDataGridOptions(DataGridView dgv)
        {
            this.Controls.Add(dgv);
            dgv.AutoGenerateColumns = true;
            dgv.AllowUserToAddRows = false;
            dgv.ReadOnly = true;
            dgv.StandardTab = true;
            dgv.RowHeadersWidth = 15;
        }

        internal void detalleInsumo(Form f, Obj_Producto p)
        {
            try
            {
                // A DBNull derived code filters on rows whose Código Derivado is null; otherwise
                // the code text is appended to the condition as is.
                string cond = " and [Código Derivado] is null ";
                if (p.CodDerivado != System.DBNull.Value)
                    cond = "and [Código Derivado] =" + p.CodDerivado.ToString();
                DataTable dt = new BD_Producto().getProductoMaterialDerivadoUnificado(p.CodMaterial.ToString(), "Código Material", false, cond, "Producto", true);
                DataGridView dgvficha = new DataGridView();
                setDataGridOptions(dgvficha);
                dgvficha.DataSource = new BD_Nutrientes().getComposicionNutricional(p.CodMaterial.ToString(), "Código Material", cond, " order by Producto");

                DataGridView dgvhstr = new DataGridView();
                setDataGridOptions(dgvhstr);

                // The same condition is rebuilt for the price history query.
                cond = " and [Código Derivado] is null ";
                if (p.CodDerivado != System.DBNull.Value)
                    cond = "and [Código Derivado] =" + p.CodDerivado.ToString();
                dgvhstr.DataSource = new BD_Producto().getPrecioInsumo(p.CodMaterial.ToString(),
                    "Código Material", cond, " order by [Fecha Desde] desc", false);
                // Indexing a column absent from the result throws, and so does dt.Rows[0] below
                // when no input is found; both end in the S_Excepcion.
                dgvhstr.Columns["Código Insumo"].Visible = false;

                new G_Detalle(
                    dt,
                    "Detalle Insumo",
                    dt.Rows[0]["Producto"].ToString(),
                    dgvficha, "Ficha Técnica",
                    true,
                    dgvhstr,
                    "Historial de Precios",
                    true,
                    0
                    ).Show(f);
            }
            catch
            {
                // The caught exception is dropped; callers get only this generic message.
                throw new S_Excepcion("E", "No se puede iniciar la ventana de detalles");
            }
        }
        internal void detalleProducto(Form f, Obj_Producto p)
        {
            try
            {
                DataTable dt = new BD_Producto().getProductoTerminado(p.CodProducto.ToString(), "Código Producto", false, "", "Descripción", true, false);
                // Renamed in this table only, so the window heading reads "Batch x Turno 8hr".
                dt.Columns["Batch x Turno"].ColumnName = "Batch x Turno 8hr";

                DataGridView dgvreceta = new DataGridView();
                setDataGridOptions(dgvreceta);
                dgvreceta.DataSource = new BD_Receta().getReceta(p.CodProducto.ToString(), "Código Producto", "", "[Posición Insumo]", false);
                dgvreceta.Columns["Código Producto"].Visible = false;

                DataGridView dgvformatos = new DataGridView();
                setDataGridOptions(dgvformatos);
                dgvformatos.DataSource = new BD_Producto().getProductoFormato(p, false); ;
                dgvformatos.Columns["Código Producto"].Visible = false;                

                new G_Detalle(dt, "Detalles del producto terminado", dt.Rows[0]["Descripción"].ToString(), dgvreceta, "Receta", true, dgvformatos, "Formatos de venta" ,false, 0).Show(f);
            }
            catch(Exception e)
            {
                // Errors here are shown to the user with their message instead of being rethrown.
                new Mensaje(TipoMensaje.ERROR, e.Message, e, this);
            }
        }
        internal void detalleEquipo(Form f, Obj_Equipo eq)
        {
            try
            {
                DataTable dt=new BD_Equipo().getEquipos(eq.CodEquipo.ToString(), "Código Equipo", false, "", "order by [Descripción]");
                // No grids are passed, so the window shows only the equipment's header data.
                new G_Detalle(dt, "Detalle del equipo", dt.Rows[0]["Descripción"].ToString(), null, null, false, null, null, false,0).Show(f);
            }
            catch
            {
            }
        }
        internal void detalleGuia(Form f, Obj_GuiaDespacho g)
        {
            try
            {
                DataTable dt = new BD_GuiaDespacho().getGuiaDespacho(g.CodGuia.ToString(), "Código Guía", false, "", "", false);
                DataGridView dgvproducto = new DataGridView();
                setDataGridOptions(dgvproducto);
                dgvproducto.DataSource = new BD_GuiaDespacho().getDetalleGuia(g, string.Empty);
                dgvproducto.Columns["Código Guía"].Visible = false;
                // The title joins a fixed prefix with the Razón Social of the guide's first row.
                new G_Detalle(dt, "Detalle guía de despacho", "Guía de despacho a " + dt.Rows[0]["Razón Social"].ToString(), dgvproducto, "Detalle de Productos", false, null, null, false,0).Show(f);
            }
            catch
            {

            }
        }
        internal void detalleCliente(Form f, Obj_Produccion.Obj_Cliente c) {

            try
            {
                DataTable dt = new BD_Cliente().getClientes(c.CodCliente.ToString(), "Código Cliente", false, "", string.Empty);
                DataGridView dgvpunto = new DataGridView();
                setDataGridOptions(dgvpunto);
                dgvpunto.DataSource = new BD_Cliente().getPuntosConsumo(c.CodCliente.ToString(), "Código Cliente", true, string.Empty, "[Punto Consumo]");
                dgvpunto.Columns["Código Punto"].Visible = false;
                dgvpunto.Columns["Código Cliente"].Visible = false;
                dgvpunto.Columns["Cliente"].Visible = false;
                dgvpunto.Columns["Razón Social Cliente"].Visible = false;

                DataGridView dgvcontacto = new DataGridView();
                setDataGridOptions(dgvcontacto);
                dgvcontacto.DataSource = new BD_Cliente().getContactos(c, true);
                dgvcontacto.Columns["Código Contacto"].Visible = false;
                dgvcontacto.Columns["Código Cliente"].Visible = false;

                new G_Detalle(dt, "Detalle del cliente", dt.Rows[0]["Nombre Fantasía"].ToString(), dgvpunto, "Puntos de Consumo", false, dgvcontacto, "Contactos",false, 0).Show(f);
            }
            catch
            {

            }
        }
        internal void detallePedido(Form f, Obj_Produccion.Obj_Pedido p)
        {
            try
            {
                // One table feeds both parts of the window: the grid gets a full copy with every
                // row, and dt is then cut down to header fields of its first row.
                DataTable dt=new BD_Pedido().getPedidos(p.CodPedido.ToString(), "Código Pedido",false, "", string.Empty, false);
                DataGridView dgvdetalle = new DataGridView();
                setDataGridOptions(dgvdetalle);

                // The copy must be taken before the removals below, or the grid would lose the
                // product, quantity and date columns it later reorders and formats.
                dgvdetalle.DataSource = dt.Copy();
                dt.Columns.Remove("Código Producto");
                dt.Columns.Remove("Código Formato");
                dt.Columns.Remove("Producto");                
                dt.Columns.Remove("Formato");                
                dt.Columns.Remove("Tamaño");
                dt.Columns.Remove("Unidad Medida");
                dt.Columns.Remove("Peso Bruto");
                dt.Columns.Remove("Cantidad");
                dt.Columns.Remove("Fecha Consumo");                
                dt.Columns.Remove("Fecha Despacho");                
                dt.Columns.Remove("Fecha Est. Producción");                
                dt.Columns.Remove("Código Cliente");
                dt.Columns.Remove("Nombre Fantasía Cliente");
                dt.Columns.Remove("Rut");
                dt.Columns.Remove("Código Punto");
                dt.Columns.Remove("Precio Lista");
                dt.Columns.Remove("Impuesto");
                dt.Columns.Remove("Vigente");

                // Rows are gathered first and removed afterwards, since removing from dt.Rows
                // while enumerating it throws; only the row at index 0 is kept.
                System.Collections.Generic.List<DataRow> delete = new System.Collections.Generic.List<DataRow>();
                foreach (DataRow r in dt.Rows)
                    if (dt.Rows.IndexOf(r) != 0)
                        delete.Add(r);
                foreach (DataRow r in delete)
                    dt.Rows.Remove(r);




                // These lookups run on the grid's copy, which still has every column.
                dgvdetalle.Columns["Código Pedido"].Visible = false;
                dgvdetalle.Columns["Semana"].Visible = false;
                dgvdetalle.Columns["Año"].Visible = false;
                dgvdetalle.Columns["Código Producto"].Visible = false;
                dgvdetalle.Columns["Código Formato"].Visible = false;
                dgvdetalle.Columns["Peso Bruto"].Visible = false;
                dgvdetalle.Columns["Código Cliente"].Visible = false;
                dgvdetalle.Columns["Razón Social Cliente"].Visible = false;
                dgvdetalle.Columns["Nombre Fantasía Cliente"].Visible = false;
                dgvdetalle.Columns["Rut"].Visible = false;
                dgvdetalle.Columns["Código Punto"].Visible = false;
                dgvdetalle.Columns["Punto Consumo"].Visible = false;
                dgvdetalle.Columns["Vigente"].Visible = false;
                // DisplayIndex changes only the on-screen order, putting product, format, size,
                // unit, quantity, the three dates, price and tax first.
                dgvdetalle.Columns["Producto"].DisplayIndex = 0;
                dgvdetalle.Columns["Formato"].DisplayIndex = 1;
                dgvdetalle.Columns["Tamaño"].DisplayIndex = 2;
                dgvdetalle.Columns["Unidad Medida"].DisplayIndex = 3;
                dgvdetalle.Columns["Cantidad"].DisplayIndex = 4;
                dgvdetalle.Columns["Fecha Consumo"].DisplayIndex = 5;
                dgvdetalle.Columns["Fecha Despacho"].DisplayIndex = 6;
                dgvdetalle.Columns["Fecha Est. Producción"].DisplayIndex = 7;
                dgvdetalle.Columns["Precio Lista"].DisplayIndex = 8;
                dgvdetalle.Columns["Impuesto"].DisplayIndex = 9;

                dgvdetalle.Columns["Fecha Consumo"].DefaultCellStyle.Format = "dd-MM-yyyy";
                dgvdetalle.Columns["Fecha Despacho"].DefaultCellStyle.Format = "dd-MM-yyyy";
                dgvdetalle.Columns["Fecha Est. Producción"].DefaultCellStyle.Format = "dd-MM-yyyy";
                



                // Razón Social Cliente and Semana were not removed from dt, so the title can read
                // them from its single remaining row.
                new G_Detalle(dt, "Detalle del pedido", "Pedido " + dt.Rows[0]["Razón Social Cliente"].ToString() + " para la semana " + dt.Rows[0]["Semana"].ToString(), dgvdetalle, "Detalle de productos", false,null,null, false, 0).Show(f);
            }
            catch
            {

            }
        }


        /// <summary>
        /// Clone copies only the schema of the row's table and ImportRow copies this one row into
        /// it, leaving the source table untouched. The wait cursor on this form is reset in finally
        /// whatever happens.
        /// </summary>
        internal void detalleRotulacion(Form f, DataRow dr)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                DataTable dt = dr.Table.Clone();
                dt.ImportRow(dr);
                DataGridView dgvdetalle = new DataGridView();
                setDataGridOptions(dgvdetalle);

                dgvdetalle.DataSource = dt.Copy();

                new G_Detalle(dt, "Detalles de rotulación", "Detalle de rotulación", null, null, false, null, null, false,0).Show(f);

            }
            catch(S_Excepcion)
            {
            }catch(Exception er)
            {
                // S_Excepcion is ignored silently; any other error is reported with this fixed
                // message.
                new Mensaje(TipoMensaje.ERROR, "Error al mostrar el detalle de la rotulación", er, this);

            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }


        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Designer disposal: releases the components container when disposing, then lets Form free
        /// its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Sets only the autoscale mode and the caption; the windows shown are G_Detalle instances.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Text = "PG_Detalle";
        }
    }
}
