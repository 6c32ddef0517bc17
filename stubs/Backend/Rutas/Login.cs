// Replaces the services' login area: credential check, session time and the notice shown after login.
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace Backend
{
	public static class RutasLogin
	{
		public static void Map(WebApplication app, Estado estado)
		{
			// Body: LoginEntityToken {Cedula, Clave}; answer: LoginEntity.
			app.MapPost("/api/Login", async (HttpContext ctx) =>
			{
				JsonObject cuerpo = await Estado.Cuerpo(ctx.Request);
				string cedula = Estado.Texto(cuerpo["Cedula"]);
				string clave = Estado.Texto(cuerpo["Clave"]);
				lock (estado.Candado)
				{
					JsonObject usuario = estado.Usuario(cedula);
					if (usuario == null || string.IsNullOrEmpty(clave) || Estado.Texto(usuario["clave"]) != clave)
						return Results.Json(new JsonObject { ["id_Mensaje"] = "Authentication01", ["login"] = false });

					ctx.Items[Seguridad.Usuario] = cedula;
					return Results.Json(estado.RespuestaLogin(cedula, "Authentication00"));
				}
			});

			// LoginSessionEntity {id, tiempo}: the session time in minutes.
			app.MapGet("/api/TiempoSesion", (HttpContext ctx) =>
			{
				lock (estado.Candado)
					return Results.Json(new JsonObject { ["id"] = Seguridad.CedulaActual(ctx), ["tiempo"] = Estado.Texto(estado.Datos["sesion"]?["tiempo"]) });
			}).ConSesion();

			// A JSON string: the user's notice, or "No mostrar" when there is none.
			app.MapGet("/api/MensajeLogin", (HttpContext ctx) =>
			{
				lock (estado.Candado)
					return Results.Json(Estado.Texto(estado.Usuario(Seguridad.CedulaActual(ctx))["aviso"]) ?? "No mostrar");
			}).ConSesion();
		}
	}
}
