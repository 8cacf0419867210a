using System.Linq;
using pelvovio.db;
using pelvovio.lib;
using Xunit;

namespace pelvovio.tests
{
    public class ShippedFilesTests
    {
        [Fact]
        public void ShippedSettingsNameEachSampleDatabaseListedInDbXml()
        {
            SettingInfo sif = new SettingInfo();

            var items = sif.ValidDBCollection.Cast<DBItem>().ToDictionary(i => i.DBName, i => i.Type);
            Assert.Equal(sif.DBCollection.Count, items.Count);
            Assert.Equal(new short[] { 0, 0, 1, 2, 3, 4, 5, 6, 7, 8, 9 }, new[] {
                sif.BibleValue1, sif.BibleValue2, sif.CommentValue, sif.DictValue, sif.CalendarValue,
                sif.IntroValue, sif.PersonValue, sif.ArticlesValue, sif.MapValue, sif.TablesValue,
                sif.OthersValue }.Select(name => items[name]).ToArray());
            Assert.Equal("3", sif.CommentType);
        }
    }
}
