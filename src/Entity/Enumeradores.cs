/*
 * Groups the app's enums in one static class, most of them with explicit numbers. The three
 * menu-option enums use numbers that do not repeat across them, so an option number alone tells
 * which of the three it belongs to. Enums without explicit values count from 0 in declaration
 * order, so reordering them changes their numbers.
 */
using System;

namespace PrivoTec.Entity
{
    public static class Enumeradores
    {
        /// <summary>
        /// Tipo de Bolsa (Tipo Trafico)
        /// 1 DATOS
        /// 2 VOZ Y MINUTOS
        /// 3 MIXTO
        /// </summary>
        public enum TipoBolsa
        {
            /// <summary>
            /// Data is 1 and voice is 2 here; TipoDetalleConsumo has these two the other way round,
            /// and TabsBolsas numbers the mixed tab 1, so numbers cannot be cast between these
            /// enums.
            /// </summary>
            DATOS = 1,
            VOZ = 2,
            VOZyDATOS = 3
        }

        /// <summary>
        /// Tipos de Planes
        /// </summary>
        public enum TiposLinea
        {
            Postpago = 1,
            Prepago = 2,
            CuentaControl = 3
        }

        /// <summary>
        /// Subtipos planes cuenta control
        /// </summary>
        public enum SubTipoPlanesCuentaControl
        {
            CRTL1 = 1,
            CRTL2 = 2,
            CRTL3 = 3,
            CRTL4 = 4,
            CRTL5 = 5,
            CRTL6 = 6,
            CRTL7 = 7,
            CRTL8 = 8,
            CRTL9 = 9,
            CRTL10 = 10,
            CRTL11 = 11,
            CRTL12 = 12,
            CRTL13 = 13,
            CRTL14 = 14,
            CRTL15 = 15,
            CRTL16 = 16,
            CRTL17 = 17,
            CRTL18 = 18,
            CRTL19 = 19,
            CRTL20 = 20,
            CRTL21 = 21,
            CRTL22 = 22,
            CRTL23 = 23,
            CRTL24 = 24,
            CRTL25 = 25,
            /// <summary>
            /// CTRL99 takes 26, the next number after CRTL25; the digits in its name are not its
            /// value.
            /// </summary>
            CTRL99 = 26,
        }

        /// <summary>
        /// Subtipos planes pospago
        /// </summary>
        public enum SubTipoPlanesPospago
        {
            POST1 = 1,
            POST2 = 2,
            POST3 = 3,
            POST4 = 4,
            POST5 = 5,
            POST6 = 6,
            POST7 = 7,
            POST8 = 8,
            POST9 = 9,
            POST10 = 10,
            /// <summary>
            /// POST99 likewise follows the sequence, with 11.
            /// </summary>
            POST99 = 11
        }

        public enum OpcionesMenuPostpago
        {
            /// <summary>
            /// Values are not in declared order (INSEPARABLES, 33, comes after PROMOCIONES, 41);
            /// each number is fixed explicitly, and none repeats in the prepago or cuenta control
            /// menus.
            /// </summary>
            MI_PLAN = 9,
            MI_CONSUMO = 10,         
            BOLSAS = 12,
            INFORMACION = 14,
            CONFIGURACION = 15,
            CERRAR_SESION = 16,
            MI_FACTURA = 17,
            MENSAJES = 27,
            MIS_SERVICIOS = 30,
            PROMOCIONES = 41,
            INSEPARABLES = 33,
            TEST_OPCION = 100,
            ROAMING = 43,
        }

        public enum OpcionesMenuPrepago
        {
            /// <summary>
            /// Holds 1 to 8 plus scattered higher numbers; TEST_OPCION is 99 here, 100 for postpago
            /// and 101 for cuenta control.
            /// </summary>
            MI_PREPAGO = 1,
            MI_CONSUMO = 2,
            RECARGAS = 3,
            COMPRAR_BOLSAS = 4,
            PASA_SALDO = 5,
            INFORMACION = 6,
            CONFIGURACION = 7,
            CERRAR_SESION = 8,
            MENSAJES = 28,
            MIS_SERVICIOS = 32,
            INSEPARABLES = 34,
            ARMA_TU_PLAN = 37,
            PREPLAN = 39,
            PROMOCIONES = 40,
            TEST_OPCION = 99,
            ROAMING = 44,
        }

