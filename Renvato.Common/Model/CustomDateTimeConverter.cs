using Newtonsoft.Json.Converters;

namespace Renvato.Common.Model
{
    /// <summary>
    /// Writes and reads Result.Date in one fixed format, with its UTC offset.
    /// </summary>
    public class CustomDateTimeConverter : IsoDateTimeConverter
    {
        public CustomDateTimeConverter()
        {
            DateTimeFormat = "yyyy-MM-dd HH:mm:ss zzz";
        }
    }
}
