/*
 * Lets a DataGridView cell be edited with a date picker by implementing the editing-control
 * contract on a DateTimePicker. The grid assigns the grid reference and row index, reads and
 * writes the value as short-date text, and asks which keys the control keeps. Every change of the
 * picked date sets the changed flag and marks the current cell dirty, so the grid commits the new
 * value.
 */
using System;
using System.Windows.Forms;

namespace Produccion
{
    /// <summary>
    /// Control de edición de CalendarCell: un DateTimePicker dentro de la celda de la grilla.
    /// </summary>
    public class CalendarEditingControl : DateTimePicker, IDataGridViewEditingControl
    {
        private DataGridView _DataGridView;
        private bool _ValorCambiado;
        private int _Fila;

        public CalendarEditingControl()
        {
            Format = DateTimePickerFormat.Short;
        }

        public object EditingControlFormattedValue
        {
            get { return Value.ToShortDateString(); }
            set
            {
                DateTime fecha;
                // Only text that parses as a date changes the picker; anything else, null
                // included, leaves the current date as it is.
                if (value is string && DateTime.TryParse((string)value, out fecha))
                    Value = fecha;
            }
        }

        public object GetEditingControlFormattedValue(DataGridViewDataErrorContexts context)
        {
            return EditingControlFormattedValue;
        }

        public void ApplyCellStyleToEditingControl(DataGridViewCellStyle estilo)
        {
            Font = estilo.Font;
            CalendarForeColor = estilo.ForeColor;
            CalendarMonthBackground = estilo.BackColor;
        }

        public int EditingControlRowIndex { get { return _Fila; } set { _Fila = value; } }

        public bool EditingControlWantsInputKey(Keys tecla, bool dataGridViewWantsInputKey)
        {
            // Masking with KeyCode drops modifiers, so Shift+Left still counts as Left. Arrow,
            // Home, End and page keys always stay with the picker; other keys go to it only when
            // the grid does not want them.
            switch (tecla & Keys.KeyCode)
            {
                case Keys.Left: case Keys.Up: case Keys.Down: case Keys.Right:
                case Keys.Home: case Keys.End: case Keys.PageDown: case Keys.PageUp:
                    return true;
                default:
                    return !dataGridViewWantsInputKey;
            }
        }

        /// <summary>
        /// Nothing needs preparing, and selectAll is ignored.
        /// </summary>
        public void PrepareEditingControlForEdit(bool selectAll)
        {
        }

        public bool RepositionEditingControlOnValueChange { get { return false; } }

        public DataGridView EditingControlDataGridView { get { return _DataGridView; } set { _DataGridView = value; } }

        public bool EditingControlValueChanged { get { return _ValorCambiado; } set { _ValorCambiado = value; } }

        public Cursor EditingPanelCursor { get { return base.Cursor; } }

        protected override void OnValueChanged(EventArgs e)
        {
            // Avisa a la grilla que la celda cambió, para que guarde el valor.
            _ValorCambiado = true;
            // The grid reference is null until the grid assigns it, so a change made before then
            // only sets the flag.
            if (_DataGridView != null)
                _DataGridView.NotifyCurrentCellDirty(true);
            base.OnValueChanged(e);
        }
    }
}
