/*
 * Checks that pipe-separated config rows become filled package markup. One test runs the program's
 * entry point on temporary files and checks each row's package in order. The other calls
 * NormalizeRow directly to check which source and destination elements each connection name
 * yields, and that a custom separator is honoured.
 */
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace FileGenerator.Tests
{
    public class FileGeneratorTests
    {
        [Fact]
        public void MainWritesOneFilledPackagePerConfigRowInOrder()
        {
            var dir = Directory.CreateTempSubdirectory().FullName;
            var config = Path.Combine(dir, "Config.txt");
            var output = Path.Combine(dir, "Output.txt");
            // The blank middle row is expected to produce no package, so only two packages should
            // follow.
            File.WriteAllLines(config, new[] { "NZ_DW|ADMIN.CUSTOMER|SQL_STAGE|dbo.Customer", "", "SQL_STAGE|dbo.Orders|NZ_DW|ADMIN.ORDERS" });

            // Main takes a string array, which has to be wrapped in an object array to be passed
            // as its single argument.
            typeof(BIMLFileGenerator).Assembly.EntryPoint.Invoke(null, new object[] { new[] { config, output } });

            // Splitting two packages on their closing tag gives three pieces: the two packages and
            // whatever trails the second.
            var packages = File.ReadAllText(output).Split("</Package>");
            Assert.Equal(3, packages.Length);
            Assert.Contains("<OdbcSource Name=\"Source\" Connection=\"NZ_DW\"", packages[0]);
            Assert.Contains("FROM ADMIN.CUSTOMER", packages[0]);
            Assert.Contains("<OleDbDestination Name=\"Destination\" ConnectionName=\"SQL_STAGE\"", packages[0]);
            Assert.Contains("Table=\"dbo.Customer\"", packages[0]);
            Assert.Contains("<OleDbSource Name=\"Source\" ConnectionName=\"SQL_STAGE\"", packages[1]);
            Assert.Contains("FROM dbo.Orders", packages[1]);
            Assert.Contains("<OdbcDestination Name=\"Destination\" Connection=\"NZ_DW\"", packages[1]);
            Assert.Contains("Table=\"ADMIN.ORDERS\"", packages[1]);
            // No '@' character may remain anywhere in the output.
            Assert.DoesNotContain("@", string.Concat(packages));
        }

        [Fact]
        public void NormalizeRowPicksTemplateByConnectionNamesAndSplitsOnSplitor()
        {
            var generator = new BIMLFileGenerator();
            // Names starting with NZ expect Odbc elements and names starting with SQL expect OleDb
            // elements, tried in all four pairings.
            foreach (var (row, source, destination) in new[] {
                ("NZA|src|NZB|dest", "OdbcSource", "OdbcDestination"),
                ("NZA|src|SQLB|dest", "OdbcSource", "OleDbDestination"),
                ("SQLA|src|NZB|dest", "OleDbSource", "OdbcDestination"),
                ("SQLA|src|SQLB|dest", "OleDbSource", "OleDbDestination") })
            {
                var result = generator.NormalizeRow(row);
                Assert.Single(Regex.Matches(result, "<Package "));
                Assert.Contains("<" + source + " ", result);
                Assert.Contains("<" + destination + " ", result);
            }

            // An unrecognised connection name, or a row with only three fields, yields an empty
            // string.
            Assert.Equal(string.Empty, generator.NormalizeRow("ORA|src|SQLB|dest"));
            Assert.Equal(string.Empty, generator.NormalizeRow("NZA|src|SQLB"));

            // The second argument supplies the separator characters, so semicolons split the row
            // in place of pipes.
            var split = generator.NormalizeRow("NZA;src;SQLB;dest", new[] { ';' });
            Assert.Contains("Connection=\"NZA\"", split);
            // The '<' right after the table name shows nothing is appended to the FROM clause.
            Assert.Contains("FROM src<", split);
            Assert.Contains("ConnectionName=\"SQLB\"", split);
            Assert.Contains("Table=\"dest\"", split);
        }
    }
}
