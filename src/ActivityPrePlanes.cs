/*
 * Shows the recharge balance of the user's prepaid line and the preplans offered to it, and opens
 * the purchase dialog for a tapped preplan. OnCreate keeps the loaded offer, the line and the
 * user's document number in fields; listPrePlanes_ItemClick reads them to build a
 * PrePlanCompraBolsaEntity for DialogComprarBolsasPrePlanes.
 */
using System.Linq;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using PrivoTec.Adapters;
using PrivoTec.Entity;
using PrivoTec.Fragments;
using PrivoTec.Manager;
using PrivoTec.Utils;

namespace PrivoTec
{
	/// <summary>
	/// Saldo de la línea prepago seleccionada y los preplanes que el servicio le ofrece; tocar uno
	/// abre su compra.
	/// </summary>
	[Activity(MainLauncher = false, Theme = "@style/ThemeSELNORIA", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = ConfigChanges.Orientation)]
	public class ActivityPrePlanes : MainActivity
	{
		private PrePlanEntity prePlanes;
		private string linea;
		private string cedula;

		protected override async void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			LayoutInflater.Inflate(Resource.Layout.LayoutPrePlanes, FindViewById<FrameLayout>(Resource.Id.content_frame));
			ListView listPrePlanes = FindViewById<ListView>(Resource.Id.listPrePlanes);
			listPrePlanes.ItemClick += listPrePlanes_ItemClick;

			LoginEntityLocalDB login = LoginController.Instance.getLoginLocalDB();
			// The login record's Usuario both keys the local list of lines and travels as Cedula
			// with a purchase.
			cedula = login.Usuario;
			// The selected stored line is preferred; when none is marked, the login record's
			// LineaSeleccionada is used.
			linea = MisLineasController.Instance.getMisLineasLocal(cedula).Where(l => l.Seleccionada).Select(l => l.Numero).FirstOrDefault() ?? login.LineaSeleccionada;

			DialogCargando dialog = new DialogCargando(this);
			dialog.Show();
			prePlanes = await PrePlanController.Instance.getPrePlanes(linea);
			dialog.Dismiss();
			// On failure the adapter is never set, so the list stays empty and no item click
			// reaches the null prePlanes.
			if (prePlanes == null)
			{
				new DialogGeneralCustomButton(this, GetString(Resource.String.text_message_error_general), "ACEPTAR", null, false).Show(FragmentManager, "dialog_error");
				return;
			}
			FindViewById<TextView>(Resource.Id.textSaldoPrePlanes).Text = string.Format(GetString(Resource.String.text_preplan_saldo), GeneralsFunctions.convertToMoney(prePlanes.ValRecarga));
			// The adapter gets the same ListadoBolsasPrePlan that listPrePlanes_ItemClick indexes,
			// so a tapped position maps to the right preplan.
			listPrePlanes.Adapter = new PrePlanesAdapter(this, prePlanes.ListadoBolsasPrePlan);
		}

		private void listPrePlanes_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
		{
			ListPrePlanEntity plan = prePlanes.ListadoBolsasPrePlan[e.Position];
			// Valor and the Item1 and Item3 quantities are turned to text while Item2 and Item4
			// pass through as they are; the current recharge balance travels as Saldo.
			PrePlanCompraBolsaEntity bolsa = new PrePlanCompraBolsaEntity
			{
				Valor = plan.Valor.ToString(), Vigencia = plan.Vigencia, ProductId = plan.ProductId, ProdItemId = plan.ProdItemId, PortId = plan.PortId,
				RefillProfileID = plan.RefillProfileID, OfferID = plan.OfferID, MinutosCantidad = plan.Item1Cantidad.ToString(),
				Datos4gCantidad = plan.Item2Cantidad, Datos4gTipoUnidad = plan.Item2TipoUnidad,
				LLamadasWhatsappCantidad = plan.Item3Cantidad.ToString(), LLamadasWhatsappTipoUnidad = plan.Item3TipoUnidad,
				DatosCantidad = plan.Item4Cantidad, DatosTipoUnidad = plan.Item4TipoUnidad,
				Linea = linea, Cedula = cedula, Saldo = prePlanes.ValRecarga
			};
			new DialogComprarBolsasPrePlanes(this, string.Format(GetString(Resource.String.text_preplan_confirmar), plan.NombreBolsa),
				string.Format(GetString(Resource.String.text_preplan_valor), GeneralsFunctions.convertToMoney(bolsa.Valor), plan.Vigencia), null, bolsa).Show(FragmentManager, "dialog_preplan");
		}
	}
}
