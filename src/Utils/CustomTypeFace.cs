/*
 * Supplies the app's custom fonts as Android Typeface objects loaded from font files in the
 * application's assets. A caller first sets Contexto. After that, every font property copies that
 * context's AssetManager into the shared assets field and builds a fresh Typeface from one named
 * file with Typeface.CreateFromAsset. Each getter stores its result in its own backing field and
 * returns it, but never reads that field back, so every access loads the file again. Because the
 * class is static, the context and asset manager are shared by the whole app.
 */
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
namespace PrivoTec.Utils
{
    public static class CustomTypeFace
    {
        /// <summary>
        /// Scratch slot for the AssetManager. Every getter overwrites it from _context just before
        /// loading, so its earlier value never matters.
        /// </summary>
        private static AssetManager assets;
        /// <summary>
        /// One context for the whole app. No getter checks it, so reading any font while it is null
        /// throws a NullReferenceException.
        /// </summary>
        private static Context _context;

        /// <summary>
        /// Must be set before any font property is read. A later assignment takes effect on the
        /// next font read, because each getter looks up Assets again.
        /// </summary>
        public static Context Contexto
        {
            get
            {
                return CustomTypeFace._context;
            }
            set
            {
                CustomTypeFace._context = value;
            }
        }

        /// <summary>
        /// Written by the getter below but never consulted, so it only holds the last Typeface that
        /// was returned.
        /// </summary>
        private static Typeface _SourceSansProRegular;
        public static Typeface SourceSansProRegular
        {
            get
            {
                assets = _context.Assets;
                // The name is resolved from the assets root and must match the stored file
                // exactly. If the file is missing, the platform call fails rather than falling
                // back to a default font.
                _SourceSansProRegular = Typeface.CreateFromAsset(assets, "SourceSansPro-Regular.ttf");
                return _SourceSansProRegular;
            }
        }

        private static Typeface _SourceSansProSemiBold;
        public static Typeface SourceSansProSemiBold
        {
            get
            {
                assets = _context.Assets;
                // The asset name is spelled "Semibold" with a lower-case b, unlike the property
                // name. Asset lookups are case-sensitive, so this string must match the file as
                // stored.
                _SourceSansProSemiBold = Typeface.CreateFromAsset(assets, "SourceSansPro-Semibold.ttf");
                return _SourceSansProSemiBold;
            }
        }

        private static Typeface _SourceSansProLightItalic;
        public static Typeface SourceSansProLightItalic
        {
            get
            {
                assets = _context.Assets;
                _SourceSansProLightItalic = Typeface.CreateFromAsset(assets, "SourceSansPro-LightItalic.ttf");
                return _SourceSansProLightItalic;
            }
        }

        private static Typeface _SourceSansProLight;
        public static Typeface SourceSansProLight
        {
            get
            {
                assets = _context.Assets;
                _SourceSansProLight = Typeface.CreateFromAsset(assets, "SourceSansPro-Light.ttf");
                return _SourceSansProLight;
            }
        }

        private static Typeface _SourceSansProExtraLight;
        public static Typeface SourceSansProExtraLight
        {
            get
            {
                assets = _context.Assets;
                _SourceSansProExtraLight = Typeface.CreateFromAsset(assets, "SourceSansPro-ExtraLight.ttf");
                return _SourceSansProExtraLight;
            }
        }

        private static Typeface _SourceSansProBold;
        public static Typeface SourceSansProBold
        {
            get
            {
                assets = _context.Assets;
                _SourceSansProBold = Typeface.CreateFromAsset(assets, "SourceSansPro-Bold.ttf");
                return _SourceSansProBold;
            }
        }

        private static Typeface _SourceSansProBlack;
        public static Typeface SourceSansProBlack
        {
            get
            {
                assets = _context.Assets;
                _SourceSansProBlack = Typeface.CreateFromAsset(assets, "SourceSansPro-Black.ttf");
                return _SourceSansProBlack;
            }
        }

        private static Typeface _OswaldRegular;
        public static Typeface OswaldRegular
        {
            get
            {
                assets = _context.Assets;
                // The Oswald fonts are .ttf files like the Source Sans Pro ones; only the Andes
                // fonts below are .otf.
                _OswaldRegular = Typeface.CreateFromAsset(assets, "Oswald-Regular.ttf");
                return _OswaldRegular;
            }
        }

        private static Typeface _OswaldBold;
        public static Typeface OswaldBold
        {
            get
            {
                assets = _context.Assets;
                _OswaldBold = Typeface.CreateFromAsset(assets, "Oswald-Bold.ttf");
                return _OswaldBold;
            }
        }

        private static Typeface _AndesCondensedBlack;
        public static Typeface AndesCondensedBlack
        {
            get
            {
                assets = _context.Assets;
                // Andes files are OpenType (.otf), and CreateFromAsset loads them the same way as
                // the .ttf files above.
                _AndesCondensedBlack = Typeface.CreateFromAsset(assets, "Andes-Condensed-Black.otf");
                return _AndesCondensedBlack;
            }
        }

        private static Typeface _AndesCondensedBlackItalic;
        public static Typeface AndesCondensedBlackItalic
        {
            get
            {
                assets = _context.Assets;
                _AndesCondensedBlackItalic = Typeface.CreateFromAsset(assets, "Andes-Condensed-Black-Italic.otf");
                return _AndesCondensedBlackItalic;
            }
        }

        private static Typeface _AndesCondensedBoldItalic;
        public static Typeface AndesCondensedBoldItalic
        {
            get
            {
                assets = _context.Assets;
                _AndesCondensedBoldItalic = Typeface.CreateFromAsset(assets, "Andes-Condensed-Bold-Italic.otf");
                return _AndesCondensedBoldItalic;
            }
        }

        private static Typeface _AndesCondensedRegular;
        public static Typeface AndesCondensedRegular
        {
            get
            {
                assets = _context.Assets;
                _AndesCondensedRegular = Typeface.CreateFromAsset(assets, "Andes-Condensed-Regular.otf");
                return _AndesCondensedRegular;
            }
        }

        private static Typeface _SourceSansProExtraLightItalic;
        public static Typeface SourceSansProExtraLightItalic
        {
            get
            {
                assets = _context.Assets;
                _SourceSansProExtraLightItalic = Typeface.CreateFromAsset(assets, "SourceSansPro-ExtraLightItalic.ttf");
                return _SourceSansProExtraLightItalic;
            }
        }

    }
}
