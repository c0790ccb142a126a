/*
 * Checks the GH_Produccion planning and equipment totals, and the Obj_Rotulacion RUT check, on
 * in-memory data without the database. Semana builds a small week that the planning and totals
 * tests reuse. Two of those tests mark rows deleted to confirm the rows are skipped.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Obj_Produccion;
using Xunit;

namespace Produccion.Tests
{
    /// <summary>Rules the planning and labelling jobs rest on, with no database.</summary>
    public class ReglasTests
    {
        /// <summary>A week's production as BD_Producccion.getProducccion returns it (the columns the planning reads).</summary>
        static DataTable Semana()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("Fecha Producción", typeof(DateTime));
            dt.Columns.Add("Equipo");
            dt.Columns.Add("Producto");
            dt.Columns.Add("Kilos a producir", typeof(decimal));
            dt.Columns.Add("Total Batchs", typeof(decimal));
            // Monday 3 March 2025 holds two products on different equipment and Saturday 8 March
            // one, so the busiest day has two entries.
            dt.Rows.Add(new DateTime(2025, 3, 3), "Marmita 1", "Pollo", 120.46m, 2m);
            dt.Rows.Add(new DateTime(2025, 3, 3), "Horno", "Pavo", 50m, 3m);
            dt.Rows.Add(new DateTime(2025, 3, 8), "Marmita 1", "Arroz", 80m, 1m);
            return dt;
        }

        [Fact]
        public void PlanificacionKGPoneKilosYBatchsEnSuDiaYSoloDeLosEquiposElegidos()
        {
            // The filter keeps only Marmita 1, so Monday and Saturday fit one row. 120.46 kilos
            // come out as 120.5, a day without products holds an empty string, and the range runs
            // from Monday 3 to Sunday 9 March.
            DataTable plan = new GH_Produccion().calcularPlanificacionKG(Semana(), "Marmita 1 , ");
            DataRow f = Assert.Single(plan.Rows.Cast<DataRow>());
            Assert.Equal(new object[] { 2m, 120.5m, "Pollo" }, new[] { f["Batchs Lunes"], f["Kilos Lunes"], f["Productos Lunes"] });
            Assert.Equal(new object[] { 1m, 80m, "Arroz" }, new[] { f["Batchs Sabado"], f["Kilos Sabado"], f["Productos Sabado"] });
            Assert.Equal("", f["Productos Miercoles"]);
            Assert.Equal(new object[] { new DateTime(2025, 3, 3), new DateTime(2025, 3, 9) }, new[] { f["Fecha Desde"], f["Fecha Hasta"] });
            // An empty filter takes every equipment, and Monday's two entries need two rows.
            Assert.Equal(2, new GH_Produccion().calcularPlanificacionKG(Semana(), "").Rows.Count);
            DataTable sinPrimera = Semana();
            // AcceptChanges first makes Delete leave the row in the table marked Deleted, instead
            // of removing it as for a newly added row. The planning must skip it, leaving one row
            // whose Monday slot is Pavo.
            sinPrimera.AcceptChanges();
            sinPrimera.Rows[0].Delete();
            Assert.Equal("Pavo", Assert.Single(new GH_Produccion().calcularPlanificacionKG(sinPrimera, "").Rows.Cast<DataRow>())["Productos Lunes"]);
        }

        [Fact]
        public void TotalizadoEquiposOmiteLasFilasBorradas()
        {
            DataTable dt = Semana();
            dt.Rows.Add(new DateTime(2025, 3, 4), "Freidora", "Papas", 10m, 1m);
            dt.AcceptChanges();
            dt.Rows[3].Delete();
            // Each equipment appears once, in order of first appearance; the deleted Freidora row
            // is left out.
            Assert.Equal(new[] { "Marmita 1", "Horno" }, new GH_Produccion().getTotalizadoEquipos(new DataGridView { DataSource = dt }));
        }

        [Fact]
        public void RotulacionAceptaRutValidoYRechazaDigitoErroneo()
        {
            // The dotted RUT passes by throwing nothing. By the mod-11 rule, 76086428 weighted
            // 2,3,4,5,6,7,2,3 from the right sums to 149; 149 mod 11 = 6 and 11 − 6 = 5, so check
            // digit 4 must be rejected with this message.
            new Obj_Rotulacion { RutCompletoProveedor = "76.086.428-5" }.validaRut();
            Exception e = Assert.ThrowsAny<Exception>(() => new Obj_Rotulacion { RutCompletoProveedor = "76086428-4" }.validaRut());
            Assert.Equal("El rut del proveedor es incorrecto", e.Message);
        }
    }
}
