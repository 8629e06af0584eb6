/*
 * Runs the built billing program as a child process under each setting of ENHANCED_BILLING and
 * compares a one-line summary of every invoice it prints against a fixed list. RunBilling starts
 * the process, requires exit code zero, cuts the indented JSON invoices out of standard output and
 * flattens each to "AccountID Comment: details".
 */
using System.Diagnostics;
using System.Text.Json;

namespace Billing.Tests
{
    /// <summary>
    /// Runs the built program against MariaDB and the Rent Manager stand-in on the sample data (bash stubs/start).
    /// </summary>
    public class BillingRunTests
    {
        [Fact]
        public void EnhancedRunPrintsOneInvoicePerLocationPropertyAndCostCode()
        {
            // Order matters, because the two sequences are compared element by element.
            Assert.Equal(new[]
            {
                "501 Location: North Office\r\n\r\n\r\n: MailFuze Mailing Fees: 2 mailings 1.50, MailFuze Subscription 22.00",
                "501 Location: North Office\r\nProperty: Maple Court\r\nCost Code: MC-100\r\n: MailFuze Mailing Fees: 1 mailing 1.35",
                "501 Location: South Office\r\n\r\n\r\n: MailFuze Mailing Fees: 1 mailing 0.50",
                "502 Subscription Fees: MailFuze Basic Plan 45.00"
            }, RunBilling("true"));
        }

        [Fact]
        public void PlainRunPrintsOneMonthlyInvoicePerClientWithCharges()
        {
            // Account 501's plain line adds up its enhanced mailing lines: 2 + 1 + 1 mailings, and
            // 1.50 + 1.35 + 0.50 = 3.35.
            Assert.Equal(new[]
            {
                "501 Alvinex Monthly Invoice: MailFuze Mailing Fees: 4 mailings 3.35, MailFuze Subscription 22.00",
                "502 Alvinex Monthly Invoice: MailFuze Basic Plan 45.00"
            }, RunBilling("false"));
        }

        // Runs the program with ENHANCED_BILLING set and describes each invoice it prints as
        // "AccountID Comment: line Comment UnitCost, ...".
        private static List<string> RunBilling(string enhancedBilling)
        {
            ProcessStartInfo start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Billing.dll")) { RedirectStandardOutput = true };
            start.Environment["ENHANCED_BILLING"] = enhancedBilling;
            using Process process = Process.Start(start)!;
            // Reading all output before waiting keeps a full output pipe from stalling the child.
            string output = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            Assert.Equal(0, process.ExitCode);

            // Each invoice is printed as indented JSON, from a line "{" to a line "}".
            List<string> invoices = new List<string>();
            string json = string.Empty;
            foreach (string line in output.Split('\n'))
            {
                // Only unindented braces match, so nested detail objects stay inside the current
                // invoice. TrimEnd drops the "\r" that Split('\n') leaves on CRLF output.
                if (line.TrimEnd() == "{") json = string.Empty;
                json += line + "\n";
                if (line.TrimEnd() != "}") continue;
                JsonElement invoice = JsonDocument.Parse(json).RootElement;
                // UnitCost is written from its raw JSON text, so 22.00 keeps both decimals.
                IEnumerable<string> details = invoice.GetProperty("InvoiceDetails").EnumerateArray().Select(d => $"{d.GetProperty("Comment").GetString()} {d.GetProperty("UnitCost")}");
                invoices.Add($"{invoice.GetProperty("AccountID")} {invoice.GetProperty("Comment").GetString()}: {string.Join(", ", details)}");
            }
            return invoices;
        }
    }
}
