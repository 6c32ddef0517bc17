/*
 * Manages the inseparable numbers of a line. OnCreate loads the data and inflates one row per
 * slot, up to three. Each row's buttons are wired to a holder that remembers the row's previous
 * number and whether saving adds or updates it. guardar builds the save request from that holder,
 * the loaded data and the line, then hands it to the confirmation dialog. When the data include
 * bundles, the first one gets an activation button with its own confirmation, priced from its
 * text.
 */
using System;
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
	/// Los números inseparables de la línea seleccionada, una fila por cupo con sus botones de
	/// guardar y editar, y la bolsa de inseparables cuando el servicio la ofrece.
	/// </summary>
	[Activity(MainLauncher = false, Theme = "@style/ThemeSELNORIA", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = ConfigChanges.Orientation)]
	public class ActivityInseparables : MainActivity
	{
		// Ids propios de cada fila, para distinguirlas
		private static readonly int[] idsTexto = { Resource.Id.txtInseparable1, Resource.Id.txtInseparable2, Resource.Id.txtInseparable3 };
		private static readonly int[] idsGuardar = { Resource.Id.btnGuardarInseparable1, Resource.Id.btnGuardarInseparable2, Resource.Id.btnGuardarInseparable3 };
		private static readonly int[] idsEditar = { Resource.Id.btnEditarInseparable1, Resource.Id.btnEditarInseparable2, Resource.Id.btnEditarInseparable3 };
		/// <summary>
		/// Loaded once in OnCreate; guardar reads its change cost, balance and BolsaHabilitada on
		/// every save.
		/// </summary>
		private InseparablesEntity datos;
		private MisLineasEntity linea;

		protected override async void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			LayoutInflater.Inflate(Resource.Layout.LayoutInseparables, FindViewById<FrameLayout>(Resource.Id.content_frame));

			// Sorting by Seleccionada descending puts a selected line first; with none selected,
			// the first local line is used.
			linea = MisLineasController.Instance.getMisLineasLocal(LoginController.Instance.getLoginLocalDB().Usuario).OrderByDescending(l => l.Seleccionada).First();
			DialogCargando cargando = new DialogCargando(this);
			cargando.Show();
			datos = await InseparablesController.Instance.getInseparables(linea.Numero);
			cargando.Dismiss();
			if (datos == null)
			{
				new DialogGeneralCustomButton(this, GetString(Resource.String.selnoria_exception_catch), "ACEPTAR", null, false).Show(FragmentManager, "error_inseparables");
				return;
			}

			LinearLayout lista = FindViewById<LinearLayout>(Resource.Id.listaInseparables);
			// The slot count is nLineasInseparables capped at the three reserved ids, so "5" gives
			// 3 rows and "2" gives 2.
			int cupos = Math.Min(Convert.ToInt32(datos.nLineasInseparables), idsTexto.Length);
			for (int i = 0; i < cupos; i++)
			{
				LinearLayout fila = (LinearLayout)LayoutInflater.Inflate(Resource.Layout.item_inseparable, null);
				holderButtonInseparables holder = new holderButtonInseparables
				{
					Parent = fila,
					textLinea = fila.FindViewById<EditText>(Resource.Id.txtInseparable),
					BotonSave = fila.FindViewById<Button>(Resource.Id.btnGuardarInseparable),
					BotonEdit = fila.FindViewById<Button>(Resource.Id.btnEditarInseparable),
					LineaAnterior = i < datos.LineasInseparables.Count ? datos.LineasInseparables[i].Linea : null
				};
				// Every row comes from the same layout, so its views start with shared ids; the
				// per-slot ids keep the rows' views distinct within the activity.
				holder.textLinea.Id = idsTexto[i];
				holder.BotonSave.Id = idsGuardar[i];
				holder.BotonEdit.Id = idsEditar[i];
				holder.textLinea.Text = holder.LineaAnterior ?? string.Empty;
				// A slot without a number adds one; a slot that already has a number updates it.
				holder.TipoAccion = holder.LineaAnterior == null ? TipoAccionInseparable.Agregar : TipoAccionInseparable.Actualizar;
				// Un cupo vacío se puede escribir y guardar; uno inscrito solo se edita
				holder.textLinea.Enabled = holder.BotonSave.Enabled = holder.LineaAnterior == null;
				holder.BotonEdit.Enabled = holder.LineaAnterior != null;
				// Empty slots switch to the active save and grey edit backgrounds; filled slots
				// keep the layout's backgrounds.
				if (holder.LineaAnterior == null)
				{
					holder.BotonSave.SetBackgroundResource(Resource.Drawable.bntsalvar2);
					holder.BotonEdit.SetBackgroundResource(Resource.Drawable.bntEditarGris);
				}
				// Edit unlocks the text and save button and locks itself, ending in the same state
				// an empty slot starts with.
				holder.BotonEdit.Click += delegate
				{
					holder.textLinea.Enabled = holder.BotonSave.Enabled = true;
					holder.BotonSave.SetBackgroundResource(Resource.Drawable.bntsalvar2);
					holder.BotonEdit.Enabled = false;
					holder.BotonEdit.SetBackgroundResource(Resource.Drawable.bntEditarGris);
				};
				// The delegate captures this iteration's holder, so each save button acts on its
				// own row.
				holder.BotonSave.Click += delegate { guardar(holder); };
				lista.AddView(fila);
			}

			// ListBolsas may be null; only its first bundle is offered.
			MiPrepagoBolsasEntity bolsa = datos.ListBolsas == null ? null : datos.ListBolsas.FirstOrDefault();
			if (bolsa != null)
			{
				Button btnBolsa = FindViewById<Button>(Resource.Id.btnBolsaInseparables);
				btnBolsa.Text = "ACTIVAR BOLSA INSEPARABLES " + bolsa.ValorBolsa;
				btnBolsa.Visibility = ViewStates.Visible;
				btnBolsa.Click += delegate
				{
					// Price text such as "$12.000" loses "$" and "." and becomes 12000, which is
					// passed both as the cost and inside the purchase entity.
					int costo = Convert.ToInt32(bolsa.ValorBolsa.Replace("$", string.Empty).Replace(".", string.Empty));
					new DialogConfirmarBolsasInseparables(this, "¿Quieres activar la bolsa " + bolsa.Incluye + " por " + bolsa.ValorBolsa + "?", null, linea.Numero,
						Convert.ToInt32(linea.IdTipoLinea), Convert.ToInt32(datos.Saldo), costo,
						new ComprarBolsaEntity { Linea = linea.Numero, IdBolsa = bolsa.IdBolsa, ValorBolsa = costo.ToString(), IdTipoLinea = bolsa.IdTipoLinea })
						.Show(FragmentManager, "bolsa_inseparables");
				};
			}
		}

		/// <summary>Pide confirmación para inscribir o cambiar el número de la fila.</summary>
		private void guardar(holderButtonInseparables holder)
		{
			string numero = holder.textLinea.Text.Trim();
			double costo = Convert.ToDouble(datos.CostoCambio);
			// Save is disabled immediately so a second tap cannot open another confirmation; this
			// method does not enable it again.
			holder.BotonSave.Enabled = false;
			// IdTipoAccion is the enum's hash code as text, which for an enum is its underlying
			// value; NumeroAnterior is null when adding.
			InseparableSaveUpdateEntity data = new InseparableSaveUpdateEntity
			{
				IdTipoLinea = linea.IdTipoLinea,
				NumeroSuscriptor = linea.Numero,
				NumeroNuevo = numero,
				NumeroAnterior = holder.LineaAnterior,
				IdTipoAccion = holder.TipoAccion.GetHashCode().ToString(),
				BolsaHabilitada = datos.BolsaHabilitada,
				SaldoActual = Convert.ToDouble(datos.Saldo),
				CostoCambio = costo
			};
			// The update message mentions the cost only when CostoCambio is above zero, so 2000
			// appends " El cambio cuesta $2000.".
			string mensaje = holder.TipoAccion == TipoAccionInseparable.Agregar
				? "¿Quieres inscribir el número " + numero + " como tu inseparable?"
				: "¿Quieres cambiar tu inseparable " + holder.LineaAnterior + " por " + numero + "?" + (costo > 0 ? " El cambio cuesta $" + costo + "." : string.Empty);
			new DialogGuardarCambiarInseparable(this, mensaje, null, data, holder).Show(FragmentManager, "guardar_inseparable");
		}
	}
}
