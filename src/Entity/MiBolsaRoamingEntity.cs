/*
 * Holds one roaming bolsa with dates, capacity and identifiers as strings, Precio as double and
 * Activo as Double. With no JsonProperty attributes, keys bind by property name.
 */
using System;
using Newtonsoft.Json;

namespace PrivoTec.Entity
{
    public class MiBolsaRoamingEntity
    {
		public String FechaFin { get; set; }
		public String FechaInicio { get; set; }
		public String CapacidadMB { get; set; }
		public String Nombre { get; set; }
		public String PortId { get; set; }
		public double Precio { get; set; }
		public String ProdItemId { get; set; }
		public String ProductId { get; set; }
		public String Promocional { get; set; }
		public String VerMas { get; set; }
		public Double Activo { get; set; }
    }
}
