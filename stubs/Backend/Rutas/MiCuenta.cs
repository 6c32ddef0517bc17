// Replaces the services' account area: departments, towns, bill delivery methods and types, and
// the update of the signed-in user's account data.
using System.Linq;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace Backend
{
	public static class RutasMiCuenta
	{
		public static void Map(WebApplication app, Estado estado)
		{
			// List<DepartamentoEntity> {id, departamento}.
			app.MapGet("/api/Departamentos", () =>
			{
				lock (estado.Candado)
					return Results.Json(estado.Lista("departamentos").DeepClone());
			}).ConSesion();

			// ?departamento=id; List<MunicipioEntity> {id, nombremunicipio, Departamento}.
			app.MapGet("/api/Municipios", (string departamento) =>
			{
				lock (estado.Candado)
					return Results.Json(new JsonArray(estado.Lista("municipios").OfType<JsonObject>()
						.Where(m => Estado.Texto(m["Departamento"]) == departamento).Select(m => m.DeepClone()).ToArray()));
			}).ConSesion();

			// MetodoEntregaTipoFacturaEntity {metodoEntrega: [{id, metodo_Entrega}], tipoFactura: [{id, tipo_Factura}]}.
			app.MapGet("/api/MetodoEntregaTipoFactura", () =>
			{
				lock (estado.Candado)
					return Results.Json(new JsonObject { ["metodoEntrega"] = estado.Lista("metodosEntrega").DeepClone(), ["tipoFactura"] = estado.Lista("tiposFactura").DeepClone() });
			}).ConSesion();

			// Body: MiCuentaUpdateEntity of the caller; answer MensajesAppEntity: UpdateAccount00 saved,
			// UpdateAccount01 wrong e-mail, UpdateAccount02 the town is not in the department.
			app.MapPut("/api/MiCuenta", async (HttpContext ctx) =>
			{
				JsonObject cuerpo = await Estado.Cuerpo(ctx.Request);
				string correo = Estado.Texto(cuerpo["Correo"]) ?? string.Empty;
				string departamento = Estado.Texto(cuerpo["CodigoDepartamento"]);
				string ciudad = Estado.Texto(cuerpo["CodigoCiudad"]);
				lock (estado.Candado)
				{
					int arroba = correo.IndexOf('@');
					if (arroba < 1 || correo.LastIndexOf('.') < arroba + 2 || correo.EndsWith("."))
						return Results.Json(Estado.Mensaje("UpdateAccount01", "El correo electrónico no es válido."));
					if (!estado.Lista("municipios").OfType<JsonObject>().Any(m => Estado.Texto(m["id"]) == ciudad && Estado.Texto(m["Departamento"]) == departamento))
						return Results.Json(Estado.Mensaje("UpdateAccount02", "La ciudad no pertenece al departamento."));

					JsonObject usuario = estado.Usuario(Seguridad.CedulaActual(ctx));
					usuario["mail"] = correo;
					usuario["direccion"] = Estado.Texto(cuerpo["Direccion"]);
					usuario["telefono"] = Estado.Texto(cuerpo["TelefonoFijo"]);
					usuario["departamentoId"] = departamento;
					usuario["ciudadId"] = ciudad;
					return Results.Json(Estado.Mensaje("UpdateAccount00", "Tus datos fueron actualizados."));
				}
			}).ConSesion();
		}
	}
}
