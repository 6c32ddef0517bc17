using SQLite;
using System;

namespace PrivoTec.Entity.Welcome
{
    /// <summary>
    /// SQLite row recording whether first start is complete.
    /// </summary>
    public class FirtsStart
    {
        /// <summary>
        /// Identificador del registro
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int IDFirtsStart { get; set; }

        /// <summary>
        /// Guarda una atributo para establecer si se completo el inicio inicial
        /// </summary>
        public bool IsInitial { get; set; }

        /// <summary>
        /// Almacena de forma local la fecha
        /// </summary>
        private DateTime FechaLocal;

        /// <summary>
        /// Convierte al hora local la fecha de la anotación
        /// </summary>
        public DateTime Fecha
        {
            // A date read back from SQLite has an Unspecified kind; it was stored as local time.
            get
            {
                return getLocalTime(FechaLocal);
            }
            set
            {
                FechaLocal = value;
            }
        }

        /// <summary>
        /// Convierte un valor de la entidad en un string
        /// </summary>
        /// <returns>Retorna un string con los valores de la entidad concatenados</returns>
        public override string ToString()
        {
            // Prints the converted local Fecha, not the stored FechaLocal, despite the label.
            return string.Format("IDFirtsStart: {0}, FirtsStart: {1}, FechaLocal: {2}", IDFirtsStart, IsInitial, Fecha.ToString());
        }

        /// <summary>
        /// Método que convierte una fecha a hora local
        /// </summary>
        /// <param name="convertedDate">Fecha que se convertira a hora local</param>
        /// <returns>Retorna la fecha convertida de acuerdo a la hora local</returns>
        private DateTime getLocalTime(DateTime convertedDate)
        {
            if (convertedDate.Kind == DateTimeKind.Unspecified)
                return DateTime.SpecifyKind(convertedDate, DateTimeKind.Local);
            return convertedDate.ToLocalTime();
        }
    }
}
