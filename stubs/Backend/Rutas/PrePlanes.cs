// Replaces the services' pre-plan area: the pre-plans offered to a prepaid line and their
// purchase, paid from the line's balance.
using System.Linq;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace Backend
{
	public static class RutasPrePlanes
	{
		public static void Map(WebApplication app, Estado estado)
		{
			// ?linea= (a prepaid line of the caller); PrePlanEntity {Val_Recarga, ListadoBolsasPrePlan}.
			app.MapGet("/api/PrePlanes", (HttpContext ctx, string linea) =>
			{
				lock (estado.Candado)
				{
					JsonObject l = LineaPrepago(estado, ctx, linea);
					if (l == null)
						return Results.NotFound();
					return Results.Json(new JsonObject { ["Val_Recarga"] = Estado.Texto(l["saldo"]), ["ListadoBolsasPrePlan"] = estado.Lista("prePlanes").DeepClone() });
				}
			}).ConSesion();

			// Body: PrePlanCompraBolsaEntity. BuyBagPrePlan00 when the balance holds the price (deducted), BuyBagPrePlan01 otherwise.
			app.MapPost("/api/ComprarBolsaPrePlan", async (HttpContext ctx) =>
			{
				JsonObject cuerpo = await Estado.Cuerpo(ctx.Request);
				lock (estado.Candado)
				{
					JsonObject l = LineaPrepago(estado, ctx, Estado.Texto(cuerpo["Linea"]));
					JsonObject plan = estado.Lista("prePlanes").OfType<JsonObject>().FirstOrDefault(p => Estado.Texto(p["productId"]) == Estado.Texto(cuerpo["ProductId"]));
					if (l == null || plan == null)
						return Results.NotFound();
					if ((decimal)l["saldo"] < (decimal)plan["valor"])
						return Results.Json(Estado.Mensaje("BuyBagPrePlan01", "Saldo insuficiente"));
					l["saldo"] = (decimal)l["saldo"] - (decimal)plan["valor"];
					estado.Lista("comprasPrePlan").Add(new JsonObject { ["linea"] = Estado.Texto(l["numero"]), ["productId"] = Estado.Texto(plan["productId"]), ["valor"] = plan["valor"].DeepClone() });
					return Results.Json(Estado.Mensaje("BuyBagPrePlan00", "Compra exitosa"));
				}
			}).ConSesion();
		}

		static JsonObject LineaPrepago(Estado estado, HttpContext ctx, string numero)
		{
			JsonObject l = estado.Linea(numero);
			return l != null && Estado.Texto(l["cedula"]) == Seguridad.CedulaActual(ctx) && Estado.Texto(l["idTipoLinea"]) == "2" ? l : null;
		}
	}
}
