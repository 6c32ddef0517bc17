// Replaces the services' password reset: PUT checks cédula and e-mail and "sends" a code (written
// to the console, the SMS/e-mail stand-in) with a token bound to that user; POST with that token
// and the code sets the new password.
using System;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace Backend
{
	public static class RutasRestablecerPassword
	{
		public static void Map(WebApplication app, Estado estado)
		{
			// Body: RestablecerPassEntity {Cedula, Correo}; ResetPassword00 code sent, ResetPassword01 no match.
			app.MapPut("/api/RestablecerPassword", async (HttpContext ctx) =>
			{
				JsonObject cuerpo = await Estado.Cuerpo(ctx.Request);
				string cedula = Estado.Texto(cuerpo["Cedula"]);
				string correo = Estado.Texto(cuerpo["Correo"]);
				lock (estado.Candado)
				{
					JsonObject usuario = estado.Usuario(cedula);
					if (usuario == null || string.IsNullOrEmpty(correo) || !string.Equals(Estado.Texto(usuario["mail"]), correo, StringComparison.OrdinalIgnoreCase))
						return Results.Json(Estado.Mensaje("ResetPassword01", "La cédula y el correo no coinciden."));

					string codigo = Random.Shared.Next(100000, 1000000).ToString();
					usuario["codigoClave"] = codigo;
					ctx.Items[Seguridad.Usuario] = cedula;
					Console.WriteLine("Correo a " + correo + ": tu código para cambiar la contraseña es " + codigo);
					return Results.Json(Estado.Mensaje("ResetPassword00", "Te enviamos un código a tu correo."));
				}
			});

			// Body: RestablecerPassEntity {Cedula, Codigo, NuevaClave}; ResetPassword00 changed, ResetPassword02 wrong code.
			app.MapPost("/api/RestablecerPassword", async (HttpContext ctx) =>
			{
				JsonObject cuerpo = await Estado.Cuerpo(ctx.Request);
				string cedula = Seguridad.CedulaActual(ctx);
				string nueva = Estado.Texto(cuerpo["NuevaClave"]);
				lock (estado.Candado)
				{
					JsonObject usuario = estado.Usuario(cedula);
					string codigo = Estado.Texto(usuario["codigoClave"]);
					if (cedula != Estado.Texto(cuerpo["Cedula"]) || string.IsNullOrEmpty(codigo) || codigo != Estado.Texto(cuerpo["Codigo"]) || string.IsNullOrEmpty(nueva))
						return Results.Json(Estado.Mensaje("ResetPassword02", "El código no es válido."));

					usuario["clave"] = nueva;
					usuario.Remove("codigoClave");
					return Results.Json(Estado.Mensaje("ResetPassword00", "Tu contraseña fue cambiada."));
				}
			}).ConSesion();
		}
	}
}
