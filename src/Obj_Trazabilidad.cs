/*
 * Holds six traceability codes as objects, and each getter turns a never-set or null field into
 * DBNull.Value so the value can go straight into a database parameter or row. The setters do no
 * checking of their own. Each one assigns the value to the matching property of a new temporary
 * Obj_InvIngreso, Obj_Producto or Obj_Rotulacion and stores whatever that property then returns.
 * The rules and conversion of those classes therefore decide what is kept or thrown.
 */
using System;
using System.Data.SqlClient;
using Util;

namespace Obj_Produccion
{
    public class Obj_Trazabilidad
    {
        private Object _CodIngreso,_CodRotulacion,_CodMaterial,_CodDerivado,_CodIngreso_SP,_CodSubProducto;

        public object CodIngreso
        {
            get {
                // The getter writes DBNull.Value back into the field, so later reads return that
                // same stored object.
                if (_CodIngreso == null) _CodIngreso = DBNull.Value;
                return _CodIngreso; 
            }
            set {
                // If the Obj_InvIngreso setter throws, the exception propagates unchanged and
                // _CodIngreso keeps its previous value, because the copy back happens only after
                // the assignment succeeds.
                Obj_InvIngreso vObjTemp = new Obj_InvIngreso();vObjTemp.CodIngreso = value; _CodIngreso = vObjTemp.CodIngreso;
            }
        }

        public object CodSubProducto
        {
            get {
                if (_CodSubProducto == null) _CodSubProducto = DBNull.Value;
                return _CodSubProducto; 
            }
            set {
                // CodSubProducto, CodMaterial and CodDerivado all borrow the property of the same
                // name on a fresh Obj_Producto built with true.
                Obj_Producto vObjTemp = new Obj_Producto(true);
                vObjTemp.CodSubProducto = value;
                _CodSubProducto = vObjTemp.CodSubProducto;
            }
        }

        public object CodIngreso_SP
        {
            get
            {
                if (_CodIngreso_SP == null) _CodIngreso_SP = DBNull.Value;
                return _CodIngreso_SP;
            }
            set
            {
                Obj_InvIngreso vObjTemp = new Obj_InvIngreso(true);vObjTemp.CodIngreso = value;_CodIngreso_SP = vObjTemp.CodIngreso;
            }
        }

        public object CodRotulacion
        {
            get
            {
                if (_CodRotulacion == null) _CodRotulacion = DBNull.Value;
                return _CodRotulacion;
            }
            set
            {
                Obj_Rotulacion vObjTemp = new Obj_Rotulacion(true);vObjTemp.CodRotulacion = value;_CodRotulacion = vObjTemp.CodRotulacion;
            }
        }
        
        public object CodMaterial
        {
            get
            {
                if (_CodMaterial == null) _CodMaterial = DBNull.Value;
                return _CodMaterial;
            }
            set
            {
                Obj_Producto vObjTemp = new Obj_Producto(true);vObjTemp.CodMaterial = value;_CodMaterial = vObjTemp.CodMaterial;
            }
        }                

        public object CodDerivado
        {
            get
            {
                if (_CodDerivado == null) _CodDerivado = DBNull.Value;
                return _CodDerivado;
            }
            set
            {
                Obj_Producto vObjTemp = new Obj_Producto(true);vObjTemp.CodDerivado = value;_CodDerivado = vObjTemp.CodDerivado;
            }
        }                
    }
}