        public enum OpcionesMenuCuentaControl
        {
            /// <summary>
            /// Uses 18 to 26 as one run, then scattered values.
            /// </summary>
            MI_PLAN = 18,
            MI_CONSUMO = 19,
            RECARGAS = 20,
            BOLSAS = 21,
            MI_FACTURA = 22,
            INFORMACION = 23,
            CONFIGURACION = 24,
            CERRAR_SESION = 25,
            PASA_SALDO = 26,
            MENSAJES = 29,
            MIS_SERVICIOS = 31,
            INSEPARABLES = 35,
            ARMA_TU_PLAN = 38,
            PROMOCIONES = 42,
            TEST_OPCION = 101,
            ROAMING = 45,
        }

        public enum TabsBolsas
        {
            VozyDatos = 1,
            Voz = 2,
            Datos = 3
        }

        public enum TabsBolsasRoaming
        {
            Roaming = 1,
            Tarifas = 2,
            Informacion = 3
        }

        /// <summary>
        /// Tipologias de Documento
        /// </summary>
        public enum TiposdeDocumento
        {
            CC = 1,
            CE = 2,
            NIT = 3
        }

        /// <summary>
        /// Plataformas
        /// </summary>
        public enum Plataforma
        {
            Android = 1,
            iOS = 2
        }

        /// <summary>
        /// Dispositivo
        /// </summary>
        public enum Dispositivo
        {
            Tablet = 1,
            Celular = 2
        }

        /// <summary>
        /// URLs de terminos y condiciones
        /// </summary>
        public enum UrlTerminosyCondiciones
        {
            VistaTerminos = 1,
            VistaRecarga = 2,
            VistaPasaSaldo = 3,
            VistaPlanes = 4
        }


        public enum TipoAccionInseparable
        {
            Agregar = 1,
            Actualizar = 2
        }

        public enum TipoRedSocial
        {
            Facebook = 1,
            Twitter = 2,
            Google = 3
        }

        /// <summary>
        /// Tipos de detalles de consumo
        /// </summary>
        public enum TipoDetalleConsumo
        {
            /// <summary>
            /// Voice is 1 and data is 2, the reverse of TipoBolsa.
            /// </summary>
            VOZ=1,
            DATOS=2,
            SMS=3
        }

        /// <summary>
        /// Tipos de Spinner zonas
        /// </summary>
        public enum SpinnerZonas
        {
            Zonaswifi =1,
            Sitios =2
        }

        /// <summary>
        /// Tipo Layout Fragment
        /// </summary>
        public enum EnumLayoutDesign
        {
            /// <summary>
            /// No explicit values: A1_6 is 0 and SALDO_RECARGA is 3.
            /// </summary>
            A1_6,
            A1_3,
            CRUZ,
            SALDO_RECARGA
        }

        /// <summary>
        /// Enum config los argumentos a enviar en el Bundle para el Fragment creado
        /// </summary>
        public enum EnumArgsLayoutFragment
        {
            /// <summary>
            /// Also counts from 0: ID_PLAN is 0 and LAYOUT_DESIGN is 3.
            /// </summary>
            ID_PLAN,
            HEADER_TITLE,
            ITEMS_LIST,
            LAYOUT_DESIGN
        }


        /// <summary>
        /// Enum config los nombres vistas configuradas en labels config.
        /// </summary>
        public enum LabelsVistasApp
        {
            /// <summary>
            /// Only Tiendas is numbered; the rest follow it, so ZonasWifi is 2 and
            /// MensajeInseparablePospagoCtaControl is 7.
            /// </summary>
            Tiendas=1,
            ZonasWifi,
            LineaPrincipalMisLineas,
            LimitePasaSaldo,
            PoliticaContrasena,
            MensajeInseparablePrepago,
            MensajeInseparablePospagoCtaControl
        }

        /// <summary>
        /// Enum config los nombres vistas Color.
        /// </summary>
        public enum ColorRecursoLego2
        {
            /// <summary>
            /// ViewPagerLego2Adapter picks Naranja for an even _idItemTrafico and Azul for an odd
            /// one, so the number here does not match the parity.
            /// </summary>
            Azul = 0,
            Naranja = 1
        }
    }
}
