using System.Data;
using MySqlConnector;

namespace PropertyFuzeData
{
    public class Client
    {
        /// <summary>
        /// The clients of the billing database: ClientID, CompanyName, RentManagerAccountID and
        /// RentManagerRestURL. Inactive clients are left out unless includeInactive is set.
        /// </summary>
        public DataTable GetClients(string connectionString, bool includeInactive)
        {
            using MySqlConnection connection = new MySqlConnection(connectionString);
            connection.Open();
            using MySqlCommand command = new MySqlCommand("SELECT ClientID, CompanyName, RentManagerAccountID, RentManagerRestURL FROM Client WHERE IsActive OR @IncludeInactive ORDER BY ClientID", connection);
            command.Parameters.AddWithValue("@IncludeInactive", includeInactive);
            using MySqlDataReader reader = command.ExecuteReader();
            DataTable clients = new DataTable();
            clients.Load(reader);
            return clients;
        }
    }
}
