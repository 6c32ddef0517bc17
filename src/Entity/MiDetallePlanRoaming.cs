/*
 * Holds roaming plan detail texts: charges, activation requirements, roaming services and one link
 * per mobile platform.
 */
namespace PrivoTec.Entity
{
    public class MiDetallePlanRoaming
    {
		public string Cobros { get; set; }
		public string RequisitosActivacion { get; set; }
		public string ServiciosRoaming { get; set; }
		public string LinkAndroid { get; set; }
		public string LinkIphone { get; set; }
		public string LinkWindows { get; set; }
    }
}
