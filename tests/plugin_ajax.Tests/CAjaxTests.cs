/*
 * Tests CAjax through IPlugin using small helpers: one builds a project document whose settings
 * element carries the given attributes, one loads it into a freshly initialised plug-in, one saves
 * it, and one reads five values straight from the concrete CAjax. Round-trip checks compare these
 * values before and after Save then Load, so every saved setting must read back the same. The
 * cases cover reading, range checks on reconnect, rejected input and editing through the grid
 * fields.
 */
using System.Linq;
using System.Text;
using de.welvavia.config_framework;
using Xunit;

namespace plugin_ajax.Tests
{
    public class CAjaxTests
    {
        private static IPlugin Load(byte[] _data)
        {
            IPlugin plugin = new CAjax();
            plugin.Init("en", null, new CPluginImageManager());
            plugin.LoadFromArray(_data);
            return plugin;
        }

        private static byte[] Settings(string _attributes)
        {
            return Encoding.UTF8.GetBytes("<project><settings " + _attributes + " /></project>");
        }

        private static byte[] Save(IPlugin _plugin)
        {
            byte[] data;
            _plugin.SaveToArray(out data);
            return data;
        }

        /// <summary>
        /// Returns the start URL, the scrollbars flag, the refresh flag, the interval's display
        /// text and the interval as written to the settings, where "120" shows as "2 h".
        /// </summary>
        private static (string, bool, bool, string, string) Values(IPlugin _plugin)
        {
            CAjax ajax = (CAjax)_plugin;
            return (ajax.startURL, ajax.scrollbars, ajax.refreshOnShow.value, ajax.Interval.ToString(), ajax.Interval.GetInterval());
        }

        [Fact]
        public void LoadShowsTheSettingsAndSaveLoadsBack()
        {
            IPlugin plugin = Load(Settings("starturl=\"http://localhost/gui\" scrollbars=\"1\" refreshonshow=\"1\" reconnect=\"120\""));
            Assert.Equal(("http://localhost/gui", true, true, "2 h", "120"), Values(plugin));
            Assert.Equal(Values(plugin), Values(Load(Save(plugin))));
        }

        [Fact]
        public void LoadChecksWhatItReads()
        {
            // reconnect outside 30..720 becomes 720, on either side
            Assert.Equal((null, false, false, "12 h", "720"), Values(Load(Settings("reconnect=\"29\""))));
            // 721 lies one above the upper bound, as 29 lies one below the lower bound, and both
            // give "720".
            Assert.Equal("720", Values(Load(Settings("reconnect=\"721\""))).Item5);

            // a non-numeric scrollbars and a missing refreshonshow turn both off
            byte[] allOn = Settings("starturl=\"a\" scrollbars=\"1\" refreshonshow=\"1\" reconnect=\"60\"");
            IPlugin plugin = Load(allOn);
            // Reloading into an already loaded plug-in overwrites every value rather than keeping
            // the old one for a missing attribute, so refreshonshow turns off here.
            plugin.LoadFromArray(Settings("starturl=\"a\" scrollbars=\"yes\" reconnect=\"60\""));
            Assert.Equal(("a", false, false, "1 h", "60"), Values(plugin));

            // null data, or bytes that are not XML, leave the settings as they were
            plugin = Load(allOn);
            // Both bad loads run on the same plug-in before one check, so neither may change any
            // value.
            plugin.LoadFromArray(null);
            plugin.LoadFromArray(Encoding.UTF8.GetBytes("not xml"));
            Assert.Equal(("a", true, true, "1 h", "60"), Values(plugin));
        }

        [Fact]
        public void GridShowsTheFourSettingsAndWritesChoicesBack()
        {
            IPlugin plugin = Load(Settings("scrollbars=\"1\" refreshonshow=\"1\""));
            CGridFields fields = new CGridFields();
            plugin.OnSelectNode(fields);
            Assert.Equal("/html/index.html", fields.HelpTopic);
            // The field order is fixed, and the indexes 1 and 3 used below depend on it.
            Assert.Equal(new[] { "startURL", "refreshOnShow", "scrollbars", "Interval" }, fields.Fields.Select(f => f.PropertyName));
            CGridFieldList options = (CGridFieldList)fields.Fields[1];
            CGridFieldList intervals = (CGridFieldList)fields.Fields[3];
            // Translate returns its key unchanged, so these items show as text keys.
            Assert.Equal(new[] { "#0-9_callonstart", "#0-9_callonshow" }, options.Items.Select(i => i.ToString()));
            Assert.Equal(new[] { "30 min", "1 h", "2 h", "4 h", "6 h", "8 h", "12 h" }, intervals.Items.Select(i => i.ToString()));

            fields.Fields[0].Value = "http://localhost/";
            // The test loaded refreshonshow="1", and choosing the first item reads back as false
            // after the round trip.
            options.Value = options.Items[0];
            fields.Fields[2].Value = false;
            // The first interval, "30 min", is saved as "30".
            intervals.Value = intervals.Items[0];
            Assert.Equal(("http://localhost/", false, false, "30 min", "30"), Values(Load(Save(plugin))));
        }
    }
}
