// Replaces the services' "arma tu plan" area: the offers for a line's type and the purchase of the
// chosen resources, paid from the line's balance.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace Backend
{
	public static class RutasArmaTuPlan
	{
		public static void Map(WebApplication app, Estado estado)
		{
			// ?linea=number; ArmaTuPlanLego2Entity {val_recarga, mensaje, traficos[{tipo, recursos}]} of the line's type.
			app.MapGet("/api/ArmaTuPlan", (HttpContext ctx, string linea) =>
			{
				lock (estado.Candado)
				{
					JsonObject l = LineaPropia(estado, ctx, linea);
					JsonObject ofertas = estado.Datos["armaTuPlan"]?[Estado.Texto(l?["idTipoLinea"]) ?? ""] as JsonObject;
					if (ofertas == null)
						return Results.NotFound();
					JsonObject respuesta = (JsonObject)ofertas.DeepClone();
					respuesta["val_recarga"] = Estado.Texto(l["saldo"]);
					return Results.Json(respuesta);
				}
			}).ConSesion();

			// Body {pantalla, valor, linea, recursos[{offerId}], vigencia}: the total must be the sum of
			// the offers chosen (BuyCustomBag02 otherwise) and fit the balance (BuyCustomBag03).
			app.MapPost("/api/ComprarArmaTuPlan", async (HttpContext ctx) =>
			{
				JsonObject cuerpo = await Estado.Cuerpo(ctx.Request);
				lock (estado.Candado)
				{
					JsonObject l = LineaPropia(estado, ctx, Estado.Texto(cuerpo["linea"]));
					Dictionary<string, JsonNode> ofertas = ((estado.Datos["armaTuPlan"]?[Estado.Texto(l?["idTipoLinea"]) ?? ""]?["traficos"] as JsonArray) ?? new JsonArray())
						.SelectMany(t => (t["recursos"] as JsonArray) ?? new JsonArray()).ToDictionary(r => Estado.Texto(r["offerId"]), r => r);
					List<string> escogidos = ((cuerpo["recursos"] as JsonArray) ?? new JsonArray()).Select(r => Estado.Texto(r?["offerId"])).ToList();
					if (escogidos.Count == 0 || escogidos.Any(o => o == null || !ofertas.ContainsKey(o)) || escogidos.Distinct().Count() != escogidos.Count
						|| !decimal.TryParse(Estado.Texto(cuerpo["valor"]), out decimal valor)
						|| escogidos.Sum(o => decimal.Parse(Estado.Texto(ofertas[o]["valor"]))) != valor)
						return Results.Json(Estado.Mensaje("BuyCustomBag02", "No fue posible realizar la compra."));
					decimal saldo = decimal.Parse(Estado.Texto(l["saldo"]));
					if (saldo < valor)
						return Results.Json(Estado.Mensaje("BuyCustomBag03", "Saldo insuficiente."));
					l["saldo"] = saldo - valor;
					return Results.Json(Estado.Mensaje("BuyCustomBag01", "Compra exitosa."));
				}
			}).ConSesion();
		}

		/// <summary>The caller's line with that number, or null.</summary>
		internal static JsonObject LineaPropia(Estado estado, HttpContext ctx, string numero)
		{
			JsonObject l = estado.Linea(numero ?? "");
			return l != null && Estado.Texto(l["cedula"]) == Seguridad.CedulaActual(ctx) ? l : null;
		}
	}
}
