/*
 * Loads the selected line's build-your-plan offer and inflates one row per traffic type, each with
 * a pager of that type's resources. Each pager's adapter receives the traffic index and the shared
 * textSumValor. The buy button reads the picks from the static ArmaTuPlanController.ValorTuLego
 * list and maps each one back to a resource in plan. It then opens the purchase confirmation with
 * the shown total and the longest validity. Because that list is static, OnCreate empties it
 * before building anything.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Support.V4.View;
using Android.Views;
using Android.Widget;
using PrivoTec.Adapters;
using PrivoTec.ConstantsConfiguration;
using PrivoTec.Entity;
using PrivoTec.Fragments;
using PrivoTec.Manager;
using PrivoTec.Utils;

namespace PrivoTec
{
	/// <summary>
	/// Arma tu plan: un paginador de ofertas por tipo de tráfico, el total de lo escogido y la compra.
	/// </summary>
	[Activity(MainLauncher = false, Theme = "@style/ThemeSELNORIA", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = ConfigChanges.Orientation)]
	public class ActivityArmaTuPlanLego1 : MainActivity
	{
		private ArmaTuPlanLego2Entity plan;
		private MisLineasEntity linea;
		private TextView textSumValor;

		protected override async void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			LayoutInflater.Inflate(Resource.Layout.LayoutArmaTuPlanLego1, FindViewById<FrameLayout>(Resource.Id.content_frame));
			textSumValor = FindViewById<TextView>(Resource.Id.textSumValor);
			FindViewById<Button>(Resource.Id.btnComprarArmaTuPlan).Click += btnComprar_Click;
			// Picks left in the static list from an earlier visit are cleared, so the buy button
			// only sees picks made on this screen.
			ArmaTuPlanController.ValorTuLego.Clear();

			linea = MisLineasController.Instance.getMisLineasLocal(LoginController.Instance.getLoginLocalDB().Usuario).Where(s => s.Seleccionada == true).FirstOrDefault();
			// Dashes are stripped from the line number before the query, so "12-34" is sent as
			// "1234".
			plan = await ArmaTuPlanController.Instance.GetArmaTuPlan(linea.Numero.Replace("-", string.Empty));
			// A null plan is reported as no connection and the screen keeps its empty layout.
			if (plan == null)
			{
				Toast.MakeText(this, ConstantsConfigurationList.MensajeSinConexionInternet, ToastLength.Long).Show();
				return;
			}
			// Sin ofertas para la línea: la compra se hace en la página web.
			if (plan.Traficos == null || plan.Traficos.Count == 0)
			{
				new DialogCompraLego3(this, plan.TitleVista, GetString(Resource.String.btn_ir_web_lego), null).Show(FragmentManager, "msg_lego3");
				return;
			}

			FindViewById<TextView>(Resource.Id.txtTituloLego).Text = plan.TitleVista;
			FindViewById<TextView>(Resource.Id.txtSaldoLego).Text = GeneralsFunctions.convertToMoney(plan.Saldo);
			LinearLayout contenedor = FindViewById<LinearLayout>(Resource.Id.contenedorTraficos);
			// The loop index i is handed to the adapter as the traffic index; btnComprar_Click
			// later uses it as IdTrafico to reach plan.Traficos[IdTrafico].
			for (int i = 0; i < plan.Traficos.Count; i++)
			{
				View item = LayoutInflater.Inflate(Resource.Layout.item_trafico_lego2, null);
				item.FindViewById<TextView>(Resource.Id.txtTipoTrafico).Text = plan.Traficos[i].tipo;
				ViewPager pager = item.FindViewById<ViewPager>(Resource.Id.viewPagerLego2);
				pager.Adapter = new ViewPagerLego2Adapter(this, pager, plan.Traficos[i].Recursos, i, textSumValor, Enumeradores.Dispositivo.Celular.GetHashCode().ToString());
				contenedor.AddView(item);
			}
		}

		private void btnComprar_Click(object sender, EventArgs e)
		{
			// Each pick holds a zero-based traffic index and a one-based resource position, hence
			// the -1: IdTrafico 1 with IdRecursoTrafico 2 selects plan.Traficos[1].Recursos[1].
			List<ItemBolsaLegoEntity> recursos = ArmaTuPlanController.ValorTuLego.Select(v => plan.Traficos[v.IdTrafico].Recursos[v.IdRecursoTrafico - 1]).ToList();
			if (recursos.Count == 0)
			{
				Toast.MakeText(this, GetString(Resource.String.text_escoge_recurso_lego), ToastLength.Short).Show();
				return;
			}
			// The purchase validity is the largest VigenciaTrafico among the picks, so "7" and
			// "30" give "30".
			string vigencia = recursos.Max(r => Convert.ToInt32(r.VigenciaTrafico)).ToString();
			// The dialog receives the total exactly as displayed, the balance, the line, the
			// picked resources, and an intent that reopens this same activity.
			new DialogComprarRecursosLego3(this, string.Format(GetString(Resource.String.text_confirmar_lego), textSumValor.Text), "ArmaTuPlan", textSumValor.Text, plan.Saldo, linea, recursos, vigencia, new Intent(this, typeof(ActivityArmaTuPlanLego1))).
				Show(FragmentManager, "msg_lego3");
		}
	}
}
