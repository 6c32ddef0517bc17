/*
 * Shows one row per prepaid preplan from the list given to the constructor. Each row has the
 * bundle name, a value line built from a string resource, and a comma-joined summary of its four
 * resource items. A null list yields zero rows. Rows are inflated fresh on each call.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Views;
using Android.Widget;
using PrivoTec.Entity;
using PrivoTec.Utils;

namespace PrivoTec.Adapters
{
    /// <summary>
    /// Preplanes ofrecidos a la línea prepago: nombre, valor y vigencia, y sus recursos.
    /// </summary>
    public class PrePlanesAdapter : BaseAdapter
    {
        private readonly Context _context;
        private readonly List<ListPrePlanEntity> _prePlanes;

        public PrePlanesAdapter(Context context, List<ListPrePlanEntity> prePlanes)
        {
            this._context = context;
            this._prePlanes = prePlanes;
        }

        public override int Count
        {
            get { return _prePlanes == null ? 0 : _prePlanes.Count; }
        }

        public override Java.Lang.Object GetItem(int position)
        {
            return null;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            ListPrePlanEntity plan = _prePlanes[position];
            View view = LayoutInflater.From(_context).Inflate(Resource.Layout.item_preplan, parent, false);
            view.FindViewById<TextView>(Resource.Id.textNombrePrePlan).Text = plan.NombreBolsa;
            // The resource string receives two arguments in order: the money-formatted Valor and
            // the Vigencia.
            view.FindViewById<TextView>(Resource.Id.textValorPrePlan).Text = string.Format(_context.GetString(Resource.String.text_preplan_valor), GeneralsFunctions.convertToMoney(plan.Valor.ToString()), plan.Vigencia);
            view.FindViewById<TextView>(Resource.Id.textRecursosPrePlan).Text = string.Join(", ",
                plan.Item1Cantidad + " " + plan.Item1Text1 + " " + plan.Item1Text2,
                plan.Item2Cantidad + " " + plan.Item2TipoUnidad + " " + plan.Item2Text1,
                plan.Item3Cantidad + " " + plan.Item3TipoUnidad + " " + plan.Item3Text1,
                plan.Item4Cantidad + " " + plan.Item4TipoUnidad + " " + plan.Item4Text1);
            return view;
        }
    }
}
