using System.Linq;
using JalleRio;
using JalleRio.Retrieval;
using Tests.Support;
using Xunit;

namespace Tests.Core
{
    public class ConfigStorageTests
    {
        [Fact]
        public void UpsertStoresThenUpdatesOneRow()
        {
            var db = new TestDb("storage");
            IConfigStorage storage = new ConfigDBStorage(db.Ado, db.Settings);

            Assert.True(storage.Upsert(7, CfgType.Cfg, "name", "Line 1"));
            // The second call updates the stored row, so EveryConfig still lists id 7 only once.
            Assert.True(storage.Upsert(7, CfgType.Cfg, "name", "Line 2"));

            Assert.Equal("Line 2", storage.Get(7, CfgType.Cfg, "name").HSIValue);
            Assert.Equal(new[] { 7 }, storage.EveryConfig(CfgItem.name).Select(x => x.HSIID).ToArray());
            // A new test database already holds user 1.
            Assert.Equal("SPC MANAGER", storage.GetUser(1, UserItem.name).HSIValue);
        }
    }
}
