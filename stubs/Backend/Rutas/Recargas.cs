// Replaces the services' recharge and bill area: the amounts and payment methods a line may
// recharge with, the recharge (after the payment page approved it) and the line's bill.
using System.Linq;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace Backend
{
	public static class RutasRecargas
	{
		public static void Map(WebApplication app, Estado estado)
		{
			// ?linea: RechargeAmountsEntity list for a prepaid or cuenta control line.
			app.MapGet("/api/MontosRecarga", (string linea) =>
			{
				lock (estado.Candado)
					return Recargable(estado.Linea(linea)) ? Results.Json(estado.Datos["montosRecarga"]?.DeepClone()) : Results.NotFound();
			}).ConSesion();

			// ?linea: PaymentMethodsEntity list {id, metodo, estado}.
			app.MapGet("/api/MetodosPago", (string linea) =>
			{
				lock (estado.Candado)
					return Recargable(estado.Linea(linea)) ? Results.Json(estado.Datos["metodosPago"]?.DeepClone()) : Results.NotFound();
			}).ConSesion();

			// Body: RechargEntity {valorRecargar, linea}; an offered amount is added to the line's balance.
			app.MapPost("/api/Recargar", async (HttpContext ctx) =>
			{
				JsonObject cuerpo = await Estado.Cuerpo(ctx.Request);
				string valor = Estado.Texto(cuerpo["valorRecargar"]);
				lock (estado.Candado)
				{
					JsonObject linea = estado.Linea(Estado.Texto(cuerpo["linea"]));
					bool ofrecido = (estado.Datos["montosRecarga"] as JsonArray ?? new JsonArray()).Any(m => Estado.Texto(m["monto"]) == valor);
					if (!Recargable(linea) || !ofrecido)
						return Results.Json(new JsonObject { ["id_Mensaje"] = "Recharge01", ["mensaje"] = "No fue posible aplicar tu recarga." });
					long saldo = (long)linea["saldo"] + long.Parse(valor);
					linea["saldo"] = saldo;
					return Results.Json(new JsonObject { ["id_Mensaje"] = "Recharge02", ["mensaje"] = "Recargaste $" + valor + " a la línea " + Estado.Texto(linea["numero"]) + ". Tu saldo es $" + saldo + "." });
				}
			}).ConSesion();

			// ?linea (one of the caller's lines): MiFacturaEntity from the line's bill.
			app.MapGet("/api/MiFactura", (HttpContext ctx, string linea) =>
			{
				lock (estado.Candado)
				{
					JsonObject l = estado.Linea(linea);
					if (l == null || Estado.Texto(l["cedula"]) != Seguridad.CedulaActual(ctx) || !(l["factura"] is JsonObject f))
						return Results.NotFound();
					bool pagada = (bool)f["pagada"];
					return Results.Json(new JsonObject
					{
						["cuentaFacturacion"] = Estado.Texto(l["idCuenta"]),
						["numeroFactura"] = Estado.Texto(f["numero"]),
						["mesFactura"] = Estado.Texto(f["fechaLimite"]).Substring(0, 7),
						["valorPagar"] = pagada ? "0" : Estado.Texto(f["valor"]),
						["fechaLimitePago"] = Estado.Texto(f["fechaLimite"]),
						["referenciaPago"] = Estado.Texto(l["idCuenta"]) + "-" + Estado.Texto(f["numero"]),
						["estado"] = pagada ? "Pagada" : "Pendiente"
					});
				}
			}).ConSesion();
		}

		/// <summary>Prepaid (2) and cuenta control (3) lines take recharges.</summary>
		static bool Recargable(JsonObject linea)
		{
			string tipo = Estado.Texto(linea?["idTipoLinea"]);
			return tipo == "2" || tipo == "3";
		}
	}
}
