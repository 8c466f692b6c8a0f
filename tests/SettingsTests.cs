/*
 * Checks that the FunctionsWrapper readers turn stored JSON back into settings objects and fall
 * back to defaults on blank or malformed text. Stored wraps either a ready string or an object
 * serialized with Newtonsoft.Json into the C_DBServiceConfig record the readers take.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using SydaNix;
using Xunit;

namespace Backend.Tests
{
    /// <summary>
    /// Settings the configuration program stores as JSON and the service reads back.
    /// </summary>
    public class SettingsTests
    {
        /// <summary>
        /// A string is stored as it is, so tests can feed raw or broken JSON; any other value is
        /// serialized first.
        /// </summary>
        private static C_DBServiceConfig Stored(object value)
        {
            return new C_DBServiceConfig { value = value as string ?? JsonConvert.SerializeObject(value) };
        }

        [Fact]
        public void StoredSettingsReadBack()
        {
            var imports = new ImportSettings();
            imports.imports.Add(new Import { active = true, intervalMinutes = 15 });
            var readImports = FunctionsWrapper.GetImportSettings(Stored(imports));
            Assert.True(Assert.Single(readImports.imports).active);
            Assert.Equal(15, readImports.imports[0].intervalMinutes);

            // Six slots, five file exports followed by one database export; slot 5 must come back
            // as the derived type.
            var exports = new List<object> { new ExportSettings { active = true, exportFileName = "out.csv" }, new ExportSettings(), new ExportSettings(), new ExportSettings(), new ExportSettings(), new DatabaseExportSettings() };
            var readExports = FunctionsWrapper.GetExportSettings(Stored(exports));
            Assert.Equal(6, readExports.Count);
            Assert.Equal("out.csv", ((ExportSettings)readExports[0]).exportFileName);
            Assert.IsType<DatabaseExportSettings>(readExports[5]);

            var picture = FunctionsWrapper.GetOnlinePictureConfiguration(Stored(new OnlinePictureConfiguration { token = "t1", linkValidDays = 7 }));
            Assert.Equal("t1", picture.token);
            Assert.Equal(7, picture.linkValidDays);

            Assert.Equal("w1", FunctionsWrapper.GetWalletConfiguration(Stored(new WalletConfiguration { token = "w1" })).token);
        }

        [Fact]
        public void BlankOrBrokenSettingsGiveDefaults()
        {
            // An empty value gives five default imports, while malformed JSON gives an empty list,
            // so the two cases differ.
            Assert.Equal(5, FunctionsWrapper.GetImportSettings(Stored("")).imports.Count);
            Assert.Empty(FunctionsWrapper.GetImportSettings(Stored("{broken")).imports);

            // a single legacy export object becomes slot 0, the rest are padded with defaults
            var legacy = FunctionsWrapper.GetExportSettings(Stored(new ExportSettings { exportFileName = "old.csv" }));
            Assert.Equal(6, legacy.Count);
            Assert.Equal("old.csv", ((ExportSettings)legacy[0]).exportFileName);
            Assert.IsType<DatabaseExportSettings>(legacy[5]);
            // Broken export text still yields all six slots.
            Assert.Equal(6, FunctionsWrapper.GetExportSettings(Stored("{broken")).Count);

            // Broken picture and wallet settings give an empty token, not null.
            Assert.Equal("", FunctionsWrapper.GetOnlinePictureConfiguration(Stored("{broken")).token);
            Assert.Equal("", FunctionsWrapper.GetWalletConfiguration(Stored("[1,")).token);
        }
    }
}
