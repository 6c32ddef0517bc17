/*
 * Sends part of the selected line's balance to another line. OnCreate settles the origin line once
 * and labels it; btnPasarSaldo_Click reads the two inputs, sends them with that line to
 * PasaSaldoController and shows whatever message comes back.
 */
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using PrivoTec.Entity;
using PrivoTec.Fragments;
using PrivoTec.Manager;

namespace PrivoTec
{
	/// <summary>
	/// Pasa saldo de la línea seleccionada a otra línea
	/// </summary>
	[Activity(MainLauncher = false, Theme = "@style/ThemeSELNORIA", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = ConfigChanges.Orientation)]
	public class ActivityPasaSaldo : MainActivity
	{
		private MisLineasEntity linea;
		private EditText txtLineaDestino;
		private EditText txtValor;

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			LayoutInflater.Inflate(Resource.Layout.LayoutActivityPasaSaldo, FindViewById<FrameLayout>(Resource.Id.content_frame));
			txtLineaDestino = FindViewById<EditText>(Resource.Id.txtLineaDestino);
			txtValor = FindViewById<EditText>(Resource.Id.txtValorPasaSaldo);
			FindViewById<Button>(Resource.Id.btnPasarSaldo).Click += btnPasarSaldo_Click;

			List<MisLineasEntity> lineas = MisLineasController.Instance.getMisLineasLocal(LoginController.Instance.getLoginLocalDB().Usuario);
			// The line marked Seleccionada is used, else the first stored line; it stays fixed for
			// every transfer made from this screen.
			linea = lineas.Where(s => s.Seleccionada).FirstOrDefault() ?? lineas.FirstOrDefault();
			FindViewById<TextView>(Resource.Id.labelLineaOrigen).Text = GetString(Resource.String.pasasaldo_origen) + " " + linea.Numero;
		}

		private async void btnPasarSaldo_Click(object sender, System.EventArgs e)
		{
			// Only emptiness is checked here: both the destination and the value must have
			// non-blank text.
			if (string.IsNullOrWhiteSpace(txtLineaDestino.Text) || string.IsNullOrWhiteSpace(txtValor.Text))
			{
				new DialogGeneralCustomButton(this, GetString(Resource.String.pasasaldo_campos_vacios), "ACEPTAR", null, false).Show(FragmentManager, "msg_pasasaldo");
				return;
			}
			DialogCargando dialog = new DialogCargando(this);
			dialog.Show();
			// Both inputs are sent as trimmed text, so " 5000 " goes out as "5000"; the loading
			// dialog covers the wait for the service.
			MensajesAppEntity result = await PasaSaldoController.Instance.pasarSaldo(new PasaSaldoEntity() { Valor = txtValor.Text.Trim(), LineaOrigen = linea.Numero, LineaDestino = txtLineaDestino.Text.Trim() });
			dialog.Dismiss();
			// Success and refusal both arrive as Mensaje from the service; only a null result
			// falls back to the general error text.
			string mensaje = result != null ? result.Mensaje : GetString(Resource.String.text_message_error_general);
			new DialogGeneralCustomButton(this, mensaje, "ACEPTAR", null, false).Show(FragmentManager, "msg_pasasaldo");
		}
	}
}
