using Android.App;
using Android.OS;
using Android.Widget;
using Android.Content;
using Android.Views;
using Android.Content.Res;
using Android.Graphics;
using PrivoTec.Utils;

namespace PrivoTec.Fragments
{
    /// <summary>
    /// Single-button message dialog with the same constructor and layout as
    /// DialogGeneralCustomButton. Unlike that class, it never sets Cancelable.
    /// </summary>
    public class DialogGeneralCustomSocialButton : DialogFragment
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
        ///     Instancia un objeto de la clase DialogGeneralCustomSocialButton 
        /// </summary>
        /// <param name="context">contexto de activity</param>
        /// <param name="textMensaje">Texto de el mensaje a mostrar</param>        
        /// <param name="finishActual">Si se desea hacer finish de la pantalla actual después de llamar la pantalla indicada en el intent</param>
        public DialogGeneralCustomSocialButton(Context context, string textMensaje, string textButton, Intent action, bool finishActual)
        {
            _context = context;
            _textMensaje = textMensaje;
            _textButton = textButton;
            _intent = action;
            // Nothing else is set here. Cancelable keeps its default, so back and outside taps can
            // close this dialog.
            _finishActual = finishActual;                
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
            // Shares the layout of DialogGeneralCustomButton, so resource IDs btnCerrar and
            // msgMensaje must exist in it.
            View view = inflater.Inflate(Resource.Layout.DialogGeneralCustomButton, container, false);
            Button btnCerrar = view.FindViewById<Button>(Resource.Id.btnCerrar);
            labelMsgNormal = view.FindViewById<TextView>(Resource.Id.msgMensaje);

            labelMsgNormal.SetTypeface(fontLight, fontLight.Style);
            btnCerrar.SetTypeface(fontSemibold, fontSemibold.Style);

            labelMsgNormal.Text = _textMensaje;
            // The caller's label is shown unchanged. A null label leaves the button empty.
            btnCerrar.Text = _textButton;

            btnCerrar.Click += btnCerrar_Click;

            return view;
        }

        /// <summary>
        /// Navigates only when an intent was given, and then finishes the activity if finishActual
        /// is true. The context must be an ActionBarActivity.
        /// </summary>
        private async void btnCerrar_Click(object sender, System.EventArgs e)
        {
            Dialog.Dismiss();
            if (_intent != null)
            {
                this.StartActivity(_intent);
                if (_finishActual)
                {
                    ((Android.Support.V7.App.ActionBarActivity)_context).Finish();
                }
            }
        }
    }
}
