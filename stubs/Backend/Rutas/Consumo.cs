// Replaces the services' balance, consumption and plan queries of a line: each answer is built from
// that line's row ("lineas": saldo, plan, fechaCorte), its "consumos" and "planes" entries and its owner.
using System.Linq;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace Backend
{
	public static class RutasConsumo
	{
		public static void Map(WebApplication app, Estado estado)
		{
			// MiConsumoSectionsEntity: recharge balance, promotional balances and the 1x4 / 1x6 sections.
			app.MapGet("/api/MiConsumo", (HttpContext ctx) => Responder(estado, ctx, (linea, consumo) =>
			{
				string vence = Estado.Texto(consumo["vence"]);
				JsonArray promocionales = consumo["promocionales"] as JsonArray ?? new JsonArray();
				return new JsonObject
				{
					["val_recarga"] = Estado.Texto(linea["saldo"]),
					["val_Promocional"] = string.Join(" + ", promocionales.Select(p => Estado.Texto(p["cantidad"]) + " " + Estado.Texto(p["um"]))),
					["mostrarVencimiento"] = vence != null,
					["fechaVencimiento"] = vence,
					["listDsg1x4"] = new JsonArray(new[] { ("minutos", "Minutos"), ("datos", "Datos"), ("sms", "SMS") }.Select(r => (JsonNode)new JsonObject
					{
						["dsg1x4Title1"] = r.Item2, ["dsg1x4Val"] = Estado.Texto(consumo[r.Item1]), ["dsg1x4Title2"] = "disponibles", ["dsg1x4ExpireDate"] = vence
					}).ToArray()),
					["listDsg1x6"] = new JsonArray(promocionales.Select(p => (JsonNode)new JsonObject
					{
						["dsg1x6Val"] = Estado.Texto(p["cantidad"]) + " " + Estado.Texto(p["um"]), ["dsg1x6Img"] = Estado.Texto(p["tipo"]), ["dsg1x6Title"] = "Promocional " + Estado.Texto(p["tipo"]), ["Dsg1x6ExpireDate"] = vence
					}).ToArray())
				};
			})).ConSesion();

			// MiPrepagoMiConsumoEntity: recharge, voice and data balances and the promotional ones (SaldoPromocionalEntity).
			app.MapGet("/api/MiPrepago", (HttpContext ctx) => Responder(estado, ctx, (linea, consumo) => new JsonObject
			{
				["saldoRecarga"] = Estado.Texto(linea["saldo"]),
				["saldoLlamadas"] = consumo["minutos"]?.DeepClone(),
				["saldoDatos"] = consumo["datos"]?.DeepClone(),
				["saldoPromocional"] = consumo["promocionales"]?.DeepClone()
			})).ConSesion();

			// List of TablasMiPrepagoMiConsumoEntity {tipo VOZ|DATOS|SMS, destino, fecha, hora, dm}.
			app.MapGet("/api/DetalleConsumo", (HttpContext ctx) => Responder(estado, ctx, (linea, consumo) => consumo["detalle"]?.DeepClone() ?? new JsonArray())).ConSesion();

			// MiPlanEntity: the owner's data, the line's cut-off date, services and detalleplan.
			app.MapGet("/api/MiPlan", (HttpContext ctx) => Responder(estado, ctx, (linea, consumo) =>
			{
				JsonObject plan = estado.Datos["planes"]?[Estado.Texto(linea["numero"])] as JsonObject ?? new JsonObject();
				JsonObject usuario = estado.Usuario(Estado.Texto(linea["cedula"]));
				JsonObject respuesta = Estado.Copiar(usuario, "mail", "direccion", "telefono", "departamentoId", "ciudadId", "metodoEntregaId", "tipoFacturaId");
				respuesta["id"] = Estado.Texto(linea["cedula"]);
				respuesta["nombre"] = Estado.Texto(usuario["nombre"]) + " " + Estado.Texto(usuario["apellido"]);
				respuesta["fechaCorte"] = Estado.Texto(linea["fechaCorte"]);
				respuesta["services"] = plan["servicios"]?.DeepClone() ?? new JsonArray();
				respuesta["detalleplan"] = new JsonObject
				{
					["linea"] = Estado.Texto(linea["numero"]),
					["plan"] = Estado.Texto(linea["plan"]?["nombre"]),
					["valor"] = Estado.Texto(linea["plan"]?["valor"]),
					["listDsg1x4"] = new JsonArray(((plan["incluye"] as JsonArray) ?? new JsonArray()).Select(i => (JsonNode)new JsonObject
					{
						["dsg1x4Title1"] = Estado.Texto(i["titulo"]), ["dsg1x4Val"] = Estado.Texto(i["valor"])
					}).ToArray())
				};
				return respuesta;
			})).ConSesion();
		}

		/// <summary>
		/// The "linea" query parameter must be a line of the caller (404 otherwise); the answer is built
		/// from it and its "consumos" entry while holding the lock.
		/// </summary>
		private static IResult Responder(Estado estado, HttpContext ctx, System.Func<JsonObject, JsonObject, JsonNode> armar)
		{
			lock (estado.Candado)
			{
				JsonObject linea = estado.Linea(ctx.Request.Query["linea"].FirstOrDefault());
				if (linea == null || Estado.Texto(linea["cedula"]) != Seguridad.CedulaActual(ctx))
					return Results.NotFound();
				JsonObject consumo = estado.Datos["consumos"]?[Estado.Texto(linea["numero"])] as JsonObject ?? new JsonObject();
				return Results.Json(armar(linea, consumo));
			}
		}
	}
}
