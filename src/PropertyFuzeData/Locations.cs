using System.Data;

namespace PropertyFuzeData
{
    public class Locations
    {
        private record Location(int LocationID, string FriendlyName, bool IsEnabled);

        /// <summary>
        /// The enabled locations of the Rent Manager REST server at url, as LocationID (int) and
        /// LocationFriendlyName (string).
        /// </summary>
        public DataTable GetEnabledLocations(string url, string reference)
        {
            DataTable locations = new DataTable();
            locations.Columns.Add("LocationID", typeof(int));
            locations.Columns.Add("LocationFriendlyName", typeof(string));
            foreach (Location location in RentManagerRest.Get<List<Location>>(url, "Locations", reference).Where(l => l.IsEnabled))
            {
                locations.Rows.Add(location.LocationID, location.FriendlyName);
            }
            return locations;
        }
    }
}
