// Stand-in for the Rent Manager REST server, which can't be had here: a small working replacement that answers
// only the two calls PropertyFuzeData makes. It loads its records from the JSON file given as --Data at start
// (ChargeTypes, RecurringCharges, Locations) and computes its answers from them.
// Start: dotnet run --project stubs/RentManager -- --Data "$PWD/stubs/sample.json" --urls http://127.0.0.1:5080
using System.Text.Json;

WebApplicationBuilder builder = WebApplication.CreateBuilder(args);
WebApplication app = builder.Build();
RentManagerData data = JsonSerializer.Deserialize<RentManagerData>(File.ReadAllText(builder.Configuration["Data"]!), JsonSerializerOptions.Web)!;

// The recurring charges active on activeAsOfDate (FromDate empty or on or before it, ToDate empty or on or
// after it), each with its ChargeType embedded only when includeChargeType is set.
app.MapGet("/RecurringCharges", (DateOnly activeAsOfDate, bool? includeChargeType) => data.RecurringCharges
    .Where(c => (c.FromDate == null || DateOnly.FromDateTime(c.FromDate.Value) <= activeAsOfDate)
        && (c.ToDate == null || DateOnly.FromDateTime(c.ToDate.Value) >= activeAsOfDate))
    .Select(c => c with { ChargeType = includeChargeType == true ? data.ChargeTypes.FirstOrDefault(t => t.ChargeTypeID == c.ChargeTypeID) : null }));

// Every location, with whether it is enabled.
app.MapGet("/Locations", () => data.Locations);

app.Run();

record ChargeType(int ChargeTypeID, string Description);
record RecurringCharge(int EntityKeyID, DateTime? FromDate, DateTime? ToDate, decimal Amount, int ChargeTypeID, ChargeType? ChargeType);
record Location(int LocationID, string FriendlyName, bool IsEnabled);
record RentManagerData(List<ChargeType> ChargeTypes, List<RecurringCharge> RecurringCharges, List<Location> Locations);
