/*
 * Lists the bolsas the service offers to the user's line, split into three tabs, and starts their
 * purchase. OnCreate loads the line and the offer once into the linea, bolsas and saldo fields;
 * every tab button and the optional "tab_bolsa" extra go through mostrarTab, which rebuilds the
 * rows from those fields. Each row opens DialogIncluyeBolsa with its resources and DialogBolsas
 * with a filled ComprarBolsaEntity, the current tab and the available balance.
 */
using System;
using System.Globalization;
using System.Linq;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using PrivoTec.Entity;
using PrivoTec.Fragments;
using PrivoTec.Manager;
using static PrivoTec.Entity.Enumeradores;

namespace PrivoTec
{
	/// <summary>
	/// Las bolsas que el servicio ofrece a la línea seleccionada, por pestañas (voz y datos, voz,
	/// datos); una bolsa abre DialogBolsas y lo que incluye abre DialogIncluyeBolsa.
	/// </summary>
	[Activity(MainLauncher = false, Theme = "@style/ThemeSELNORIA", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = ConfigChanges.Orientation)]
	public class ActivityMiPrepagoBolsas : MainActivity
	{
		private LinearLayout listaBolsas;
		private BolsaEntity bolsas;
		private MisLineasEntity linea;
		private int saldo;

		protected override async void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			LayoutInflater.Inflate(Resource.Layout.LayoutMiPrepagoBolsas, FindViewById<FrameLayout>(Resource.Id.content_frame));
			listaBolsas = FindViewById<LinearLayout>(Resource.Id.listaBolsas);
			FindViewById<Button>(Resource.Id.tabVozyDatos).Click += delegate { mostrarTab(TabsBolsas.VozyDatos); };
			FindViewById<Button>(Resource.Id.tabVoz).Click += delegate { mostrarTab(TabsBolsas.Voz); };
			FindViewById<Button>(Resource.Id.tabDatos).Click += delegate { mostrarTab(TabsBolsas.Datos); };

			// Descending order on Seleccionada puts the selected line first; if none is selected,
			// the stable sort keeps the first stored line on top.
			linea = MisLineasController.Instance.getMisLineasLocal(LoginController.Instance.getLoginLocalDB().Usuario).OrderByDescending(l => l.Seleccionada).First();
			DialogCargando cargando = new DialogCargando(this);
			cargando.Show();
			bolsas = await BolsasController.Instance.getBolsas(linea.Numero);
			cargando.Dismiss();
			if (bolsas == null || bolsas.ListadoBolsas == null)
			{
				new DialogGeneralCustomButton(this, GetString(Resource.String.selnoria_exception_catch), "ACEPTAR", null, false).Show(FragmentManager, "error_bolsas");
				return;
			}
			saldo = Convert.ToInt32(bolsas.SaldoDisponible);
			// Example: a balance of 12500 is formatted as "12,500" with the invariant group
			// separator, which is then swapped to give "Saldo disponible: $12.500".
			FindViewById<TextView>(Resource.Id.txtSaldoBolsas).Text = "Saldo disponible: $" + saldo.ToString("#,0", CultureInfo.InvariantCulture).Replace(",", ".");
			string tab = Intent.GetStringExtra("tab_bolsa");
			// "tab_bolsa" carries the tab's number as text and is cast back to TabsBolsas; without
			// it the voice-and-data tab opens.
			mostrarTab(tab != null ? (TabsBolsas)Convert.ToInt32(tab) : TabsBolsas.VozyDatos);
		}

		/// <summary>Las bolsas del tipo de la pestaña, una fila cada una.</summary>
		private void mostrarTab(TabsBolsas tab)
		{
			// Tab taps before the offer has loaded find bolsas null and draw nothing.
			if (bolsas == null)
				return;
			// Datos and Voz map to their own TipoBolsa; any other tab falls to VOZyDATOS.
			TipoBolsa tipo = tab == TabsBolsas.Datos ? TipoBolsa.DATOS : tab == TabsBolsas.Voz ? TipoBolsa.VOZ : TipoBolsa.VOZyDATOS;
			// Old rows are cleared first so switching tabs replaces the list instead of appending
			// to it.
			listaBolsas.RemoveAllViews();
			// IdTipoBolsa is text, so it is compared with tipo.GetHashCode() turned into a string.
			foreach (MiPrepagoBolsasEntity bolsa in bolsas.ListadoBolsas.Where(b => b.IdTipoBolsa == tipo.GetHashCode().ToString()))
			{
				View fila = LayoutInflater.Inflate(Resource.Layout.item_bolsa, null);
				TextView incluye = fila.FindViewById<TextView>(Resource.Id.txtIncluyeBolsa);
				Button comprar = fila.FindViewById<Button>(Resource.Id.btnComprarBolsa);
				incluye.Text = bolsa.Incluye;
				fila.FindViewById<TextView>(Resource.Id.txtVigenciaBolsa).Text = "Vigencia " + bolsa.ValorDias + " días";
				comprar.Text = "COMPRAR " + bolsa.ValorBolsa;
				incluye.Click += delegate { new DialogIncluyeBolsa(bolsa.recursos).Show(FragmentManager, "incluye_bolsa"); };
				// The handlers capture this iteration's bolsa, so each button opens the purchase
				// of its own row; the stored saldo, line number and tab go to DialogBolsas with
				// it.
				comprar.Click += delegate
				{
					ComprarBolsaEntity compra = new ComprarBolsaEntity
					{
						IdBolsa = bolsa.IdBolsa, ValorBolsa = bolsa.ValorBolsa, IdTipoLinea = bolsa.IdTipoLinea, IdTipoBolsa = bolsa.IdTipoBolsa, Vigencia = bolsa.ValorDias,
						ProdItemId = bolsa.ProdItemId, PortId = bolsa.PortId, IdBolsaAgrandaCombo = bolsa.IdBolsaAgrandaCombo, MensajeAgrandaCombo = bolsa.MensajeAgrandaCombo,
						PrecioBolsaAgrandaTuCombo = bolsa.PrecioBolsaAgrandaTuCombo, ProdItemIdAgrandaCombo = bolsa.ProdItemIdAgrandaCombo, PortIdAgrandacombo = bolsa.PortIdAgrandacombo
					};
					new DialogBolsas(this, "¿Quieres comprar esta bolsa?", bolsa.Incluye + " por " + bolsa.ValorBolsa + ", vigencia " + bolsa.ValorDias + " días.", null, linea.Numero, tab, tipo, compra, saldo)
						.Show(FragmentManager, "dialog_bolsas");
				};
				listaBolsas.AddView(fila);
			}
		}
	}
}
