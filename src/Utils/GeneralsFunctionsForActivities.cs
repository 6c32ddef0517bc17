/*
 * Routes a tap on the navigation drawer to a screen, picking one of three menus by the stored line
 * type. Each activity that hosts the drawer fills the static fields with its menu items, drawer,
 * list view and itself before taps arrive, so one static handler serves every screen. For a tap,
 * the handler reads the item id at the tapped position, closes the drawer and reports the choice
 * to MenuNavegacionController. It then finishes the current activity stack and starts the target
 * screen. Exit items also clear the auth token, stop the session timer and sign out of Google,
 * Twitter and Facebook.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Preferences;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using Android.Gms.Plus;
using Android.Support.V7.App;
using Android.Support.V4.App;
using Android.Support.V4.Content;
using Android.Support.V4.View;
using Android.Support.V4.Widget;

using PrivoTec;
using PrivoTec.DAO;
using PrivoTec.Entity;
using PrivoTec.Manager;
using PrivoTec.RESTSecurity;
using PrivoTec.ConstantsConfiguration;
using Xamarin.Auth;
using Xamarin.Facebook;
using Xamarin.Facebook.Login;


namespace PrivoTec.Utils
{
    /// <summary>
    ///    Clase general con funciones para el manejo en comun de todas las pantallas
    /// </summary>
 	[Activity (Label = "")]			
	public class GeneralsFunctionsForActivities
	{


        //lista con items del menu en navegacion
        public static List<MenuNavegacionEntity> _ListItemsMenu;
        //drawerlayout
        public static DrawerLayout mDrawerlayout;
        //lista de navegacion
        public static ListView drawerList;
        //actividad actual donde se carga
        public static Context _Context;

        /// <summary>
        /// Line type that chooses which switch runs. It is compared with the hash code of each
        /// TiposLinea value. Any value that matches neither Prepago nor Postpago goes to the last
        /// switch, which holds the Control items; this includes an unset 0 unless 0 matches one of
        /// them. Because it is static, one assignment holds for every screen until it is changed.
        /// </summary>
        public static int IdTipoLinea
        {
            get;
            set;
        }



        //Metodo que atiende la seleccion de un item del menu de navegacion
        public static void drawerList_ItemClick (object sender, AdapterView.ItemClickEventArgs args)
        {

            // Preconditions: _ListItemsMenu, mDrawerlayout, drawerList and _Context must already
            // be set, and _Context must be an ActionBarActivity, or every case's cast throws
            // InvalidCastException. args.Position indexes _ListItemsMenu directly, so the list
            // must be in the same order as the adapter's rows. A position past the end of the list
            // throws ArgumentOutOfRangeException.
            if (IdTipoLinea == Entity.Enumeradores.TiposLinea.Prepago.GetHashCode())
            {
                // The item's Id, not its position, picks the case. For example, suppose
                // IdTipoLinea matches Prepago and the tapped row is position 2, with
                // _ListItemsMenu[2].Id equal to (int)ItemsMenuList.Recargas. The handler then
                // closes the drawer, records Recargas, finishes the stack and opens
                // ActivityRecarga.
                switch (_ListItemsMenu [ args.Position ].Id)
                {
                    // Each navigation case runs the same four steps in this order: close the
                    // drawer while the hosting activity is still alive, record the choice with
                    // SeleccionarOpcion, call FinishAffinity, then start the new screen from the
                    // same context. FinishAffinity finishes this activity and those below it in
                    // the task that share its affinity, so Back from the new screen does not
                    // return to them.
                    case (int)(MenuNavegacionController.ItemsMenuList.ConsultaTuSaldo):

                        mDrawerlayout.CloseDrawer(drawerList);
                        // The id passed here is the same constant as the case label, so a new case
                        // must pass its own id and not copy a neighbour's.
                        MenuNavegacionController.Instance.SeleccionarOpcion(IdTipoLinea , (int)(MenuNavegacionController.ItemsMenuList.ConsultaTuSaldo) , _ListItemsMenu);
                        ((ActionBarActivity)_Context).FinishAffinity();
                        _Context.StartActivity(new Intent(_Context , typeof(ActivityMiPrepago)));

                        break;


                    // Cuenta opens the consumption screen ActivityMiPrepagoMiConsumo. The account
                    // screen ActivityMiCuenta2 is reached through ContactanosMiCuenta instead.
                    case (int)(MenuNavegacionController.ItemsMenuList.Cuenta):
                        
                        mDrawerlayout.CloseDrawer(drawerList);
                        MenuNavegacionController.Instance.SeleccionarOpcion(IdTipoLinea , (int)(MenuNavegacionController.ItemsMenuList.Cuenta) , _ListItemsMenu);
                        ((ActionBarActivity)_Context).FinishAffinity();
                        _Context.StartActivity(new Intent(_Context , typeof(ActivityMiPrepagoMiConsumo)));

                        break;


                    // ActivityRecarga is also opened by RecargasControl, so changes to that screen
                    // affect both menus.
                    case (int)(MenuNavegacionController.ItemsMenuList.Recargas):
                        
                        mDrawerlayout.CloseDrawer(drawerList);
                        MenuNavegacionController.Instance.SeleccionarOpcion(IdTipoLinea , (int)(MenuNavegacionController.ItemsMenuList.Recargas) , _ListItemsMenu);
                        ((ActionBarActivity)_Context).FinishAffinity();
                        _Context.StartActivity(new Intent(_Context , typeof(ActivityRecarga)));

                        break;


                     
                    // ActivityMiPrepagoBolsas is also the target of TrasladoConsumos in the
                    // postpaid menu and of TrasladoConsumosControl.
                    case (int)(MenuNavegacionController.ItemsMenuList.ConBolsas):
                        
                        mDrawerlayout.CloseDrawer(drawerList);
                        MenuNavegacionController.Instance.SeleccionarOpcion(IdTipoLinea , (int)(MenuNavegacionController.ItemsMenuList.ConBolsas) , _ListItemsMenu);
                        ((ActionBarActivity)_Context).FinishAffinity();
                        _Context.StartActivity(new Intent(_Context , typeof(ActivityMiPrepagoBolsas)));
                        
                        break;


                    // ActivityPasaSaldo is shared with PasaSaldoControl; no postpaid item leads to
                    // it.
                    case (int)(MenuNavegacionController.ItemsMenuList.PasaSaldo):

                        mDrawerlayout.CloseDrawer(drawerList);
                        MenuNavegacionController.Instance.SeleccionarOpcion(IdTipoLinea , (int)(MenuNavegacionController.ItemsMenuList.PasaSaldo) , _ListItemsMenu);
                        ((ActionBarActivity)_Context).FinishAffinity();
                        _Context.StartActivity(new Intent(_Context , typeof(ActivityPasaSaldo)));

                        break;


                        
                    // ActivityInformacion is the target of the information item in all three
                    // menus.
                    case (int)(MenuNavegacionController.ItemsMenuList.Informacion):
                        
                        mDrawerlayout.CloseDrawer(drawerList);
                        MenuNavegacionController.Instance.SeleccionarOpcion(IdTipoLinea , (int)(MenuNavegacionController.ItemsMenuList.Informacion) , _ListItemsMenu);
                        ((ActionBarActivity)_Context).FinishAffinity();
                        _Context.StartActivity(new Intent(_Context , typeof(ActivityInformacion)));

                        break;


                        
                    // ActivityMiCuenta2 is shared by the contact item of all three menus.
                    case (int)(MenuNavegacionController.ItemsMenuList.ContactanosMiCuenta):
                        
                        mDrawerlayout.CloseDrawer(drawerList);
                        MenuNavegacionController.Instance.SeleccionarOpcion(IdTipoLinea , (int)(MenuNavegacionController.ItemsMenuList.ContactanosMiCuenta) , _ListItemsMenu);
                        ((ActionBarActivity)_Context).FinishAffinity();
                        _Context.StartActivity(new Intent(_Context , typeof(ActivityMiCuenta2)));

                        break;

                        
                    // The prepaid notifications item has its own id, NotificacionesForPrepago, yet
                    // opens the same ActivityMensajes as Notificaciones and NotificacionesControl.
                    case (int)(MenuNavegacionController.ItemsMenuList.NotificacionesForPrepago):

                        mDrawerlayout.CloseDrawer(drawerList);
                        TransportSecurityManager.Instance.tokenAuth = TransportSecurityManager.Instance.tokenAuth;
                        MenuNavegacionController.Instance.SeleccionarOpcion(IdTipoLinea , (int)(MenuNavegacionController.ItemsMenuList.NotificacionesForPrepago) , _ListItemsMenu);
                        ((ActionBarActivity)_Context).FinishAffinity();
                        _Context.StartActivity(new Intent(_Context , typeof(ActivityMensajes)));

						break;

                        
                    // Prepaid exit. The token is emptied and the session timer stopped before
                    // FinishAffinity and before ActivityAutenticacion is requested. The Google,
                    // Twitter, Facebook and local-data cleanup then runs later in this same call.
                    case (int)(MenuNavegacionController.ItemsMenuList.Salir):

                        mDrawerlayout.CloseDrawer(drawerList);
                        MenuNavegacionController.Instance.SeleccionarOpcion(IdTipoLinea , (int)(MenuNavegacionController.ItemsMenuList.Salir) , _ListItemsMenu);
                        // Empties the token held by TransportSecurityManager.Instance, so every
                        // later reader of tokenAuth sees an empty string.
                        TransportSecurityManager.Instance.tokenAuth = string.Empty;
                        SessionLoginController.Instance.stopSessionTimer();
						((ActionBarActivity)_Context).FinishAffinity();
                        _Context.StartActivity(new Intent(_Context , typeof(ActivityAutenticacion)));
                        
 						// Google access is revoked only when a client exists and is connected;
 						// otherwise this step is skipped. The handler does not wait for the
 						// asynchronous revoke to finish.
 						if(ConstantsConfigurationList.mGoogleApiClient!=null && ConstantsConfigurationList.mGoogleApiClient.IsConnected)
							PlusClass.AccountApi.RevokeAccessAndDisconnectAsync(ConstantsConfigurationList.mGoogleApiClient);

						// Looks up stored accounts under the service key "Twitter". Only the first
						// account found is deleted, using a second AccountStore created from the
						// same context.
						var existingAccountsT = AccountStore.Create(_Context).FindAccountsForService("Twitter");

						if(existingAccountsT!=null)
						{
							if(existingAccountsT.Count() > 0)
							{
								var account = existingAccountsT.FirstOrDefault();
								AccountStore.Create(_Context).Delete(account , "Twitter");
							}
						}




						// The Facebook logout runs only when a current access token exists. Any
						// exception is caught and ignored, so the database cleanup that follows
						// still runs.
						try{
							if(AccessToken.CurrentAccessToken != null)
							{
                                LoginManager.Instance.LogOut();
							}
						}catch(Exception e){}


                        // Removes every MisLineasEntity row from the local SQLite database named
                        // by DATABASE_LOCAL_NAME. If this fails, the exception is ignored and the
                        // rows stay. Of the three exit cases, only this one clears that table.
                        try
                        {
                            //Borrar datos de linea actual de la base de datos
                            DataAccess da = new DataAccess(ConstantsConfigurationList.DATABASE_LOCAL_NAME);
                            da.connectionSQLite.DeleteAll<PrivoTec.Entity.MisLineasEntity>();
                        }catch(Exception error) { }

 						break;


                    // MisServiciosPrepago, MisServicios and MisServiciosControl all lead to
                    // ActivityMisServicios.
                    case (int)(MenuNavegacionController.ItemsMenuList.MisServiciosPrepago):

                        mDrawerlayout.CloseDrawer(drawerList);
                        MenuNavegacionController.Instance.SeleccionarOpcion(IdTipoLinea , (int)(MenuNavegacionController.ItemsMenuList.MisServiciosPrepago) , _ListItemsMenu);
                        ((ActionBarActivity)_Context).FinishAffinity();
                        _Context.StartActivity(new Intent(_Context , typeof(ActivityMisServicios)));

                        break;


                    // ActivityInseparables is reached from the Inseparables item of all three
                    // menus.
                    case (int)(MenuNavegacionController.ItemsMenuList.InseparablesPrepago):

                        mDrawerlayout.CloseDrawer(drawerList);
                        MenuNavegacionController.Instance.SeleccionarOpcion(IdTipoLinea , (int)(MenuNavegacionController.ItemsMenuList.InseparablesPrepago) , _ListItemsMenu);
                        ((ActionBarActivity)_Context).FinishAffinity();
                        _Context.StartActivity(new Intent(_Context , typeof(ActivityInseparables)));

                        break;


                    // ArmaTuPlanPrepago opens ActivityArmaTuPlanLego1, the same screen the
                    // TEST_OPCION case in this switch opens.
                    case (int)(MenuNavegacionController.ItemsMenuList.ArmaTuPlanPrepago):

                        mDrawerlayout.CloseDrawer(drawerList);
                        MenuNavegacionController.Instance.SeleccionarOpcion(IdTipoLinea , (int)(MenuNavegacionController.ItemsMenuList.ArmaTuPlanPrepago) , _ListItemsMenu);
                        ((ActionBarActivity)_Context).FinishAffinity();
                        _Context.StartActivity(new Intent(_Context , typeof(ActivityArmaTuPlanLego1)));

                        break;


                    // Plandatos opens ActivityPrePlanes; this is the only item in any of the three
                    // menus that leads there.
                    case (int)(MenuNavegacionController.ItemsMenuList.Plandatos):

                        mDrawerlayout.CloseDrawer(drawerList);
                        MenuNavegacionController.Instance.SeleccionarOpcion(IdTipoLinea , (int)(MenuNavegacionController.ItemsMenuList.Plandatos) , _ListItemsMenu);
                        ((ActionBarActivity)_Context).FinishAffinity();
                        _Context.StartActivity(new Intent(_Context , typeof(ActivityPrePlanes)));

                        break;


                    // ActivityPromociones is shared by the promotions item of all three menus.
                    case (int)(MenuNavegacionController.ItemsMenuList.PromocionesPrepago):

                        mDrawerlayout.CloseDrawer(drawerList);
                        MenuNavegacionController.Instance.SeleccionarOpcion(IdTipoLinea , (int)(MenuNavegacionController.ItemsMenuList.PromocionesPrepago) , _ListItemsMenu);
                        ((ActionBarActivity)_Context).FinishAffinity();
                        _Context.StartActivity(new Intent(_Context , typeof(ActivityPromociones)));

                        break;


                    // ActivityBolsasRoaming is shared by the NavegaSinPreocupamente item of all
                    // three menus.
                    case (int)(MenuNavegacionController.ItemsMenuList.NavegaSinPreocupamentePrepago):

                        mDrawerlayout.CloseDrawer(drawerList);
                        MenuNavegacionController.Instance.SeleccionarOpcion(IdTipoLinea , (int)(MenuNavegacionController.ItemsMenuList.NavegaSinPreocupamentePrepago) , _ListItemsMenu);
                        ((ActionBarActivity)_Context).FinishAffinity();
                        _Context.StartActivity(new Intent(_Context , typeof(ActivityBolsasRoaming)));

                        break;


                    // The TEST_OPCION ids have no ItemsMenuList name; each one opens the plan
                    // builder screen for its line type.
                    case (int)(Entity.Enumeradores.OpcionesMenuPrepago.TEST_OPCION):

                        mDrawerlayout.CloseDrawer(drawerList);
                        MenuNavegacionController.Instance.SeleccionarOpcion(IdTipoLinea , (int)(Entity.Enumeradores.OpcionesMenuPrepago.TEST_OPCION) , _ListItemsMenu);
                        ((ActionBarActivity)_Context).FinishAffinity();
                        _Context.StartActivity(new Intent(_Context , typeof(ActivityArmaTuPlanLego1)));

                        break;

                    // An id with no case here, including ids that belong only to the other two
                    // menus, ends up here. Nothing happens: the drawer stays open and no screen
                    // starts.
                    default:break;
                }
            }else if (IdTipoLinea == Entity.Enumeradores.TiposLinea.Postpago.GetHashCode())
            {
                // The postpaid switch follows the same step sequence as the prepaid one but uses
                // its own ids. An item copied from another menu needs its postpaid id here.
                switch (_ListItemsMenu [ args.Position ].Id) {

                    // ConsultaTuPlan and ConsultaTuPlanControl both open ActivityMiPlan.
                    case (int)(MenuNavegacionController.ItemsMenuList.ConsultaTuPlan):

                        mDrawerlayout.CloseDrawer(drawerList);
                        MenuNavegacionController.Instance.SeleccionarOpcion(IdTipoLinea , (int)(MenuNavegacionController.ItemsMenuList.ConsultaTuPlan) , _ListItemsMenu);
                        ((ActionBarActivity)_Context).FinishAffinity();
                        _Context.StartActivity(new Intent(_Context , typeof(ActivityMiPlan)));

                        break;

                     
                    // CuentaControlPlus sits in the postpaid menu but opens
                    // ActivityCuentaControlMiConsumo, the same screen as MiConsumoControl.
                    case (int)(MenuNavegacionController.ItemsMenuList.CuentaControlPlus):

                        mDrawerlayout.CloseDrawer(drawerList);
                        MenuNavegacionController.Instance.SeleccionarOpcion(IdTipoLinea , (int)(MenuNavegacionController.ItemsMenuList.CuentaControlPlus) , _ListItemsMenu);
                        ((ActionBarActivity)_Context).FinishAffinity();
                        _Context.StartActivity(new Intent(_Context , typeof(ActivityCuentaControlMiConsumo)));

                        break;


                        
                    // TrasladoConsumos opens ActivityMiPrepagoBolsas, the screen the prepaid
                    // ConBolsas item also opens.
                    case (int)(MenuNavegacionController.ItemsMenuList.TrasladoConsumos):
                        
                        mDrawerlayout.CloseDrawer(drawerList);
                        MenuNavegacionController.Instance.SeleccionarOpcion(IdTipoLinea , (int)(MenuNavegacionController.ItemsMenuList.TrasladoConsumos) , _ListItemsMenu);
                        ((ActionBarActivity)_Context).FinishAffinity();
                        _Context.StartActivity(new Intent(_Context , typeof(ActivityMiPrepagoBolsas)));
                        
                        break;
                        
                        
                    case (int)(MenuNavegacionController.ItemsMenuList.InformacionPostpago):
                        
                        mDrawerlayout.CloseDrawer(drawerList);
                        MenuNavegacionController.Instance.SeleccionarOpcion(IdTipoLinea , (int)(MenuNavegacionController.ItemsMenuList.InformacionPostpago) , _ListItemsMenu);
                        ((ActionBarActivity)_Context).FinishAffinity();
                        _Context.StartActivity(new Intent(_Context , typeof(ActivityInformacion)));
                        
                        break;
                        
                        
                    case (int)(MenuNavegacionController.ItemsMenuList.ContactanosMiCuentaPostpago):
                        
                        mDrawerlayout.CloseDrawer(drawerList);
                        MenuNavegacionController.Instance.SeleccionarOpcion(IdTipoLinea , (int)(MenuNavegacionController.ItemsMenuList.ContactanosMiCuentaPostpago) , _ListItemsMenu);
                        ((ActionBarActivity)_Context).FinishAffinity();
                        _Context.StartActivity(new Intent(_Context , typeof(ActivityMiCuenta2)));
                        
                        break;
                        
                    
                    case (int)(MenuNavegacionController.ItemsMenuList.Notificaciones):

                        mDrawerlayout.CloseDrawer(drawerList);
                        MenuNavegacionController.Instance.SeleccionarOpcion(IdTipoLinea , (int)(MenuNavegacionController.ItemsMenuList.Notificaciones) , _ListItemsMenu);
                        ((ActionBarActivity)_Context).FinishAffinity();
                        _Context.StartActivity(new Intent(_Context , typeof(ActivityMensajes)));

                        break;


                    // Postpaid exit. It clears the token, stops the timer, restarts at
                    // ActivityAutenticacion and signs out of Google, Twitter and Facebook as the
                    // prepaid exit does. It leaves the MisLineasEntity table untouched.
                    case (int)(MenuNavegacionController.ItemsMenuList.SalirPostpago):

                        mDrawerlayout.CloseDrawer(drawerList);
                        MenuNavegacionController.Instance.SeleccionarOpcion(IdTipoLinea , (int)(MenuNavegacionController.ItemsMenuList.SalirPostpago) , _ListItemsMenu);
                        TransportSecurityManager.Instance.tokenAuth = string.Empty;
                        SessionLoginController.Instance.stopSessionTimer();
                        ((ActionBarActivity)_Context).FinishAffinity();
                        _Context.StartActivity(new Intent(_Context , typeof(ActivityAutenticacion)));
                        
						if(ConstantsConfigurationList.mGoogleApiClient!=null && ConstantsConfigurationList.mGoogleApiClient.IsConnected)
							PlusClass.AccountApi.RevokeAccessAndDisconnectAsync(ConstantsConfigurationList.mGoogleApiClient);

						var existingAccountsT = AccountStore.Create(_Context).FindAccountsForService("Twitter");

						if(existingAccountsT!=null)
						{
							if(existingAccountsT.Count() > 0)
							{
								var account = existingAccountsT.FirstOrDefault();
								AccountStore.Create(_Context).Delete(account , "Twitter");
							}
						}

						try{
							if(AccessToken.CurrentAccessToken != null)
							{
								LoginManager.Instance.LogOut();
							}
						}catch(Exception e){}

                        break;


                    // MiFactura and MiFacturaControl share ActivityMiFactura; the prepaid menu has
                    // no invoice item.
                    case (int)(MenuNavegacionController.ItemsMenuList.MiFactura):

                        mDrawerlayout.CloseDrawer(drawerList);
                        MenuNavegacionController.Instance.SeleccionarOpcion(IdTipoLinea , (int)(MenuNavegacionController.ItemsMenuList.MiFactura) , _ListItemsMenu);
                        ((ActionBarActivity)_Context).FinishAffinity();
                        _Context.StartActivity(new Intent(_Context , typeof(ActivityMiFactura)));

                        break;

						
					case (int)(MenuNavegacionController.ItemsMenuList.MisServicios):

                        mDrawerlayout.CloseDrawer(drawerList);
                        MenuNavegacionController.Instance.SeleccionarOpcion(IdTipoLinea , (int)(MenuNavegacionController.ItemsMenuList.MisServicios) , _ListItemsMenu);
						((ActionBarActivity)_Context).FinishAffinity();
						_Context.StartActivity(new Intent(_Context , typeof(ActivityMisServicios)));

						break;

						
						
					case (int)(MenuNavegacionController.ItemsMenuList.Inseparables):

                        mDrawerlayout.CloseDrawer(drawerList);
                        MenuNavegacionController.Instance.SeleccionarOpcion(IdTipoLinea , (int)(MenuNavegacionController.ItemsMenuList.Inseparables) , _ListItemsMenu);
						((ActionBarActivity)_Context).FinishAffinity();
						_Context.StartActivity(new Intent(_Context , typeof(ActivityInseparables)));

						break;


					case (int)(MenuNavegacionController.ItemsMenuList.Promociones):
						
						mDrawerlayout.CloseDrawer(drawerList);
						MenuNavegacionController.Instance.SeleccionarOpcion(IdTipoLinea , (int)(MenuNavegacionController.ItemsMenuList.Promociones) , _ListItemsMenu);
						((ActionBarActivity)_Context).FinishAffinity();
						_Context.StartActivity(new Intent(_Context , typeof(ActivityPromociones)));
						
						break;


					case (int)(MenuNavegacionController.ItemsMenuList.NavegaSinPreocupamente):
						
						mDrawerlayout.CloseDrawer(drawerList);
						MenuNavegacionController.Instance.SeleccionarOpcion(IdTipoLinea , (int)(MenuNavegacionController.ItemsMenuList.NavegaSinPreocupamente) , _ListItemsMenu);
						((ActionBarActivity)_Context).FinishAffinity();
						_Context.StartActivity(new Intent(_Context , typeof(ActivityBolsasRoaming)));
						
						break;
					
					// Each TEST_OPCION value, cast to int, must differ from every other case label
					// in its own switch, or the code does not compile.
					case (int)(Entity.Enumeradores.OpcionesMenuPostpago.TEST_OPCION):
						
						mDrawerlayout.CloseDrawer(drawerList);
						MenuNavegacionController.Instance.SeleccionarOpcion(IdTipoLinea , (int)(Entity.Enumeradores.OpcionesMenuPostpago.TEST_OPCION) , _ListItemsMenu);
						((ActionBarActivity)_Context).FinishAffinity();
						_Context.StartActivity(new Intent(_Context , typeof(ActivityArmaTuPlanLego1)));
						
						break;
					
                    // Unmatched postpaid ids end here without closing the drawer or navigating.
                    default:break;
                }
			}else
			{
				// Runs for every line type other than Prepago and Postpago and matches only the
				// Control ids.
				switch (_ListItemsMenu [ args.Position ].Id) {

					case (int)(MenuNavegacionController.ItemsMenuList.ConsultaTuPlanControl):
						
						mDrawerlayout.CloseDrawer(drawerList);
						MenuNavegacionController.Instance.SeleccionarOpcion(IdTipoLinea , (int)(MenuNavegacionController.ItemsMenuList.ConsultaTuPlanControl) , _ListItemsMenu);
						((ActionBarActivity)_Context).FinishAffinity();
						_Context.StartActivity(new Intent(_Context , typeof(ActivityMiPlan)));
						
						break;
						
						
					// MiConsumoControl opens ActivityCuentaControlMiConsumo, the same screen as
					// the postpaid CuentaControlPlus item.
					case (int)(MenuNavegacionController.ItemsMenuList.MiConsumoControl):
						
						mDrawerlayout.CloseDrawer(drawerList);
						MenuNavegacionController.Instance.SeleccionarOpcion(IdTipoLinea , (int)(MenuNavegacionController.ItemsMenuList.MiConsumoControl) , _ListItemsMenu);
						((ActionBarActivity)_Context).FinishAffinity();
						_Context.StartActivity(new Intent(_Context , typeof(ActivityCuentaControlMiConsumo)));
						
						break;


					case (int)(MenuNavegacionController.ItemsMenuList.RecargasControl):

						mDrawerlayout.CloseDrawer(drawerList);
						MenuNavegacionController.Instance.SeleccionarOpcion(IdTipoLinea , (int)(MenuNavegacionController.ItemsMenuList.RecargasControl) , _ListItemsMenu);
						((ActionBarActivity)_Context).FinishAffinity();
						_Context.StartActivity(new Intent(_Context , typeof(ActivityRecarga)));

						break;
						
						
					case (int)(MenuNavegacionController.ItemsMenuList.TrasladoConsumosControl):
						
						mDrawerlayout.CloseDrawer(drawerList);
						MenuNavegacionController.Instance.SeleccionarOpcion(IdTipoLinea , (int)(MenuNavegacionController.ItemsMenuList.TrasladoConsumosControl) , _ListItemsMenu);
						((ActionBarActivity)_Context).FinishAffinity();
						_Context.StartActivity(new Intent(_Context , typeof(ActivityMiPrepagoBolsas)));
						
						break;


					case (int)(MenuNavegacionController.ItemsMenuList.MiFacturaControl):

						mDrawerlayout.CloseDrawer(drawerList);
						MenuNavegacionController.Instance.SeleccionarOpcion(IdTipoLinea , (int)(MenuNavegacionController.ItemsMenuList.MiFacturaControl) , _ListItemsMenu);
						((ActionBarActivity)_Context).FinishAffinity();
						_Context.StartActivity(new Intent(_Context , typeof(ActivityMiFactura)));

						break;
						
														
					case (int)(MenuNavegacionController.ItemsMenuList.InformacionControl):
						
						mDrawerlayout.CloseDrawer(drawerList);
						MenuNavegacionController.Instance.SeleccionarOpcion(IdTipoLinea , (int)(MenuNavegacionController.ItemsMenuList.InformacionControl) , _ListItemsMenu);
						((ActionBarActivity)_Context).FinishAffinity();
						_Context.StartActivity(new Intent(_Context , typeof(ActivityInformacion)));
						
						break;
						
						
					case (int)(MenuNavegacionController.ItemsMenuList.ContactanosMiCuentaControl):
						
						mDrawerlayout.CloseDrawer(drawerList);
						MenuNavegacionController.Instance.SeleccionarOpcion(IdTipoLinea , (int)(MenuNavegacionController.ItemsMenuList.ContactanosMiCuentaControl) , _ListItemsMenu);
						((ActionBarActivity)_Context).FinishAffinity();
						_Context.StartActivity(new Intent(_Context , typeof(ActivityMiCuenta2)));
						
						break;
						
					
					case (int)(MenuNavegacionController.ItemsMenuList.NotificacionesControl):

						mDrawerlayout.CloseDrawer(drawerList);
						MenuNavegacionController.Instance.SeleccionarOpcion(IdTipoLinea , (int)(MenuNavegacionController.ItemsMenuList.NotificacionesControl) , _ListItemsMenu);
						((ActionBarActivity)_Context).FinishAffinity();
						_Context.StartActivity(new Intent(_Context , typeof(ActivityMensajes)));

						break;

						
					// The Control exit follows the same steps as the postpaid exit: token cleared,
					// timer stopped, authentication screen started and social sign-outs run, with
					// the stored lines left in place.
					case (int)(MenuNavegacionController.ItemsMenuList.SalirControl):

						mDrawerlayout.CloseDrawer(drawerList);
						MenuNavegacionController.Instance.SeleccionarOpcion(IdTipoLinea , (int)(MenuNavegacionController.ItemsMenuList.SalirControl) , _ListItemsMenu);
						TransportSecurityManager.Instance.tokenAuth = string.Empty;
						SessionLoginController.Instance.stopSessionTimer();
						((ActionBarActivity)_Context).FinishAffinity();
						_Context.StartActivity(new Intent(_Context , typeof(ActivityAutenticacion)));
						
						if(ConstantsConfigurationList.mGoogleApiClient!=null && ConstantsConfigurationList.mGoogleApiClient.IsConnected)
							PlusClass.AccountApi.RevokeAccessAndDisconnectAsync(ConstantsConfigurationList.mGoogleApiClient);
						
						var existingAccountsT = AccountStore.Create(_Context).FindAccountsForService("Twitter");
						
						if(existingAccountsT!=null)
						{
							if(existingAccountsT.Count() > 0)
							{
								var account = existingAccountsT.FirstOrDefault();
								AccountStore.Create(_Context).Delete(account , "Twitter");
							}
						}
						
						try{
							if(AccessToken.CurrentAccessToken != null)
							{
							    LoginManager.Instance.LogOut();
							}
						}catch(Exception e){}
						
						break;	


					// PasaSaldoControl shares ActivityPasaSaldo with the prepaid PasaSaldo item.
					case (int)(MenuNavegacionController.ItemsMenuList.PasaSaldoControl):

						mDrawerlayout.CloseDrawer(drawerList);
						MenuNavegacionController.Instance.SeleccionarOpcion(IdTipoLinea , (int)(MenuNavegacionController.ItemsMenuList.PasaSaldoControl) , _ListItemsMenu);
						((ActionBarActivity)_Context).FinishAffinity();
						_Context.StartActivity(new Intent(_Context , typeof(ActivityPasaSaldo)));

						break;


					case (int)(MenuNavegacionController.ItemsMenuList.MisServiciosControl):

						mDrawerlayout.CloseDrawer(drawerList);
						MenuNavegacionController.Instance.SeleccionarOpcion(IdTipoLinea , (int)(MenuNavegacionController.ItemsMenuList.MisServiciosControl) , _ListItemsMenu);
						((ActionBarActivity)_Context).FinishAffinity();
						_Context.StartActivity(new Intent(_Context , typeof(ActivityMisServicios)));

						break;


					case (int)(MenuNavegacionController.ItemsMenuList.InseparablesControl):

						mDrawerlayout.CloseDrawer(drawerList);
						MenuNavegacionController.Instance.SeleccionarOpcion(IdTipoLinea , (int)(MenuNavegacionController.ItemsMenuList.InseparablesControl) , _ListItemsMenu);
						((ActionBarActivity)_Context).FinishAffinity();
						_Context.StartActivity(new Intent(_Context , typeof(ActivityInseparables)));

						break;


					// ArmaTuPlanControl and the Control TEST_OPCION case both open
					// ActivityArmaTuPlanLego1.
					case (int)(MenuNavegacionController.ItemsMenuList.ArmaTuPlanControl):

						mDrawerlayout.CloseDrawer(drawerList);
						MenuNavegacionController.Instance.SeleccionarOpcion(IdTipoLinea , (int)(MenuNavegacionController.ItemsMenuList.ArmaTuPlanControl) , _ListItemsMenu);
						((ActionBarActivity)_Context).FinishAffinity();
						_Context.StartActivity(new Intent(_Context , typeof(ActivityArmaTuPlanLego1)));

						break;


					case (int)(MenuNavegacionController.ItemsMenuList.PromocionesControl):

						mDrawerlayout.CloseDrawer(drawerList);
						MenuNavegacionController.Instance.SeleccionarOpcion(IdTipoLinea , (int)(MenuNavegacionController.ItemsMenuList.PromocionesControl) , _ListItemsMenu);
						((ActionBarActivity)_Context).FinishAffinity();
						_Context.StartActivity(new Intent(_Context , typeof(ActivityPromociones)));

						break;


					case (int)(MenuNavegacionController.ItemsMenuList.NavegaSinPreocupamenteControl):

						mDrawerlayout.CloseDrawer(drawerList);
						MenuNavegacionController.Instance.SeleccionarOpcion(IdTipoLinea , (int)(MenuNavegacionController.ItemsMenuList.NavegaSinPreocupamenteControl) , _ListItemsMenu);
						((ActionBarActivity)_Context).FinishAffinity();
						_Context.StartActivity(new Intent(_Context , typeof(ActivityBolsasRoaming)));

						break;


					case (int)(Entity.Enumeradores.OpcionesMenuCuentaControl.TEST_OPCION):

						mDrawerlayout.CloseDrawer(drawerList);
						MenuNavegacionController.Instance.SeleccionarOpcion(IdTipoLinea , (int)(Entity.Enumeradores.OpcionesMenuCuentaControl.TEST_OPCION) , _ListItemsMenu);
						((ActionBarActivity)_Context).FinishAffinity();
						_Context.StartActivity(new Intent(_Context , typeof(ActivityArmaTuPlanLego1)));

						break;

					// Unmatched Control ids end here without closing the drawer or navigating.
					default:break;
				}
			}
		}




	}
}
