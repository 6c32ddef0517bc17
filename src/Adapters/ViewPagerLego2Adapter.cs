/*
 * Shows a row of selectable price cards for one traffic group in a ViewPager and keeps a running
 * total in step with the selection. InstantiateItem builds a card for each non-null entry of
 * _data, colors it orange or blue by the parity of _idItemTrafico, and tags it with an
 * ItemPageEntity. A tap goes to View_Click, which updates the shared
 * ArmaTuPlanController.ValorTuLego list and the total label, flips ItemCheck in _data, and then
 * calls NotifyDataSetChanged. That override redraws the check icons on the cards held in views, a
 * position-keyed map that InstantiateItem fills and DestroyItem empties.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.View;
using Android.Util;
using Android.Views;
using Android.Widget;

using PrivoTec.Entity;
using static PrivoTec.Entity.Enumeradores;
using PrivoTec.Manager;
using PrivoTec.Utils;


namespace PrivoTec.Adapters
{
    /// <summary>
    /// Holds per-card state stored as a view tag, and subclasses Java.Lang.Object because Android
    /// view tags hold Java objects. Id is the one-based position, so _data[Id - 1] is the matching
    /// entry.
    /// </summary>
    public class ItemPageEntity : Java.Lang.Object
    {
        public int Id { get; set; }

        public String Title1 { get; set; }

        public ColorRecursoLego2 ColorItem { get; set; }

        public Boolean ItemCheck { get; set; }
    }

    public class ViewPagerLego2Adapter : PagerAdapter
    {

        private Context _context;

        /// <summary>
        /// Reassigned on every InstantiateItem call from the container's context.
        /// </summary>
        LayoutInflater inflater;
        Android.Graphics.Typeface fontOswaldRegular;
        Android.Graphics.Typeface fontSansProBlack;
        Android.Graphics.Typeface fontSansProLightItalic;
        Android.Graphics.Typeface fontRegular;
        /// <summary>
        /// Cards currently built, keyed by position; NotifyDataSetChanged walks only these, so
        /// pages the ViewPager has destroyed are left alone.
        /// </summary>
        private SparseArray<View> views = new SparseArray<View>();
        /// <summary>
        /// Entries may be null; View_Click writes their ItemCheck flags, so the caller's item
        /// objects change too.
        /// </summary>
        private List<ItemBolsaLegoEntity> _data;
        private int _idItemTrafico;
        private ViewPager _viewPager;
        /// <summary>
        /// Scratch value for the card color, overwritten for each card; it depends only on the
        /// parity of _idItemTrafico.
        /// </summary>
        private ColorRecursoLego2 colorItem;
        /// <summary>
        /// Label showing the running total; View_Click parses its text back into a number, so this
        /// text carries the total from one tap to the next.
        /// </summary>
        private TextView _textSumValor;
        private string _isTablet;
        private DisplayMetrics densidad;
        /// <summary>
        /// Density bucket read once at construction; InstantiateItem uses it to pick text sizes.
        /// </summary>
        private DisplayMetricsDensity dmd;
        private bool _changeCurrentItem;
        private int _idItemSelected;

        public ViewPagerLego2Adapter(Context context,
            ViewPager viewPager,
            List<ItemBolsaLegoEntity> data,
            int idItemTrafico,
            TextView textSumValor,
            string isTablet)
        {
            _context = context;
            _viewPager = viewPager;
            _data = data;
            _idItemTrafico = idItemTrafico;
            _textSumValor = textSumValor;
            _isTablet = isTablet;

            var infoAddonsAssets = context.Assets;
            CustomTypeFace.Contexto = context;
            fontOswaldRegular = CustomTypeFace.OswaldRegular;
            fontSansProBlack = CustomTypeFace.SourceSansProBlack;
            fontSansProLightItalic = CustomTypeFace.SourceSansProLightItalic;
            fontRegular = CustomTypeFace.SourceSansProRegular;
            // densidad
            densidad = _context.Resources.DisplayMetrics;
            dmd = densidad.DensityDpi;
        }

        public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
        {
            inflater = (LayoutInflater)container.Context.GetSystemService(Context.LayoutInflaterService);
            int viewID;
            // Only the exact string "1" selects the tablet layout; any other value uses the mobile
            // one.
            if (_isTablet.Equals("1"))
            {
                viewID = Resource.Layout.card_items_page_item;
            }
            else
            {
                viewID = Resource.Layout.card_items_page_item_mobile;
            }
            View view = inflater.Inflate(viewID, null);
            LinearLayout cardItems = view.FindViewById<LinearLayout>(Resource.Id.card_items);
            ImageView checkItem = null;
            // Registered before the null check, so an empty slot still has an entry in views;
            // NotifyDataSetChanged skips it.
            views.Put(position, view);

            // A null entry leaves an empty card with no tag, no click handler and no text.
            if (_data[position] != null)
            {
                checkItem = view.FindViewById<ImageView>(Resource.Id.checkItem);


                // Even _idItemTrafico gives the orange card and check, odd gives the blue ones;
                // for example, 4 gives Naranja and 7 gives Azul. An unchecked card keeps the check
                // image its layout defines.
                if (_idItemTrafico % 2 == 0)
                {
                    cardItems.SetBackgroundResource(Resource.Drawable.bg_card_item);
                    if (_data[position].ItemCheck)
                    {
                        checkItem.SetImageResource(Resource.Drawable.ic_check_orange);
                    }
                    colorItem = ColorRecursoLego2.Naranja;
                }
                else
                {
                    cardItems.SetBackgroundResource(Resource.Drawable.bg_card_item_blue);
                    if (_data[position].ItemCheck)
                    {
                        checkItem.SetImageResource(Resource.Drawable.ic_check_blue);
                    }
                    colorItem = ColorRecursoLego2.Azul;
                }

                // Id stores position + 1, so position 0 becomes Id 1, and View_Click subtracts 1
                // to index _data. The tag is keyed by view.Id and read back with the same key.
                view.SetTag(view.Id, new ItemPageEntity
                {
                    Id = position + 1,
                    Title1 = _data[position].ValorTrafico,
                    ColorItem = colorItem,
                    ItemCheck = _data[position].ItemCheck
                });

                // The lambda captures this card's view so the handler can read its tag on every
                // tap.
                view.Click += (s, e) => View_Click(s, e, view);

                ImageView iconLego = cardItems.FindViewById<ImageView>(Resource.Id.iconLego);
                TextView valorLego = cardItems.FindViewById<TextView>(Resource.Id.valorLego);
                TextView precioLego = cardItems.FindViewById<TextView>(Resource.Id.precioLego);
                TextView vigenciaLego = cardItems.FindViewById<TextView>(Resource.Id.vigenciaLego);

                valorLego.SetTypeface(fontOswaldRegular, fontOswaldRegular.Style);
                precioLego.SetTypeface(fontSansProBlack, fontSansProBlack.Style);
                vigenciaLego.SetTypeface(fontRegular, fontRegular.Style);

                // Must run before the icon is set further down, because it writes DrawableImage
                // into the entry that SetImageResource reads.
                asignarRecursoImagenLego2(position, _data[position]);
                // Picks text sizes in sp by density bucket. Xxhigh and Xxxhigh also get a 25-pixel
                // right padding on the validity text, and any bucket not listed falls to the last
                // branch.
                if (dmd == DisplayMetricsDensity.Low)
                {
                    valorLego.SetTextSize(ComplexUnitType.Sp, 12f);
                    precioLego.SetTextSize(ComplexUnitType.Sp, 9f);
                    vigenciaLego.SetTextSize(ComplexUnitType.Sp, 7f);
                }
                else if (dmd == DisplayMetricsDensity.Medium || dmd == DisplayMetricsDensity.Default)
                {
                    valorLego.SetTextSize(ComplexUnitType.Sp, 25f);
                    precioLego.SetTextSize(ComplexUnitType.Sp, 22f);
                    vigenciaLego.SetTextSize(ComplexUnitType.Sp, 15f);
                }
                else if (dmd == DisplayMetricsDensity.High)
                {
                    valorLego.SetTextSize(ComplexUnitType.Sp, 14f);
                    precioLego.SetTextSize(ComplexUnitType.Sp, 11f);
                    vigenciaLego.SetTextSize(ComplexUnitType.Sp, 9f);
                }
                else if (dmd == DisplayMetricsDensity.Xhigh)
                {
                    valorLego.SetTextSize(ComplexUnitType.Sp, 14f);
                    precioLego.SetTextSize(ComplexUnitType.Sp, 11f);
                    vigenciaLego.SetTextSize(ComplexUnitType.Sp, 9f);
                }
                else if (dmd == DisplayMetricsDensity.Xxhigh)
                {
                    valorLego.SetTextSize(ComplexUnitType.Sp, 16f);
                    precioLego.SetTextSize(ComplexUnitType.Sp, 12f);
                    vigenciaLego.SetTextSize(ComplexUnitType.Sp, 10f);
                    vigenciaLego.SetPadding(0, 0, 25, 0);
                }
                else if (dmd == DisplayMetricsDensity.Xxxhigh)
                {
                    valorLego.SetTextSize(ComplexUnitType.Sp, 16f);
                    precioLego.SetTextSize(ComplexUnitType.Sp, 12f);
                    vigenciaLego.SetTextSize(ComplexUnitType.Sp, 10f);
                    vigenciaLego.SetPadding(0, 0, 25, 0);
                }
                else
                {
                    valorLego.SetTextSize(ComplexUnitType.Sp, 16f);
                    precioLego.SetTextSize(ComplexUnitType.Sp, 12f);
                    vigenciaLego.SetTextSize(ComplexUnitType.Sp, 10f);
                }

                string diaLabel = "día";
                // Plural label for more than one day: "1" gives "día" and "30" gives "días".
                if (Convert.ToInt32(_data[position].VigenciaTrafico) > 1)
                    diaLabel = "días";

                iconLego.SetImageResource(_data[position].DrawableImage);
                valorLego.Text = _data[position].ValorTrafico;
                // Shows the price formatted; View_Click parses the raw PrecioTrafico, not this
                // text.
                precioLego.Text = GeneralsFunctions.convertToMoney(_data[position].PrecioTrafico);
                vigenciaLego.Text = "Vigencia de " + _data[position].VigenciaTrafico + " " + diaLabel;
            }

            ((ViewPager)container).AddView(view, 0); // Actualizo la lista de vistas en ese container

            return view;
        }

        /// <summary>
        /// Null entries are counted, so an empty slot still takes a page.
        /// </summary>
        public override int Count
        {
            get
            {
                return _data.Count;
            }
        }

        /// <summary>
        /// The page key returned by InstantiateItem is the view itself, so an identity comparison
        /// is enough.
        /// </summary>
        public override bool IsViewFromObject(View view, Java.Lang.Object objectValue)
        {
            return view == objectValue;
        }

        public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object objectValue)
        {

            View view = (View)objectValue;
            ((ViewPager)container).RemoveView(view);
            // Removing the position keeps NotifyDataSetChanged from updating a card that is no
            // longer attached.
            views.Remove(position);
            view = null;
        }

        public override float GetPageWidth(int position)
        {
            // Every page gets the same width, given as a fraction of the ViewPager width; a value
            // below 1 shows more than one card at once.
            return (float)ConstantsConfiguration.ConstantsConfigurationList.WidthPagesLego2;
        }

        /// <summary>
        /// Maps the Icono name to a drawable id and stores it in item.DrawableImage. The datos,
        /// minutos, sms and user icons have a blue variant chosen when _idItemTrafico is odd; the
        /// others have one image. A null or unlisted name leaves DrawableImage as it was.
        /// </summary>
        private void asignarRecursoImagenLego2(int position, ItemBolsaLegoEntity item)
        {
            if (item.Icono != null)
            {
                if (item.Icono.Equals("icon_lego_whatsapp"))
                {
                    item.DrawableImage = Resource.Drawable.icon_lego_whatsapp;
                }
                else if (item.Icono.Equals("icon_lego_datos"))
                {
                    if (_idItemTrafico % 2 == 0)
                        item.DrawableImage = Resource.Drawable.icon_lego_datos;
                    else
                        item.DrawableImage = Resource.Drawable.icon_lego_datos_blue;
                }
                else if (item.Icono.Equals("icon_lego_minutos"))
                {
                    if (_idItemTrafico % 2 == 0)
                        item.DrawableImage = Resource.Drawable.icon_lego_minutos;
                    else
                        item.DrawableImage = Resource.Drawable.icon_lego_minutos_blue;
                }
                else if (item.Icono.Equals("icon_lego_sms"))
                {
                    if (_idItemTrafico % 2 == 0)
                        item.DrawableImage = Resource.Drawable.icon_lego_sms;
                    else
                        item.DrawableImage = Resource.Drawable.icon_lego_sms_blue;
                }
                else if (item.Icono.Equals("icon_lego_youtube"))
                {
                    item.DrawableImage = Resource.Drawable.icon_lego_youtube;
                }
                else if (item.Icono.Equals("icon_lego_instagram"))
                {
                    item.DrawableImage = Resource.Drawable.icon_lego_instagram;
                }
                else if (item.Icono.Equals("icon_lego_mail"))
                {
                    item.DrawableImage = Resource.Drawable.icon_lego_mail;
                }
                else if (item.Icono.Equals("icon_lego_happynigths"))
                {
                    item.DrawableImage = Resource.Drawable.icon_lego_happynigths;
                }
                else if (item.Icono.Equals("icon_lego_spotify"))
                {
                    item.DrawableImage = Resource.Drawable.icon_lego_spotify;
                }
                else if (item.Icono.Equals("icon_lego_user"))
                {
                    if (_idItemTrafico % 2 == 0)
                        item.DrawableImage = Resource.Drawable.icon_lego_user;
                    else
                        item.DrawableImage = Resource.Drawable.icon_lego_user_blue;
                }
                else if (item.Icono.Equals("icon_lego_facebook"))
                {
                    item.DrawableImage = Resource.Drawable.icon_lego_facebook;
                }
            }
        }

        /// <summary>
        /// Toggles the tapped card and keeps three things in step: the shared ValorTuLego list,
        /// where this method keeps one entry per _idItemTrafico; the total in _textSumValor; and
        /// the ItemCheck flags in _data.
        /// </summary>
        void View_Click(object sender, EventArgs e, View view)
        {
            View itemView = (View)sender;
            // The tag holds the state set by the last InstantiateItem or NotifyDataSetChanged for
            // this card.
            ItemPageEntity entity = (ItemPageEntity)view.GetTag(view.Id);

            ImageView checkItem = itemView.FindViewById<ImageView>(Resource.Id.checkItem);

            decimal cuenteoValor;
            decimal currentSelected;
            cuenteoValor = 0.0M;
            currentSelected = 0.0M;
            // Both amounts are parsed by deleting "$", "," and "." before conversion, so "$12.900"
            // becomes 12900; because the price and the label text go through the same steps, their
            // units match.
            cuenteoValor = System.Convert.ToDecimal((_data[entity.Id - 1].PrecioTrafico).Replace("$", string.Empty).Replace(",", string.Empty).Replace(".", string.Empty));
            currentSelected = System.Convert.ToDecimal((_textSumValor.Text).Replace("$", string.Empty).Replace(",", string.Empty).Replace(".", string.Empty));

            // Looks up this group's current choice in the shared list by _idItemTrafico.
            var existsOnControl = ArmaTuPlanController.ValorTuLego.Find(f => f.IdTrafico == _idItemTrafico);

            if (existsOnControl != null)
            {
                // Tapping the card already chosen takes its value off the total and removes its
                // entry; for example, a total of 20000 with this card at 5000 becomes 15000.
                if (existsOnControl.IdRecursoTrafico == entity.Id)
                {
                    currentSelected -= Math.Abs(existsOnControl.ValRecurso);
                    ArmaTuPlanController.ValorTuLego.RemoveAt(ArmaTuPlanController.ValorTuLego.IndexOf(existsOnControl));
                }
                else
                {
                    // Tapping another card swaps values in place: a total of 20000 with the old
                    // card at 5000 and the new one at 8000 gives 23000.
                    currentSelected -= Math.Abs(existsOnControl.ValRecurso);
                    currentSelected += cuenteoValor;
                    existsOnControl.IdRecursoTrafico = entity.Id;
                    existsOnControl.ValRecurso = cuenteoValor;
                }
            }
            else
            {
                // First choice for this group: adds the price to the total and a new entry to the
                // list.
                currentSelected += cuenteoValor;
                ArmaTuPlanController.ValorTuLego.Add(new ControlValorTuLego
                {
                    IdTrafico = _idItemTrafico,
                    IdRecursoTrafico = entity.Id,
                    ValRecurso = cuenteoValor
                });
            }
                   
            

            // The check state comes from the tag, which NotifyDataSetChanged refreshes after every
            // tap.
            if (!entity.ItemCheck)
            {                

                entity.ItemCheck = true;
                // Select is lazy, so ToList is what runs it. It clears ItemCheck on every non-null
                // entry, and the tapped one is then set, leaving at most one card checked.
                _data.Where(r => r != null).Select(r => { r.ItemCheck = false; return r; }).ToList();
                _data[(entity.Id) - 1].ItemCheck = true;

                if (entity.ColorItem == ColorRecursoLego2.Naranja)
                    checkItem.SetImageResource(Resource.Drawable.ic_check_orange);
                else
                    checkItem.SetImageResource(Resource.Drawable.ic_check_blue);
            }
            else
            {
                entity.ItemCheck = false;
                // Clears every flag, so deselecting leaves no card checked.
                _data.Where(r => r != null).Select(r => { r.ItemCheck = false; return r; }).ToList();
                _data[(entity.Id) - 1].ItemCheck = false;
                checkItem.SetImageResource(Resource.Drawable.ic_check_unselect);
            }

            // Writes the new total back in money format; the next tap parses this text.
            _textSumValor.Text = GeneralsFunctions.convertToMoney(currentSelected.ToString());

            Log.Debug("ralfs_pos", "Escala Seleccionado=" + view.ScaleY);
            Log.Debug("ralfs_", "id CurrentItem=" + _viewPager.CurrentItem + ", IdItemSeleccionado=" + _idItemSelected);
            // Calls this adapter's override, which redraws the check on every built card, so the
            // previously checked card loses its mark.
            _viewPager.Adapter.NotifyDataSetChanged();
        }

        public override int GetItemPosition(Java.Lang.Object objectValue)
        {
            // Keeps the base answer, so the ViewPager keeps existing pages instead of rebuilding
            // them; NotifyDataSetChanged updates them itself.
            return base.GetItemPosition(objectValue);
        }

        public override void NotifyDataSetChanged()
        {
            int key = 0;
            
            // Walks the built cards by position key and skips null entries, which have no tag.
            for (int i = 0; i < views.Size(); i++)
            {
                key = views.KeyAt(i);
                if (_data[key] == null)
                    continue;
                View itemView = views.Get(key);
                ImageView checkItem = itemView.FindViewById<ImageView>(Resource.Id.checkItem);
                ItemPageEntity entity = (ItemPageEntity)itemView.GetTag(itemView.Id);
        
                if (_data[key].ItemCheck) 
                {
                    if (entity.ColorItem == ColorRecursoLego2.Naranja)
                        checkItem.SetImageResource(Resource.Drawable.ic_check_orange);
                    else
                        checkItem.SetImageResource(Resource.Drawable.ic_check_blue);
                }
                else
                {
                    checkItem.SetImageResource(Resource.Drawable.ic_check_unselect);
                }
                

                // Recomputes the color from the parity of _idItemTrafico, the same rule
                // InstantiateItem uses.
                if (_idItemTrafico % 2 == 0)
                {
                    colorItem = ColorRecursoLego2.Naranja;
                }
                else
                {
                    colorItem = ColorRecursoLego2.Azul;
                }
        
                // A fresh tag replaces the old one, so View_Click sees the current ItemCheck on
                // the next tap.
                itemView.SetTag(itemView.Id, new ItemPageEntity
                {
                    Id = key + 1,
                    Title1 = _data[key].ValorTrafico,
                    ColorItem = colorItem,
                    ItemCheck = _data[key].ItemCheck
                });
            }
            base.NotifyDataSetChanged();
        }
    }
}
