/*
 * Reads and writes the PostgreSQL gcam database through Npgsql. Each public method opens its own
 * connection through Open, runs one parameterized command and disposes both when it ends, so no
 * connection is shared between calls. Both queries start with GcamColumns and map their rows
 * through Read, which takes the five columns by position into Gcam objects. The SELECT list and
 * Read's indexes must therefore change together. Subscribe runs no query and writes one row into
 * requests instead.
 */
using GCamator.Classes.Local;
using GCamator.Classes.Models;
using Npgsql;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace GCamator.Classes.DbConnect.DbTool
{
    /// <summary>
    /// The gcam database: every gcam, the gcam for one phone, and requests for phones without one.
    /// </summary>
    public static class Tool
    {
        /// <summary>
        /// The column order sets the indexes Read uses: 0 id, 1 manufacturer, 2 model, 3
        /// android_version, 4 app_version. The queries append their own clauses after it.
        /// </summary>
        const string GcamColumns = "SELECT id, manufacturer, model, android_version, app_version FROM gcams";

        public static async Task<IList<Gcam>> GetGcamsAsync()
        {
            // await using disposes the command before the connection, in reverse order of
            // declaration, and only after Read has returned.
            await using var connection = await Open();
            await using var command = new NpgsqlCommand(GcamColumns, connection);

            return await Read(command);
        }

        /// <summary>
        /// The newest gcam for the phone, its maker compared without case; null when there is none.
        /// </summary>
        public static async Task<Gcam> GetGcam(string manufacturer, string model, string androidVersion)
        {
            await using var connection = await Open();
            // ORDER BY id DESC LIMIT 1 keeps only the highest id. For example, if rows 4 and 9
            // both match, row 9 is returned. Only the maker is lowered, so model and version must
            // match exactly.
            await using var command = new NpgsqlCommand(GcamColumns + " WHERE lower(manufacturer) = lower(@manufacturer) AND model = @model AND android_version = @androidVersion ORDER BY id DESC LIMIT 1", connection);
            command.Parameters.AddWithValue("manufacturer", manufacturer);
            command.Parameters.AddWithValue("model", model);
            command.Parameters.AddWithValue("androidVersion", androidVersion);

            // An empty result becomes null through FirstOrDefault.
            return (await Read(command)).FirstOrDefault();
        }

        public static async Task Subscribe(string manufacturer, string model, string androidVersion, string guid)
        {
            await using var connection = await Open();
            await using var command = new NpgsqlCommand("INSERT INTO requests (manufacturer, model, android_version, guid) VALUES (@manufacturer, @model, @androidVersion, @guid)", connection);
            command.Parameters.AddWithValue("manufacturer", manufacturer);
            command.Parameters.AddWithValue("model", model);
            command.Parameters.AddWithValue("androidVersion", androidVersion);
            command.Parameters.AddWithValue("guid", guid);

            await command.ExecuteNonQueryAsync();
        }

        static async Task<NpgsqlConnection> Open()
        {
            var connection = new NpgsqlConnection(Const.ConnectionString);
            await connection.OpenAsync();
            return connection;
        }

        /// <summary>
        /// Reads every row into memory before returning. GetString throws on a NULL value, so each
        /// of the four text columns must hold a value in every row read.
        /// </summary>
        static async Task<IList<Gcam>> Read(NpgsqlCommand command)
        {
            var gcams = new List<Gcam>();
            await using var reader = await command.ExecuteReaderAsync();

            while (await reader.ReadAsync())
            {
                // ManufacturerLowerString repeats column 1 in lower case. Matching code can then
                // compare against it without lowering the name each time.
                gcams.Add(new Gcam
                {
                    Id = reader.GetInt32(0),
                    Manufacturer = reader.GetString(1),
                    Model = reader.GetString(2),
                    AndroidVersion = reader.GetString(3),
                    AppVersion = reader.GetString(4),
                    ManufacturerLowerString = reader.GetString(1).ToLower(),
                });
            }

            return gcams;
        }
    }
}
