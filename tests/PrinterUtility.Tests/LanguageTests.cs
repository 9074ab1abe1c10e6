/*
 * Scans every .cs file under src for literal keys passed to FindResource or SetResourceReference.
 * It then loads the en-US, zh-TW and zh-CN dictionaries and requires each to hold all those keys
 * and the same sorted key list as en-US.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Xunit;

namespace PrinterUtility.Tests
{
    public class LanguageTests
    {
        [Fact]
        public void EachLanguageHoldsEveryKeyTheCodeLooksUp()
        {
            // The repository root is the first folder above the test output that holds the program.
            DirectoryInfo root = new DirectoryInfo(System.AppDomain.CurrentDomain.BaseDirectory);
            // Walks up from the output folder; if no ancestor holds the project file, Parent
            // becomes null and the loop throws.
            while (!File.Exists(Path.Combine(root.FullName, "src", "PrinterUtility.csproj")))
            {
                root = root.Parent;
            }
            string src = Path.Combine(root.FullName, "src");

            // FindResource throws on a key no dictionary holds; SetResourceReference shows nothing.
            Regex lookup = new Regex("FindResource\\(\"([^\"]+)\"\\)|SetResourceReference\\([^,]+,\\s*\"([^\"]+)\"\\)");
            // Only one of the two regex groups matches per hit, so whichever succeeded gives the
            // key.
            var keys = Directory.GetFiles(src, "*.cs", SearchOption.AllDirectories)
                .SelectMany(f => lookup.Matches(File.ReadAllText(f)).Cast<Match>())
                .Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Value)
                .Distinct().ToList();
            Assert.NotEmpty(keys);

            XNamespace x = "http://schemas.microsoft.com/winfx/2006/xaml";
            var sets = new[] { "en-US", "zh-TW", "zh-CN" }.Select(name =>
                XDocument.Load(Path.Combine(src, "Language", name + ".xaml")).Root.Elements()
                    .Select(e => (string)e.Attribute(x + "Key")).OrderBy(k => k).ToList()).ToList();

            foreach (var set in sets)
            {
                Assert.Empty(keys.Except(set));
                Assert.Equal(sets[0], set);
            }
        }
    }
}
