/*
 * Checks that every resource name the source code uses exists. It finds the solution root,
 * collects each "Prefix.Name" reference in .cs and .xaml files under the listed folders, and
 * asserts that each Name resolves to a non-empty string through the resource class's static
 * ResourceManager.
 */
using System;
using System.IO;
using System.Linq;
using System.Resources;
using System.Text.RegularExpressions;
using Xunit;

namespace Intel.Widi.MediaShare.Tests
{
    public class ResourceTests
    {
        [Theory]
        [InlineData("MainResources", typeof(Client.Lang.MainResources), "Intel.Widi.MediaShare.Client")]
        [InlineData("ViewResources", typeof(Client.Lang.ViewResources), "Intel.Widi.MediaShare.Client")]
        [InlineData("MainResources", typeof(FlexServices.Components.Resources.MainResources), "Intel.FlexServices.Components.Extensions", "Intel.FlexServices.Components.Converters")]
        [InlineData("ErrorResources", typeof(FlexServices.Components.Resources.ErrorResources), "Intel.FlexServices.Components.Extensions", "Intel.FlexServices.Components.Converters")]
        public void EveryTextTheCodeNamesIsInTheResources(string prefix, Type resources, params string[] folders)
        {
            var root = AppDomain.CurrentDomain.BaseDirectory;
            // The search climbs parent directories from the test's output folder until it reaches
            // the one holding the solution file.
            while (!File.Exists(Path.Combine(root, "IntelWidiMediaShare.sln")))
            {
                root = Path.GetDirectoryName(root.TrimEnd(Path.DirectorySeparatorChar));
            }

            var manager = (ResourceManager)resources.GetProperty("ResourceManager").GetValue(null);
            // Folder names act as prefixes. Designer files and obj folders are skipped because
            // generated code is not what is being checked.
            var names = folders.SelectMany(folder => Directory.GetDirectories(root, folder + "*"))
                .SelectMany(directory => Directory.GetFiles(directory, "*.*", SearchOption.AllDirectories))
                .Where(file => (file.EndsWith(".cs") || file.EndsWith(".xaml")) && !file.EndsWith(".Designer.cs") && !file.Contains(Path.DirectorySeparatorChar + "obj" + Path.DirectorySeparatorChar))
                .SelectMany(file => Regex.Matches(File.ReadAllText(file), @"\b" + Regex.Escape(prefix) + @"\.(\w+)").Cast<Match>())
                .Select(match => match.Groups[1].Value)
                .Where(name => name != "ResourceManager")
                .Distinct()
                .ToList();

            // A pattern that matched nothing would otherwise pass without checking anything.
            Assert.NotEmpty(names);
            Assert.Empty(names.Where(name => string.IsNullOrEmpty(manager.GetString(name))));
        }
    }
}
