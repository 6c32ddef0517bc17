/*
 * Message inbox for one line, taken from the LineaNotificacion extra or else from the login's
 * selected line. The screen switches between the list and a single message's detail.
 * cargarMensajes reloads the list and shows either it or the empty text. mostrarMensaje marks a
 * message read and shows its fields. Back or the return button goes from the detail to a freshly
 * reloaded list, and an objMensaje extra opens that message straight away.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using PrivoTec.Entity;
using PrivoTec.Manager;
using PrivoTec.Utils;
using Newtonsoft.Json;

namespace PrivoTec
{
	/// <summary>
	/// Bandeja de mensajes de la linea seleccionada (o de la linea de la notificación): el más reciente
	/// primero; abrir uno lo muestra y lo marca leído.
	/// </summary>
	[Activity(MainLauncher = false, Theme = "@style/ThemeSELNORIA", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = ConfigChanges.Orientation)]
	public class ActivityMensajes : MainActivity
	{
		private ListView listMensajes;
		private LinearLayout layDetalleMensaje;
		private TextView txtSinMensajes;
		private List<MensajeEntity> mensajes;
		private string linea;

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			LayoutInflater.Inflate(Resource.Layout.LayoutMensajes, FindViewById<FrameLayout>(Resource.Id.content_frame));
			listMensajes = FindViewById<ListView>(Resource.Id.listMensajes);
			layDetalleMensaje = FindViewById<LinearLayout>(Resource.Id.layDetalleMensaje);
			txtSinMensajes = FindViewById<TextView>(Resource.Id.txtSinMensajes);

			linea = Intent.GetStringExtra("LineaNotificacion") ?? LoginController.Instance.getLoginLocalDB().LineaSeleccionada;
			// e.Position indexes the mensajes field, which cargarMensajes replaces together with
			// the adapter, so the two stay in step.
			listMensajes.ItemClick += (sender, e) => mostrarMensaje(mensajes[e.Position]);
			FindViewById<Button>(Resource.Id.btnVolverMensajes).Click += (sender, e) => cargarMensajes();

			// The list is loaded first, so mensajes is set before a message from the notification
			// is shown over it.
			cargarMensajes();
			string objMensaje = Intent.GetStringExtra("objMensaje");
			if (!string.IsNullOrEmpty(objMensaje))
				mostrarMensaje(JsonConvert.DeserializeObject<MensajeEntity>(objMensaje));
		}

		private void cargarMensajes()
		{
			mensajes = MensajesController.Instance.getMensajes(linea);
			listMensajes.Adapter = new MensajesAdapter(this, mensajes);
			// Reloading always closes the detail; the list shows when there are messages and the
			// empty text when there are none.
			layDetalleMensaje.Visibility = ViewStates.Gone;
			listMensajes.Visibility = mensajes.Count > 0 ? ViewStates.Visible : ViewStates.Gone;
			txtSinMensajes.Visibility = mensajes.Count > 0 ? ViewStates.Gone : ViewStates.Visible;
		}

		private void mostrarMensaje(MensajeEntity mensaje)
		{
			// The message is marked read before the unread count is read again below, so opening
			// an unread message lowers the badge by one.
			MensajesController.Instance.marcarMensajeLeido(mensaje.Id);
			FindViewById<TextView>(Resource.Id.txtAsuntoDetalle).Text = mensaje.ShortMessage;
			FindViewById<TextView>(Resource.Id.txtFechaDetalle).Text = mensaje.Received;
			FindViewById<TextView>(Resource.Id.txtCuerpoDetalle).Text = mensaje.LongMessage;
			listMensajes.Visibility = ViewStates.Gone;
			txtSinMensajes.Visibility = ViewStates.Gone;
			layDetalleMensaje.Visibility = ViewStates.Visible;

			// El contador del menú y el del ícono bajan
			BadgeUtils.setBadge(this, MensajesController.Instance.getNoMensajesSinLeer(linea));
			// The drawer list is a static field shared by activities; its adapter is refreshed
			// only when both the list and the adapter exist.
			if (GeneralsFunctionsForActivities.drawerList != null && GeneralsFunctionsForActivities.drawerList.Adapter != null)
				((BaseAdapter)GeneralsFunctionsForActivities.drawerList.Adapter).NotifyDataSetChanged();
		}

		public override void OnBackPressed()
		{
			// Back from a detail returns to the reloaded list instead of leaving the screen.
			if (layDetalleMensaje != null && layDetalleMensaje.Visibility == ViewStates.Visible)
				cargarMensajes();
			else
				base.OnBackPressed();
		}

		/// <summary>
		/// GetItem returns null, so callers work with positions; the item id is the message Id.
		/// </summary>
		private class MensajesAdapter : BaseAdapter
		{
			private readonly Context _context;
			private readonly List<MensajeEntity> _mensajes;

			public MensajesAdapter(Context context, List<MensajeEntity> mensajes)
			{
				_context = context;
				_mensajes = mensajes;
			}

			public override int Count { get { return _mensajes.Count; } }

			public override Java.Lang.Object GetItem(int position) { return null; }

			public override long GetItemId(int position) { return _mensajes[position].Id; }

			public override View GetView(int position, View convertView, ViewGroup parent)
			{
				View view = convertView ?? LayoutInflater.From(_context).Inflate(Resource.Layout.item_mensaje, parent, false);
				// Rows are reused, so the "new" marker's visibility is set on every bind and shows
				// only for unread messages.
				view.FindViewById<TextView>(Resource.Id.txtNuevoMensaje).Visibility = _mensajes[position].Read ? ViewStates.Gone : ViewStates.Visible;
				view.FindViewById<TextView>(Resource.Id.txtAsuntoMensaje).Text = _mensajes[position].ShortMessage;
				view.FindViewById<TextView>(Resource.Id.txtFechaMensaje).Text = _mensajes[position].Received;
				return view;
			}
		}
	}
}
