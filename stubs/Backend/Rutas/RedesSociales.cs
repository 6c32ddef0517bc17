// Replaces the services' social sign-in area: links between social accounts and users, the SMS
// code that proves a line (the "sent" SMS is written to this console) and device sign-in tokens.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace Backend
{
	public static class RutasRedesSociales
	{
		private const int MaximoEnviosSMS = 3;

		public static void Map(WebApplication app, Estado estado)
		{
			// Pending SMS codes by line: the code and how many times it was sent.
			Dictionary<string, (string codigo, int envios)> codigos = new Dictionary<string, (string, int)>();
			Random azar = new Random();

			// Sends a new code to the line (its console) unless the line already had too many.
			bool EnviarCodigo(string linea)
			{
				codigos.TryGetValue(linea, out var pendiente);
				if (pendiente.envios >= MaximoEnviosSMS)
					return false;
				string codigo = azar.Next(100000, 1000000).ToString();
				codigos[linea] = (codigo, pendiente.envios + 1);
				Console.WriteLine("SMS a " + linea + ": tu código de verificación es " + codigo);
				return true;
			}

			// Body: DataRedSocialEntity. 08 + login when linked, 07 when the e-mail is a user's, else 04.
			app.MapPost("/api/RedSocialValidar", async (HttpContext ctx) =>
			{
				JsonObject cuerpo = await Estado.Cuerpo(ctx.Request);
				lock (estado.Candado)
				{
					JsonObject usuario = estado.Lista("usuarios").OfType<JsonObject>().FirstOrDefault(u => Enlazado(u, cuerpo));
					if (usuario != null)
					{
						ctx.Items[Seguridad.Usuario] = Estado.Texto(usuario["cedula"]);
						return Results.Json(estado.RespuestaLogin(Estado.Texto(usuario["cedula"]), "SocialNetwork08"));
					}
					bool correoConocido = estado.Lista("usuarios").OfType<JsonObject>().Any(u => MismoCorreo(u, cuerpo));
					return Results.Json(new JsonObject { ["id_Mensaje"] = correoConocido ? "SocialNetwork07" : "SocialNetwork04", ["login"] = false });
				}
			});

			// Body: {Linea}. 01 sent, 02 too many codes for the line, 03 no such line.
			app.MapPost("/api/RedSocialCodigoSMS", async (HttpContext ctx) =>
			{
				JsonObject cuerpo = await Estado.Cuerpo(ctx.Request);
				string linea = Estado.Texto(cuerpo["Linea"])?.Replace("-", string.Empty);
				lock (estado.Candado)
				{
					if (estado.Linea(linea) == null)
						return Results.Json(Estado.Mensaje("SocialNetwork03", "La línea no está registrada."));
					if (!EnviarCodigo(linea))
						return Results.Json(Estado.Mensaje("SocialNetwork02", "Superaste el número de códigos."));
					return Results.Json(Estado.Mensaje("SocialNetwork01", "Código enviado."));
				}
			});

			// Body: DataRedSocialEntity with Linea and CodigoSMS. 00 links the account and logs in;
			// 04 no such line, 06 wrong code, 05 the line's owner has another e-mail.
			app.MapPost("/api/RedSocialValidarCodigo", async (HttpContext ctx) =>
			{
				JsonObject cuerpo = await Estado.Cuerpo(ctx.Request);
				string linea = Estado.Texto(cuerpo["Linea"])?.Replace("-", string.Empty);
				lock (estado.Candado)
				{
					JsonObject datosLinea = estado.Linea(linea);
					string codigo = null;
					if (datosLinea == null)
						codigo = "SocialNetwork04";
					else if (!codigos.TryGetValue(linea, out var pendiente) || pendiente.codigo != Estado.Texto(cuerpo["CodigoSMS"]))
						codigo = "SocialNetwork06";
					else if (!MismoCorreo(estado.Usuario(Estado.Texto(datosLinea["cedula"])), cuerpo))
						codigo = "SocialNetwork05";
					if (codigo != null)
						return Results.Json(new JsonObject { ["id_Mensaje"] = codigo, ["login"] = false });

					string cedula = Estado.Texto(datosLinea["cedula"]);
					JsonObject usuario = estado.Usuario(cedula);
					if (!(usuario["redesSociales"] is JsonArray enlaces))
						usuario["redesSociales"] = enlaces = new JsonArray();
					enlaces.Add(new JsonObject { ["tipo"] = cuerpo["TipoRedSocial"]?.DeepClone(), ["id"] = Estado.Texto(cuerpo["Id"]) });
					codigos.Remove(linea);
					ctx.Items[Seguridad.Usuario] = cedula;
					return Results.Json(estado.RespuestaLogin(cedula, "SocialNetwork00"));
				}
			});

			// Body: GetSMSRequest {linea, deviceId, token...}; answer: GetSMSResponse, without linea
			// when the line does not exist; 429 after too many codes.
			app.MapPost("/api/ObtenerSMS", async (HttpContext ctx) =>
			{
				JsonObject cuerpo = await Estado.Cuerpo(ctx.Request);
				string linea = Estado.Texto(cuerpo["linea"])?.Replace("-", string.Empty);
				lock (estado.Candado)
				{
					if (estado.Linea(linea) == null)
						return Results.Json(new JsonObject { ["linea"] = null, ["deviceId"] = cuerpo["deviceId"]?.DeepClone() });
					if (!EnviarCodigo(linea))
						return Results.StatusCode(StatusCodes.Status429TooManyRequests);
					return Results.Json(new JsonObject { ["linea"] = linea, ["deviceId"] = cuerpo["deviceId"]?.DeepClone(), ["fechaMaximaActivacion"] = DateTime.Now.AddMinutes(10).ToString("yyyy-MM-dd HH:mm") });
				}
			});

			// Body: VerifySMSRequest {linea, deviceId, codigo, token of one network}; answer:
			// VerifySMSResponse. The right code links the device to that network for the line's
			// owner (tokensDispositivo) and logs in; else SocialNetwork06.
			app.MapPost("/api/VerificarSMS", async (HttpContext ctx) =>
			{
				JsonObject cuerpo = await Estado.Cuerpo(ctx.Request);
				string linea = Estado.Texto(cuerpo["linea"])?.Replace("-", string.Empty);
				string deviceId = Estado.Texto(cuerpo["deviceId"]);
				string red = new[] { "Facebook", "Twitter", "Google" }.FirstOrDefault(r => !string.IsNullOrEmpty(Estado.Texto(cuerpo["token" + r])));
				lock (estado.Candado)
				{
					if (linea == null || red == null || string.IsNullOrEmpty(deviceId) || !codigos.TryGetValue(linea, out var pendiente) || pendiente.codigo != Estado.Texto(cuerpo["codigo"]))
						return Results.Json(new JsonObject { ["respuesta"] = new JsonObject { ["Codigo"] = "SocialNetwork06", ["Message"] = "Código incorrecto." }, ["cliente"] = null });
					codigos.Remove(linea);
					string cedula = Estado.Texto(estado.Linea(linea)["cedula"]);
					JsonArray tokens = estado.Lista("tokensDispositivo");
					foreach (JsonNode anterior in tokens.OfType<JsonObject>().Where(t => Estado.Texto(t["deviceId"]) == deviceId && Estado.Texto(t["redSocial"]) == red).ToList())
						tokens.Remove(anterior);
					tokens.Add(new JsonObject { ["deviceId"] = deviceId, ["redSocial"] = red, ["cedula"] = cedula, ["token"] = Estado.Texto(cuerpo["token" + red]) });
					ctx.Items[Seguridad.Usuario] = cedula;
					return Results.Json(new JsonObject { ["respuesta"] = new JsonObject { ["Codigo"] = "SocialNetwork00" }, ["cliente"] = estado.RespuestaLogin(cedula, "SocialNetwork00") });
				}
			});

			// Body: AvailableTokenRequest {deviceId, redSocial}; answer: AvailableTokenResponse,
			// with the client logged in when the device holds a token for that network.
			app.MapPost("/api/TokenDisponible", async (HttpContext ctx) =>
			{
				JsonObject cuerpo = await Estado.Cuerpo(ctx.Request);
				lock (estado.Candado)
				{
					JsonObject token = estado.Lista("tokensDispositivo").OfType<JsonObject>().FirstOrDefault(t =>
						Estado.Texto(t["deviceId"]) == Estado.Texto(cuerpo["deviceId"]) && Estado.Texto(t["redSocial"]) == Estado.Texto(cuerpo["redSocial"]));
					if (token == null)
						return Results.Json(new JsonObject { ["respuesta"] = new JsonObject { ["Codigo"] = "TokenNoDisponible" }, ["cliente"] = null });
					string cedula = Estado.Texto(token["cedula"]);
					ctx.Items[Seguridad.Usuario] = cedula;
					return Results.Json(new JsonObject { ["respuesta"] = new JsonObject { ["Codigo"] = "TokenDisponible" }, ["cliente"] = estado.RespuestaLogin(cedula, "Authentication00") });
				}
			});
		}

		private static bool Enlazado(JsonObject usuario, JsonObject cuerpo)
		{
			return (usuario["redesSociales"] as JsonArray ?? new JsonArray()).OfType<JsonObject>().Any(r =>
				Estado.Texto(r["tipo"]) == Estado.Texto(cuerpo["TipoRedSocial"]) && Estado.Texto(r["id"]) == Estado.Texto(cuerpo["Id"]));
		}

		private static bool MismoCorreo(JsonObject usuario, JsonObject cuerpo)
		{
			string correo = Estado.Texto(cuerpo["Email"]);
			return usuario != null && !string.IsNullOrEmpty(correo) && string.Equals(Estado.Texto(usuario["mail"]), correo, StringComparison.OrdinalIgnoreCase);
		}
	}
}
