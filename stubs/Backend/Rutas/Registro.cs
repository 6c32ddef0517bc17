// Replaces the services' registration area: new users (one per document) and the terms they accept.
using System.Linq;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace Backend
{
	public static class RutasRegistro
	{
		public static void Map(WebApplication app, Estado estado)
		{
			// Body: RegistroUsuarioEntity. Registro00 registered (the user can log in with the
			// document and Clave), Registro01 the document is already registered, Registro02 data missing.
			app.MapPost("/api/RegistroUsuario", async (HttpContext ctx) =>
			{
				JsonObject cuerpo = await Estado.Cuerpo(ctx.Request);
				string documento = Estado.Texto(cuerpo["NumeroDocumento"])?.Trim();
				if (new[] { "Nombres", "PrimerApellido", "NumeroDocumento", "Correo", "Clave" }.Any(c => string.IsNullOrWhiteSpace(Estado.Texto(cuerpo[c]))))
					return Results.Json(Estado.Mensaje("Registro02", "Faltan datos."));
				lock (estado.Candado)
				{
					if (estado.Usuario(documento) != null)
						return Results.Json(Estado.Mensaje("Registro01", "El documento ya está registrado."));
					estado.Lista("usuarios").Add(new JsonObject
					{
						["cedula"] = documento,
						["clave"] = Estado.Texto(cuerpo["Clave"]),
						["tipoDocumento"] = Estado.Texto(cuerpo["TipoDocumento"]),
						["nombre"] = Estado.Texto(cuerpo["Nombres"]),
						["apellido"] = (Estado.Texto(cuerpo["PrimerApellido"]) + " " + Estado.Texto(cuerpo["SegundoApellido"])).Trim(),
						["mail"] = Estado.Texto(cuerpo["Correo"]),
						["redesSociales"] = new JsonArray()
					});
					return Results.Json(Estado.Mensaje("Registro00", "Usuario registrado."));
				}
			});

			// ?id=Enumeradores.UrlTerminosyCondiciones; answer: TerminosyCondicionesEntity.
			app.MapGet("/api/TerminosCondiciones", (HttpContext ctx) =>
			{
				lock (estado.Candado)
				{
					JsonObject terminos = estado.Lista("terminosCondiciones").OfType<JsonObject>().FirstOrDefault(t => Estado.Texto(t["id"]) == ctx.Request.Query["id"].ToString());
					return terminos == null ? Results.NotFound() : Results.Json(terminos.DeepClone());
				}
			});
		}
	}
}
