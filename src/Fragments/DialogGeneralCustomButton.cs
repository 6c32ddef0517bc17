using Android.App;
using Android.OS;
using Android.Widget;
using Android.Content;
using Android.Views;
using Android.Content.Res;
using Android.Graphics;
using PrivoTec.Utils;
using Android.Support.V7.App;

namespace PrivoTec.Fragments
{
    /// <summary>
    /// Single-button message dialog. It can open an intent and, if asked, finish the current
    /// activity.
    /// </summary>
    public class DialogGeneralCustomButton : DialogFragment
    {
        /*===============================
            * PARAMETROS LOCALES
            *===============================*/
        private Context _context;
        private AssetManager assets;
        private Typeface fontSemibold = CustomTypeFace.SourceSansProSemiBold;
        private Typeface fontLight = CustomTypeFace.SourceSansProLight;
        private string _textMensaje;
        private Intent _intent;
        private string _textButton;
        private TextView labelMsgBold;
        private TextView labelMsgNormal;
        private bool _finishActual;

        /// <summary>
        ///     Instancia un objeto de la clase DialogGeneralCustomButton 
        /// </summary>
        /// <param name="context">contexto de activity</param>
        /// <param name="textMensaje">Texto de el mensaje a mostrar</param>        
        /// <param name="finishActual">Si se desea hacer finish de la pantalla actual después de llamar la pantalla indicada en el intent</param>
        public DialogGeneralCustomButton(Context context, string textMensaje, string textButton, Intent action, bool finishActual)
        {
            _context = context;
            _textMensaje = textMensaje;
            _textButton = textButton;
            _intent = action;
            _finishActual = finishActual;
            // When the dialog finishes the current screen, it cannot be cancelled by back or an
            // outside tap, so the button is the only way out.
            if (finishActual)
            {
                Cancelable = false;
            }
        }

        /// <summary>
        ///     Pone el estilo del Dialog
        /// </summary>
        /// <param name="savedInstanceState"></param>
        public override void OnCreate(Bundle savedInstanceState)
        {
            SetStyle(DialogFragmentStyle.NoTitle, Resource.Style.Theme_Dialog);
            assets = _context.Assets;
            base.OnCreate(savedInstanceState);
            // No message, or the "no mostrar" marker: the fragment makes no dialog, so nothing shows.
            // This runs after base.OnCreate, which sets ShowsDialog for a shown fragment.
            if (_textMensaje == null || _textMensaje.ToUpper().Equals("NO MOSTRAR"))
            {
                ShowsDialog = false;
            }
        }

        /// <summary>
        ///     Asigna la vista y configura los compontentes
        /// </summary>
        /// <param name="inflater">Infla los elementos del view</param>
        /// <param name="container"></param>
        /// <param name="savedInstanceState"></param>
        /// <returns></returns>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.DialogGeneralCustomButton, container, false);
            Button btnCerrar = view.FindViewById<Button>(Resource.Id.btnCerrar);
            labelMsgNormal = view.FindViewById<TextView>(Resource.Id.msgMensaje);

            labelMsgNormal.SetTypeface(fontLight, fontLight.Style);
            btnCerrar.SetTypeface(fontSemibold, fontSemibold.Style);

            labelMsgNormal.Text = _textMensaje;
            // The button label comes from the caller, so one layout serves CERRAR, ACEPTAR,
            // RECARGAR and the other labels.
            btnCerrar.Text = _textButton;

            btnCerrar.Click += btnCerrar_Click;

            return view;
        }

        /// <summary>
        /// The dialog closes first. Navigation and finishing happen only when an intent was given.
        /// </summary>
        private async void btnCerrar_Click(object sender, System.EventArgs e)
        {
            Dialog.Dismiss();
            if (_intent != null)
            {
                this.StartActivity(_intent);
                // Finish runs after StartActivity, so the new screen is already launched when the
                // current activity closes. This needs the context to be an ActionBarActivity.
                if (_finishActual)
                {
                    ((ActionBarActivity)_context).Finish();
                }
            }
        }
    }
}
