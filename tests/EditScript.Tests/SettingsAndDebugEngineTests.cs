/*
 * Checks the settings facade and the debug engine against the one plug-in instance shared by every
 * test in the "PlugIn" collection. xUnit runs the tests of a collection one after another, so each
 * test may change the plug-in's stored settings or the engine's state without another test
 * changing them at the same time. Values written through PersistentSettings are read back through
 * the facade or straight from HostJoin.PlugIn.Settings, which shows that both views use the same
 * store.
 */
using System.Collections.Generic;
using System.Drawing;
using Utility;
using Xunit;

namespace EditScript.Tests
{
    [Collection("PlugIn")]
    public class SettingsAndDebugEngineTests
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so this check runs before each one and fails
        /// early if the shared plug-in was never loaded.
        /// </summary>
        public SettingsAndDebugEngineTests()
        {
            Assert.NotNull(HostJoin.PlugIn);
        }

        [Fact]
        public void SettingsFacadeStoresInThePlugInSettingsAndClampsWhatItMust()
        {
            // 80 is above the cap, and the getter returns 50, so out-of-range counts are limited
            // rather than rejected.
            PersistentSettings.MRUCount = 80;
            Assert.Equal(50, PersistentSettings.MRUCount);
            // A tab stop of 0 is raised to 1, the lower bound.
            PersistentSettings.Editor_SyntaxSettings_TabStops = 0;
            Assert.Equal(1, PersistentSettings.Editor_SyntaxSettings_TabStops);

            PersistentSettings.BreakPointViewerLocation = new Point(12, 34);
            // The raw settings key has the same name as the facade property, so the value can be
            // read back without the facade.
            Assert.Equal(new Point(12, 34), HostJoin.PlugIn.Settings.GetPoint("BreakPointViewerLocation", Point.Empty));
            PersistentSettings.Editor_BackColor = Color.FromArgb(255, 1, 2, 3);
            // Colours are compared by ToArgb because Color equality also compares how the colour
            // was created, not only its channels.
            Assert.Equal(Color.FromArgb(255, 1, 2, 3).ToArgb(), PersistentSettings.Editor_BackColor.ToArgb());
        }

        [Fact]
        public void ParseEnumReadsTheStoredNameAndFallsBackOnlyWhenEmpty()
        {
            // An empty stored string gives the fallback, Friday here.
            HostJoin.PlugIn.Settings.SetString("Test.Enum", "");
            Assert.Equal(System.DayOfWeek.Friday, PersistentSettings.ParseEnum("Test.Enum", System.DayOfWeek.Friday));
            HostJoin.PlugIn.Settings.SetString("Test.Enum", "Monday");
            Assert.Equal(System.DayOfWeek.Monday, PersistentSettings.ParseEnum("Test.Enum", System.DayOfWeek.Friday));
            // A name whose case does not match throws ArgumentException instead of falling back,
            // so only an empty value gets the default.
            HostJoin.PlugIn.Settings.SetString("Test.Enum", "monday");
            Assert.Throws<System.ArgumentException>(() => PersistentSettings.ParseEnum("Test.Enum", System.DayOfWeek.Friday));
        }

        [Fact]
        public void FolderHistoryKeepsTheDirectoryAndFollowsTheSynchroniseSwitch()
        {
            // GetTempPath ends with a separator, so it is trimmed to match the bare directory the
            // getter returns.
            string temp = System.IO.Path.GetTempPath().TrimEnd('/', '\\');
            HostJoin.PlugIn.Settings.SetBool("SynchronizeFolderHistory", false);
            // A file path is stored, and the getter gives back only its directory, the temp
            // folder.
            PersistentSettings.MostRecentOpenFolder = System.IO.Path.Combine(temp, "a.rvb");
            Assert.Equal(temp, PersistentSettings.MostRecentOpenFolder);

            // When LocalOpenHistory is off, the getter returns an empty string even though a
            // folder is stored.
            HostJoin.PlugIn.Settings.SetBool("LocalOpenHistory", false);
            Assert.Equal("", PersistentSettings.MostRecentOpenFolder);
            HostJoin.PlugIn.Settings.SetBool("LocalOpenHistory", true);
        }

        [Fact]
        public void DebugEngineCachesLineAndVariablesUntilCleared()
        {
            var engine = HostJoin.PlugIn.DebugEngine;
            // The engine is shared, so earlier tests may have left a line set; clearing first
            // gives the known start value of -1.
            engine.ClearDebugCache();
            Assert.Equal(-1, engine.LineNumber);
            Assert.True(engine.SetCurrentLine("12abc"));
            Assert.Equal(12, engine.LineNumber);
            // Names and values are parallel arrays: "a" pairs with 1 and "b" with "two".
            Assert.True(engine.CacheGlobals(new object[] { "a", "b" }, new object[] { 1, "two" }));

            engine.ClearDebugCache();
            Assert.Equal(-1, engine.LineNumber);
            // With no line set the front end is not shown.
            Assert.False(engine.DisplayDebugFrontEnd());
        }

        [Fact]
        public void GetPlugInObjectResetsTheSharedDebugEngine()
        {
            // The engine is first put into a state that differs from the reset values, so the
            // checks below can only pass if GetPlugInObject reset it.
            var engine = HostJoin.PlugIn.DebugEngine;
            engine.EngineEnabled = false;
            engine.BreakOnAutoPoints = true;
            engine.SetCurrentLine(5);

            object handed = HostJoin.PlugIn.GetPlugInObject();

            // Assert.Same checks that the same object is returned, not a copy.
            Assert.Same(engine, handed);
            Assert.True(engine.Enabled());
            Assert.False(engine.BreakOnAuto());
            Assert.Equal(-1, engine.LineNumber);
        }
    }
}
