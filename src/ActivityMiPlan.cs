/*
 * Shows the plan of the line stored as LineaSeleccionada in the local login record: name, price,
 * line, cut-off date, included items and the line's services. Everything is drawn after one
 * awaited lookup, and a toast takes the place of the content when the lookup gives nothing usable.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using PrivoTec.Entity;
using PrivoTec.Manager;
using PrivoTec.Utils;

namespace PrivoTec
{
	[Activity(MainLauncher = false, Theme = "@style/ThemeSELNORIA", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = ConfigChanges.Orientation)]
	public class ActivityMiPlan : MainActivity
	{
		/// <summary>
		/// Consulta tu plan (pospago y cuenta control): plan, valor, fecha de corte, lo que incluye y los servicios de la línea seleccionada
		/// </summary>
		protected override async void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			LayoutInflater.Inflate(Resource.Layout.LayoutMiPlan, FindViewById<FrameLayout>(Resource.Id.content_frame));

			MiPlanEntity plan = await MiConsumoController.Instance.getMiPlan(LoginController.Instance.getLoginLocalDB().LineaSeleccionada);
			// Both the plan and its Detalleplan are required, since every label below except the
			// cut-off date reads from Detalleplan.
			if (plan == null || plan.Detalleplan == null)
			{
				Toast.MakeText(this, Resource.String.mensaje_consulta_linea_fallida, ToastLength.Long).Show();
				return;
			}
			FindViewById<TextView>(Resource.Id.txtPlanNombre).Text = plan.Detalleplan.Plan;
			FindViewById<TextView>(Resource.Id.txtPlanValor).Text = "$" + plan.Detalleplan.Valor;
			FindViewById<TextView>(Resource.Id.txtPlanLinea).Text = plan.Detalleplan.Linea;
			FindViewById<TextView>(Resource.Id.txtFechaCorte).Text = plan.FechaCorte;
			VistasConsumo.MostrarSecciones(FindViewById<LinearLayout>(Resource.Id.layPlanIncluye), plan.Detalleplan.ListDsg1x4, Enumeradores.EnumLayoutDesign.A1_3);
			LinearLayout servicios = FindViewById<LinearLayout>(Resource.Id.layServicios);
			// A missing Services list counts as empty, so no rows are added; each service becomes
			// one text row of its name and number separated by a space.
			foreach (ServiciosEntity servicio in plan.Services ?? new List<ServiciosEntity>())
				VistasConsumo.AgregarTexto(servicios, servicio.name + " " + servicio.number);
		}
	}
}
