// Replaces the services' messages area: the maximum of stored messages and the push-hub
// registrations (device handle tagged with the user's lines), which the hub's sending reads.
using System;
using System.Linq;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace Backend
{
	public static class RutasMensajes
	{
		public static void Map(WebApplication app, Estado estado)
		{
			// MaximoNumMensajesEntity {cantidad, nombre}.
			app.MapGet("/api/MaximoMensajes", () =>
			{
				lock (estado.Candado)
					return Results.Json(estado.Datos["mensajes"]?.DeepClone());
			}).ConSesion();

			// Not the app's API but the hub's sending side. ?handle=; the tags (lines) the hub holds for
			// that device's registrations: the device's push delivers only a line among them.
			app.MapGet("/hub/Tags", (string handle) =>
			{
				lock (estado.Candado)
					return Results.Json(estado.Lista("registrosHub").OfType<JsonObject>().Where(r => Estado.Texto(r["Handle"]) == handle)
						.SelectMany(r => ((JsonArray)r["Tags"]).Select(Estado.Texto)).ToArray());
			});

			// Body: RegisterDeviceHubEntity with the device Handle; answer: the new registration id (a JSON string).
			app.MapPost("/api/RegistroHub", async (HttpContext ctx) =>
			{
				JsonObject cuerpo = await Estado.Cuerpo(ctx.Request);
				if (string.IsNullOrEmpty(Estado.Texto(cuerpo["Handle"])))
					return Results.BadRequest();
				string id = Guid.NewGuid().ToString("N");
				lock (estado.Candado)
					estado.Lista("registrosHub").Add(new JsonObject { ["id"] = id, ["cedula"] = Seguridad.CedulaActual(ctx), ["Platform"] = "gcm", ["Handle"] = Estado.Texto(cuerpo["Handle"]), ["Tags"] = new JsonArray() });
				return Results.Json(id);
			}).ConSesion();

			// ?id=registration; body: RegisterDeviceHubEntity. Keeps only tags that are the user's lines.
			app.MapPut("/api/RegistroHub", async (HttpContext ctx, string id) =>
			{
				JsonObject cuerpo = await Estado.Cuerpo(ctx.Request);
				string cedula = Seguridad.CedulaActual(ctx);
				lock (estado.Candado)
				{
					JsonObject registro = estado.Lista("registrosHub").OfType<JsonObject>().FirstOrDefault(r => Estado.Texto(r["id"]) == id);
					if (registro == null || Estado.Texto(registro["cedula"]) != cedula)
						return Results.NotFound();
					string[] tags = (cuerpo["Tags"] as JsonArray ?? new JsonArray()).Select(Estado.Texto)
						.Where(t => Estado.Texto(estado.Linea(t)?["cedula"]) == cedula).ToArray();
					registro["Platform"] = Estado.Texto(cuerpo["Platform"]) ?? "gcm";
					registro["Handle"] = Estado.Texto(cuerpo["Handle"]) ?? Estado.Texto(registro["Handle"]);
					registro["Tags"] = new JsonArray(tags.Select(t => (JsonNode)t).ToArray());
					return Results.Json(Estado.Copiar(registro, "Platform", "Handle", "Tags"));
				}
			}).ConSesion();
		}
	}
}
